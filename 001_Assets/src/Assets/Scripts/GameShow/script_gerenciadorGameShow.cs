/*
 * Runs the question phase of the game show: downloading a question's narration audio, sliding the
 * four answer buttons in, starting the countdown, and resolving the player's answer according to
 * the current game mode. Question records are '|'-separated strings in perguntasPartida, read
 * field by field with dbMan.campoValor and indexed by perguntaNumero. responderPergunta sends the
 * answer to a mode-specific coroutine, and the single-player and challenge-sending coroutines end
 * by starting apresentarPergunta for the next question. In online matches, the partidaOnline_*
 * fields and the aguardandoRespostaOnline_Local/Adversario flags are shared between the
 * local-answer path and the opponent callbacks, and the result coroutine starts once the local
 * flag is false.
 */
using UnityEngine;
using System.Collections;

public partial class script_gerenciadorGameShow : MonoBehaviour {	
	/// <summary>
	/// Downloads narration only when the platform parameter "modoTTS" is exactly "1" and the
	/// internet is reachable; otherwise the "pergunta" AudioSource keeps whatever clip it already
	/// had.
	/// </summary>
	private IEnumerator processarMidiaPerguntaAudio(string questaoId){
		bool requisitarPadrao = true;
		
		requisitarPadrao = Usuario.parametroPlataforma.Element("modoTTS").Value == "1";			
							
		if(requisitarPadrao){						
			string extensao = fug.formatoAudioPlataforma();
			string narrador = Usuario.campoValor("narrador");
			// Split("|"[0]) splits on the '|' character; this routine indexes perguntasPartida
			// with perguntaNumero itself, while the other methods here use perguntaNumero-1.
			string arquivoAudio = dbMan.campoValor(perguntasPartida[perguntaNumero].Split("|"[0]),"arquivoAudio") ;
			// Relative path built from narrator, format and file name, e.g. narrator "n1",
			// extension "mp3", file "q7" gives "audiopergunta/n1/mp3/q7.mp3".
			string url = "audiopergunta/"+narrador+"/"+extensao+"/"+arquivoAudio+"."+extensao;			
			if(Conectividade.internetDisponivel()){				
				CoroutineWithData cd = new CoroutineWithData(this, fug.w(url,null));//--INICIA O DOWNLOAD (WEB)
				// Suspends until the wrapped download coroutine finishes, so cd.www is complete
				// when it is read on the next line.
				yield return cd.coroutine;                                          //--ESPERA O RESULTADO DO DOWNLOAD (WEB)	
				var download = cd.www;                                              //--OBJETO DE DOWNLOAD (WEB)	
				// Destroys the previous runtime clip before assigning a new one, so clips from
				// earlier questions do not pile up in memory.
				if(GameObject.Find("pergunta").GetComponent<AudioSource>().clip!=null){Destroy(GameObject.Find("pergunta").GetComponent<AudioSource>().clip);}			
				// Only "mp3" and "ogg" are decoded, mapped to AudioType.MPEG and
				// AudioType.OGGVORBIS respectively, with streaming and 3D both off.
				if(extensao=="mp3"){GameObject.Find("pergunta").GetComponent<AudioSource>().clip=download.GetAudioClip(false,false,AudioType.MPEG);}else if(extensao=="ogg"){GameObject.Find("pergunta").GetComponent<AudioSource>().clip=download.GetAudioClip(false,false,AudioType.OGGVORBIS);}
				// Disposed only after GetAudioClip has produced the clip from the downloaded data.
				download.Dispose();				
			}
		}
	}
	
