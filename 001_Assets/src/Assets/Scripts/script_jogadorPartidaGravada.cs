/*
 * Replays an opponent from a recorded match as if it were playing live. configurar parses a
 * semicolon-separated key=value string, copies the opponent's profile into the game show manager's
 * adversario and keeps the recorded answers, answer times and card use; it needs Start to have
 * already looked up the manager. acao takes a question number and schedules responder to submit
 * the recorded answer after its recorded delay, reports withdrawal when the recording has no
 * answer for that question, and schedules utilizarCarta on the question where the card was played.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class script_jogadorPartidaGravada : MonoBehaviour {
	public string pgId;
	
	public string personagemConfiguracao;
	public string jogadorUsuarioOrigemId;
	public string jogadorUsuarioId;
	public string jogadorNome;
	public string jogadorNivel;
	public string jogadorUserName;
	public string jogadorRedeSocialId;
	public string jogadorLocale;
	public string jogadorUrlImagemPerfil;
	
	//respostas
	public string   perguntas;           
	public string[] respostas; 
	public string[] tempoRespostas; 
	
	//cartas
	private string  cartaValor;
	private string  cartaUtilizadaNaPergunta;
	private string  cartaUtilizadaNaPerguntaTempo;
	
	private script_gerenciadorGameShow sgj;
	
	void Start () {
		sgj = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>();
	}
	
	//configurar jogador
	public void configurar(string parametros){
		pgId  = fug.valorChave(parametros,"pgId","=",";");//id da partida
		
		// '!' is turned back into '=' before Seguranca.Decrypt, since '=' is the separator passed
		// to valorChave.
		sgj.adversario.configuracaoPersonagem = Seguranca.Decrypt( fug.valorChave(parametros,"configuracaoPersonagem","=",";").Replace("!","=") );//personagemConfiguracao - personagemId e plista e persSelecRGB
		sgj.adversario.usuarioOrigemId        = fug.valorChave(parametros,"jogadorUsuarioOrigemId","=",";");
		sgj.adversario.usuarioId              = fug.valorChave(parametros,"jogadorUsuarioId","=",";");//usuarioId
		sgj.adversario.nome                   = fug.valorChave(parametros,"jogadorNome","=",";");
		sgj.adversario.nivel                  = fug.valorChave(parametros,"jogadorNivel","=",";");
		sgj.adversario.userName               = fug.valorChave(parametros,"jogadorUserName","=",";");
		sgj.adversario.redeSocialId           = fug.valorChave(parametros,"jogadorRedeSocialId","=",";");
		sgj.adversario.personagemGuid         = fug.valorChave(parametros,"personagemGuid","=",";");
		sgj.adversario.imagemEstiloId         = fug.valorChave(parametros,"imagemEstiloId","=",";");
		sgj.adversario.interagirComDesconhecidos = "0";//sem esta informacao nesta partida
		
		// Split keeps empty slots, so "1,,3" gives three entries and question 2 has no recorded
		// answer.
		respostas      = fug.valorChave(parametros,"respostas","=",";").Split(',');//psp-usado //1,,3
		tempoRespostas = fug.valorChave(parametros,"tempoRespostas","=",";").Split(',');//psp-usado
		
		//cartas
		cartaValor                     = fug.valorChave(parametros,"cartaValor","=",";");//psp-usado
		cartaUtilizadaNaPergunta       = fug.valorChave(parametros,"cartaUtilizadaNaPergunta","=",";");//psp-usado
		cartaUtilizadaNaPerguntaTempo  = fug.valorChave(parametros,"cartaUtilizadaNaPerguntaTempo","=",";");
		
		sgj.procurarParticipantesCampeonato_Encontrado();//esta sendo utilizado este metodo, pois o mesmo inicia o anuncio do adversario - croma callback	
	}
	
	//acao do oponente a cada questao
	public void acao(int questaoNumero){
		if(!sgj.partidaEmAndamento){
			return;
		}
		
		// Question numbers are 1-based; a number past the recorded answers (e.g. 11 with 10
		// entries) is treated as the opponent giving up.
		if(questaoNumero <= respostas.Length){
			StartCoroutine(responder(questaoNumero));	
		}
		else{
			sgj.processarDesistenciaAdversarioOnline();
		}
		
		// Compared as text because the card question is kept as the raw string from parametros;
		// answer and card coroutines can both run for the same question.
		if(questaoNumero.ToString() == cartaUtilizadaNaPergunta){
			StartCoroutine(utilizarCarta());
		}
	}
	
	//psp - responder a pergunta
	public IEnumerator responder(int questaoNumero){
		float tempo = float.Parse(tempoRespostas[questaoNumero-1], System.Globalization.CultureInfo.InvariantCulture);
		print("tempo para resposta:"+tempo);
		yield return new WaitForSeconds(tempo);
		
		// Rechecked after the wait: if the client moved to another question or the match ended
		// meanwhile, the recorded answer is dropped.
		int perguntaNumeroPartida = sgj.perguntaNumero;
		bool respostaCaduca = false;
		
		if(perguntaNumeroPartida != questaoNumero || !sgj.partidaEmAndamento){//caso a pergunta da partida no cliente for diferente da pergunta que o adversario respondeu nao executa
			respostaCaduca = true;
		}
		
		// From question 7 on, the answer is also dropped unless all four answer buttons sit at
		// local x 365.
		if(questaoNumero >= 7){//botoes de resposta fora da posicao de resposta
			if(GameObject.Find("db_btnHMGSResposta1Click").transform.localPosition.x != 365f || GameObject.Find("db_btnHMGSResposta2Click").transform.localPosition.x != 365f || GameObject.Find("db_btnHMGSResposta3Click").transform.localPosition.x != 365f || GameObject.Find("db_btnHMGSResposta4Click").transform.localPosition.x != 365f){
				respostaCaduca = true;
			}
		}
		
		if(respostaCaduca){
			print("RESPOSTA CADUCA");
			yield break;
		}
		
		// An empty recorded answer becomes alternative 0; e.g. "1,,3" yields 0 for question 2.
		int alternativa = respostas[questaoNumero - 1] == string.Empty ? 0 : int.Parse(respostas[questaoNumero - 1]);
		sgj.processarRespostaAdversarioOnline(alternativa,tempo);
	}
	
	//psp - utilizar carta
	public IEnumerator utilizarCarta(){
		// Waits the recorded card delay, parsed with invariant culture like the answer times, then
		// hands the card value to the manager.
		yield return new WaitForSeconds(float.Parse(cartaUtilizadaNaPerguntaTempo, System.Globalization.CultureInfo.InvariantCulture));
		StartCoroutine(sgj.processarCartaPartidaAdversarioOnline(int.Parse(cartaValor)));
	}
}
