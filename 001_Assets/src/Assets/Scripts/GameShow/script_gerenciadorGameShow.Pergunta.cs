/*
 * Presents each quiz question of the game show. It resets the studio, puppets and panels, fills
 * the four answer buttons in shuffled order from a '|'-separated question record, and reads the
 * question aloud or waits a time based on its text. It then hands over either to the local
 * alternatives coroutine or to online synchronization. Media attached to a question is shown on
 * the big screen by a separate coroutine, which runs once when the question starts and once after
 * the answer, and finds the media under the one-based question number in
 * downloadMidia.htPerguntaMidia. perguntaNumero is the shared cursor: it is read both before and
 * after apresentarPergunta increments it, so the order of calls around that increment decides
 * which question record and which media entry are used.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

using Glow11;

public partial class script_gerenciadorGameShow : MonoBehaviour {

/// <summary>
/// Called with "inicioPergunta" from apresentarPergunta; any other value is treated as the
/// after-answer moment, which the code compares against "aposResposta". The question's
/// apresentarImagemAposResposta field decides when GIF and still images appear: with "0" they are
/// shown at question start, and with "1" only after the answer. Audio only ever plays at question
/// start.
/// </summary>
IEnumerator apresentarPerguntaMidia(string momento) {
	if (Application.loadedLevelName == "_aberturas") yield break;

	// One-based number of the question being started. apresentarPergunta starts this coroutine
	// before it increments perguntaNumero, and the body runs up to its first yield at once, so
	// perguntaNumero is still the zero-based index here. Example: on the third question
	// perguntaNumero is 2, so pn is 3.
	int pn=perguntaNumero+1;

	// After the answer, perguntaNumero has already been incremented, so the media of the question
	// just answered sits under pn-1. Example: after question 3, perguntaNumero is 3, pn is 4, and
	// the key is 3.
	if (!downloadMidia.htPerguntaMidia.ContainsKey(momento=="inicioPergunta" ? pn : pn-1)) yield break;

	
	string apresentarImagensAposResposta = string.Empty;
	if (momento=="inicioPergunta") {
		focarTelao2 = true;
		focoCamera = "telao";
		apresentarImagensAposResposta = dbMan.campoValor(perguntasPartida[perguntaNumero].Split('|'),"apresentarImagemAposResposta");
	yield return new WaitForSeconds(1); //espera a animação do telão se abrir
	} else {
		// This is the same shift as above: index perguntaNumero-1 holds the record of the question
		// just answered, and pn is brought back to that question's one-based number so the rest of
		// the method works on it.
		apresentarImagensAposResposta = dbMan.campoValor(perguntasPartida[perguntaNumero-1].Split('|'),"apresentarImagemAposResposta");
	pn--; //pega o perguntaNumero anterior, pois neste momento o perguntaNumero ja foi incrementado com a próxima pergunta
	}



	#region "aagora itera para destruir as imagens relacionadas"
				// Frees the media of every earlier question, keys 1 to pn-1; with pn 3 that is
				// keys 1 and 2. Errors on each item are ignored, so one broken entry does not stop
				// the rest from being freed.
				for (int i=1; i <= (pn-1); i++) {
				if (downloadMidia.htPerguntaMidia.ContainsKey(i))
				foreach (downloadItem di in downloadMidia.htPerguntaMidia[i]) {

							try {
							di.byteArray = null;
							GameObject.Destroy(di.image);
							} catch (Exception) { }
						}
				}
	#endregion



	// Checked again because the start branch only checked before its one-second wait; if there is
	// no entry, there is nothing to show.
	if (!downloadMidia.htPerguntaMidia.ContainsKey(pn)) yield break;
	#region "existe elementos para essa pergunta, apresenta"
		// Only the last matching item's urlId is kept for each kind, since these are assigned
		// rather than appended. They are added to the match history once, after all items are
		// handled.
		string partidaOnline_pgMusicas_Adicionar = string.Empty;
		string partidaOnline_pgImagens_Adicionar = string.Empty;
		
		int qntMidia = downloadMidia.htPerguntaMidia[pn].Count;

		for(int i=0; i <= (qntMidia-1); i++) {
			downloadItem di = downloadMidia.htPerguntaMidia[pn][i];

			// Each item gets up to ten attempts. An exception waits one second and retries, while
			// a success sets the counter to 11 so the loop ends without waiting. Example: two
			// failures and then a success mean three attempts and two seconds of waiting.
			int tentativas=1;
			while (tentativas<=10) {
				try {

				#region "REGISTROS HISTORICO"
					if (momento=="inicioPergunta") { //registra mp3 apresentado
						if (di.tipo == midiaTipo.audioHtml5 || di.tipo == midiaTipo.audioInterno) {
							partidaOnline_pgMusicas_Adicionar = di.urlId;
						}
					}

					// Images are recorded only when they are shown at question start; images shown
					// after the answer are not recorded here.
					if (momento == "inicioPergunta" && apresentarImagensAposResposta=="0") {
						//DIFERENTE DE AUDIO, O VIDEO E IMAGEM SÃO REGISTRADOS E APRESENTADOS MESMO INICIANDO O PROCESSO. 
						if (di.tipo == midiaTipo.animacaoGif || di.tipo == midiaTipo.imagemEstatica) {
							partidaOnline_pgImagens_Adicionar = di.urlId;
						}
					} 
					
				#endregion


					if (di.tipo == midiaTipo.animacaoGif) {
						if ((momento == "inicioPergunta" && apresentarImagensAposResposta=="0") ||
							(momento == "aposResposta" && apresentarImagensAposResposta=="1")) {//dados de pergunta "animacao", pois as animações vão descongelar automaticamente em loop
						

						//update 11.05.2015 destruindo o player de video e criando novamente resolve bug falha versão pc
						if (telaoMidiaVideo)
						{
							// The GIF player object is destroyed together with its texture and
							// rebuilt from the scene object named telaoMidiaVideo, so each GIF
							// starts on a fresh player. Any leftover clone found by name is
							// removed first.
							if (telaoMidiaVideo.GetComponent<Renderer>().material.mainTexture != null) {
								Destroy(telaoMidiaVideo.GetComponent<Renderer>().material.mainTexture);
							}

								Destroy(telaoMidiaVideo);
						}

						if (GameObject.Find("telaoMidiaVideo(Clone)")) {
							Destroy (GameObject.Find("telaoMidiaVideo(Clone)"));
						}
						telaoMidiaVideo = (GameObject)Instantiate(GameObject.Find("telaoMidiaVideo"));

							
							if (Usuario.hardwareBaixaPerformance()) {
							}
							
							
							Debug.Log("[pn]:"+pn+" ("+momento+") - APRESENTANDO animacaoGif:"+di.url);
							print("di.byteArray.Length:"+di.byteArray.Length);
							var stream = new System.IO.MemoryStream(di.byteArray); //converter o bytearray pra stream

							telaoMidiaVideo.GetComponent<zneGifComponent>().LoadGifClipByStream(stream);
							// A width above zero means the stream has already been decoded, so the
							// completion handler runs now; otherwise the handler is attached to
							// the clip's completion event and runs later.
							if (telaoMidiaVideo.GetComponent<zneGifComponent>()._clip.GetWidth()>0) {
								zneGifLoadComplete();
							} else {
								telaoMidiaVideo.GetComponent<zneGifComponent>()._clip.eventoComplete = zneGifLoadComplete;
							}
							telaoMidiaVideo.GetComponent<zneGifComponent>()._loopType = zneGifComponent.LoopType.Cycle;
							telaoMidiaVideo.GetComponent<zneGifComponent>().Play();
							telaoMidiaVideo.GetComponent<Renderer>().enabled = true;
						}
					} else if (di.tipo == midiaTipo.imagemEstatica) {
						if ((momento == "inicioPergunta" && apresentarImagensAposResposta=="0") ||
							(momento == "aposResposta" && apresentarImagensAposResposta=="1")) {//imagem estatica
						
							Debug.Log("[pn]:"+pn+" ("+momento+") - APRESENTANDO imagemEstatica:"+di.url);
							Texture imagem = di.image;

							// The previous texture on the screen is destroyed before the new one
							// is set, so an earlier question's texture does not linger. The screen
							// is then resized to the image's width and height.
							if (GameObject.Find("telaoMidiaImagem").GetComponent<Renderer>().material.mainTexture != null) {
								Destroy(GameObject.Find("telaoMidiaImagem").GetComponent<Renderer>().material.mainTexture);
							}
							GameObject.Find("telaoMidiaImagem").GetComponent<Renderer>().material.mainTexture = imagem;

							StartCoroutine(ajustarTamanhoTelaoMidia(GameObject.Find("telaoMidiaImagem").transform,imagem.width,imagem.height));
						}
					} else if (di.tipo == midiaTipo.audioHtml5) { //update 28.3.2015 no html5
						if (momento=="inicioPergunta") {
							iTween.AudioTo(GameObject.Find("musicaTempo"), iTween.Hash("volume", 0, "time", 1f)); //vai parando a musica do tempo
							
							Debug.Log("PLAY:"+di.url);
							// Backslashes are doubled before quotes are escaped so the URL fits
							// inside the single-quoted JavaScript string; doing it the other way
							// round would double the backslash added for each quote. Example:
							// a'b\c becomes a\'b\\c.
							string urlJs = (di.url ?? string.Empty).Replace("\\","\\\\").Replace("'","\\'");
							GameObject.FindGameObjectWithTag("UniWebView").GetComponent<UniWebView>().EvaluatingJavaScript("play('"+urlJs+"')");
							
						}
					} else if (di.tipo == midiaTipo.audioInterno) {
						/*só carrega audio se for inicioPergunta*/
						if (momento=="inicioPergunta") {
							// The previous question clip is destroyed before the new one is
							// assigned.
							if (GameObject.Find("musicaPergunta").GetComponent<AudioSource>().clip!=null) {
								Destroy(GameObject.Find("musicaPergunta").GetComponent<AudioSource>().clip);
							}

							iTween.AudioTo(GameObject.Find("musicaTempo"), iTween.Hash("volume", 0, "time", 1f)); //vai parando a musica do tempo
							// The volume starts at zero and fades over one second to the value
							// stored in script_volumeOriginal, while the timer music fades out.
							GameObject.Find("musicaPergunta").GetComponent<AudioSource>().volume = 0;
							iTween.AudioTo(GameObject.Find("musicaPergunta"), iTween.Hash("volume", GameObject.Find("musicaPergunta").GetComponent<script_volumeOriginal>().volume, "time", 1f));
							GameObject.Find("musicaPergunta").GetComponent<AudioSource>().clip = di.audioClip;
							GameObject.Find("musicaPergunta").GetComponent<AudioSource>().Play();
						}

					}
					tentativas = 11;
				} catch (Exception ex) {
					Debug.Log("ERRO AO CARREGAR, TENTANDO NOVAMENTE...."+ex.StackTrace);
				}
					// There is no wait after a success: the counter is 11 only in that case, and
					// the increment below then takes it past ten.
					if (tentativas!=11) {
						yield return new WaitForSeconds(1);
					}

					tentativas++;
				}

				
			
			}

			
			// An empty string means nothing was recorded for this question. Its slot still exists,
			// because apresentarPergunta appends a comma for every question after the first.
			if (partidaOnline_pgMusicas_Adicionar!=string.Empty) {
				partidaOnline_pgMusicas += partidaOnline_pgMusicas_Adicionar;
			}
			if (partidaOnline_pgImagens_Adicionar!=string.Empty) {
				partidaOnline_pgImagens += partidaOnline_pgImagens_Adicionar;
			}
	#endregion
}