	/// <summary>
	/// Clears the championship flag, brings back the timer music if the question music is silent or
	/// stopped, then slides the four answer buttons in one at a time and starts the countdown.
	/// </summary>
	private IEnumerator apresentarPergunta_alternativas() {
		//--Signalização de retorno de resposta Campeonato
		respostaCampeonatoProcessada = false;

		// The timer music fades to the volume stored in its script_volumeOriginal over 0.5 s only
		// when the question music is muted or not playing.
		if(GameObject.Find("musicaPergunta").GetComponent<AudioSource>().volume == 0 
			|| !GameObject.Find("musicaPergunta").GetComponent<AudioSource>().isPlaying){
			
			iTween.AudioTo(
					GameObject.Find ("musicaTempo"),
					iTween.Hash(
					"volume",                                                 GameObject.Find ("musicaTempo").GetComponent<script_volumeOriginal>().volume,
					"time",                                                   0.5f
				)
			);
		}
		
		containerApresentador.Find("apresentador").GetComponent<script_expressao>().pararDeFalar();
		
		//--Saída da pergunta / Entrada do tempo
		panel.abrir("panelAlternativas",1);
		
		// The click sound for each arriving button is skipped while recording video; the same
		// check guards the timer start at the end.
		if(!modoGravaocaoVideo){
			GameObject.Find("alternativa").GetComponent<AudioSource>().Play();
		}
		
		// On low-performance hardware the button is placed at x=365 instantly instead of tweening
		// there over 0.5 s.
		if(Usuario.hardwareBaixaPerformance()){
			fug.v3(
				GameObject.Find("db_btnHMGSResposta1Click").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, 
				365f
			);
		}else{
			iTween.MoveTo(
				GameObject.Find("db_btnHMGSResposta1Click"),
				iTween.Hash(
					"x",
					365,
					"islocal",
					true,
					"time",
					0.5f
				)
			);
		}
		
		// The 0.2 s pauses stagger the four buttons, so the last one starts moving about 0.6 s
		// after the first and the timer starts about 0.8 s after the first.
		yield return new WaitForSeconds(0.2f);
		
		if(!modoGravaocaoVideo){
			GameObject.Find("alternativa").GetComponent<AudioSource>().Play();
		}
		
		if(Usuario.hardwareBaixaPerformance()){
			fug.v3(
				GameObject.Find("db_btnHMGSResposta2Click").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, 
				365f
			);
		}else{
			iTween.MoveTo(
				GameObject.Find("db_btnHMGSResposta2Click"),
				  iTween.Hash(
						"x",
						365,
						"islocal",
						true,
						"time",
						0.5f
					)
			);
		}
		
		yield return new WaitForSeconds(0.2f);
		
		if(!modoGravaocaoVideo){
			GameObject.Find("alternativa").GetComponent<AudioSource>().Play();
		}
		
		if(Usuario.hardwareBaixaPerformance()){
			fug.v3(
				GameObject.Find("db_btnHMGSResposta3Click").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, 
				365f
			);
		}else{
			iTween.MoveTo(
				GameObject.Find("db_btnHMGSResposta3Click"),
				iTween.Hash(
					"x",
					365,
					"islocal",true,
					"time",0.5f
				)
			);
		}
		
		yield return new WaitForSeconds(0.2f);
		
		if(!modoGravaocaoVideo){
			GameObject.Find("alternativa").GetComponent<AudioSource>().Play();
		}
		
		if(Usuario.hardwareBaixaPerformance()){
			fug.v3(
				GameObject.Find("db_btnHMGSResposta4Click").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, 
				365f
			);
		}else{
			iTween.MoveTo(
				GameObject.Find("db_btnHMGSResposta4Click"),
				iTween.Hash(
					"x",365,
					"islocal",true,
					"time",0.5f
				)
			);
		}
		
		yield return new WaitForSeconds(0.2f);
		
		// Here the current question is at index perguntaNumero-1; its "tempo" field sets the
		// countdown length.
		string[] perguntaDados = perguntasPartida[perguntaNumero-1].Split("|"[0]);
		
		// In video-recording mode the countdown and options panel are left alone here and are
		// started through contarTempoParaQuestaoDuranteGravacaoVideo instead.
		if(!modoGravaocaoVideo){
			GameObject.Find("tempoCircular").GetComponent<script_tempoCircular>().tempo = float.Parse(dbMan.campoValor(perguntaDados,"tempo"));
			GameObject.Find("tempoCircular").GetComponent<script_tempoCircular>().reduzir();
			// Slides panelOpcoes to x=0 over 2 s; responderPergunta and the answer coroutines
			// slide it back to x=242.
			iTween.MoveTo(
				panel.retornarPanel("panelOpcoes").gameObject,
				iTween.Hash(
					 "x",                                     0,
					 "islocal",                               true,
					 "time",                                  2
				)
			);
		}
	}
	
	/// <summary>
	/// Same countdown start and options-panel slide as the end of apresentarPergunta_alternativas,
	/// exposed publicly for the video-recording mode where that step is skipped.
	/// </summary>
	public void contarTempoParaQuestaoDuranteGravacaoVideo(){
		string[] perguntaDados = perguntasPartida[perguntaNumero-1].Split("|"[0]);
		GameObject.Find("tempoCircular").GetComponent<script_tempoCircular>().tempo = float.Parse(dbMan.campoValor(perguntaDados,"tempo"));
		GameObject.Find("tempoCircular").GetComponent<script_tempoCircular>().reduzir();
		iTween.MoveTo(
			panel.retornarPanel("panelOpcoes").gameObject,
			iTween.Hash(
				"x",
				0,
				"islocal",
				true,
				"time",
				2
			)
		);	
	}
	
