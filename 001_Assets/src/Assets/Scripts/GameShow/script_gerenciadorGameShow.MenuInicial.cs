/*
 * Runs the main-menu side of the game show. Start3_continuacao_parte2 is a coroutine that may play
 * a 1.5 s logo intro and then calls apresentarMenuInicial. apresentarMenuInicial resets the scene
 * for the menu: it frees media from the previous match, restores actor positions and sets up the
 * ad and energy buttons. It also starts transicoesCamera on an 8 s repeat, and each tick hands a
 * random path to transicoesCamera_processo. procurarParticipantesCampeonato is a separate
 * coroutine that asks the server for a championship opponent and branches on the mode it returns.
 * Fields such as transicaoCamerasMenuInicial, ultimaAnimacaoCameraAlternada, procurandoAdversario,
 * modoJogoOnline and downloadMidia carry state between these methods.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class script_gerenciadorGameShow : MonoBehaviour {
	/// <summary>
	/// The intro temporarily overrides the transforms of two logo objects, waits for the tweens,
	/// then restores them. The flare lights, subtitle, music fade and
	/// apresentarMenuInicial(true,true) run whether or not the intro played.
	/// </summary>
	public IEnumerator Start3_continuacao_parte2(){
		var apresentarAnimacaoLogo = true;
		// The two Max_Quiz_Biblia_Legal variants skip the intro; every other value of
		// aplicativoSelecionado plays it.
		if(Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS 
		   || Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_PAGO){
			apresentarAnimacaoLogo = false;
		}
		
		
		if(apresentarAnimacaoLogo){
			GameObject.Find("txtLogoSubTitulo").GetComponent<UILabel>().enabled = false;
			var maxQuizBmp_pos =  (GameObject.Find("maxQuizBmp").transform.localPosition);
			var mq3dLogo_pos =  (GameObject.Find("mq3dLogo_max").transform.localPosition);
			var maxQuizBmp_scale =  (GameObject.Find("maxQuizBmp").transform.localScale);
			var mq3dLogo_scale =  (GameObject.Find("mq3dLogo_max").transform.localScale);
			
			GameObject.Find("maxQuizBmp").transform.localScale = new Vector3(5.593706f,4.852646f,2.011338f);
			GameObject.Find("mq3dLogo_max").transform.localScale = new Vector3(4.876565f,5.249565f,4.70028f);
			
			GameObject.Find("maxQuizBmp").transform.localPosition = new Vector3(0,0.22591f,-0.94912f);
			GameObject.Find("mq3dLogo_max").transform.localPosition =  new Vector3(0.40053f,0.41715f,-0.96278f);
			
			GameObject.Find("maxQuizBmp").transform.localScale = new Vector3(5.593706f,4.852646f,2.011338f);
			GameObject.Find("mq3dLogo_max").transform.localScale = new Vector3(4.876565f,5.249565f,4.70028f);
			
            GameObject.Find("txtLogoSubTitulo").GetComponent<UILabel>().text = Usuario.categoriaNome;

			/* *************************** CENÁRIO - INICIO *************************** */
			camera3_cenario.GetComponent<Camera>().enabled = true;
			
			GameObject.Find("logoCompleto").transform.localPosition = camera3_cenario.localPosition;
			fug.v3(camera3_cenario.Find("logoCompleto"),fug.v3Prop.localPosition,fug.v3TipoValor.z,40);
			camera3_cenario.Find("logoCompleto/logo").localScale = new Vector3(.1f,.1f,.1f);
			ativarDesativarLogoFlareSpot(true);
			
			iTween.ScaleTo(camera3_cenario.Find("logoCompleto/logo").gameObject,iTween.Hash("scale",new Vector3(1,1,1),"time",1.5f));
			iTween.MoveTo(camera3_cenario.Find("logoCompleto").gameObject,iTween.Hash("z",-0.5f,"islocal",true,"easetype","linear","time",1.5f));
			GameObject.Find("slide").GetComponent<AudioSource>().Play();
			GameObject.Find("flare1").GetComponent<Light>().enabled = false;
			GameObject.Find("flare2").GetComponent<Light>().enabled = false;
			GameObject.Find("flare3").GetComponent<Light>().enabled = false;
			GameObject.Find("flare4").GetComponent<Light>().enabled = false;
            // The wait matches the 1.5 s tween durations, so the transforms are restored only
            // after the scale and move have finished.
            yield return new WaitForSeconds(1.5f);
			/* *************************** CENÁRIO - FIM *************************** */
			ativarDesativarLogoFlareSpot(false);
			GameObject.Find("maxQuizBmp").transform.localPosition = maxQuizBmp_pos;
			GameObject.Find("mq3dLogo_max").transform.localPosition =  mq3dLogo_pos;
			GameObject.Find("maxQuizBmp").transform.localScale = maxQuizBmp_scale;
			GameObject.Find("mq3dLogo_max").transform.localScale = mq3dLogo_scale;
		}
		GameObject.Find("flare1").GetComponent<Light>().enabled = true;
		GameObject.Find("flare2").GetComponent<Light>().enabled = true;
		GameObject.Find("flare3").GetComponent<Light>().enabled = true;
		GameObject.Find("flare4").GetComponent<Light>().enabled = true;
		GameObject.Find("txtLogoSubTitulo").GetComponent<UILabel>().enabled = true;
        panel.fechar("panelBgPadrao", 4,2f);
		// The target volume comes from script_volumeOriginal. "ignoretimescale" keeps the 2 s fade
		// running even when the time scale is zero.
		iTween.AudioTo(GameObject.Find("trilhaSonora"),iTween.Hash("volume", GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume,"ignoretimescale",true,"time",2));
		// The track is started only if it is not already playing, so a running soundtrack is not
		// restarted from the beginning.
		if(!GameObject.Find("trilhaSonora").GetComponent<AudioSource>().isPlaying){
			GameObject.Find("trilhaSonora").GetComponent<AudioSource>().Play();
		}
        panel.fechar("panelMenuInicial2", 0);
		
		// In video-recording mode the first title is moved and the second is blanked, instead of
		// showing the category name.
		if(modoGravaocaoVideo){
			GameObject.Find("telaoTitulo1").transform.localPosition = new Vector3(0,0.32f,-9.969914f);
			GameObject.Find("telaoTitulo2").GetComponent<TextMesh>().text = string.Empty;
		}else{
			aplicarTextoCategoriaTelao();
		}
		Debug.ClearDeveloperConsole();
		apresentarMenuInicial(true,true);
	}
	
	/// <summary>
	/// A category name of 18 or more characters containing exactly one space is broken into two
	/// lines at that space. For example, "Conhecimentos Gerais" (20 chars) becomes
	/// "Conhecimentos\nGerais", while a three-word name stays on one line.
	/// </summary>
	public void aplicarTextoCategoriaTelao(){
		var cNome = Usuario.categoriaNome;
		if(cNome.Length >= 18){
			// The expression " "[0] is the space character, used as the Split separator.
			if(cNome.Split(" "[0]).Length == 2){
				cNome = cNome.Split(" "[0])[0] + "\n" + cNome.Split(" "[0])[1];
			}
		}
		// "Desafio Bíblico Internacional" has two spaces, so the rule above leaves it whole; this
		// branch gives it a fixed break after the second word.
		if(cNome == "Desafio Bíblico Internacional"){
			GameObject.Find("telaoTitulo2").GetComponent<TextMesh>().text = "Desafio Bíblico\nInternacional";
		}else{
			GameObject.Find("telaoTitulo2").GetComponent<TextMesh>().text = cNome;
		}
		
		// Recording mode blanks the text after it was set, so the result of the branches above is
		// discarded.
		if(modoGravaocaoVideo){
			GameObject.Find("telaoTitulo2").GetComponent<TextMesh>().text = string.Empty;
		}
	}
	
	/// <summary>
	/// The sprite name and size are copied from the icone child of the category button that matches
	/// Usuario.categoriaId (1 to 7) onto the change-category button's icon, so that button shows
	/// the current category.
	/// </summary>
	public void Start3_continuacao_parte2b(){
		//cenario
		camera1_cenario.GetComponent<Camera>().enabled = true;

		
		//botao do btnInicioAlterarCategoriaClick
		
		var btn_btnInicioAlterarCategoriaClickIcone = GameObject.Find("btnInicioAlterarCategoriaClick/icone").transform;
		
		Transform btnInicioCategoriaIcone = null;
		if(Usuario.categoriaId == 1){
			btnInicioCategoriaIcone = panel.Find("panelInicioCategoria","btnInicioCategoriaDesafioBiblicoClick").transform;
		}else if(Usuario.categoriaId == 2){
			btnInicioCategoriaIcone = panel.Find("panelInicioCategoria","btnInicioCategoriaMusicaGospellClick").transform;
		}else if(Usuario.categoriaId == 3){
			btnInicioCategoriaIcone = panel.Find("panelInicioCategoria","btnInicioCategoriaEsporteClick").transform;
		}else if(Usuario.categoriaId == 4){
			btnInicioCategoriaIcone = panel.Find("panelInicioCategoria","btnInicioCategoriaCienciaClick").transform;
		}else if(Usuario.categoriaId == 5){
			btnInicioCategoriaIcone = panel.Find("panelInicioCategoria","btnInicioCategoriaMundoClick").transform;
		}else if(Usuario.categoriaId == 6){
			btnInicioCategoriaIcone = panel.Find("panelInicioCategoria","btnInicioCategoriaCinemaClick").transform;
		}else if(Usuario.categoriaId == 7){
			btnInicioCategoriaIcone = panel.Find("panelInicioCategoria","btnInicioCategoriaGamesClick").transform;
		}
		
		var s1 = btnInicioCategoriaIcone.Find("icone").GetComponent<UISprite>();
		var s2 = btn_btnInicioAlterarCategoriaClickIcone.GetComponent<UISprite>();
		
		s2.spriteName = s1.spriteName;
		s2.SetDimensions(s1.width, s1.height);
		
	}
	
	
	/// <summary>
	/// menu2 opens panelMenuInicial2 and disables camera3_cenario. fecharPanelBgPadrao closes
	/// panelBgPadrao immediately.
	/// </summary>
	void apresentarMenuInicial(bool menu2,bool fecharPanelBgPadrao){
		GameObject.Find("menuUsuario").transform.position = GameObject.Find("menuUsuarioTopoPos").transform.position;
		if(Usuario.categoriaId_retornoDesafio > 0){
			Usuario.categoriaId_retornoDesafio = 0;
		}
		
		nivelUpgrade = false;
		script_tecla.permitirNivelZero = true;
		containerApresentador.Find("apresentador").GetComponent<HeadLookController>().enabled = false;
		// The loop frees the media of questions 1 through perguntaNumero. Each item's byte array
		// is dropped and its image destroyed. An exception on one item is swallowed so the rest
		// continue. A failure outside the inner try skips the remaining steps of this block only.
		if(downloadMidia != null){
			try{
				for(int p1=1;p1<=perguntaNumero;p1++){
					if(downloadMidia.htPerguntaMidia != null){
						foreach(downloadItem i in downloadMidia.htPerguntaMidia[p1])
						{
							try{
								i.byteArray = null;
								Destroy(i.image);
							}catch{}
						}
					}
				}
				Destroy(downloadMidia.gameObject);
				if(telaoMidiaVideo && telaoMidiaVideo.GetComponent<Renderer>().material.mainTexture){
					Destroy(telaoMidiaVideo.GetComponent<Renderer>().material.mainTexture);
				}
			}catch{}
		}
		
		// Leftover "(Clone)" instances from a previous visit are destroyed. A fresh copy of the
		// _downloadMidia template is then instantiated and becomes downloadMidia for the next
		// match.
		if(GameObject.Find("telaoMidiaVideo(Clone)")){
			Destroy(GameObject.Find("telaoMidiaVideo(Clone)"));
        }
        if(GameObject.Find("_downloadMidia(Clone)")){
			Destroy(GameObject.Find("_downloadMidia(Clone)"));
        }
        downloadMidia = ((GameObject)Instantiate(GameObject.Find("_downloadMidia")))
					   .GetComponent<script_downloadMidia>();
		partidaEmAndamento = false;
		// While this flag is true, transicoesCamera keeps repeating. When it is false, the next
		// tick cancels the repeat.
		transicaoCamerasMenuInicial = true;
		partidaOnlineComunicacaoEstabelecida = false;
		camera1_cenario.GetComponent<BloomAndLensFlares>().bloomIntensity = 2f;
		camera2_cenario.GetComponent<BloomAndLensFlares>().bloomIntensity = 2f;
		
		
		if(fecharPanelBgPadrao) panel.fechar("panelBgPadrao", 0);
		
		if(telaoMidiaVideo){
			telaoMidiaVideo.GetComponent<Renderer>().enabled = false;
		}
		GameObject.Find("telaoMidiaImagem").GetComponent<Renderer>().enabled = false;
		chuvaBrilhante.gameObject.SetActive(false);
		iTween.RotateTo(GameObject.Find("desafioBiblicoCenario_portaGiratoria_esq"),iTween.Hash("y",0,"islocal",true,"time",.1f));
		iTween.RotateTo(GameObject.Find("desafioBiblicoCenario_portaGiratoria_dir"),iTween.Hash("y",0,"islocal",true,"time",.1f));
		// The first projector title is always re-enabled; the second is enabled only outside
		// recording mode.
		GameObject.Find("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTitulo1").GetComponent<Renderer>().enabled = true;
		
		if(!modoGravaocaoVideo){
			GameObject.Find("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTitulo2").GetComponent<Renderer>().enabled = true;
		}
		
		Debug.Log("apresentarMenuInicial - 14");
		if(menu2){
			panel.abrir("panelMenuInicial2", 1);
			camera3_cenario.GetComponent<Camera>().enabled = false;
		}
		
	    GameObject.Find("txtLogoSubTitulo").GetComponent<UILabel>().enabled = true;
		
		camera1_cenario.GetComponent<script_olharPara>().destino = containerApresentador;
		
		if(containerApresentador.Find("apresentador")){
			containerApresentador.Find("apresentador").GetComponent<script_expressao>().padrao();	
			containerApresentador.Find("apresentador").GetComponent<script_expressao>().pararDeFalar();
			containerApresentador.Find("apresentador/base3").GetComponent<Animation>().Play("idle");
		}
		// Each Player-tagged object whose parent name starts with "containerPlayer" has its parent
		// placed at containerP1PosInicial. The parent is then shifted 10, 20, 30… units along its
		// own x axis, in the order FindGameObjectsWithTag returns them; for example, the third
		// match ends 30 units from the start.
		GameObject[] obj = GameObject.FindGameObjectsWithTag("Player");
		float leftPos = 10;
		foreach(GameObject obj2 in obj){
			if(obj2.transform.parent.name.StartsWith("containerPlayer")){
				obj2.transform.parent.position = containerP1PosInicial;
				obj2.transform.parent.Translate(leftPos, 0, 0);
				leftPos += 10;
			}
		}
		
		GameObject.Find("containerApresentador").transform.position = containerApresentadorPosInicial;
		GameObject.Find("containerApresentador").transform.eulerAngles = containerApresentadorRotInicial;
		
		camera1_cenario.gameObject.SetActive(true);
		
		// CancelInvoke first keeps repeated menu visits from stacking schedules. The first tick
		// runs at once and then every 8 s, matching the 8 s tweens in transicoesCamera_processo.
		CancelInvoke("transicoesCamera");
		InvokeRepeating("transicoesCamera",0,8);
		iTween.AudioTo(GameObject.Find("trilhaSonora").gameObject,iTween.Hash("volume", GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume,"ignoretimescale",true,"time",2));
		
		string provedorVideoAd = GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().provedorVideoAdDisponivel();
		string provedorInterstitialAd = GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().provedorInterstitialDisponivel();
		print("provedorVideoAd:" + provedorVideoAd);
		print("provedorInterstitialAd:" + provedorInterstitialAd);
		// The ad button is hidden by default and shown again only in the low-energy branch below.
		panel.Find("panelMenuInicial2","btnAnuncioRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(false);
		// With acessoIlimitado "0", or "1" together with inscritoNoCanal "1", the shop button
		// shows the remove-ads text. Any other combination, such as "1" without the subscription
		// flag, shows the unlimited-energy text and icons.
		if(Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value == "0" || 
           (Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value == "1" &&
            Usuario.xdoc.Root.Element("acessoIlimitado").Element("inscritoNoCanal").Value == "1")) {
            if(panel.Find("panelMenuInicial2","db_btnLojaMenuClick")){
				panel.Find("panelMenuInicial2","lblEnergiaIlimitada").GetComponent<UILabel>().text = GameObject.Find("txtRemoverAnuncios").GetComponent<script_text>().texto;
				panel.Find("panelMenuInicial2","db_btnLojaMenuClick/iconeEnergiaOk").GetComponent<UISprite>().enabled = false;
			}
		}else{
			if(panel.Find("panelMenuInicial2","db_btnLojaMenuClick")){
				panel.Find("panelMenuInicial2","lblEnergiaIlimitada").GetComponent<UILabel>().text = GameObject.Find("txtEnergiaIlimitada").GetComponent<script_text>().texto;
				panel.Find("panelMenuInicial2","db_btnLojaMenuClick/icone").GetComponent<UISprite>().enabled = false;
				panel.Find("panelMenuInicial2","db_btnLojaMenuClick/iconeEnergia").GetComponent<UISprite>().enabled = true;
				panel.Find("panelMenuInicial2","db_btnLojaMenuClick/iconeEnergiaOk").GetComponent<UISprite>().enabled = true;
			}
		}
		
		if(Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value == "0"){
			// The energy count is the part before "/" in the tituloEnergia label, so "3/10" gives
			// 3.
			int nEnergia = int.Parse(panel.Find("panelPauseVolume","tituloEnergia").GetComponent<UILabel>().text.Split("/"[0])[0]);
			if(nEnergia <= 3){

				// An empty provider string means no provider is available. A video provider takes
				// precedence, choosing the video icon and recharge text; otherwise the
				// interstitial text is used.
				if(provedorVideoAd != string.Empty || provedorInterstitialAd != string.Empty){
					panel.Find("panelMenuInicial2","btnAnuncioRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(true);
					panel.Find("panelMenuInicial2","btnAnuncioClick/Label").GetComponent<UILabel>().enabled = true;
	               if(provedorVideoAd != string.Empty){
			                panel.Find("panelMenuInicial2","btnAnuncioClick/iconeEnergia").GetComponent<UISprite>().enabled = false;
							panel.Find("panelMenuInicial2","btnAnuncioClick/iconeVideo").GetComponent<UISprite>().enabled = true;
							panel.Find("panelMenuInicial2","btnAnuncioClick/Label").GetComponent<UILabel>().text = GameObject.Find("txtVejaUmAnuncioRecarga").GetComponent<script_text>().texto;
	               		}
	               	 else{
			                panel.Find("panelMenuInicial2","btnAnuncioClick/iconeEnergia").GetComponent<UISprite>().enabled = true;
							panel.Find("panelMenuInicial2","btnAnuncioClick/iconeVideo").GetComponent<UISprite>().enabled = false;
							panel.Find("panelMenuInicial2","btnAnuncioClick/Label").GetComponent<UILabel>().text = GameObject.Find("txtVejaUmAnuncio").GetComponent<script_text>().texto;
	              	}

	            }
            
			}
		}
	}
	
	/// <summary>
	/// The repeat cancels itself when menu transitions are off, the NGUI camera is disabled, or
	/// channel recording is active.
	/// </summary>
	void transicoesCamera(){
		if(!transicaoCamerasMenuInicial || !GameObject.Find("NGUI/Camera").GetComponent<Camera>().enabled || GameObject.Find("_gerenciadorTecla").GetComponent<script_tecla>().modoGravacaoCanal){
			CancelInvoke("transicoesCamera");
			return;
		}
		
		var pPrefixo = "transicoesCamera";
		if(modoGravaocaoVideo){
			pPrefixo = "transicoesCameraModoGravacaoVideo";
		}
		
		// Random.Range with int arguments excludes the upper bound, hence childCount+1; with 4
		// child paths the draw is 1 to 4. The draw is repeated until it differs from the previous
		// path.
		string transicao = (UnityEngine.Random.Range(1,GameObject.Find(pPrefixo).transform.childCount+1)).ToString();
		while(transicao == ultimaAnimacaoCameraAlternada){
			transicao = (UnityEngine.Random.Range(1,GameObject.Find(pPrefixo).transform.childCount+1)).ToString();
		}
		transicoesCamera_processo(int.Parse(transicao));
       
	}
	
	/// <summary>
	/// Each numbered child of the transition container holds an "a" start and a "b" end. The camera
	/// snaps to "a", then moves and rotates linearly to "b" over 8 s. The method is public so a
	/// caller can play a chosen path directly.
	/// </summary>
	public void transicoesCamera_processo(int transicao){
		// The destino set to the presenter in apresentarMenuInicial is cleared while the camera
		// follows the path.
		camera1_cenario.GetComponent<script_olharPara>().destino = null;
		string t = transicao.ToString();
		// The index is stored as a string so the next random draw in transicoesCamera can avoid
		// repeating it.
		ultimaAnimacaoCameraAlternada = t;
		
		var pPrefixo = "transicoesCamera";
		if(modoGravaocaoVideo){
			pPrefixo = "transicoesCameraModoGravacaoVideo";
		}
		
		Transform ca = GameObject.Find(pPrefixo).transform.Find(t+"/a");
		Transform cb = GameObject.Find(pPrefixo).transform.Find(t+"/b");
		
		camera1_cenario.position = ca.position;
		camera1_cenario.rotation = ca.rotation;
		
		// Any running tween on the camera is stopped so it does not conflict with the new move and
		// rotation.
		iTween.Stop(camera1_cenario.gameObject);
        iTween.RotateTo(camera1_cenario.gameObject, iTween.Hash("rotation", cb.rotation.eulerAngles, "easetype", "linear", "time", 8));
        iTween.MoveTo(camera1_cenario.gameObject, iTween.Hash("position", cb.position, "easetype", "linear", "time", 8));
            
	}
	
	/// <summary>
	/// Every grandchild of animacoesPlayer (group → item) is passed to configurarAnimacaoItem, so
	/// base3 under p receives every clip defined there.
	/// </summary>
	void configurarAnimacoes(Transform p){
		Transform animacoesPlayer = GameObject.Find("animacoesPlayer").transform;
		for(int i=0;i <= animacoesPlayer.childCount-1;i++){
			Transform animacao = animacoesPlayer.GetChild(i);
			for(int j=0;j <= animacao.childCount-1;j++){
				configurarAnimacaoItem(p,animacao.GetChild(j));
			}
		}
		
	}
	
	void configurarAnimacaoItem(Transform p,Transform animacaoItem){
		// The clip is renamed to its object name and added under that same name, so it can later
		// be played by the object's name.
		animacaoItem.GetComponent<Animation>().clip.name = animacaoItem.name;
		p.Find("base3").GetComponent<Animation>().AddClip(animacaoItem.GetComponent<Animation>().clip,animacaoItem.name);
	}
	
	/// <summary>
	/// Nothing happens unless jogadorConectado is set. The flag is cleared first, then
	/// modoJogoOnline "1" or "2" selects the disconnect call; other values only clear the flag.
	/// </summary>
	public void desconectarJogador(){
		if(jogadorConectado){
			jogadorConectado = false;
			if(modoJogoOnline == "1"){
				DesconectarPhoton();
			}else if(modoJogoOnline == "2"){
				nodeDesconectar();
			}
		}
	}
	private void nodeDesconectar(){
		// The disconnect runs as JavaScript inside the web view tagged "UniWebViewNode".
		GameObject.FindGameObjectWithTag("UniWebViewNode").GetComponent<UniWebView>().EvaluatingJavaScript("nodeDesconectar()");
	}
	private void DesconectarPhoton(){
	
	}
	
	
	/// <summary>
	/// The cancel button is registered as the back target, and any open session is dropped by
	/// desconectarJogador before modoJogoOnline is reset to "0". procurandoAdversario is set to
	/// true for the duration of the search.
	/// </summary>
	public IEnumerator procurarParticipantesCampeonato(){
		script_tecla.adicionarVolta(panel.Find("panelProcurandoParticipantesCampeonato","db_btnHMGS_ProcurandoParticipantes_CancelarClick").transform);
		
	    desconectarJogador();
		modoJogoOnline = "0";
	    procurandoAdversario = true;
	    panel.Find("panelProcurandoParticipantesCampeonato","tituloEstabelecendoConexao").GetComponent<UILabel>().text = GameObject.Find("txtEstabelecendoConexao").GetComponent<script_text>().texto;
		panel.abrir("panelProcurandoParticipantesCampeonato", 1);
		panel.fechar("panelMenuInicialJogar", 1);
		panel.Find("panelProcurandoParticipantesCampeonato","btnCPU_ref").GetComponent<script_itemReferencia>().item.gameObject.SetActive(false);
		fug.v3(panel.Find("panelProcurandoParticipantesCampeonato","db_btnHMGS_ProcurandoParticipantes_CancelarClick"),fug.v3Prop.localPosition,fug.v3TipoValor.x,0);
		
	    GameObject.Find("tituloEstabelecendoConexao").GetComponent<UILabel>().enabled = true;
	    GameObject.Find("tituloProcurandoParticipantes").GetComponent<UILabel>().enabled = false;
	    
	    
		
	    procurarParticipantesCampeonato_exibirFase();
	    
	    var url = fug.retornarUrlComunicacaoExterna();
	    string partidasDisputadas;
		// When there is no match log, "0" is sent as the matches-played value.
		if (partidaOnline_pgLog == string.Empty){
			partidasDisputadas = "0";
		}else{
			partidasDisputadas = partidaOnline_pgLog;
        }

        // rnd is a number from 1 to 9999, so the query string differs between requests.
        var rnd = UnityEngine.Random.Range(1, 10000).ToString();
        var usuarioIdCod = fug.codificarId(Int32.Parse(Usuario.id));
        url += "db2.aspx?mtd=4&c=" + Seguranca.Encrypt(Usuario.categoriaId.ToString()) + "&s=" + Seguranca.Encrypt(Usuario.id) + "&prts=" + Seguranca.Encrypt(partidasDisputadas) + "&advs=" + Seguranca.Encrypt(partidaOnline_pgAdversariosLog) + "&rnd=" + rnd + "&i=" + Seguranca.Encrypt(Usuario.idiomaUtilizado()) + "&t=" + Seguranca.Encrypt(Usuario.territorioId())+ "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&cl=" + Seguranca.Encrypt(downloadMidia.conexaoLimitada().ToString());
	    
		// The coroutine yields until the web request finishes, and the response body is then read
		// from cd.text.
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
		yield return cd.coroutine;
		string retornoWeb = cd.text;
		// If procurandoAdversario was cleared while the request was pending, the coroutine stops
		// before changing any mode or match state.
		if(!procurandoAdversario){
			print("abortando procura de adversario");
			yield break;
		}
        print(url);
        Debug.Log("Retorno: " + retornoWeb);
        
        // The response is read as key/value pairs separated by ";": "modo" picks the branch,
        // "guid" identifies the match and "fc" sets the championship phase.
        modoJogoOnline = fug.retornarValorSeparacao(retornoWeb,"modo",";");
        partidaOnline_Guid = fug.retornarValorSeparacao(retornoWeb, "guid", ";");
        Usuario.faseCampeonato = Int32.Parse(fug.retornarValorSeparacao(retornoWeb, "fc", ";"));
        // The phase display is refreshed now that faseCampeonato holds the server's value.
        procurarParticipantesCampeonato_exibirFase();
        
        if (modoJogoOnline == "1")
        { //legado Photon - caso precise, o bloco já pode ser configurado

        }
        else if (modoJogoOnline == "2")
        {
            nodeProcurarAdversario(fug.retornarValorSeparacao(retornoWeb, "servidorNode", ";")); //node
        }
        else if (modoJogoOnline == "3")
        { //cpu

            // Before decryption, "!" characters in the "questoes" value are turned back into "=";
            // the decrypted text is split into questions on '^'.
            perguntasPartidaString = Seguranca.Decrypt(fug.valorChave(retornoWeb, "questoes", "=", ";").Replace("!", "="));
            perguntasPartida = perguntasPartidaString.Split(new Char[] { '^' });

            GameObject.Find("_jogadorPartidaGravada").GetComponent<script_jogadorPartidaGravada>().configurar(retornoWeb);
        }
		
		
        // After 8 s the CPU button is enabled, but only if the searching panel is still open.
        yield return new WaitForSeconds(8);
		 
        if(panel.visivel("panelProcurandoParticipantesCampeonato")){
		    panel.Find("panelProcurandoParticipantesCampeonato","btnCPU_ref").GetComponent<script_itemReferencia>().item.gameObject.SetActive(true);
			fug.ativarDesativarBotao(panel.Find("panelProcurandoParticipantesCampeonato","btnCPU_ref").GetComponent<script_itemReferencia>().item.gameObject,true,true);
		    fug.v3(panel.Find("panelProcurandoParticipantesCampeonato","db_btnHMGS_ProcurandoParticipantes_CancelarClick"),fug.v3Prop.localPosition,fug.v3TipoValor.x,-180);
		}
    }
}