/// <summary>
/// Run every five seconds through InvokeRepeating in the championship-style layout. Once the match
/// is no longer in progress, it turns off head tracking and cancels its own repetition.
/// </summary>
private void apresentadorOlharPara() {
	HeadLookController hlc = containerApresentador.Find("apresentador").GetComponent<HeadLookController>();

	if (!partidaEmAndamento) {
		hlc.enabled=false;
		CancelInvoke("apresentadorOlharPara");
		return;
	} else if (!hlc.enabled) {
		hlc.enabled=true;
	}

	Transform j1olho = player1.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/Head");
	// In the challenge-sending modes only player one's head is tracked, so player2 is never looked
	// up on this path.
	if (modo == modoJogo.campeonatoEnviandoDesafio || modo == modoJogo.partidaEnviandoDesafio) {
		hlc.targetObjeto = j1olho;
		return;
	}

	Transform j2olho = player2.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/Head");

	// Alternates the presenter's gaze between the two players on each call; when there is no
	// target yet, it starts on player one.
	if (hlc.targetObjeto == null || hlc.targetObjeto==j2olho) {
		hlc.targetObjeto = j1olho;
	} else {
		hlc.targetObjeto = j2olho;
	}
}



/// <summary>
/// Runs once per question. In partidaSimples and the challenge-sending modes, reaching
/// totalPerguntas ends the match instead of presenting another question.
/// </summary>
IEnumerator apresentarPergunta() {
	
	print("apresentarPergunta():"+(perguntaNumero+1));
	// The history strings start empty at the first question. From then on a comma opens each
	// question's slot before apresentarPerguntaMidia appends to it, so slot n matches question n
	// even when that question has no media.
	if (perguntaNumero==0) {
		//zera o array que armazena o historico da execução do audio/imagem para baixar o midia respectivo
		partidaOnline_pgImagens="";
		partidaOnline_pgMusicas="";
	}

	if (perguntaNumero>0) {
		partidaOnline_pgImagens += ",";
		partidaOnline_pgMusicas += ",";
	}





	
	#region PREPARANDO ANIMACAO
	if (GameObject.Find("panelBgClarao")) {
		if (GameObject.Find("panelBgClarao").GetComponent<UIPanel>().enabled) { //fecha o clarao
			panel.fechar("panelBgClarao", 4, 0.3f);
		}
	}


	player1.GetComponent<HeadLookController>().enabled=false;
	if (modo==modoJogo.partidaSimples && player2 != null) {
		player2.GetComponent<HeadLookController>().enabled=false;

	}
	containerApresentador.Find("apresentador/base3").GetComponent<Animation>().Play("parado2");

	//volta o arquivão do apresentador para olhar de frente
	containerApresentador.Find("apresentador/base3").eulerAngles = containerApresentador.Find("apresentador").parent.eulerAngles;
	if (modo == modoJogo.partidaSimples || modo==modoJogo.partidaEnviandoDesafio || modo==modoJogo.campeonatoEnviandoDesafio) {
		containerApresentador.localPosition = new Vector3(2,1.4f,-13.21572f);
		containerApresentador.eulerAngles = new Vector3(0,156,0);
	} else {
		partidaOnline_JogadorLocalAcertou=false;
		partidaOnline_JogadorAdversarioAcertou=false;
		Vector3 posApresentadorCampeonato = new Vector3(0,1.4f,-12);
		// This branch runs only while the presenter is not yet at the championship position, so
		// the gaze timer is started once. Calling CancelInvoke before InvokeRepeating keeps a
		// second timer from being added.
		if (containerApresentador.localPosition != posApresentadorCampeonato) { //movimenta o robo apresentador apenas uma vez em cima do data
			containerApresentador.localPosition = posApresentadorCampeonato;
			containerApresentador.eulerAngles = new Vector3(0,180,0);
		
			CancelInvoke("apresentadorOlharPara");
			InvokeRepeating("apresentadorOlharPara",0,5);
			
		}
	}

	
	ativarDesativarLogoFlareSpot(false);

	iTween.AudioTo(GameObject.Find("musicaTempo"), iTween.Hash("volume", GameObject.Find("musicaTempo").GetComponent<script_volumeOriginal>().volume, "time", 1f));

	if (GameObject.Find("musicaPergunta").GetComponent<AudioSource>().isPlaying) {
		iTween.AudioTo(GameObject.Find("musicaPergunta"), iTween.Hash("volume", 0, "time", 0.5f)); //vai parando a musica da pergunta
	}

	if (perguntaNumero == totalPerguntas && modo == modoJogo.partidaSimples) { //partidas simples
		StartCoroutine( apresentarResultadoPartida() );
		yield break;
	} else if (perguntaNumero == totalPerguntas && (modo == modoJogo.partidaEnviandoDesafio || modo == modoJogo.campeonatoEnviandoDesafio)) { //demais partidas com resultados online p/ web
		StartCoroutine( finalizarPartidaDesafio() );
		yield break;
	}

	//partida online, controle no FIM da exição das alternativas a seguir controla quem começa a pergunta
	if (modo==modoJogo.campeonatoComRobo || modo==modoJogo.campeonatoOnline || modo==modoJogo.partidaDesafioOnline || modo==modoJogo.partidaRecebendoDesafio || modo==modoJogo.campeonatoRecebendoDesafio) {
		// In the online and robot modes, both sides start as waiting for an answer.
		aguardandoRespostaOnline_Adversario=true;
		aguardandoRespostaOnline_Local=true;
	}




	focarTelao2=false;
	focoCamera = string.Empty;
	int sorteioFocoApresentador = UnityEngine.Random.Range(1,4); //1,2,3)
	sorteioFocoApresentador = 1;
	if (sorteioFocoApresentador == 1) {

	focoCamera = "apresentador";
	
	}


	// Hides the last question's media before the new question starts. The GIF texture is
	// destroyed, while the still image is only hidden; its texture is replaced later by
	// apresentarPerguntaMidia.
	if (telaoMidiaVideo) {
		telaoMidiaVideo.GetComponent<Renderer>().enabled = false;
		if (telaoMidiaVideo.GetComponent<Renderer>().material.mainTexture) {
			Destroy(telaoMidiaVideo.GetComponent<Renderer>().material.mainTexture);
		}
	}
	GameObject.Find("telaoMidiaImagem").GetComponent<Renderer>().enabled = false;

	//skin padrao seja, qual for, em todas perguntas
	player1.GetComponent<script_olhos>().mudarImagem("padrao");
	player1.GetComponent<script_expressao>().padrao();
	if (modo!=modoJogo.partidaSimples && player2!=null) {
		player2.GetComponent<script_olhos>().mudarImagem("padrao");	
		player2.GetComponent<script_expressao>().padrao();
	}
	containerApresentador.Find("apresentador").GetComponent<script_expressao>().padrao();
	panel.Find("panelOpcoes", "db_btnHMGSCartaClick").GetComponent<Collider>().enabled = true;
	#endregion




	panel.retornarPanel("panelAlternativas").transform.localScale = new Vector3(1,1,1);
	panel.retornarPanel("panelOpcoes").transform.localScale = new Vector3(1,1,1);


	Transform db_btnResposta1 = panel.Find("panelAlternativas","db_btnHMGSResposta1Click").transform;
	Transform db_btnResposta2 = panel.Find("panelAlternativas","db_btnHMGSResposta2Click").transform;
	Transform db_btnResposta3 = panel.Find("panelAlternativas","db_btnHMGSResposta3Click").transform;
	Transform db_btnResposta4 = panel.Find("panelAlternativas","db_btnHMGSResposta4Click").transform;


	Vector3 telaoTituloPerguntaTamanho = new Vector3(0.04381797f,0.02897631f,0.04381797f);
	Vector3 telaoTituloPerguntaNumeroTamanho = new Vector3(0.1257701f,0.1257701f,0.1257701f);

	// In video recording mode the titles are left as they are; otherwise they are shrunk to 0.01
	// and bounce back to full size over one second.
	if (!modoGravaocaoVideo) {
	GameObject.Find("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTituloPergunta").GetComponent<Renderer>().enabled = true; //telaoTituloPergunta
	GameObject.Find("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTituloPerguntaNumero").GetComponent<Renderer>().enabled = true; //telaoTituloPerguntaNumero
	GameObject.Find("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTituloPergunta").transform.localScale = new Vector3(0.01f,0.01f,0.01f);
	GameObject.Find("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTituloPerguntaNumero").transform.localScale = new Vector3(0.01f,0.01f,0.01f);
	iTween.ScaleTo(GameObject.Find("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTituloPergunta"), iTween.Hash ("scale", telaoTituloPerguntaTamanho, "islocal", true, "easetype", "easeOutBounce", "time", 1));
	iTween.ScaleTo(GameObject.Find("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTituloPerguntaNumero"), iTween.Hash ("scale", telaoTituloPerguntaNumeroTamanho, "islocal", true, "easetype", "easeOutBounce", "time", 1));
	}
	// The number shown is one-based, since perguntaNumero is still the zero-based index here.
	GameObject.Find("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTituloPerguntaNumero").GetComponent<TextMesh>().text = (perguntaNumero+1).ToString();

		// From the seventh question on (index 6 before the increment), the listed online and robot
		// modes first show the answer-faster message, waiting two seconds in total.
		if (perguntaNumero>=6) {
			if (modo == modoJogo.campeonatoOnline || modo == modoJogo.campeonatoComRobo || modo == modoJogo.partidaDesafioOnline || modo == modoJogo.partidaRecebendoDesafio) {
				GameObject.Find("panelPergunta").GetComponent<UIPanel>().enabled = true;
				apresentarTextoPergunta(GameObject.Find("txtRespondaMaisRapido").GetComponent<script_text>().texto,false);

				GameObject.Find("alternativa").GetComponent<AudioSource>().Play();
				yield return new WaitForSeconds(1.5f);
				iTween.MoveTo(GameObject.Find("panelPergunta/pergunta"), iTween.Hash("y",83,"islocal",true,"time",0.5f));

				yield return new WaitForSeconds(0.5f);
			}
		}

	#region "carregar as imagens da proxima questao para aparecer durante a pergunta atual, depois quanto for apresentar a pergunta, destroi as imagens do buffer e passa para da próxima"
	// Started before perguntaNumero is incremented, so the coroutine reads the index of the
	// question being presented; moving it below the increment would shift it to the following
	// question's media.
	StartCoroutine( apresentarPerguntaMidia("inicioPergunta") );
	#endregion

	//avança a animação
	_animacoes.GetComponent<script_animacoesGameShow>().iniciarAnimacoesTransicaoCameraJogo(8);


	// From here on perguntaNumero is the one-based number of the question on screen, and
	// perguntasPartida[perguntaNumero] is the next question.
	perguntaNumero++;

	// The counters are reset when questions 4 and 7 begin.
	if (perguntaNumero == 4 || perguntaNumero == 7) {
		//zerar contadores de quem acertou mais pontos para o fim da partida e quem vai falar primeiro na pergunta
		partidaOnline_JogadorLocal_acertos = 0;
		partidaOnline_JogadorAdversario_acertos = 0;
	}


	print(perguntasPartida[perguntaNumero - 1]);
	string[] perguntaDados = perguntasPartida[perguntaNumero - 1].Split('|');
	// Each entry is the zero-based index of an alternative, held as a string; in the record, the
	// alternatives start at field 2.
	string[] posAleatoria = fa_retornaPosicaoAleatoriaAlternativa();

	var pergunta = dbMan.campoValor(perguntaDados, "pergunta");
	// Example: if posAleatoria[0] is "2", button 1 shows perguntaDados[4] and its real alternative
	// is 3.
	var a1 = perguntaDados[int.Parse(posAleatoria[0]) + 2];
	var a2 = perguntaDados[int.Parse(posAleatoria[1]) + 2];
	var a3 = perguntaDados[int.Parse(posAleatoria[2]) + 2];
	var a4 = perguntaDados[int.Parse(posAleatoria[3]) + 2];

	db_btnHMGSResposta1_alternativaReal=int.Parse(posAleatoria[0])+1;
	db_btnHMGSResposta2_alternativaReal=int.Parse(posAleatoria[1])+1;
	db_btnHMGSResposta3_alternativaReal=int.Parse(posAleatoria[2])+1;
	db_btnHMGSResposta4_alternativaReal=int.Parse(posAleatoria[3])+1;


	// The same one-based alternative number is also stored as text on each button.
	db_btnResposta1.GetComponent<script_text>().texto = (int.Parse(posAleatoria[0])+1)+"";
	db_btnResposta2.GetComponent<script_text>().texto = (int.Parse(posAleatoria[1])+1)+"";
	db_btnResposta3.GetComponent<script_text>().texto = (int.Parse(posAleatoria[2])+1)+"";
	db_btnResposta4.GetComponent<script_text>().texto = (int.Parse(posAleatoria[3])+1)+"";
	
	player1.transform.Find("base3").GetComponent<Animation>().CrossFade("idle");
	if (modo!=modoJogo.partidaSimples && player2 != null) {
		player2.transform.Find("base3").GetComponent<Animation>().CrossFade("idle");
	}

	if (!GameObject.Find("musicaTempo").GetComponent<AudioSource>().isPlaying) {
		GameObject.Find("musicaTempo").GetComponent<AudioSource>().Play();
	}



	fug.v3(panel.retornarPanel("panelOpcoes"), fug.v3Prop.localPosition, fug.v3TipoValor.x, 242f);

	fug.ativarDesativarBotao(db_btnResposta1.gameObject,true,true);
	fug.ativarDesativarBotao(db_btnResposta2.gameObject,true,true);
	fug.ativarDesativarBotao(db_btnResposta3.gameObject,true,true);
	fug.ativarDesativarBotao(db_btnResposta4.gameObject,true,true);
	
	if (modoGravaocaoVideo) {
			panel.Find("panelAlternativas","db_btnHMGSResposta1Click/borda").GetComponent<UISprite>().enabled = false;
			panel.Find("panelAlternativas","db_btnHMGSResposta2Click/borda").GetComponent<UISprite>().enabled = false;
			panel.Find("panelAlternativas","db_btnHMGSResposta3Click/borda").GetComponent<UISprite>().enabled = false;
			panel.Find("panelAlternativas","db_btnHMGSResposta4Click/borda").GetComponent<UISprite>().enabled = false;
	}


	// The buttons are placed at local x -400 with transparent backgrounds before the panels open.
	fug.v3(db_btnResposta1, fug.v3Prop.localPosition, fug.v3TipoValor.x, -400);
	fug.v3(db_btnResposta2, fug.v3Prop.localPosition, fug.v3TipoValor.x, -400);
	fug.v3(db_btnResposta3, fug.v3Prop.localPosition, fug.v3TipoValor.x, -400);
	fug.v3(db_btnResposta4, fug.v3Prop.localPosition, fug.v3TipoValor.x, -400);

	//escreve as alternativas de resposta
	db_btnResposta1.Find("Label").GetComponent<UILabel>().text = a1;
	db_btnResposta2.Find("Label").GetComponent<UILabel>().text = a2;
	db_btnResposta3.Find("Label").GetComponent<UILabel>().text = a3;
	db_btnResposta4.Find("Label").GetComponent<UILabel>().text = a4;

	if (modoGravaocaoVideo) {
		db_btnResposta1.Find("Label").GetComponent<UILabel>().enabled = false;
		db_btnResposta2.Find("Label").GetComponent<UILabel>().enabled = false;
		db_btnResposta3.Find("Label").GetComponent<UILabel>().enabled = false;
		db_btnResposta4.Find("Label").GetComponent<UILabel>().enabled = false;
	} else {
		db_btnResposta1.Find("Label").GetComponent<UILabel>().enabled = true;
		db_btnResposta2.Find("Label").GetComponent<UILabel>().enabled = true;
		db_btnResposta3.Find("Label").GetComponent<UILabel>().enabled = true;
		db_btnResposta4.Find("Label").GetComponent<UILabel>().enabled = true;
	}
	
fug.cor(db_btnResposta1.Find("Background"), fug.corProp.UISprite, fug.corTipoValor.a, 0f);
fug.cor(db_btnResposta2.Find("Background"), fug.corProp.UISprite, fug.corTipoValor.a, 0f);
fug.cor(db_btnResposta3.Find("Background"), fug.corProp.UISprite, fug.corTipoValor.a, 0f);
fug.cor(db_btnResposta4.Find("Background"), fug.corProp.UISprite, fug.corTipoValor.a, 0f);


bool ttsPadrao = true;
string modoTTS=Usuario.parametroPlataforma.Element("modoTTS").Value;

// Only the value "1" plays the question clip and makes the presenter talk; with any other value
// nothing is played here.
if (modoTTS=="1") {
	containerApresentador.Find("apresentador").GetComponent<script_expressao>().fala();
	
	if (modoGravaocaoVideo) {
		GameObject.Find("pergunta").GetComponent<AudioSource>().volume = 0;
	}

	if (GameObject.Find("pergunta").GetComponent<AudioSource>().clip != null) {
		GameObject.Find("pergunta").GetComponent<AudioSource>().Play();
	
		// fimTTS ends the talking face shortly before the clip ends and then clears the clip. The
		// timer music is lowered to a third of its current volume while the question is read.
		StartCoroutine(fimTTS(GameObject.Find("pergunta").GetComponent<AudioSource>().clip.length));
		iTween.AudioTo(GameObject.Find("musicaTempo"), iTween.Hash("volume", GameObject.Find("musicaTempo").GetComponent<AudioSource>().volume / 3f, "time", 0.5f)); //abaixa a musica do tempo
	
	} else {
		Debug.Log("*** pergunta SEM audio clip!!!!!!!!");

	}



	//sorteia a animação
	var opcoesAnimacaoPerguntaApresentador = new []{"","","gesticulandoComAsDuasMaos2","gesticulandoComAsDuasMaos","gesticulandoComAsDuasMaos_umaAposOutra"};
	// Random.Range with int arguments excludes the upper bound, so the index is 0 to 4. The two
	// empty entries give a two-in-five chance of no gesture.
	var sorteioAnimacaoApresentador = UnityEngine.Random.Range(0,opcoesAnimacaoPerguntaApresentador.Length);
	print("sorteioAnimacaoApresentador:"+sorteioAnimacaoApresentador);
	if (opcoesAnimacaoPerguntaApresentador[sorteioAnimacaoApresentador]!="") {
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().CrossFade(opcoesAnimacaoPerguntaApresentador[sorteioAnimacaoApresentador]);
	}
}

	apresentarTextoPergunta(pergunta,false);

	panel.abrir("panelAlternativas",0);
	fug.ativarDesativarPanel(GameObject.Find("panelPergunta"), true,true);
	panel.abrir("panelOpcoes",0);

	panel.retornarPanel("panelOpcoes").transform.localPosition = new Vector3(280,0,0);

	// The clip is still set here, because fimTTS clears it only 0.05 seconds after the clip length
	// has passed. Without a clip, the wait is calculated from the question text.
	if (GameObject.Find("pergunta").GetComponent<AudioSource>() != null && GameObject.Find("pergunta").GetComponent<AudioSource>().clip != null) { //TTS modoTTS
		yield return new WaitForSeconds(GameObject.Find("pergunta").GetComponent<AudioSource>().clip.length);
	} else {
		yield return new WaitForSeconds(calcularTempoApresentacaoTextoPergunta(pergunta));
	}

	yield return new WaitForSeconds(1);

	// Since perguntaNumero is now one-based, index perguntaNumero is the following question. On
	// the last question there is no following question, so no media is prepared.
	if (perguntaNumero <= perguntasPartida.Length - 1) {
		perguntaDados = perguntasPartida[perguntaNumero].Split('|');
		processarMidia(perguntaDados);
	}

	print("SOLTAR ALTERNATIVAS");
	// The local modes reveal the alternatives directly; every other mode goes through online
	// synchronization.
	if (modo==modoJogo.partidaSimples || modo==modoJogo.partidaEnviandoDesafio || modo==modoJogo.campeonatoEnviandoDesafio) {
		StartCoroutine( apresentarPergunta_alternativas() );
	} else {
		partidaOnlineSincronizarTelaLocal();
	}
	
}