	/// <summary>
	/// Starts the after-answer media, records the remaining time, hides the options panel and hands
	/// the answer to the coroutine for the current mode; modes not listed do nothing further.
	/// </summary>
	public void responderPergunta(int alternativa, int botaoNumero){	
		StartCoroutine(apresentarPerguntaMidia("aposResposta"));
		
		// Read before any mode coroutine runs, because those coroutines call parar() on the same
		// timer before their first yield.
		partidaOnline_JogadorLocalTempoResposta = GameObject.Find ("tempoCircular").GetComponent<script_tempoCircular>().tempoAtual;
		
		iTween.MoveTo(
			panel.retornarPanel("panelOpcoes").gameObject,
			iTween.Hash(
				"x",                                     
				242,
				"islocal",                               
				true,
				"time",                                  
				2
			)
		);

		if(modo == modoJogo.partidaSimples){
			StartCoroutine(processarRespostaPartidaSimples(alternativa, botaoNumero));
		}

		
		// This else-if chain is separate from the partidaSimples check above, so partidaSimples
		// matches only that first branch.
		if(modo == modoJogo.partidaEnviandoDesafio
			|| modo == modoJogo.campeonatoEnviandoDesafio){		
			StartCoroutine(processarRespostaEnvioDesafio(alternativa, botaoNumero));		
		}else if(modo == modoJogo.campeonatoOnline 
			|| modo == modoJogo.campeonatoComRobo 
			|| modo == modoJogo.partidaDesafioOnline 
			|| modo == modoJogo.partidaRecebendoDesafio 
			|| modo == modoJogo.campeonatoRecebendoDesafio){
			
			StartCoroutine(processarRespostaPartidaComAdversario(alternativa,botaoNumero));			
		}
	}
	
	/// <summary>
	/// Draws a card of 1 to 3 (Random.Range with int bounds excludes the upper bound), shows it,
	/// reports it in online modes, and disables that many wrong answer buttons.
	/// </summary>
	public void processarCarta(){
		int cartaValor = Random.Range(1,4);
		
		lbl("lblResultadoCarta").text = cartaValor.ToString();
		
		efeito("efeitoArcaneExplosionGreen","lblResultadoCarta","NGUI");
		
		GameObject.Find("newLevel").GetComponent<AudioSource>().Play();		
		
		if(modo == modoJogo.campeonatoOnline 
			|| modo == modoJogo.campeonatoComRobo 
			|| modo == modoJogo.partidaDesafioOnline){
				
			// The card is stored and sent to the opponent only when modoJogoOnline is "1" or "2";
			// the card time is formatted with InvariantCulture so the decimal separator is always
			// '.'.
			if(modoJogoOnline == "1" || modoJogoOnline == "2"){		
				partidaOnline_pgCartaValor = cartaValor.ToString();
				partidaOnline_pgCartaUtilizadaNaPergunta = perguntaNumero.ToString();
				partidaOnline_pgCartaUtilizadaNaPerguntaTempo = GameObject.Find ("tempoCircular").GetComponent<script_tempoCircular>().tempoAtual.ToString(System.Globalization.CultureInfo.InvariantCulture);			
				
				enviarAcao("adversarioOnlineCarta",cartaValor.ToString());
			}
		}
		
		string[] perguntaDados = perguntasPartida[perguntaNumero-1].Split("|"[0]);
		
		//--Retira respostas erradas excedentes do personagem
		int btnsRemovidosPersonagem = 0;
		// Scans buttons 1 to 4 in order, disabling wrong ones until cartaValor are gone, e.g. card
		// 2 with the correct text on button 1 disables buttons 2 and 3 and stops at 4.
		for(int btnResposta=1;btnResposta<=4;btnResposta++){
			Transform loc = GameObject.Find("db_btnHMGSResposta" + btnResposta.ToString() + "Click").transform;
			
			// A button counts as wrong when its script_text value differs from the record's
			// "correta" field.
			if(loc.GetComponent<script_text>().texto != dbMan.campoValor(perguntaDados,"correta")){
				if(btnsRemovidosPersonagem < cartaValor){
					
					btnsRemovidosPersonagem++;
					fug.ativarDesativarBotao(loc.gameObject,false,false);
					loc.GetComponent<Collider>().enabled=false;
					
				}else{
					break;
				}
			}			
		}
	}
	
