/*
 * Starts a match once it has been picked, runs the game-show intro, handles a question whose time
 * runs out, and ends the match back at the main menu. iniciarPartidaApresentacao_continuacao loads
 * the questions, places both players and picks an intro. iniciarPartidaJogo then starts the first
 * question. At the end, apresentarResultadoPartida shows the result. finalizarJogo tears the scene
 * down and, after an optional interstitial ad, hands over to finalizarJogo_continuacaoAposAnuncio.
 * The methods share the fields modo, player1/player2, the scenery cameras and the flag
 * abortarIntroducao on _animacoes, which lets the player skip the intro.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public partial class script_gerenciadorGameShow : MonoBehaviour 
{
	/// <summary>
	/// Coroutine that starts the match. Each mode gets its questions and players ready. It then
	/// loads the first question's media, places the players, and in simple mode plays one of five
	/// random openings. In simple mode it stops early if the waiting panel is not fully shown.
	/// </summary>
	private System.Collections.IEnumerator iniciarPartidaApresentacao_continuacao()
	{
		// Receiving-challenge modes fetch their questions here. Since they are neither simple nor
		// sending modes, they also reach the final else below, which sets up the opponent's model.
		if(modo == modoJogo.partidaRecebendoDesafio || modo == modoJogo.campeonatoRecebendoDesafio)
		{
			// The ternary gives the same value as the comparison. Language-exclusive questions are
			// included only when the opponent uses the same language as the local user.
			bool considerarPerguntasExclusivasIdioma = (adversario.idioma==Usuario.idiomaUtilizado())?true:false;
			yield return StartCoroutine(recuperarPerguntas(considerarPerguntasExclusivasIdioma));	
		}
		
		if(modo == modoJogo.partidaSimples)
		{
			yield return StartCoroutine(recuperarPerguntas());

			bool panelAguardeQuestoesVisivel = false;
			
			// The panel counts as visible only if it exists, its UIPanel is enabled and its alpha
			// is exactly 1. A panel that is still fading does not count.
			if(GameObject.Find("panelAguardeQuestoes") && GameObject.Find("panelAguardeQuestoes").GetComponent<UIPanel>().enabled 
			   && GameObject.Find("panelAguardeQuestoes").GetComponent<UIPanel>().alpha == 1)
			{
				panelAguardeQuestoesVisivel = true;
			}

			if(panelAguardeQuestoesVisivel==false)
			{
				// Only the exact value "0" in the user XML runs the energy update. Any other value
				// skips it and still leaves the coroutine.
				if(Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value == "0")
				{
					int quantidadeEnergias = 0;
					
					if(GameObject.Find("tituloEnergia"))
					{
						// The label holds "count/4", so the part before the slash is parsed. If
						// the label is missing, the count starts at 0 and the label is not written
						// back.
						quantidadeEnergias = int.Parse(GameObject.Find("tituloEnergia").GetComponent<UILabel>().text.Split('/')[0]);
					}
					
					// Adds one to the shown count, e.g. "2/4" becomes "3/4", and saves the text
					// under the key "tituloEnergia".
					quantidadeEnergias++;
					
					if(GameObject.Find("tituloEnergia"))
					{
						GameObject.Find("tituloEnergia").GetComponent<UILabel>().text = quantidadeEnergias.ToString()+"/4";
						PlayerPrefs.SetString("tituloEnergia", GameObject.Find("tituloEnergia").GetComponent<UILabel>().text);
					}
				}

				// Ends the coroutine, so none of the match setup below runs for this call.
				yield break;
			}
			else
			{
				panel.fechar("panelAguardeQuestoes", 1);
			}
		}
		else if(modo == modoJogo.partidaEnviandoDesafio || modo == modoJogo.campeonatoEnviandoDesafio)
		{
			bool considerarPerguntasExclusivasIdioma = (adversario.idioma==Usuario.idiomaUtilizado())?true:false;
			yield return StartCoroutine(recuperarPerguntas(considerarPerguntasExclusivasIdioma));	
		}
		else
		{
			// The opponent model is created only the first time, while containerPlayer2 is empty.
			// Later matches reuse it, and only its appearance is decoded and reapplied.
			if(GameObject.Find("containerPlayer2").transform.childCount == 0)
			{
				instanciarPlayer2();
			}
			
			player2.GetComponent<script_customPlayer>().configuracao = fug.descodificarConfiguracaoPersonagem(adversario.configuracaoPersonagem);
			
			Debug.Log("*** configuracaoPersonagem="+player2.GetComponent<script_customPlayer>().configuracao);
			
			player2.GetComponent<script_customPlayer>().configuracaoAplicar();
			fug.aplicarLayer(player2, "players");
			
			player2.GetComponent<script_olhos>().mudarImagem("padrao");
			player2.GetComponent<script_expressao>().padrao();
		}
			
		player1.GetComponent<script_olhos>().mudarImagem("padrao");
		player1.GetComponent<script_expressao>().padrao();
		
		// From here on every mode shares the same steps. The first question is split on '|' and
		// its media processed. This needs perguntasPartida to hold at least one entry.
		script_tecla.permitirNivelZero = false;
		
		partidaEmAndamento = true;
		
		perguntaNumero = 0;
		
		string[] perguntaDados = perguntasPartida[perguntaNumero].Split('|');
		
		// The downloader gets the whole question list before the first question's media is
		// processed.
		downloadMidia.iniciar(perguntasPartida);
		
		processarMidia(perguntaDados);
		
		if(GameObject.Find("btnMenuUsuarioDesconectarClick/titulo"))
		{
			GameObject.Find("btnMenuUsuarioDesconectarClick/titulo").GetComponent<UILabel>().enabled = false;
		}
		
		transicaoCamerasMenuInicial = false;
		
		if(modo == modoJogo.partidaSimples)
		{
			// Opens the transition panel and waits 2 s behind it. The waiting panel is hidden,
			// music stopped and head-tracking aimed at the presenter while the screen is covered.
			panel.abrir("panelTransicao", 4, 2f, false);
			
			yield return new WaitForSeconds(2f);
			
			GameObject.Find("panelAguardeQuestoes").GetComponent<UIPanel>().enabled = false;
			
			GameObject.Find("trilhaSonora").GetComponent<AudioSource>().Stop();
			
			player1.GetComponent<HeadLookController>().targetObjeto = containerApresentador.Find("apresentador/base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/Head");
			player1.GetComponent<HeadLookController>().enabled = true;
		}
		else
		{
			// Started without yield, so the participant cards animate while this method goes on
			// placing the players.
			StartCoroutine(apresentarParticipantesModo1());
		}

		iTween.Stop(camera1_cenario.gameObject);
		iTween.Stop(camera2_cenario.gameObject);
		
		if(modo == modoJogo.partidaSimples)
		{
			player1.Find("base3").GetComponent<Animation>().Play("palmas");
			
			containerPlayer1.localPosition = new Vector3(4.3f, 1.42f, -17.94f);
			containerPlayer1.eulerAngles = new Vector3(0, 148, 0);
		}
		else
		{
			// Owner id 1 puts the opponent on the jogador1 spot and the local player on jogador2.
			// The rows of the online result panel swap to match: whoever stands on jogador1 gets y
			// -61 and the other gets y -336.
			if(partidaOnline_JogadorAdversario_OwnerId == 1)
			{
				containerPlayer2.position = GameObject.Find("posicionamentoJogadores/esquemaA/jogador1").transform.position;
				containerPlayer2.rotation = GameObject.Find("posicionamentoJogadores/esquemaA/jogador1").transform.rotation;
				
				containerPlayer1.position = GameObject.Find("posicionamentoJogadores/esquemaA/jogador2").transform.position;
				containerPlayer1.rotation = GameObject.Find("posicionamentoJogadores/esquemaA/jogador2").transform.rotation;
				
				fug.v3(panel.Find("panelResultadoPartidaOnline", "rpo_Adversario").transform, fug.v3Prop.localPosition, fug.v3TipoValor.y, -61);
				fug.v3(panel.Find("panelResultadoPartidaOnline", "rpo_Local").transform, fug.v3Prop.localPosition, fug.v3TipoValor.y, -336);
			}
			else
			{
				containerPlayer1.position = GameObject.Find("posicionamentoJogadores/esquemaA/jogador1").transform.position;
				containerPlayer1.rotation = GameObject.Find("posicionamentoJogadores/esquemaA/jogador1").transform.rotation;
				
				containerPlayer2.position = GameObject.Find("posicionamentoJogadores/esquemaA/jogador2").transform.position;
				containerPlayer2.rotation = GameObject.Find("posicionamentoJogadores/esquemaA/jogador2").transform.rotation;
				
				fug.v3(panel.Find("panelResultadoPartidaOnline", "rpo_Local").transform, fug.v3Prop.localPosition, fug.v3TipoValor.y, -61);
				fug.v3(panel.Find("panelResultadoPartidaOnline", "rpo_Adversario").transform, fug.v3Prop.localPosition, fug.v3TipoValor.y,  -336);
			}
		}
		
		if(modo == modoJogo.partidaSimples)
		{
			panel.fechar("panelTransicao", 4, 1f);
			
			print("VOLUME EFEITOS:"+panel.Find("panelVolume", "sliderEfeitos").GetComponent<UISlider>().value.ToString());
			
			GameObject.Find("aplausos").GetComponent<AudioSource>().volume = panel.Find("panelVolume", "sliderEfeitos").GetComponent<UISlider>().value;
			GameObject.Find("aplausos").GetComponent<AudioSource>().Play();
			
			camera1_cenario.gameObject.SetActive(true);
			camera2_cenario.gameObject.SetActive(false);
			
			camera3_cenario.gameObject.SetActive(true);
			
			// camera3 is enabled only while the logo is moved and scaled, then disabled again in
			// the same frame.
			camera3_cenario.GetComponent<Camera>().enabled = true;

			GameObject.Find("logoCompleto").transform.localPosition = new Vector3(0.5f, 0f, 0f);
			GameObject.Find("logoCompleto").transform.localScale = new Vector3(1f, 1f, 1f);
			
			camera3_cenario.GetComponent<Camera>().enabled = false;
			
			_animacoes.GetComponent<script_animacoesGameShow>().abortarIntroducao = false;
		}
		
		panel.Find("panelOpcoes", "db_btnHMGSCartaClick/icone").GetComponent<UISprite>().spriteName = "iconeCarta";
		
		_animacoes.GetComponent<script_animacoesGameShow>().camera2_cenario.gameObject.SetActive(false);
		
		GameObject.Find("apresentador/base3").transform.localRotation = Quaternion.identity;
		
		if(modo == modoJogo.partidaSimples)
		{
			quantidadeAcertosPartidaSimples = 0;
			
			script_tecla.adicionarVolta(GameObject.Find("db_btnHMGSInterromperAnimacaoClick").transform);
			
			// The skip-intro panel stays hidden in video-recording mode, but its button collider
			// is enabled either way.
			GameObject.Find("panelInterromperAnimacao").GetComponent<UIPanel>().enabled = !modoGravaocaoVideo;
			GameObject.Find("db_btnHMGSInterromperAnimacaoClick").GetComponent<Collider>().enabled = true;
			
			GameObject.Find("txtLogoSubTitulo").GetComponent<UILabel>().text = Usuario.categoriaNome;
			
			// The integer Random.Range excludes the upper bound, so rnd is 1 to 5 and each opening
			// has a 1-in-5 chance. Openings 1 and 2 are plain calls. Openings 3 to 5 are
			// coroutines started here.
			int rnd = UnityEngine.Random.Range(1, 5+1);
			
			if(rnd==1)
			{
				_animacoes.GetComponent<script_animacoesGameShow>().aberturaPartida1_1();
			}
			else if(rnd==2)
			{
				_animacoes.GetComponent<script_animacoesGameShow>().aberturaPartida2_1();
			}
			else if(rnd==3)
			{
				StartCoroutine( _animacoes.GetComponent<script_animacoesGameShow>().aberturaPartida3_1() );
			}
			else if(rnd==4)
			{
				StartCoroutine( _animacoes.GetComponent<script_animacoesGameShow>().aberturaPartida4_1() );
			}
			else if(rnd==5)
			{
				StartCoroutine( _animacoes.GetComponent<script_animacoesGameShow>().aberturaPartida5_1() );
			}
		} 
	}
	
	/// <summary>
	/// Slides in the local player's info card, then the "x" label, then the opponent's card. Each
	/// tween lasts 1 s and ignores time scale. After each wait it checks abortarIntroducao, and if
	/// it is set, puts the skip panel back at y 0 and stops.
	/// </summary>
	private System.Collections.IEnumerator apresentarParticipantes()
	{
		// The skip panel is moved down to y -122 and its button disabled while the cards animate.
		fug.v3(GameObject.Find("panelInterromperAnimacao").transform, fug.v3Prop.localPosition, fug.v3TipoValor.y, -122);
		
		GameObject.Find("db_btnHMGSInterromperAnimacaoClick").GetComponent<Collider>().enabled = false;
		
		fug.v3(panel.retornarPanel("panelPartidaOnlineInfo"), fug.v3Prop.localPosition, fug.v3TipoValor.y, 0);
			
		panel.abrir("panelPartidaOnlineInfo", 0);
		
		// Both cards start at y -160, below their final y of 0. The local card also starts at x
		// -260.
		fug.v3(GameObject.Find("PartidaInfo_Local").transform, fug.v3Prop.localPosition, fug.v3TipoValor.y, -160f);
		fug.v3(GameObject.Find("PartidaInfo_Local").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, -260f);
		
		fug.v3(GameObject.Find("PartidaInfo_Adversario").transform, fug.v3Prop.localPosition, fug.v3TipoValor.y, -160f);
		
		fug.v3(GameObject.Find("lblPartidaInfo_x").transform, fug.v3Prop.localPosition, fug.v3TipoValor.y, -35);
		
		iTween.MoveTo(GameObject.Find("PartidaInfo_Local"), iTween.Hash("y", 0, "islocal", true, "ignoretimescale", true, "time",1));
		
		yield return new WaitForSeconds(1f); //time padrão de 1
		
		if(GameObject.Find("_animacoes").GetComponent<script_animacoesGameShow>().abortarIntroducao == true)
		{
			fug.v3(GameObject.Find("panelInterromperAnimacao").transform, fug.v3Prop.localPosition, fug.v3TipoValor.y, 0);
			yield break;
		}
		
		iTween.MoveTo(GameObject.Find("lblPartidaInfo_x"), iTween.Hash("y", 85, "islocal", true, "ignoretimescale", true, "time",1));
		
		yield return new WaitForSeconds(1f); //time padrão de 1
		
		if(GameObject.Find("_animacoes").GetComponent<script_animacoesGameShow>().abortarIntroducao == true)
		{
			fug.v3(GameObject.Find("panelInterromperAnimacao").transform, fug.v3Prop.localPosition, fug.v3TipoValor.y, 0);
			yield break;
		}
		
		// With owner id 1 the local card moves to x 260 and the opponent enters on the left at x
		// -260. Otherwise the opponent enters on the right at x 260 and the local card stays at
		// -260.
		if(partidaOnline_JogadorAdversario_OwnerId == 1)
		{
			fug.v3(GameObject.Find("PartidaInfo_Adversario").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, -260);
			
			iTween.MoveTo(GameObject.Find("PartidaInfo_Local"), iTween.Hash("x", 260, "islocal", true, "ignoretimescale", true, "time",1));
		}
		else
		{
			fug.v3(GameObject.Find("PartidaInfo_Adversario").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, 260);
		}
		
		iTween.MoveTo(GameObject.Find("PartidaInfo_Adversario"), iTween.Hash("y", 0, "islocal", true, "ignoretimescale", true, "time",1));
		
		yield return new WaitForSeconds(3f);
		
		if(GameObject.Find("_animacoes").GetComponent<script_animacoesGameShow>().abortarIntroducao == true)
		{
			fug.v3(GameObject.Find("panelInterromperAnimacao").transform, fug.v3Prop.localPosition, fug.v3TipoValor.y, 0);
			yield break;
		}
	}
	
	/// <summary>
	/// Coroutine run when the answer timer ends. It stops the question music, plays the timeout
	/// effects, shrinks the answer and option panels, and then ends the match or scores the round.
	/// </summary>
	public System.Collections.IEnumerator tempoEsgotado()
	{
		// In simple mode the timeout is always the local player's. Online it is local only while
		// aguardandoRespostaOnline_Local is set; otherwise it belongs to the opponent.
		bool tempoEsgotadoLocal = false;
		
		if(modo == modoJogo.partidaSimples)
		{
			tempoEsgotadoLocal = true;
		}
		else if(aguardandoRespostaOnline_Local == true)
		{
			tempoEsgotadoLocal = true;
		}
		
		GameObject.Find("musicaPergunta").GetComponent<AudioSource>().Stop();
		GameObject.Find("musicaTempo").GetComponent<AudioSource>().Stop();
		
		GameObject.Find("tempoEsgotado").GetComponent<AudioSource>().Play();
		
		panel.abrir("panelTempoEsgotado", 2);
		
		if(tempoEsgotadoLocal)
		{
			player1.GetComponent<script_olhos>().mudarImagem("dor");
			player1.GetComponent<script_expressao>().triste();
			
			player1.Find("base3").GetComponent<Animation>().CrossFade("derrota");
			
			GameObject.Find("apresentador/base3").GetComponent<Animation>().CrossFade("escorregao");
		}
		else if(player2)
		{
			player2.GetComponent<script_olhos>().mudarImagem("dor");
			player2.GetComponent<script_expressao>().triste();
			
			player2.Find("base3").GetComponent<Animation>().CrossFade("derrota");
		}
		
		// Both panels shrink to 0.1 over 0.35 s, which is the length of the wait below, and are
		// closed right after.
		iTween.ScaleTo(panel.retornarPanel("panelAlternativas").gameObject, iTween.Hash("scale", new Vector3(0.1f, 0.1f, 0.1f), "time", 0.35f, "ignoretimescale", true));
		
		iTween.ScaleTo(panel.retornarPanel("panelOpcoes").gameObject, iTween.Hash("scale", new Vector3(0.1f, 0.1f, 0.1f), "time", 0.35f, "ignoretimescale", true));
		
		yield return new WaitForSeconds(0.35f);
		
		panel.fechar("panelAlternativas", 0);
		panel.fechar("panelOpcoes", 0);
		
		yield return new WaitForSeconds(0.5f);
		
		// A local timeout plays "ooh", waits 2.5 s and ends the whole match through finalizarJogo.
		if(tempoEsgotadoLocal)
		{
			GameObject.Find("ooh").GetComponent<AudioSource>().Play();
			
			yield return new WaitForSeconds(2.5f);
			
			panel.fechar("panelTempoEsgotado", 1);
			
			StartCoroutine(finalizarJogo());
		}
		else
		{
			partidaOnline_JogadorAdversarioDemaisOpcoes = 1; //preencher cartelas automaticamente atribuindo a todas elas o valor "nao"
			
			StartCoroutine( processarRespostaPartidaComAdversario_Resultado() );
		}
	}
	
	/// <summary>
	/// Makes the opponent's model by cloning loader_player/player into containerPlayer2. The clone
	/// is named "player2" and turned 180 degrees on its local Y axis.
	/// </summary>
	public void instanciarPlayer2()
	{
		var item = GameObject.Find("loader_player/player").transform;
		player2 = (Transform)Instantiate(item, item.position, item.rotation);
		
		player2.name = "player2";
		player2.parent = containerPlayer2;
		player2.position = containerPlayer2.position;
		fug.qu(player2, fug.quProp.localRotation, fug.quTipoValor.y , 180);
		
		// The clone's render texture index is set one above player1's, e.g. 0 becomes 1.
		player2.GetComponent<script_customPlayer>().estudoFotografia_renderTextIndice = player1.GetComponent<script_customPlayer>().estudoFotografia_renderTextIndice + 1;
		
		fug.aplicarLayer(player2, "players");

		configurarAnimacoes(player2);
	}
	
	/// <summary>
	/// Coroutine that ends a match. It disconnects online games, resets player1 and stops the
	/// timer. Behind the transition it silences all audio, hides the projector screen and frees
	/// unused assets. Then it either continues at once or shows an interstitial ad first.
	/// </summary>
	public System.Collections.IEnumerator finalizarJogo()
	{
		#region ##### DESCONECTAR DO JOGADOR OU SALA - CASO SEJA JOGO MULTIPLAYER #####
		
		if(modo == modoJogo.campeonatoOnline || modo == modoJogo.partidaDesafioOnline)
		{
			desconectarJogador();	
		}
		
		#endregion

		player1.GetComponent<HeadLookController>().enabled = false;
		
		player1.Find("base3").GetComponent<Animation>().Play("idle");
		
		player1.GetComponent<script_olhos>().mudarImagem("padrao");
		player1.GetComponent<script_expressao>().padrao();
		
		panel.Find("panelOpcoes", "tempoCircular").GetComponent<script_tempoCircular>().parar();
		
		panel.abrir("panelTransicao", 4, 2f, false);
		
		// WaitForSeconds counts scaled time, so multiplying by timeScale keeps the wait near 2
		// real seconds. At timeScale 0.5 it waits 1 scaled second, which takes 2 real seconds,
		// matching the 2 s transition.
		yield return new WaitForSeconds(2f*Time.timeScale);
		
		_animacoes.GetComponent<script_animacoesGameShow>().finalizarAnimacoesTransicaoCameraJogo();

		// Stops every AudioSource found in the scene, the soundtrack included.
		// finalizarJogo_continuacaoAposAnuncio starts the soundtrack again.
		AudioSource[] audioSrc = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach (AudioSource aud in audioSrc)
		{
			aud.Stop();
		}
		
		Component[] objetosTelaoProjetor = GameObject.Find("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor").transform.GetComponentsInChildren<Renderer>();
		foreach(Renderer obj in objetosTelaoProjetor)
		{
			obj.enabled = false;
		}

		Resources.UnloadUnusedAssets();
		System.GC.Collect();

        string provedorAd = string.Empty;

        // An empty string means no interstitial provider is available, and the match ends at once.
        // Otherwise the ad manager gets the provider and the name of
        // finalizarJogo_retornoInterstitialAd, which waits the given delay before continuing.
        provedorAd = GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().provedorInterstitialDisponivel();

        if(provedorAd == string.Empty)
        {
            finalizarJogo_continuacaoAposAnuncio();
        }
        else
        {
            GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().invocarInterstitialAdExibir(provedorAd, "finalizarJogo_retornoInterstitialAd");
        }
	}

	/// <summary>
	/// Callback named in finalizarJogo. It runs the waiting coroutine so that the caller is not
	/// blocked.
	/// </summary>
	public void finalizarJogo_retornoInterstitialAd(float delay)
	{
		StartCoroutine(finalizarJogo_retornoInterstitialAdCoroutine(delay));
	}

	public System.Collections.IEnumerator finalizarJogo_retornoInterstitialAdCoroutine(float delay)
	{
		yield return new WaitForSeconds(delay);

		finalizarJogo_continuacaoAposAnuncio();
	}
	
	/// <summary>
	/// Last step of ending a match. It runs straight from finalizarJogo or after the ad.
	/// </summary>
	public void finalizarJogo_continuacaoAposAnuncio()
	{
		foreach(UIPanel panelTemp in GameObject.Find("NGUI").transform.GetComponentsInChildren<UIPanel>())
		{
			#region bloqueio do menuUsuario. n precisa habilitar novamente pois ao retornar para o menu ele precisa esta desabilitado
			
			// Skips panels with no parent as well as direct children of menuUsuario. Every other
			// panel under NGUI, the NGUI object's own panel included, is deactivated.
			if(!panelTemp.transform.parent || panelTemp.transform.parent.name=="menuUsuario")
			{
				continue;
			}
			
			#endregion
			
			fug.ativarDesativarPanel(panelTemp.gameObject, false, true);
		}
		
		panel.fechar("panelTransicao", 4, 1f);
		
		GameObject.Find("trilhaSonora").GetComponent<AudioSource>().Play ();
		
		camera1_cenario.GetComponent<Camera>().enabled = true;
		camera2_cenario.GetComponent<Camera>().enabled = true;

        // Cameras 1 and 2 are enabled again before the main menu appears.
        apresentarMenuInicial(true, true);
	}
	
	/// <summary>
	/// Called once the intro is over. It lights the four flares, resets timeScale to 1 and makes
	/// the give-up button the back target. It hides the skip-intro control and starts the first
	/// question.
	/// </summary>
	public void iniciarPartidaJogo()
	{
		GameObject.Find("flare1").GetComponent<Light>().enabled = true;
		GameObject.Find("flare2").GetComponent<Light>().enabled = true;
		GameObject.Find("flare3").GetComponent<Light>().enabled = true;
		GameObject.Find("flare4").GetComponent<Light>().enabled = true;
		
		Time.timeScale = 1;
		
		script_tecla.adicionarVolta( panel.Find("panelOpcoes", "db_btnHMGSDesistirClick").transform );
		
		#region ####################### CONDICIONALMENTE DESABILITAR TITULOS HUD PARA GERAÇÃO DE VIDEOS E COVERS #######################
		
		// The projector titles are hidden in normal play and stay visible only in video-recording
		// mode.
		if(modoGravaocaoVideo == false)
		{
			GameObject.Find("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTitulo1").GetComponent<Renderer>().enabled = false;
			GameObject.Find("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTitulo2").GetComponent<Renderer>().enabled = false;
		}
		
		#endregion
		
		GameObject.Find("db_btnHMGSInterromperAnimacaoClick").GetComponent<BoxCollider>().enabled = false;
		GameObject.Find("panelInterromperAnimacao").GetComponent<UIPanel>().enabled = false;
		
		camera1_cenario.GetComponent<BloomAndLensFlares>().bloomIntensity = 1;
		camera2_cenario.GetComponent<BloomAndLensFlares>().bloomIntensity = 1;
		
		StartCoroutine(apresentarPergunta());
	}
	
	/// <summary>
	/// Coroutine that shows the result at the end of a match. It flies the logo toward camera3 for
	/// 1 s and then switches to the plain background panel. It picks the music and opens the
	/// level-up, defeat or points screen.
	/// </summary>
	private System.Collections.IEnumerator apresentarResultadoPartida()
	{
		GameObject.Find("musicaTempo").GetComponent<AudioSource>().Stop();
		
		_animacoes.GetComponent<script_animacoesGameShow>().finalizarAnimacoesTransicaoCameraJogo();
		
		GameObject.Find("tempoCircular").GetComponent<script_tempoCircular>().parar();
		
		camera3_cenario.GetComponent<Camera>().enabled = true;

		GameObject.Find("logoCompleto").transform.localPosition = camera3_cenario.localPosition;
		// The logo is placed at z 40 in front of camera3 at scale 0.1. Over 1 s it grows to 1 and
		// moves to z -0.5.
		fug.v3(camera3_cenario.Find("logoCompleto"), fug.v3Prop.localPosition, fug.v3TipoValor.z, 40f);
		camera3_cenario.Find("logoCompleto/logo").localScale = new Vector3(0.1f, 0.1f, 0.1f);
		
		ativarDesativarLogoFlareSpot(true);
		
		iTween.ScaleTo(camera3_cenario.Find("logoCompleto/logo").gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 1));
		
		iTween.MoveTo(camera3_cenario.Find("logoCompleto").gameObject, iTween.Hash("z", -0.5f, "islocal", true, "easetype", "linear", "time", 1));
		
		GameObject.Find("slide").GetComponent<AudioSource>().Play();
		
		// Key input is off during the 1 s logo animation and is turned back on once the result
		// screen is ready.
		script_tecla.ativo = false;
		
		yield return new WaitForSeconds(1f);
		
		panel.fechar("panelOpcoes", 0);
		
		ativarDesativarLogoFlareSpot(false);
		
		camera1_cenario.GetComponent<Camera>().enabled = false;
		camera2_cenario.GetComponent<Camera>().enabled = false;
		camera3_cenario.GetComponent<Camera>().enabled = false;
		
		panel.retornarPanel("panelBgPadrao").localPosition = new Vector3(0, 0, 0);
		panel.retornarPanel("panelBgPadrao").GetComponent<UIPanel>().alpha = 1;
		panel.abrir("panelBgPadrao", 0);
		
		player1.GetComponent<script_olhos>().mudarImagem("padrao");
		player1.GetComponent<script_expressao>().padrao();
		
		player1.Find("base3").GetComponent<Animation>().CrossFade( "idle" ); 
		
		if(player2)
		{
			player2.GetComponent<script_olhos>().mudarImagem("padrao");
			player2.GetComponent<script_expressao>().padrao();
			
			player2.Find("base3").GetComponent<Animation>().CrossFade( "idle" );
		}
		
		// Simple mode always plays the victory music. Online, fewer hits than the opponent plays
		// the defeat music. A tie or a win plays the victory music, except in championship phase
		// 1.
		string musica;
		if(modo==modoJogo.partidaSimples)
		{
			musica = "musicaVitoria1";
		}
		else
		{
			if(partidaOnline_JogadorLocal_acertos < partidaOnline_JogadorAdversario_acertos)
			{
				musica = "musicaDerrota1";
			}
			else
			{
				//ácertos iguais, ai rolava a vitória
				
				if(Usuario.faseCampeonato==1)
				{
					musica = ""; //fase 1 não toca nada pois o conteúdo de placar será apresentado em sequencia
				}
				else
				{
					musica = "musicaVitoria1";
				}
			}
		}
		
		// The question music fades to volume 0 over 1 s, whichever result music is chosen.
		iTween.AudioTo(GameObject.Find("musicaPergunta"), iTween.Hash("volume", 0, "time", 1));
		
		// An empty name means phase 1, so nothing is played here.
		if(musica != "")
		{
			GameObject.Find(musica).GetComponent<AudioSource>().volume = panel.Find("panelVolume", "sliderMusica").GetComponent<UISlider>().value;
			GameObject.Find(musica).GetComponent<AudioSource>().Play();
		}
		
		// The shop is prepared only when the raw question data contains the text "midiaProduto".
		if(perguntasPartidaString.Contains("midiaProduto") == true)
		{
			prepararLojaMidiaPartida();
		}
		
		script_tecla.ativo = true;
		
		// A level-up shows its own screen. Otherwise the back key is moved to the exit button of
		// the points panel before a result screen is chosen.
		if(nivelUpgrade == true)
		{
			StartCoroutine(apresentarMenuOnlineNewLevel());	
		}
		else
		{
			script_tecla.removerVolta();
			script_tecla.adicionarVolta(panel.Find("panelRelatorioPontosGanhos", "db_btnHMGS_FinalPartidaSimples_SairClick").transform);
			
			if(modo==modoJogo.partidaSimples)
			{
				StartCoroutine(apresentarResultadoPartida_pontosGanhos());
			}
			else
			{
				// Only a loss opens the defeat panel. A tie goes to the points screen, as a win
				// does.
				if(partidaOnline_JogadorLocal_acertos < partidaOnline_JogadorAdversario_acertos)
				{
					panel.abrir("panelOnlineDerrota", 1);
					
					// Against the robot in championship mode, the profile button's collider and
					// label are turned off.
					panel.Find("panelOnlineDerrota", "db_btnFinalPartida_04_PerfilClick").GetComponent<BoxCollider>().enabled = (modo==modoJogo.campeonatoComRobo)?false:true;
					panel.Find("panelOnlineDerrota", "db_btnFinalPartida_04_PerfilClick/Label").GetComponent<UILabel>().enabled = (modo==modoJogo.campeonatoComRobo)?false:true;
				}
				else
				{
					StartCoroutine(apresentarResultadoPartida_pontosGanhos());
				}
			}
		}
	}
}