private void animarApresentador() {
	
}


/// <summary>
/// Example: a 4-second clip stops the talking face at 3.75 s and clears the clip at 4.05 s.
/// Clearing the clip lets the next question fall back to the text-based wait when it has no new
/// clip.
/// </summary>
IEnumerator fimTTS(float tempo) { //TTS modoTTS

	yield return new  WaitForSeconds(tempo - 0.25f);

	containerApresentador.Find("apresentador").GetComponent<script_expressao>().pararDeFalar();
	containerApresentador.Find("apresentador/base3").GetComponent<Animation>().CrossFade("parado2");
	Debug.Log ("fim tts");
	yield return new  WaitForSeconds(0.3f);
	GameObject.Find("pergunta").GetComponent<AudioSource>().clip = null; //libera o arquivo

}



/// <summary>
/// Called with the next question's record after the current question has been read. It starts the
/// audio processing coroutine with that question's id and moves the download buffer to the current
/// question number. When midiaXml is longer than two characters, it also sends the camera to the
/// screen.
/// </summary>
private void processarMidia(string[] perguntaDados) {
	var arquivo_audio = dbMan.campoValor(perguntaDados, "arquivoAudio");
	if (arquivo_audio.Length>0) {
	}
	StartCoroutine(processarMidiaPerguntaAudio(dbMan.campoValor(perguntaDados,"questaoId")));

	downloadMidia.atualizarBuffer(perguntaNumero);

	if (dbMan.campoValor(perguntaDados,"midiaXml").Length>2) {
	focarTelao2 = true;
	focoCamera = "telao";

	}
}




}