	/// <summary>
	/// Void wrapper that starts processarCartaPartidaAdversarioOnline as a coroutine on this
	/// component.
	/// </summary>
	public void processarCartaPartidaAdversarioOnline_void(int valorCarta){
		StartCoroutine(processarCartaPartidaAdversarioOnline(valorCarta));
	}
	
	/// <summary>
	/// Fills the tituloRefCarta template by replacing "{nome}" with the opponent's name and "{n}"
	/// with the card value.
	/// </summary>
	public IEnumerator processarCartaPartidaAdversarioOnline(int valorCarta) {
		string txt = GameObject.Find("tituloRefCarta").GetComponent<UILabel>().text.Replace("{nome}", adversario.nome).Replace("{n}", valorCarta.ToString());		
		
		// While the local player is still answering, the message slides in on a side panel and
		// leaves again after 2 s; otherwise the card icon and value are shown with a punch-scale
		// effect and stay visible.
		if(aguardandoRespostaOnline_Local){
			GameObject.Find("alternativa").GetComponent<AudioSource>().Play();
		
			GameObject.Find ("panelAcaoAdversarioOnline2").GetComponent<UIPanel>().enabled = true;
			GameObject.Find ("tituloAcaoAdversaioOnline2").GetComponent<UILabel>().text = txt;
			
			// "ignoretimescale" keeps this slide running at normal speed even if Time.timeScale is
			// changed.
			iTween.MoveTo(
				GameObject.Find ("panelAcaoAdversarioOnline2"),
				iTween.Hash(
					"x",-40,
					"islocal",true,"ignoretimescale",true,"time",1
				)
			);	
		}else{
			GameObject.Find("iconeCartaBase").GetComponent<UISprite>().enabled=true;
			GameObject.Find("valorCartaBase").GetComponent<UILabel>().enabled=true;
			GameObject.Find("valorCartaBase").GetComponent<UILabel>().text = valorCarta.ToString();
			
			iTween.PunchScale(
				GameObject.Find ("iconeCartaBase"),
				iTween.Hash(
					"amount",new Vector3(1,1,1),
					"time",1
				)
			);
			
			iTween.PunchScale(
				GameObject.Find ("valorCartaBase"),
				iTween.Hash(
					"amount",new Vector3(1,1,1),
					"time",1
				)
			);
			
			GameObject.Find ("tituloAcaoAdversaioOnline").GetComponent<UILabel>().text = txt;
		}
		
		yield return new WaitForSeconds(2f);
		
		// The flag is read again after the 2 s wait, so the slide-out depends on its value at that
		// moment rather than at the start.
		if(aguardandoRespostaOnline_Local){	
			iTween.MoveTo(
				GameObject.Find ("panelAcaoAdversarioOnline2"),
				iTween.Hash(
					"x",330,
					"islocal",true,"ignoretimescale",true,"time",1
				)
			);	
		}
	}
	
