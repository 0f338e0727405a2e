/*
 * Resolves one question of a two-player quiz match and decides whether the match goes on.
 * processarRespostaPartidaComAdversario scores the local answer and sends it to the opponent in
 * online modes. It then animates the answer buttons away and either shows a waiting panel or
 * starts processarRespostaPartidaComAdversario_Resultado. That coroutine fills the result panel
 * for the current block of three questions, applies the early-finish rules, reports the outcome
 * and moves on to the next question, the match result, or a championship victory scene followed by
 * the result. The correct-answer counters, perguntaNumero and the flags
 * aguardandoRespostaOnline_Adversario and respostaCampeonatoProcessada are shared across these
 * steps, while retornarPgDados packs both players' answers and times, as host and guest, into an
 * encrypted payload that comunicarFinalPartida_enviarDesafio posts.
 */
using UnityEngine; 
using System; 
using System.Collections; 
using System.Collections.Generic; 
using System.Timers; 
using System.Security.Cryptography;

public partial class script_gerenciadorGameShow : MonoBehaviour
{
	//-----------------------------------
	private IEnumerator processarRespostaPartidaComAdversario(int alternativa, int botaoNumero)
	{
		// Clearing the local waiting flag marks this player's answer as given, and the card click
		// collider is disabled next so no card can be played after answering.
		aguardandoRespostaOnline_Local = false;
		GameObject.Find("db_btnHMGSCartaClick").GetComponent<Collider>().enabled = false;
		// perguntaNumero is 1-based, so question 1 reads index 0; the record is split on '|' and
		// its "correta" field is compared as text with the chosen alternative, e.g. "3" against
		// 3.ToString().
		string[] perguntaDados = perguntasPartida[perguntaNumero-1].Split("|"[0]);
		bool acertou = dbMan.campoValor(perguntaDados, "correta") == alternativa.ToString();
		processarRespostaPartidaComAdversario_continuacao(alternativa);
		if (modoJogoOnline == "1" || modoJogoOnline == "2")
		{
			// The time uses the invariant culture so the decimal separator is always '.', e.g.
			// alternative 2 answered in 4.5 seconds sends "2|4.5" even on a device whose locale
			// uses a comma.
			string parametro = alternativa.ToString()+"|"+partidaOnline_JogadorLocalTempoResposta.ToString(System.Globalization.CultureInfo.InvariantCulture);
			enviarAcao("adversarioOnlineTentativa", parametro);
		} // -----------------------------------		
		// The three unchosen buttons slide out to local x -400 at once; the chosen one stays in
		// place through the one-second wait and only then leaves.
		if (botaoNumero != 1) iTween.MoveTo(panel.Find("panelAlternativas", "db_btnHMGSResposta1Click").gameObject, iTween.Hash("x", -400, "islocal", true, "time", 0.5f));
		if (botaoNumero != 2) iTween.MoveTo(panel.Find("panelAlternativas", "db_btnHMGSResposta2Click").gameObject, iTween.Hash("x", -400, "islocal", true, "time", 0.5f));
		if (botaoNumero != 3) iTween.MoveTo(panel.Find("panelAlternativas", "db_btnHMGSResposta3Click").gameObject, iTween.Hash("x", -400, "islocal", true, "time", 0.5f));
		if (botaoNumero != 4) iTween.MoveTo(panel.Find("panelAlternativas", "db_btnHMGSResposta4Click").gameObject, iTween.Hash("x", -400, "islocal", true, "time", 0.5f));
		yield return new WaitForSeconds(1f);
		iTween.MoveTo(panel.Find("panelAlternativas", "db_btnHMGSResposta"+botaoNumero.ToString()+"Click").gameObject, iTween.Hash("x", -400, "islocal", true, "time", 0.5f));
		// From the golden-goal question on, the opponent is not awaited: they are recorded with
		// the opposite outcome of the local player, the timer value minus one as their time, and a
		// point only when the local answer was wrong. For example, a local miss gives the opponent
		// acertou true and one more correct answer.
		if (perguntaNumero >= iniciarGoldenGolNaPergunta)
		{
			aguardandoRespostaOnline_Adversario = false;
			partidaOnline_JogadorAdversarioAcertou = !acertou;
			partidaOnline_JogadorAdversarioTempoResposta = GameObject.Find("tempoCircular").GetComponent<script_tempoCircular>().tempoAtual - 1;
			if (!acertou)
			{
				partidaOnline_JogadorAdversario_acertos++;
			}
			panel.fechar("panelAlternativas", 1);
		}
		// The waiting panel appears only when the opponent has not answered and
		// partidaOnline_JogadorAdversarioDemaisOpcoes is zero; otherwise, including after the
		// golden-goal branch cleared the waiting flag, the result is processed at once.
		if (aguardandoRespostaOnline_Adversario && partidaOnline_JogadorAdversarioDemaisOpcoes == 0)
		{
			GameObject.Find("alternativa").GetComponent<AudioSource>().Play();        
			panel.abrir("panelAcaoAdversarioOnline", 0);
			iTween.MoveTo(GameObject.Find("panelAcaoAdversarioOnline"), iTween.Hash("y", 85, "islocal", true, "time", 2)); 
			// The waiting title is copied from a reference label in the scene rather than set in
			// code.
			GameObject.Find("tituloAcaoAdversaioOnline").GetComponent<UILabel>().text = GameObject.Find("tituloRefAguardando").GetComponent<UILabel>().text;
			GameObject.Find("iconeCartaBase").GetComponent<UISprite>().enabled = false;
			GameObject.Find ("valorCartaBase").GetComponent<UILabel>().enabled=false;
		} else {
			print ("processarRespostaPartidaComAdversario_Resultado - processarRespostaPartidaComAdversario");
			StartCoroutine(processarRespostaPartidaComAdversario_Resultado());
		}
	}    	
	/// <summary>
	/// Stops the timer and recomputes partidaEmAndamento with the same rules used in
	/// processarRespostaPartidaComAdversario_Resultado, so a change to one set should be mirrored
	/// in the other.
	/// </summary>
	private void processarFlag_partidaEmAndamento()
	{
		GameObject.Find("tempoCircular").GetComponent<script_tempoCircular>().parar();
		// Questions come in blocks of three and numeroRodada is the position inside the block: 1,
		// 4, 7 give 1; 2, 5, 8 give 2; 3, 6, 9 give 3; any other number leaves 0, so only the
		// options check and the last-question tie can end the match.
		int numeroRodada = 0;
		if (perguntaNumero == 1 || 
			perguntaNumero == 4 || 
			perguntaNumero == 7)
		{
			numeroRodada = 1;
		}
		else if (perguntaNumero == 2 || 
			perguntaNumero == 5 || 
			perguntaNumero == 8)
		{
			numeroRodada = 2;
		}
		else if (perguntaNumero == 3 || 
			perguntaNumero == 6 || 
			perguntaNumero == 9)
		{
			numeroRodada = 3;
		}
		bool continuarPartida = true;
		// Any non-zero partidaOnline_JogadorAdversarioDemaisOpcoes ends the match regardless of
		// the score.
		if (partidaOnline_JogadorAdversarioDemaisOpcoes != 0) continuarPartida = false;
		else
		{
			// After the second question of a block a 2-0 score either way ends the match; for
			// example local 2, opponent 0 at question 5 stops it, while 1-1 goes on.
			if (numeroRodada == 2)
      	{	
				if (partidaOnline_JogadorLocal_acertos == 2 && partidaOnline_JogadorAdversario_acertos == 0
				    || partidaOnline_JogadorAdversario_acertos == 2 && partidaOnline_JogadorLocal_acertos == 0)
				{
					continuarPartida = false;
				}
			}
			// At the third question of a block any difference between the counters ends the match,
			// so only a tie carries on into the next block.
			if (numeroRodada == 3)
			{				
				if (partidaOnline_JogadorLocal_acertos > partidaOnline_JogadorAdversario_acertos
				    || partidaOnline_JogadorAdversario_acertos > partidaOnline_JogadorLocal_acertos)
				{
					continuarPartida = false;
				}
			}
			// A tie on question totalPerguntas also ends the match.
			if (perguntaNumero == totalPerguntas && partidaOnline_JogadorLocal_acertos == partidaOnline_JogadorAdversario_acertos) continuarPartida = false;
		}
		partidaEmAndamento = continuarPartida;
	}
	private IEnumerator processarRespostaPartidaComAdversario_Resultado()
	{
		// The flag lets the result run at most once while it stays true, even if this coroutine is
		// started from more than one place.
		if (respostaCampeonatoProcessada) yield break;
		respostaCampeonatoProcessada = true;
		GameObject.Find("tempoCircular").GetComponent<script_tempoCircular>().parar();
		panel.fechar("panelTempoEsgotado", 2);
		// These tweens set ignoretimescale, so they move even when Time.timeScale has been
		// changed.
		iTween.MoveTo(panel.retornarPanel("panelAcaoAdversarioOnline").gameObject, iTween.Hash("y", -85, "islocal", true, "ignoretimescale", true, "time", 1));
		iTween.MoveTo(panel.retornarPanel("panelOpcoes").gameObject, iTween.Hash("x", 242, "islocal", true, "ignoretimescale", true, "time", 2));	
		iTween.MoveTo(panel.retornarPanel("panelAcaoAdversarioOnline2").gameObject, iTween.Hash("x", 330, "islocal", true, "ignoretimescale", true, "time", 1));
		// numeroRodada first holds the block offset: 0 for questions 1 to 3 or any number outside
		// 4 to 9, 3 for 4 to 6, 6 for 7 to 9. Question 5 therefore labels the three rows with the
		// title text plus " 4", " 5" and " 6".
		int numeroRodada = 0;
		if (perguntaNumero >= 4 && perguntaNumero <= 6) numeroRodada = 3;
		else if (perguntaNumero >= 7 && perguntaNumero <= 9) numeroRodada = 6;
		panel.Find("panelResultadoPartidaOnline", "lblResultadoRpo1").GetComponent<UILabel>().text = GameObject.Find("telaoTituloPergunta").GetComponent<TextMesh>().text+" "+(numeroRodada+1).ToString();
		panel.Find("panelResultadoPartidaOnline", "lblResultadoRpo2").GetComponent<UILabel>().text = GameObject.Find("telaoTituloPergunta").GetComponent<TextMesh>().text+" "+(numeroRodada+2).ToString();
		panel.Find("panelResultadoPartidaOnline", "lblResultadoRpo3").GetComponent<UILabel>().text = GameObject.Find("telaoTituloPergunta").GetComponent<TextMesh>().text+" "+(numeroRodada+3).ToString();
		// The same variable is then reused as the position inside the block, as in
		// processarFlag_partidaEmAndamento.
		if (perguntaNumero == 1 || 
			perguntaNumero == 4 || 
			perguntaNumero == 7) numeroRodada = 1;
		else if (perguntaNumero == 2 || 
			perguntaNumero == 5 || 
			perguntaNumero == 8) numeroRodada = 2;
		else if (perguntaNumero == 3 || 
			perguntaNumero == 6 || 
			perguntaNumero == 9) numeroRodada = 3;
		// Icons for questions of the block not reached yet are hidden for both players: position 1
		// hides all three, position 2 hides icons 2 and 3, position 3 only icon 3, and position 0
		// hides none.
		if (numeroRodada == 1)
		{
			panel.Find("panelResultadoPartidaOnline", "rpo_p1_icone1").GetComponent<UISprite>().enabled = false;
			panel.Find("panelResultadoPartidaOnline", "rpo_p1_icone2").GetComponent<UISprite>().enabled = false;
			panel.Find("panelResultadoPartidaOnline", "rpo_p1_icone3").GetComponent<UISprite>().enabled = false;
			panel.Find("panelResultadoPartidaOnline", "rpo_p2_icone1").GetComponent<UISprite>().enabled = false;
			panel.Find("panelResultadoPartidaOnline", "rpo_p2_icone2").GetComponent<UISprite>().enabled = false;
			panel.Find("panelResultadoPartidaOnline", "rpo_p2_icone3").GetComponent<UISprite>().enabled = false;
		} else if (numeroRodada == 2)
		{
			panel.Find("panelResultadoPartidaOnline", "rpo_p1_icone2").GetComponent<UISprite>().enabled = false;
			panel.Find("panelResultadoPartidaOnline", "rpo_p1_icone3").GetComponent<UISprite>().enabled = false;
			panel.Find("panelResultadoPartidaOnline", "rpo_p2_icone2").GetComponent<UISprite>().enabled = false;
			panel.Find("panelResultadoPartidaOnline", "rpo_p2_icone3").GetComponent<UISprite>().enabled = false;
		} else if (numeroRodada == 3)
		{
			panel.Find("panelResultadoPartidaOnline", "rpo_p1_icone3").GetComponent<UISprite>().enabled = false;
			panel.Find("panelResultadoPartidaOnline", "rpo_p2_icone3").GetComponent<UISprite>().enabled = false;
		}
		GameObject.Find("panelPergunta").GetComponent<UIPanel>().enabled = false;
		panel.abrir("panelResultadoPartidaOnline", 1);
		bool p1Acertou;
		bool p2Acertou;
		// Row p1 belongs to whichever player has owner id 1, so when
		// partidaOnline_JogadorAdversario_OwnerId is 1 the opponent's result goes on the first row
		// and the local result on the second.
		if (partidaOnline_JogadorAdversario_OwnerId == 1)
		{
			p1Acertou = partidaOnline_JogadorAdversarioAcertou;
			p2Acertou = partidaOnline_JogadorLocalAcertou;
		} else {
			p1Acertou = partidaOnline_JogadorLocalAcertou;
			p2Acertou = partidaOnline_JogadorAdversarioAcertou;
		}
		// These end-of-match rules repeat those of processarFlag_partidaEmAndamento and must stay
		// in step with them.
		bool continuarPartida = true;
		if (partidaOnline_JogadorAdversarioDemaisOpcoes != 0) continuarPartida = false;
		else
		{
			if (numeroRodada == 2)
			{	
				if (partidaOnline_JogadorLocal_acertos == 2 && partidaOnline_JogadorAdversario_acertos == 0
				    || partidaOnline_JogadorAdversario_acertos == 2 && partidaOnline_JogadorLocal_acertos == 0)
				{
					continuarPartida = false;
				}
			}
			if (numeroRodada == 3)
			{				
				if (partidaOnline_JogadorLocal_acertos > partidaOnline_JogadorAdversario_acertos
				    || partidaOnline_JogadorAdversario_acertos > partidaOnline_JogadorLocal_acertos)
				{
					continuarPartida = false;
				}
			}
			if (perguntaNumero == totalPerguntas && partidaOnline_JogadorLocal_acertos == partidaOnline_JogadorAdversario_acertos) continuarPartida = false;
		}

		// A finished match counts for the local player on a tie as well as on a lead, so only a
		// strictly lower count leads to comunicarDerrotaCampeonato.
		if (!continuarPartida && partidaOnline_JogadorLocal_acertos >= partidaOnline_JogadorAdversario_acertos)
		{
			int nivelAtualizado = fug.retornarNivelPelaPontuacao(100 * Usuario.faseCampeonato + Usuario.totalPontos);
			int proximoNivel = fug.retornarNivelPelaPontuacao(Usuario.totalPontos) + 1;
			StartCoroutine(comunicarFinalPartida_receberRelatorioPontos());
		} else if (!continuarPartida && partidaOnline_JogadorLocal_acertos < partidaOnline_JogadorAdversario_acertos) {			
			comunicarDerrotaCampeonato(1);
		}
		// The two rows are revealed one second apart, player 1 before player 2, and the applause
		// fades over a second before the panel closes.
		yield return new WaitForSeconds(1f);
		processarRespostaPartidaComAdversario_ResultadoContinuacao(1, numeroRodada, p1Acertou);        
		yield return new WaitForSeconds(1f);
		processarRespostaPartidaComAdversario_ResultadoContinuacao(2, numeroRodada, p2Acertou);
		yield return new WaitForSeconds(1f);
		iTween.AudioTo(GameObject.Find("aplausos"), iTween.Hash("volume", 0, "time", 1));
		yield return new WaitForSeconds(1f);
		panel.fechar("panelResultadoPartidaOnline", 1);
		// A continuing match goes straight to the next question; otherwise partidaEmAndamento is
		// cleared and the result is shown, preceded by the victory scene only in the three
		// championship modes when faseCampeonato is 1 and the local player did not lose.
		if (continuarPartida) StartCoroutine(this.apresentarPergunta());
		else
		{
			partidaEmAndamento = false;
			bool apresentacaoVitoriaCampeonato = false;
			if (modo == modoJogo.campeonatoComRobo || modo == modoJogo.campeonatoRecebendoDesafio || modo == modoJogo.campeonatoOnline)
			{				
				if (Usuario.faseCampeonato == 1 && partidaOnline_JogadorLocal_acertos >= partidaOnline_JogadorAdversario_acertos)
				{
					apresentacaoVitoriaCampeonato = true;
				}
			}
			if (!apresentacaoVitoriaCampeonato)
			{
				StartCoroutine(this.apresentarResultadoPartida());
			} else {
				// The logo is moved to local z 40 and then flies to z -0.5 while scaling from 0.1
				// to 1 over one second.
				camera3_cenario.GetComponent<Camera>().enabled = true;
				fug.v3(camera3_cenario.Find("logoCompleto"), fug.v3Prop.localPosition, fug.v3TipoValor.z,40);
				camera3_cenario.Find("logoCompleto/logo").localScale = new Vector3(0.1f, 0.1f, 0.1f);
				iTween.ScaleTo(camera3_cenario.Find("logoCompleto/logo").gameObject, iTween.Hash("scale", new Vector3(1,1,1), "time", 1));
				iTween.MoveTo(camera3_cenario.Find("logoCompleto").gameObject, iTween.Hash("z", -0.5f, "islocal", true, "easetype", "linear", "time", 1));
				ativarDesativarLogoFlareSpot(true);
				GameObject.Find("slide").GetComponent<AudioSource>().Play();
				camera1_cenario.GetComponent<script_olharPara>().enabled = false;
				_animacoes.GetComponent<script_animacoesGameShow>().finalizarAnimacoesTransicaoCameraJogo();
				iTween.AudioTo(GameObject.Find("musicaPergunta"), iTween.Hash("volume", 0, "time", 1));
				yield return new WaitForSeconds(1f);
				ativarDesativarLogoFlareSpot(false);
				focarTelao2 = false;
				focoCamera = "vitoriaCampeonato";
				_animacoes.GetComponent<script_animacoesGameShow>().iniciarAnimacoesTransicaoCameraJogo(4);
				camera1_cenario.GetComponent<script_olharPara>().enabled = true;
				camera1_cenario.GetComponent<script_olharPara>().destino = player1;
				player1.GetComponent<HeadLookController>().enabled = false;
				if (player2 != null) player2.GetComponent<HeadLookController>().enabled = false;
				GameObject.Find("panelPergunta").GetComponent<UIPanel>().enabled = false;
				player1.GetComponent<script_olhos>().mudarImagem("padrao");
				player1.GetComponent<script_expressao>().padrao();
				player1.GetComponent<script_olhos>().mudarImagem("feliz");
				iTween.RotateTo(GameObject.Find("desafioBiblicoCenario_portaGiratoria_esq"), iTween.Hash("y", 140, "islocal", true, "time", 2));
				iTween.RotateTo(GameObject.Find("desafioBiblicoCenario_portaGiratoria_dir"), iTween.Hash("y", -140, "islocal", true, "time", 2));
				chuvaBrilhante.gameObject.SetActive(true);
				containerApresentador.localPosition = GameObject.Find("posicaoDancaCampeao_vitoriaCampeonato").transform.localPosition;
				containerApresentador.localRotation = GameObject.Find("posicaoDancaCampeao_vitoriaCampeonato").transform.localRotation;
				// Player 1's rotations are saved here and restored at the end, because the dance
				// copies the presenter's rotations onto player 1 and its base3 child.
				Quaternion localRotation_player1 = player1.localRotation;
				Quaternion localRotation_player1Base3 = player1.Find("base3").localRotation;
				player1.Find("base3").localRotation = containerApresentador.Find("apresentador/base3").transform.localRotation;
				player1.localRotation = containerApresentador.Find("apresentador").transform.localRotation;
				// Random.Range with int bounds excludes the upper bound, so rnd is 0, 1 or 2, and
				// the presenter and player 1 cross-fade into the same clip.
				string[] dancas = "danca8,danca9,danca11".Split(","[0]);
				int rnd = UnityEngine.Random.Range(0, dancas.Length);
				string dancaSelecionada = dancas[rnd];
				containerApresentador.Find("apresentador/base3").GetComponent<Animation>().CrossFade(dancaSelecionada);
				player1.Find("base3").GetComponent<Animation>().CrossFade(dancaSelecionada);
				containerPlayer1.localPosition = GameObject.Find("posicaoDancaApresentador_vitoriaCampeonato").transform.localPosition;
				containerPlayer1.localRotation = GameObject.Find("posicaoDancaApresentador_vitoriaCampeonato").transform.localRotation;
				GameObject.Find("musicaTempo").GetComponent<AudioSource>().Stop();
				GameObject.Find("musicaVitoria2").GetComponent<AudioSource>().Play();
				// Applause volume follows the effects slider in panelVolume.
				GameObject.Find("aplausos").GetComponent<AudioSource>().volume = panel.Find("panelVolume", "sliderEfeitos").GetComponent<UISlider>().value;
				GameObject.Find("aplausos").GetComponent<AudioSource>().Play();
				// In video recording mode the two title renderers stay visible; the rest of the
				// big screen is hidden and the congratulations renderer is shown.
				if (!modoGravaocaoVideo)
				{
					GameObject.Find("telaoTitulo1").GetComponent<Renderer>().enabled = false;
					GameObject.Find("telaoTitulo2").GetComponent<Renderer>().enabled = false;
				}
				GameObject.Find ("telaoTituloPergunta").GetComponent<Renderer>().enabled=false;
				GameObject.Find ("telaoTituloPerguntaNumero").GetComponent<Renderer>().enabled=false;
				if (telaoMidiaVideo)telaoMidiaVideo.GetComponent<Renderer>().enabled = false;
				GameObject.Find ("telaoMidiaImagem").GetComponent<Renderer>().enabled=false;
				GameObject.Find ("telaoParabens").GetComponent<Renderer>().enabled=true;
				// Progress of 100 is reported only when usuarioOrigemId is "3" and internet is
				// available; the callback ignores the success value.
				if(Usuario.usuarioOrigemId == "3" && Conectividade.internetDisponivel())
				{
					Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER",100,(bool success) => { return;});
				}
				// The scene plays for 16 seconds before the result screen starts, and 1.5 seconds
				// later the saved rotations are restored and the player container's y rotation is
				// set to 148.
				yield return new WaitForSeconds(16f);
				focoCamera = string.Empty;
				StartCoroutine(this.apresentarResultadoPartida());
				yield return new WaitForSeconds(1.5f);
				containerPlayer1.eulerAngles = new Vector3(0, 148, 0);
				player1.localRotation = localRotation_player1;
				player1.Find("base3").localRotation = localRotation_player1Base3;
			}
		}
	}
	//--------------------
    public void comunicarDerrotaCampeonato(int opcao)
	{
		adversariosLogResetUltimo();
	}
	//-----------------
	private string retornarPgDados(bool informarVencedor)
	{        
		// The payload is written from host and guest viewpoints: by default the local user is the
		// host, but when adversario.jogadorNumero is 1 the opponent becomes host and every id,
		// answer list and time list swaps sides.
		string parametros = string.Empty;
		string anfitriao = Usuario.id;
		string convidado = adversario.usuarioId;
		string apturnos = partidaOnline_pgRespostas;
		string apt = partidaOnline_pgTempoRespostas;
		string cpturnos = partidaOnline_pgRespostas_adversario;
		string cpt = partidaOnline_pgTempoRespostas_adversario;
		// cv is "1" only when the host has strictly more correct answers; a tie gives "0" in both
		// orientations, e.g. 3 against 3 sends "0".
		string cv = (partidaOnline_JogadorLocal_acertos > partidaOnline_JogadorAdversario_acertos) ? "1" : "0";                
		if (adversario.jogadorNumero == 1)
		{            
			anfitriao = adversario.usuarioId;
			convidado = Usuario.id;
			apturnos = partidaOnline_pgRespostas_adversario;
			apt = partidaOnline_pgTempoRespostas_adversario;
			cpturnos = partidaOnline_pgRespostas;
			cpt = partidaOnline_pgTempoRespostas;
			cv = (partidaOnline_JogadorLocal_acertos < partidaOnline_JogadorAdversario_acertos) ? "1" : "0";
		}
		parametros += "usuarioId_anfitriao=" + anfitriao;
		parametros += ";usuarioId_convidado=" + convidado;
		// Each value is encrypted on its own and any '=' in its ciphertext becomes '!', because
		// '=' separates keys from values and ';' separates pairs here; the whole string is then
		// encrypted again.
		parametros += ";perguntas=" + Seguranca.Encrypt(this.recuperarPerguntasLista()).Replace("=","!");
		parametros += ";anfitriaoRespostas=" + Seguranca.Encrypt(apturnos).Replace("=","!");
		parametros += ";anfitriaoTempoRespostas=" + Seguranca.Encrypt(apt).Replace("=","!");
		parametros += ";convidadoRespostas=" + Seguranca.Encrypt(cpturnos).Replace("=","!");
		parametros += ";convidadoTempoRespostas=" + Seguranca.Encrypt(cpt).Replace("=","!");
		parametros += ";imagens=" + Seguranca.Encrypt(partidaOnline_pgImagens).Replace("=","!");
		parametros += ";musicas=" + Seguranca.Encrypt(partidaOnline_pgMusicas).Replace("=","!");
		// Without a winner the literal text NULL is sent.
		if (informarVencedor) parametros += ";anfitriaoVencedor=" + cv;
		else parametros += ";anfitriaoVencedor=NULL";
		parametros = Seguranca.Encrypt(parametros);
		return parametros;
	}	
	private void comunicarFinalPartida_enviarDesafio()
	{
		string tz = string.Empty;
        // Only the Hours part of the UTC offset is sent, so a +5:30 zone gives "5" and a -3:00
        // zone gives "-3".
        TimeSpan tsTimeZone = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
        tz = tsTimeZone.Hours.ToString();
		string partidaModoId = retornarPartidaModoId();
		// Usuario.id must parse as an int, or int.Parse throws before any request is built.
		int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
  		string url = fug.retornarUrlComunicacaoExterna();
		url += "db2.aspx?mtd=88&c=" + Seguranca.Encrypt(Usuario.categoriaId.ToString());
		url += "&s=" + Seguranca.Encrypt(Usuario.id);
		url += "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString());
		url += "&e=" + Seguranca.Encrypt(adversario.usuarioId);
		url += "&tz=" + Seguranca.Encrypt(tz);
		url += "&g=" + Seguranca.Encrypt(this.partidaOnline_Guid);
		url += "&gt=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp"));
		url += "&pmi=" + Seguranca.Encrypt(partidaModoId);        
		// informarVencedor is false here, so the anfitriaoVencedor field carries NULL.
		string parametros = retornarPgDados(false);
		WWWForm dadosPost = new WWWForm();
		dadosPost.AddField("pgdados", parametros);
		// The URL and form are handed to fug.w, run through CoroutineWithData with this component
		// as owner.
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, dadosPost));
	}    
}