	/// <summary>
	/// Counts a hit, stops the timer, reveals the correct button, plays feedback and a character
	/// reaction, then clears the board and starts the next question about 3.5 s later.
	/// </summary>
	private IEnumerator processarRespostaPartidaSimples(int alternativa, int botaoNumero){
		string[] perguntaDados = perguntasPartida[perguntaNumero-1].Split("|"[0]);
		
		//--Caso o player selecione o valor correto
		if(dbMan.campoValor(perguntaDados,"correta") == alternativa.ToString()){	
			quantidadeAcertosPartidaSimples++;
		}
			
		// On the last question the final report request starts immediately, in parallel with the
		// reveal animations below.
		if(perguntaNumero == totalPerguntas){
			//--Envia a quantidade de acertos e recebe o relatorio de pontos
			StartCoroutine (comunicarFinalPartida_receberRelatorioPontos());
		}
		
		//--Para o tempo preventivamente
		GameObject.Find ("tempoCircular").GetComponent<script_tempoCircular>().parar();	
		
		//--Posiciona as variáveis para tratar a remoção dos botões
		int alternativaCorreta = int.Parse( dbMan.campoValor(perguntaDados,"correta"));
		Transform btnSelecionado = panel.Find("panelAlternativas","db_btnHMGSResposta"+ botaoNumero.ToString() +"Click");
		// Resolved through the db_btnHMGSRespostaN_alternativaReal fields, which hold the real
		// alternative shown on each button; btnCorreto stays 0 when none of them equals the
		// correct alternative.
		int btnCorreto = 0;
		
		if(db_btnHMGSResposta1_alternativaReal == alternativaCorreta){
			btnCorreto = 1;
		}else if(db_btnHMGSResposta2_alternativaReal == alternativaCorreta){
			btnCorreto = 2;
		}else if(db_btnHMGSResposta3_alternativaReal == alternativaCorreta){
			btnCorreto = 3;
		}else if(db_btnHMGSResposta4_alternativaReal == alternativaCorreta){
			btnCorreto = 4;
		}
		
		//--Move os objetos
		if(botaoNumero!=1 && btnCorreto!=1){		
			if(Usuario.hardwareBaixaPerformance()){
				fug.v3(
					GameObject.Find ("db_btnHMGSResposta1Click").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, 
					-400f
				);
			}else{
				iTween.MoveTo(
					GameObject.Find("db_btnHMGSResposta1Click"),
					iTween.Hash(
						"x",                                    -400,
						"islocal",                              true,
						"time",                                 0.5f
					)
				);
			}
		}
		
		if(botaoNumero!=2 && btnCorreto!=2){
			if(Usuario.hardwareBaixaPerformance()){
				fug.v3(
					GameObject.Find ("db_btnHMGSResposta2Click").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, 
					-400f
				);
			}else{
				iTween.MoveTo(
					GameObject.Find("db_btnHMGSResposta2Click"),
					iTween.Hash(
						"x",                                   -400,
						"islocal",                             true,
						"time",                                0.5f
					)	
				);
			}
		}
		
		if(botaoNumero!=3 && btnCorreto!=3){	
			if(Usuario.hardwareBaixaPerformance()){
				fug.v3(
					GameObject.Find ("db_btnHMGSResposta3Click").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, 
					-400f
				);
			}else{
				iTween.MoveTo(
					GameObject.Find("db_btnHMGSResposta3Click"),
					iTween.Hash(
						"x",                                   -400,
						"islocal",                             true,
						"time",                                0.5f
					)	
				);
			}
		}
		
		if(botaoNumero!=4 && btnCorreto!=4){
			if(Usuario.hardwareBaixaPerformance()){
				fug.v3(
					GameObject.Find ("db_btnHMGSResposta4Click").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, 
					-400f
				);
			}else{
				iTween.MoveTo(
					GameObject.Find("db_btnHMGSResposta4Click"),
					iTween.Hash(
						"x",                                    -400,
						"islocal",                              true,
						"time",                                 0.5f
					)
				);
			}
		}
		
		iTween.MoveTo(
			panel.retornarPanel("panelOpcoes").gameObject,
			iTween.Hash(
				"x", 242,
				"islocal", true,
				"time", 2
			)
		);
		
		_animacoes.GetComponent<script_animacoesGameShow>().finalizarAnimacoesTransicaoCameraJogo();
		
		Transform icone_erroAcerto = panel.Find("panelAlternativas","icone_erroAcerto");

		// The hit/miss icon gets a local x of 795 and the world y of the selected button, so it
		// lines up beside the chosen answer.
		fug.v3(
			icone_erroAcerto, fug.v3Prop.localPosition, fug.v3TipoValor.x, 795f
		);
		
		fug.v3(
			icone_erroAcerto, fug.v3Prop.position, fug.v3TipoValor.y, btnSelecionado.position.y
		);		

		iTween.PunchScale(icone_erroAcerto.gameObject, iTween.Hash("amount",new Vector3(1,1,1),"time",1));
		
		//--Verifica se acertou
		if(dbMan.campoValor(perguntaDados,"correta") == alternativa.ToString()){
			//--Aplausos
			GameObject.Find("aplausos").GetComponent<AudioSource>().volume = panel.Find("panelVolume","sliderEfeitos").GetComponent<UISlider>().value;			
			GameObject.Find("aplausos").GetComponent<AudioSource>().Play();
			icone_erroAcerto.Find("icone").GetComponent<UISprite>().spriteName = "icone_acerto";
			if(!Usuario.hardwareBaixaPerformance()){
				efeito("efeitoArcaneExplosionGreen",icone_erroAcerto,"NGUI");
			}						
			
			//--SFX Acerto
			GameObject.Find("acerto").GetComponent<AudioSource>().Play();
			
			//--Pinta o botão
			btnSelecionado.Find("Label").GetComponent<UILabel>().color = new Color(0.75f,1f,0.75f);
		}else{
			// On a miss the correct button's label is tinted green and the chosen one red; both
			// are reset to white before the next question.
			GameObject.Find("db_btnHMGSResposta" + btnCorreto.ToString() + "Click/Label").GetComponent<UILabel>().color = new Color(0.5f,1f,0.5f);		
			
			//--Pinta o botão
			btnSelecionado.Find("Label").GetComponent<UILabel>().color = new Color(1,0.75f,0.75f);

			//--Exibe a simbolo de erro
			icone_erroAcerto.Find("icone").GetComponent<UISprite>().spriteName = "icone_erro";
			
			//--SFX Erro
			GameObject.Find("erro").GetComponent<AudioSource>().Play();
		}
		
		yield return new WaitForSeconds(1f);

		if(dbMan.campoValor(perguntaDados,"correta") == alternativa.ToString()){
			//--Efeito na imagem/personagem
			if(Usuario.masculino()=="0"){
				player1.Find("base3").GetComponent<Animation>().CrossFade(fug.itemAleatorio("palmas","agradecida","comemoracaoTchauzinho","poseDelicada"));
			}else{
				player1.Find("base3").GetComponent<Animation>().CrossFade(fug.itemAleatorio("palmas","comemoracaoBracosErguidos","comemoracaoPunho","contandoVantagem"));
			}
			
			player1.GetComponent<script_olhos>().mudarImagem("feliz");
		}else{
			GameObject.Find("ooh").GetComponent<AudioSource>().Play();			
			player1.GetComponent<script_expressao>().triste();		
			
			string animacaoSelecionada;
			
			if(Usuario.gender == "0" || Usuario.gender == "female"){
				animacaoSelecionada = fug.itemAleatorio("derrota","envergonhada","voceEnlouqueceu","chorando","bravinha");					
			}else{
				animacaoSelecionada = fug.itemAleatorio("derrota","pisadaNaBola","pisadaNaBolaSeuMadruga","deixaPraLa");
			}
			
			player1.Find("base3").GetComponent<Animation>().CrossFade(animacaoSelecionada);
			
			string olhar = "dor";
			// These animations keep their current eyes; only "derrota", "chorando" and
			// "pisadaNaBolaSeuMadruga" switch the eyes to "dor".
			if(animacaoSelecionada == "envergonhada" || animacaoSelecionada == "voceEnlouqueceu" || animacaoSelecionada == "pisadaNaBola" || animacaoSelecionada=="deixaPraLa" || animacaoSelecionada == "bravinha"){
				olhar = string.Empty;
			}
			
			if(olhar != string.Empty){
				player1.GetComponent<script_olhos>().mudarImagem(olhar);	
			}			
		}
		
		yield return new WaitForSeconds(0.5f);

		iTween.AudioTo(
			GameObject.Find ("aplausos"),
			iTween.Hash(
				"volume",                                         0,
				"time",                                           2
			)
		);
		
		//--Remove os botoes selecionados
		iTween.MoveTo(
			panel.Find("panelAlternativas","db_btnHMGSResposta"+ botaoNumero.ToString() +"Click").gameObject,
			iTween.Hash(
				"x",                                            -400,
				"islocal",                                      true,
				"time",                                         0.5f
			)
		);
		
		iTween.MoveTo(
			icone_erroAcerto.gameObject,
            iTween.Hash(
				"x",                                            -95,
				"islocal",                                      true,
				"time",                                         0.5f
			)
		);
		
		//--Caso tenha errado remove o correto
		if(botaoNumero != btnCorreto){
			
			iTween.MoveTo(
				panel.Find("panelAlternativas","db_btnHMGSResposta"+ btnCorreto.ToString() +"Click").gameObject,
				iTween.Hash(
					"x",                                      -400,
					"islocal",                                true,
					"time",                                   0.5f
				)
			);
		}
		
		//--Pula para próxima pergunta
		yield return new WaitForSeconds(2f);

		GameObject.Find("aplausos").GetComponent<AudioSource>().volume = panel.Find("panelVolume","sliderEfeitos").GetComponent<UISlider>().value;			
		GameObject.Find("aplausos").GetComponent<AudioSource>().Stop();
		GameObject.Find("db_btnHMGSResposta" + btnCorreto.ToString() + "Click/Label").GetComponent<UILabel>().color = new Color(1f,1f,1f);		
		btnSelecionado.Find("Label").GetComponent<UILabel>().color = new Color(1f,1f,1f);
		StartCoroutine(apresentarPergunta());
	}
	
	/// <summary>
	/// Records the answer for the challenge, stops the timer, and on the last question sends the
	/// challenge; unlike single play, the correct answer is not revealed and every button except
	/// the chosen one leaves at once.
	/// </summary>
	private IEnumerator processarRespostaEnvioDesafio(int alternativa, int botaoNumero){
		string[] perguntaDados = perguntasPartida[perguntaNumero-1].Split("|"[0]);
		
		//--Caso o player selecione o valor correto
		if(dbMan.campoValor(perguntaDados,"correta") == alternativa.ToString()){	
			quantidadeAcertosPartidaSimples++;
		}
		
		// Stores the chosen alternative number and the timer's current value in the local
		// recorded-answer strings before the timer is stopped.
		atualizarPartidaGravada(true,alternativa);
		
		//--Para o tempo preventivamente
		GameObject.Find ("tempoCircular").GetComponent<script_tempoCircular>().parar();	
		
		if(perguntaNumero == totalPerguntas){
			// Called directly rather than as a coroutine, so it runs before the button animations
			// below start.
			comunicarFinalPartida_enviarDesafio();							
		}
		
		//--Posiciona as variáveis para tratar a remoção dos botões
		int alternativaCorreta = int.Parse( dbMan.campoValor(perguntaDados,"correta"));
		Transform btnSelecionado = panel.Find("panelAlternativas","db_btnHMGSResposta"+ botaoNumero.ToString() +"Click");
		int btnCorreto = 0;
		
		if(db_btnHMGSResposta1_alternativaReal == alternativaCorreta){
			btnCorreto = 1;
		}else if(db_btnHMGSResposta2_alternativaReal == alternativaCorreta){
			btnCorreto = 2;
		}else if(db_btnHMGSResposta3_alternativaReal == alternativaCorreta){
			btnCorreto = 3;
		}else if(db_btnHMGSResposta4_alternativaReal == alternativaCorreta){
			btnCorreto = 4;
		}
			
		//--Move os objetos
		if(botaoNumero!=1){			
			if(Usuario.hardwareBaixaPerformance()){
				fug.v3(
					GameObject.Find ("db_btnHMGSResposta1Click").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, 
					-400f
				);
			}else{
				iTween.MoveTo(
					GameObject.Find("db_btnHMGSResposta1Click"),
					iTween.Hash(
						"x", -400,
						"islocal", true,
						"time", 0.5f
					)
				);
			}
		}
		
		if(botaoNumero!=2){		
			if(Usuario.hardwareBaixaPerformance()){
				fug.v3(
					GameObject.Find ("db_btnHMGSResposta2Click").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, 
					-400f
				);
			}else{
				iTween.MoveTo(
					GameObject.Find("db_btnHMGSResposta2Click"),
					iTween.Hash(
						"x",                                   -400,
						"islocal",                             true,
						"time",                                0.5f
					)
				);
			}
		}
		
		if(botaoNumero!=3){			
			if(Usuario.hardwareBaixaPerformance()){
				fug.v3(
					GameObject.Find ("db_btnHMGSResposta3Click").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, 
					-400f
				);
			}else{
				iTween.MoveTo(
					GameObject.Find("db_btnHMGSResposta3Click"),
					iTween.Hash(
						"x",                                   -400,
						"islocal",                             true,
						"time",                                0.5f
					)
				);
			}
		}
		
		if(botaoNumero!=4){			
			if(Usuario.hardwareBaixaPerformance()){
				fug.v3(
					GameObject.Find ("db_btnHMGSResposta4Click").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, 
					-400f
				);
			}else{
				iTween.MoveTo(
					GameObject.Find("db_btnHMGSResposta4Click"),
					iTween.Hash(
						"x",                                    -400,
						"islocal",                              true,
						"time",                                 0.5f
					)
				);
			}
		}
		
		iTween.MoveTo(
			panel.retornarPanel("panelOpcoes").gameObject,
			iTween.Hash(
				"x",                 242,
				"islocal",           true,
				"time",              2
			)
		);
		
		_animacoes.GetComponent<script_animacoesGameShow>().finalizarAnimacoesTransicaoCameraJogo();
		
		yield return new WaitForSeconds(1f);
		// The chosen button leaves 1 s after the others, then the next question starts without any
		// further wait.
		iTween.MoveTo(
			panel.Find("panelAlternativas","db_btnHMGSResposta"+ botaoNumero.ToString() +"Click").gameObject,
		    iTween.Hash(
				"x",                                    -400,
				"islocal",                              true,
				"time",                                 0.5f
			)
		);
		
		StartCoroutine(apresentarPergunta());	
	}
	
	/// <summary>
	/// Marks the opponent as having given up (value 2); the result runs immediately only when the
	/// local player is not waiting on their own answer.
	/// </summary>
	public void processarDesistenciaAdversarioOnline(){
		partidaOnline_JogadorAdversarioDemaisOpcoes = 2; //--desistencia
		if(!aguardandoRespostaOnline_Local){StartCoroutine(processarRespostaPartidaComAdversario_Resultado());}
	}
	
	/// <summary>
	/// The opponent's alternativa is a hit flag: 1 means correct, any other value means wrong; the
	/// opponent's own reported time is stored here.
	/// </summary>
	public void processarRespostaAdversarioOnline(int alternativa, float tempoResposta){		
		bool acertou = alternativa == 1;
		
		aguardandoRespostaOnline_Adversario = false;
		partidaOnline_JogadorAdversarioAcertou = acertou;
		partidaOnline_JogadorAdversarioTempoResposta = tempoResposta;
		if(partidaOnline_JogadorAdversarioAcertou){partidaOnline_JogadorAdversario_acertos++;}	
			
		atualizarPartidaGravada(false,alternativa);		
	
		//--Adianta o final da fase por golden gol
		if(perguntaNumero>=iniciarGoldenGolNaPergunta){
			print(aguardandoRespostaOnline_Local);
			if(aguardandoRespostaOnline_Local){
				panel.fechar("panelAlternativas",1);
				
				aguardandoRespostaOnline_Local = false;
				if(acertou){
					processarRespostaPartidaComAdversario_continuacao(0);
				}else{
					processarRespostaPartidaComAdversario_continuacao(1);
				}				
			}
		}
		
		// Once the local player is not waiting, including just after the golden-goal branch
		// cleared the flag, the comparison result coroutine starts.
		if(!aguardandoRespostaOnline_Local){	
			print("processarRespostaPartidaComAdversario_Resultado - processarRespostaAdversarioOnline");
			StartCoroutine(processarRespostaPartidaComAdversario_Resultado());
		}		
	}
	
	/// <summary>
	/// Here alternativa is a hit flag (1 correct, 0 wrong), not a button number; it updates the
	/// local hit count and the local recorded answers.
	/// </summary>
	private void processarRespostaPartidaComAdversario_continuacao(int alternativa){
		bool acertou = alternativa == 1;		
		partidaOnline_JogadorLocalAcertou = acertou;
		if(partidaOnline_JogadorLocalAcertou){partidaOnline_JogadorLocal_acertos++;}	
			
		atualizarPartidaGravada(true,alternativa);
	}
	
	/// <summary>
	/// Appends one answer and one time to either the local or the opponent's comma-separated
	/// strings; both strings must be non-null because Length is read.
	/// </summary>
	private void atualizarPartidaGravada(bool jogadorLocal, int alternativa){
		string partidaRespostas = partidaOnline_pgRespostas;
		string partidaTempo = partidaOnline_pgTempoRespostas;
			
		if(!jogadorLocal){
			partidaRespostas = partidaOnline_pgRespostas_adversario;
			partidaTempo = partidaOnline_pgTempoRespostas_adversario;
		}
		
		// A comma is added only when the string already has content, so "" becomes "2" and "3"
		// becomes "3,2".
		partidaRespostas += partidaRespostas.Length > 0 ? "," : string.Empty;
		partidaTempo += partidaTempo.Length > 0 ? "," : string.Empty;
		
		partidaRespostas += alternativa.ToString();
		
		// The time always comes from the local countdown's current value, even for opponent
		// entries, formatted with InvariantCulture, e.g. 7.5 is written as "7.5".
		partidaTempo += GameObject.Find ("tempoCircular").GetComponent<script_tempoCircular>().tempoAtual.ToString(System.Globalization.CultureInfo.InvariantCulture);
		
		if(jogadorLocal){
			partidaOnline_pgRespostas = partidaRespostas; 
			partidaOnline_pgTempoRespostas = partidaTempo;
		}else{
			partidaOnline_pgRespostas_adversario = partidaRespostas; 
			partidaOnline_pgTempoRespostas_adversario = partidaTempo;
		}
	}
}
