/*
 * Builds the game show scene at startup. Awake opens the base panels. Start then reads a saved
 * return panel from PlayerPrefs to pick a first screen, hooks both tagged UniWebView components to
 * UniWebViewOnReceivedMessage, records the containers' starting transforms, settles the effects
 * preference and launches the Start2 coroutine. Start2 starts repeating camera transitions and
 * creates or reuses the host character. It clones the player characters from one reference model
 * and ends by calling Start3. Start3 either restores the screen named by the saved return panel,
 * shows the offline message, or moves on to login, profile or category selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using Glow11;

public partial class script_gerenciadorGameShow : MonoBehaviour
{
	public float temp;
    public bool ativarAmbienteTesteCompra=false;          
    public bool webPreview = false; // pra saber se é pelo plugin        
    
    /// <summary>
    /// Looked up in Start from the "_jogadorPartidaGravada" object, which must exist or that lookup
    /// fails with a null reference.
    /// </summary>
    private script_jogadorPartidaGravada sjpg;

	/// <summary>
	/// Inspector values for the first two cameras are replaced in Start when objects named "Main
	/// Camera" or "Main Camera2" exist; otherwise whatever was assigned in the inspector stays.
	/// </summary>
	public Transform camera1_cenario;
	public Transform camera2_cenario;
	public Transform camera3_cenario;
    /// <summary>
    /// Set in Start2 from the "_animacoes" object, which also parents the three containers below.
    /// </summary>
    private Transform _animacoes;

	/// <summary>
	/// Filled in Start2 with the children of "_animacoes"; the cloned characters are parented to
	/// these containers.
	/// </summary>
	private Transform containerApresentador;
	private Transform containerPlayer1;
	private Transform containerPlayer2;
	/// <summary>
	/// Created in Start2 by cloning "loader_player/player"; player2 is created only when the loaded
	/// level is "_aberturas", so elsewhere it stays null after startup.
	/// </summary>
	public Transform player1;
	public Transform player2;
	
	public int perguntaNumero;
    public bool transicaoCamerasMenuInicial = true;
	/// <summary>
	/// pontuacaoPartidaSimples below lists nine comma-separated values, the same count as this
	/// total.
	/// </summary>
	private int totalPerguntas=9;
	private int iniciarGoldenGolNaPergunta=7;
	
	private int db_btnHMGSResposta1_alternativaReal;
	private int db_btnHMGSResposta2_alternativaReal;
	private int db_btnHMGSResposta3_alternativaReal;
	private int db_btnHMGSResposta4_alternativaReal;

	public bool jogadorConectado=false;
	public bool partidaEmAndamento=false;
	
	private string[] perguntasPartida;
    public string perguntasPartidaString = string.Empty;
	
	/// <summary>
	/// Captured in Start, before Start2 parents any character to these containers; only the
	/// presenter container keeps a rotation, and player 1 keeps a position only.
	/// </summary>
	private Vector3 containerApresentadorPosInicial;
	private Vector3 containerApresentadorRotInicial;
	private Vector3 containerP1PosInicial;
	
	private int quantidadeAcertosPartidaSimples=0;
	private string pontuacaoPartidaSimples = "5,10,15,20,25,30,35,40,50";

	public int classificacaoView = 1;

	public informacoesJogadorOnline adversario = new informacoesJogadorOnline();
	
	public modoJogo modo;

	public string urlImagemTelao = string.Empty;
	public string partidaOnline_Guid;
	public int pgId;
    public string desafioId = string.Empty;
    public string partidaOnline_pgLog = string.Empty;
    public string partidaOnline_pgAdversariosLog = string.Empty;
	public string partidaOnline_pgPerguntas=string.Empty;
	public string partidaOnline_pgRespostas=string.Empty; // armazenar a sequencia de respostas do jogador local 2,1,4,2,2
	public string partidaOnline_pgImagens=string.Empty; // se for perguntas do tipo imagem, a url da mesma será carregada aqui
	public string partidaOnline_pgMusicas=string.Empty;
	public string partidaOnline_pgTempoRespostas=string.Empty; // alimentando com o tempo utilizado para responder cada pergunta 2,40,65,77,12
	public string partidaOnline_pgRespostas_adversario=string.Empty; //2,4,3,3,1
	public string partidaOnline_pgTempoRespostas_adversario=string.Empty; // 2,20,56,87,05
	public string partidaOnline_pgCartaValor=string.Empty;
	public string partidaOnline_pgCartaUtilizadaNaPergunta = string.Empty; // 2,0,0,0,4 // informa se o participante utilizounas pergunta n
	public string partidaOnline_pgCartaUtilizadaNaPerguntaTempo = string.Empty;
	/// <summary>
	/// The awaiting flags for the local and remote sides are kept separately, so each side of an
	/// online round is tracked on its own.
	/// </summary>
	private bool aguardandoRespostaOnline_Adversario=false;
	private bool aguardandoRespostaOnline_Local=false;
	private float partidaOnline_JogadorLocalTempoResposta=0;
	public int partidaOnline_JogadorAdversario_OwnerId;

	private int partidaOnline_JogadorAdversarioDemaisOpcoes=0;
	private bool partidaOnline_JogadorAdversarioAcertou=false;
	private float partidaOnline_JogadorAdversarioTempoResposta=0;
	
	public int partidaOnline_JogadorLocal_OwnerId;
	
	private bool partidaOnline_JogadorLocalAcertou=false;

	private int partidaOnline_JogadorLocal_acertos=0;
	private int partidaOnline_JogadorAdversario_acertos=0;

	public string modoJogoOnline=string.Empty;
	public bool partidaOnlineComunicacaoEstabelecida=false;
	/// <summary>
	/// One synchronisation flag is held for this device and one for the remote side.
	/// </summary>
	public bool partidaOnlineTelasSincronizadas_flagLocal=false;
	public bool partidaOnlineTelasSincronizadas_flagRemoto=false;
	
	private List<string> listaTextoPerguntasSorteadas; // armazenar os textos das perguntas. Por texto da pra localizar no banco de dados sem recarregar o xml
	
	public bool focarTelao2 = false;
	
	public string focoCamera=string.Empty;
	
	// Limites pra que a camera passe entre as 3 em fase de pesquisa
	public float topSplit=1.4f;
	public float botSplit=6f;
	public float leftRightSplit=4f;
	
	private string ultimaAnimacaoCameraAlternada = string.Empty;
	
	public script_downloadMidia downloadMidia;
	
	public GameObject telaoMidiaVideo;
	
	private bool nivelUpgrade = false;

	public string temporadaClassificacaoView = string.Empty;
	public int classificacaoPagina = 0;
	public int classificacaoQuantidadeRegistros = 0;
	public int classificacaoQuantidadeRegistrosRecuperados = 0;
	
	public List<int> classificacaoUltimaPontuacoesQuebra = new List<int>();

	// Photo Studio
	public RenderTexture RenderTextureProfilePictureP1;
	public RenderTexture RenderTextureProfilePictureP2;
	
	// Confetti
	public Transform chuvaBrilhante;
	public bool campeonatoLiberado = false;
	
	// replexo
	public GameObject objetoReplexo;
	
	// Procurar adversario
	public bool procurandoAdversario = false;
	
	public bool modoGravaocaoVideo = false;
	public bool modoWebPlayerCompleto = false;
	
	private bool respostaCampeonatoProcessada=false;
	
	public float ultimaConexao=0;
	
	/// <summary>
	/// Starts empty; entries map a string key to a texture.
	/// </summary>
	public Dictionary<string, Texture> fornecedor = new Dictionary<string, Texture>();
	
	/// <summary>
	/// Runs before Start, so the default background and both dynamic panels are already active when
	/// the startup chain looks them up; on the "_aberturas" level the openings panel is also
	/// enabled.
	/// </summary>
	void Awake(){
		panel.abrir("panelBgPadrao",0);
        
		panel.retornarPanel("panelDinamico").gameObject.SetActive(true);
        panel.retornarPanel("panelDinamicoCor").gameObject.SetActive(true);
        
		if(Application.loadedLevelName=="_aberturas"){
			fug.ativarDesativarPanel(GameObject.Find("panelAberturas"),true,true);
		}
	}
	
	void Start () {

		// The version label carries a "{v}" placeholder that gets Usuario.versaoLocal; for the
		// free Bible edition the product name in the label is also replaced with the text of the
		// "txtVersao" object.
		if(Usuario.aplicativoSelecionado==Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS){
            panel.Find("panelMenuInicial2", "lblVersao").GetComponent<UILabel>().text = panel.Find("panelMenuInicial2", "lblVersao").GetComponent<UILabel>().text.Replace("{v}", Usuario.versaoLocal).Replace("Max Quiz", GameObject.Find("txtVersao").GetComponent<script_text>().texto);
        }else{
            panel.Find("panelMenuInicial2", "lblVersao").GetComponent<UILabel>().text = panel.Find("panelMenuInicial2", "lblVersao").GetComponent<UILabel>().text.Replace("{v}", Usuario.versaoLocal);
        }
        
		// Processar Encerramento pelo retorno do Chrome
		string panelRetornoLocal = PlayerPrefs.GetString("panelRetorno",string.Empty);
		// Start only reads the saved return panel here to choose the first visible screen; Start3
		// deletes the key and does the real restore. "panelMenuInicial2" shows the transition
		// panel, and any other non-empty value shows the background plus the wait panel, which
		// Start3 later closes.
		if(panelRetornoLocal!=string.Empty){						
			if(panelRetornoLocal=="panelMenuInicial2"){				
				panel.abrir("panelTransicao",0);
			}else{
				panel.abrir("panelBgPadrao",0);
				panel.abrir("panelAguarde",0);
			}
			
		}
		
		if(GameObject.Find("cameraEmpty")) Destroy(GameObject.Find("cameraEmpty"));
		
		// Effects always start disabled here; the stored preference below is checked afterwards.
		ativarDesativarEfeitos(false);

		// replexo
		if(GameObject.Find("reflexo")){
			objetoReplexo = GameObject.Find("reflexo");
		}
		
		// Disable camera preload
		if(GameObject.Find("CameraPreload"))GameObject.Find("CameraPreload").GetComponent<Camera>().enabled=false;
		
		// Only the tagged "UniWebView" component loads, and only when internet is available, but
		// both web views have their cache cleaned and both send messages to the same
		// UniWebViewOnReceivedMessage handler.
		if (Conectividade.internetDisponivel())
		{
			GameObject.FindGameObjectWithTag("UniWebView").GetComponent<UniWebView>().Load();
		}
		
		GameObject.FindGameObjectWithTag("UniWebView").GetComponent<UniWebView>().CleanCache();
		GameObject.FindGameObjectWithTag("UniWebView").GetComponent<UniWebView>().OnReceivedMessage += UniWebViewOnReceivedMessage;

		GameObject.FindGameObjectWithTag("UniWebViewNode").GetComponent<UniWebView>().CleanCache();
		GameObject.FindGameObjectWithTag("UniWebViewNode").GetComponent<UniWebView>().OnReceivedMessage += UniWebViewOnReceivedMessage;
		
		sjpg = GameObject.Find("_jogadorPartidaGravada").GetComponent<script_jogadorPartidaGravada>();
		
		// These lookups need "containerApresentador" and "containerPlayer1" to exist in the scene.
		containerApresentadorPosInicial = GameObject.Find("containerApresentador").transform.position;
		containerApresentadorRotInicial = GameObject.Find("containerApresentador").transform.eulerAngles;
		containerP1PosInicial = GameObject.Find("containerPlayer1").transform.position;
		
		// On the first run the preference is empty, so it is chosen by hardware: "0" on
		// low-performance devices, "1" otherwise. Later runs keep whatever value is stored.
		if(PlayerPrefs.GetString("conf_efeitosEspeciais",string.Empty)==string.Empty){
			if(Usuario.hardwareBaixaPerformance()){
				PlayerPrefs.SetString("conf_efeitosEspeciais","0");
			}else{
				PlayerPrefs.SetString("conf_efeitosEspeciais","1");
			}
		}
		
		if(PlayerPrefs.GetString("conf_efeitosEspeciais",string.Empty)=="0"){
			ativarDesativarEfeitos(false);			
		}

		if(GameObject.Find("Main Camera")) camera1_cenario = GameObject.Find("Main Camera").transform;
		if(GameObject.Find("Main Camera2")) camera2_cenario = GameObject.Find("Main Camera2").transform;
		
		// Keeps the device screen from sleeping for the rest of the session.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Start2 runs as a coroutine because it has timed waits before characters are ready.
		StartCoroutine (Start2());
	}
	
	/// <summary>
	/// Restores a character look per user from the key "PersonagemUsuarioId_" plus Usuario.id. A
	/// stored value is decrypted first; if nothing is stored or the decrypted text is empty, the
	/// default look is loaded and its configuration copied to Usuario.personagemConfiguracao.
	/// Otherwise the stored text is applied to the given player without touching
	/// Usuario.personagemConfiguracao.
	/// </summary>
	private void processoRecuperarPersonagem(script_customPlayer customPlayer){
		string configuracaoCriptografada = PlayerPrefs.GetString("PersonagemUsuarioId_"+Usuario.id,string.Empty);
		
		if(configuracaoCriptografada!=string.Empty) configuracaoCriptografada = Seguranca.Decrypt(configuracaoCriptografada);
		
		if(configuracaoCriptografada==string.Empty){
			customPlayer.recuperarPersonagemPadrao();
			Usuario.personagemConfiguracao=customPlayer.configuracao;			
		}else{
			customPlayer.configuracao=configuracaoCriptografada;
			customPlayer.configuracaoAplicar();
		}
	}

	IEnumerator  Start2 () {

        // transicoesCamera is invoked at once and then every 8 seconds for the life of this
        // component.
        InvokeRepeating("transicoesCamera", 0, 8f);
		
		_animacoes = GameObject.Find("_animacoes").transform;

		// Every character created below is a clone of this reference model, placed at its position
		// and rotation before being moved into a container.
		Transform playerReferencia = GameObject.Find("loader_player/player").transform;
		
		containerPlayer1 = GameObject.Find("_animacoes/containerPlayer1").transform;
		containerPlayer2 = GameObject.Find("_animacoes/containerPlayer2").transform;
		containerApresentador = GameObject.Find("_animacoes/containerApresentador").transform;



		// On low-performance hardware the logo flare is turned off and every object tagged "halo"
		// is destroyed.
		if(Usuario.hardwareBaixaPerformance()){
			ativarDesativarLogoFlareSpot(false);
			GameObject[] halos = GameObject.FindGameObjectsWithTag("halo");
			foreach(GameObject h in halos) Destroy(h);
		}
		
		// replexo
		if(GameObject.Find("reflexo")){
			GameObject.Find("reflexo").transform.parent = GameObject.Find("chaoPalcoCentral").transform;
		}
		
		// Parenting the logo to "Main Camera3" makes it follow that camera from now on.
		GameObject.Find("logoCompleto").transform.parent = GameObject.Find("Main Camera3").transform;
				
		Transform apresentador=null;
		
		// If a host already exists it is reused with render index -1. Otherwise one is cloned, put
		// on the "players" layer, faced to local y 0, given index 0 and the host look, and the
		// coroutine waits 2.5 seconds while it loads.
		if(GameObject.Find("apresentador")){
			apresentador = GameObject.Find("containerApresentador/apresentador").transform;
			apresentador.GetComponent<script_customPlayer>().estudoFotografia_renderTextIndice=-1;			
		}else{
			apresentador = (Transform) Instantiate (playerReferencia, playerReferencia.position, playerReferencia.rotation);
			apresentador.name = "apresentador";
			apresentador.parent = containerApresentador;
			apresentador.position = containerApresentador.position;
			fug.aplicarLayer(apresentador,"players");
			fug.qu(apresentador,fug.quProp.localRotation, fug.quTipoValor.y, 0);
			apresentador.GetComponent<script_customPlayer>().estudoFotografia_renderTextIndice=0;			
			apresentador.GetComponent<script_customPlayer>().recuperarPersonagemApresentadorDesafioBiblico();
			
			// Loading
			yield return new WaitForSeconds(2.5f);
		}

		player1 = (Transform) Instantiate (playerReferencia, playerReferencia.position, playerReferencia.rotation);
		player1.name = "player1";
		player1.parent = containerPlayer1;
		player1.position = containerPlayer1.position;
		// Players are turned 180 degrees on local y, whereas a newly created host gets 0.
		fug.qu(player1,fug.quProp.localRotation, fug.quTipoValor.y, 180);
		// Render indices chain upward from the host. With a reused host: host -1, player1 0,
		// player2 1. With a created host: 0, 1 and 2.
		player1.GetComponent<script_customPlayer>().estudoFotografia_renderTextIndice=apresentador.GetComponent<script_customPlayer>().estudoFotografia_renderTextIndice+1;			
		fug.aplicarLayer(player1,"players");

		// The second player exists only on "_aberturas". After a half-second wait it gets its own
		// index, animations and a look decoded from "configuracaoM2".
		if(Application.loadedLevelName=="_aberturas"){
			yield return new WaitForSeconds(0.5f);
			player2 = (Transform) Instantiate (GameObject.Find("loader_player/player").transform, playerReferencia.position, playerReferencia.rotation);
			player2.name = "player2";
			player2.parent = containerPlayer2;
			player2.position = containerPlayer2.position;
			fug.qu(player2,fug.quProp.localRotation, fug.quTipoValor.y,  180);
			
			player2.GetComponent<script_customPlayer>().estudoFotografia_renderTextIndice=player1.GetComponent<script_customPlayer>().estudoFotografia_renderTextIndice+1;			
			configurarAnimacoes(player2);			
			player2.GetComponent<script_customPlayer>().configuracao = fug.descodificarConfiguracaoPersonagem("configuracaoM2");	
			player2.GetComponent<script_customPlayer>().configuracaoAplicar();
			
		}

		configurarAnimacoes(player1);
		configurarAnimacoes(apresentador);

		// When a preload camera is present, the loading labels are hidden and the proceed button
		// is shown instead of continuing on its own.
		if(GameObject.Find("CameraPreload")){
			GameObject.Find("lblLeituraPreLoadAguarde").GetComponent<UILabel>().enabled=false;
			GameObject.Find("lblProgress").GetComponent<UILabel>().enabled=false;
			GameObject.Find("btnProsseguirRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(true);
		}
		
		// Start3 is called directly at the end of the coroutine, after all characters exist.
		Start3();

	}

	/// <summary>
	/// Public, so it can also be invoked outside the startup chain. It does nothing when the game
	/// was started from the preload scene.
	/// </summary>
	public void Start3(){

		if(Usuario.inicioPorScenePreLoad){
			return;
		}
		
		if(GameObject.Find("btnInicioCategoriaGospelClick")){
			GameObject.Find("btnInicioCategoriaGospelClick/iconeGospel").GetComponent<UISprite>().enabled=false;
			GameObject.Find("btnInicioCategoriaGospelClick/iconeDesafioBiblico").GetComponent<UISprite>().enabled=true;						
			GameObject.Find("btnInicioCategoriaGospelClick/Label").GetComponent<UILabel>().text = GameObject.Find("txtDesafioBiblicoInternacional").GetComponent<script_text>().texto;
		}

		// Offline, the message is shown and the method stops before the return-panel key is
		// deleted, so that key stays stored.
		if(!Conectividade.internetDisponivel()){
			panel.abrir("panelMsgOffline",1);
			return;
		}

		// Processar Encerramento pelo retorno do Chrome
		string panelRetornoLocal = PlayerPrefs.GetString("panelRetorno",string.Empty);
		// The key is removed as soon as it is read so it is acted on only once; the local copy
		// drives the rest of the method.
		if(panelRetornoLocal!=string.Empty){
			PlayerPrefs.DeleteKey("panelRetorno");
		}
		
		print ("panelRetorno...");
		print (panelRetornoLocal);
		
		if(panelRetornoLocal!=string.Empty){
			print ("panelRetorno...1");
			
			// Each ad identity in the comma-separated "sequenciaInterstitialAd" platform parameter
			// that is not yet marked loaded is asked to load, but only when user data and platform
			// parameters exist.
			if(Usuario.xdoc!=null && Usuario.xdoc.Root!=null && Usuario.parametroPlataforma!=null) {
				string[] sequenciaInter = Usuario.parametroPlataforma.Element("sequenciaInterstitialAd").Value.Split(',');
				for(int i=0;i<=sequenciaInter.Length-1;i++){
					string appIdentityInter = sequenciaInter[i];
					
					if(!GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().InterstitialCarrregado[appIdentityInter])
					GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().invocarInterstitialAdCarregar(appIdentityInter);
				}
			}
			
			print ("panelRetorno...2");
			
            print ("Usuario.imagemEstiloId" + Usuario.imagemEstiloId);

			// Common restore for every saved panel: close the wait panel, open the main menu,
			// reapply both volume sliders and add 0.1 to the background's alpha.
			PlayerPrefs.DeleteKey("panelRetorno");
			panel.fechar("panelAguarde",1);
			panel.abrir("panelMenuInicial2",0);				
			panel.Find("panelVolume","sliderMusica").GetComponent<script_sliderVolume>().OnSliderChange();
			panel.Find("panelVolume","sliderEfeitos").GetComponent<script_sliderVolume>().OnSliderChange();
			panel.Find("panelBgPadrao","bg").GetComponent<UISprite>().color += new Color(0.0f,0.0f,0.0f,0.1f);
			
			print ("panelRetorno...3");
			
			
			// Each known panel name gets its own restore; any other non-empty value gets only the
			// common restore above.
			if(panelRetornoLocal=="panelMenuInicial2"){			
				apresentarMenuInicial(true,true);
				panel.fechar("panelTransicao",4,1f);
				
				GameObject.Find("trilhaSonora").GetComponent<AudioSource>().volume = GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume;
				GameObject.Find("trilhaSonora").GetComponent<AudioSource>().Play();
				
				panel.Find("panelPerfil","lblPerfilTitulo").GetComponent<UILabel>().text = Usuario.nome();				
				GameObject.Find("menuUsuario").SendMessage("apresentarUsuarioContexto");		

				GameObject.Find("_btn").GetComponent<script_btnClick>().btnCategoriaClick_configurarAparenciaCategoria();
				aplicarTextoCategoriaTelao();
			}else if(panelRetornoLocal=="panelPerfilLoginFacebookNovo"){

				print ("panelRetorno...4");
				
				GameObject.Find("_btn").GetComponent<script_btnClick>().btnPerfilSelecaoFacebookClick_ListaAmigosCallback();
				
			}else if(panelRetornoLocal=="panelPerfilSelecao"){

				print ("panelRetorno...5");
				
				GameObject.Find("_btn").GetComponent<script_btnClick>().btnPerfilSelecaoFacebookClick_erro();
				
			}else if(panelRetornoLocal=="panelPerfil"){
				apresentarMenuInicial(true,false);
				panel.abrir("panelPerfil",1);
				panel.Find("panelPerfil","lblPerfilTitulo").GetComponent<UILabel>().text = Usuario.nome();				
				script_tecla.adicionarVolta(panel.Find("panelPerfil","btnpanelPerfilVoltarClick"));
				GameObject.Find("menuUsuario").SendMessage("apresentarUsuarioContexto");	
				GameObject.Find("_btn").GetComponent<script_btnClick>().btnpanelPerfilMensagensRecebidasClick();
				// The jazz track is set to the soundtrack's original volume, not its own.
				GameObject.Find("musicaJazz").GetComponent<AudioSource>().volume = GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume;
				GameObject.Find("musicaJazz").GetComponent<AudioSource>().Play();				
				StartCoroutine(GameObject.Find("_btn").GetComponent<script_btnClick>().atualizarImagemEstiloServidor_coroutine(false));							
				GameObject.Find("_btn").GetComponent<script_btnClick>().btnCategoriaClick_configurarAparenciaCategoria();
				aplicarTextoCategoriaTelao();
			}else if(panelRetornoLocal=="panelPerfilLoginEmailNovo"){
				
				panel.abrir("panelPerfilLoginEmailNovo",1);
				script_tecla.adicionarVolta(panel.Find("panelPerfilLoginEmailNovo","btnPanelLoginEmailNovoVoltarClick"));
				
				// Month names come from the comma-separated "txtMeses" text and are written into
				// the picker's labels by index before ResetWidgets is called.
				string[] textoArray = GameObject.Find("txtMeses").GetComponent<script_text>().texto.Split(',');
				for(int iText=0;iText<=textoArray.Length-1;iText++){
					panel.Find("panelPerfilLoginEmailNovo","seletorMesMaxQuiz").GetComponent<IPTextPicker>().labelsText[iText]=textoArray[iText];
				}
				panel.Find("panelPerfilLoginEmailNovo","seletorMesMaxQuiz").GetComponent<IPTextPicker>().ResetWidgets();
				
				panel.Find("panelPerfilLoginEmailNovo","cabecalho/lblTitulo").GetComponent<UILabel>().text = PlayerPrefs.GetString("LoginEmail_EMAIL");
				panel.Find("panelPerfilLoginEmailNovo","txtLoginNovoNome").GetComponent<UIInput>().value = PlayerPrefs.GetString("LoginEmail_NOME");
				panel.Find("panelPerfilLoginEmailNovo","txtLoginNovoSobreNome").GetComponent<UIInput>().value = PlayerPrefs.GetString("LoginEmail_SOBRENOME");
				
				// GetInt returns 0 for any date part that was not saved.
				panel.Find("panelPerfilLoginEmailNovo","seletorAnoMaxQuiz").GetComponent<IPNumberPicker>().ResetPickerAtValue(PlayerPrefs.GetInt("LoginEmail_ANO"));
				panel.Find("panelPerfilLoginEmailNovo","seletorMesMaxQuiz").GetComponent<IPTextPicker>().ResetPickerAtContentIndex(PlayerPrefs.GetInt("LoginEmail_MES"));
				panel.Find("panelPerfilLoginEmailNovo","seletorDiaMaxQuiz").GetComponent<IPNumberPicker>().ResetPickerAtValue(PlayerPrefs.GetInt("LoginEmail_DIA"));
				
				// Style "1" shows player 1's render texture and style "3" shows Usuario.imagem;
				// any other style leaves the icon unchanged.
				if(Usuario.imagemEstiloId=="1"){
					panel.Find("panelPerfilLoginEmailNovo","iconePerfilLoginEmailNovoClick").GetComponent<UITexture>().mainTexture = RenderTextureProfilePictureP1;
				}else if(Usuario.imagemEstiloId=="3"){
					panel.Find("panelPerfilLoginEmailNovo","iconePerfilLoginEmailNovoClick").GetComponent<UITexture>().mainTexture = Usuario.imagem;
				}
				
				// "1" checks the masculine toggle and "0" the feminine one; any other value checks
				// neither.
				if(PlayerPrefs.GetString("LoginEmail_MASCULINO")=="1"){
					panel.Find("panelPerfilLoginEmailNovo","checkPanelLoginNovoMasculinoClick").GetComponent<UIToggle>().value=true;	
				}else if(PlayerPrefs.GetString("LoginEmail_MASCULINO")=="0"){
					panel.Find("panelPerfilLoginEmailNovo","checkPanelLoginNovoFemininoClick").GetComponent<UIToggle>().value=true;					
				}
				
				// The saved form values are deleted once they are shown, so they fill the form
				// only once.
				PlayerPrefs.DeleteKey("LoginEmail_EMAIL");
				PlayerPrefs.DeleteKey("LoginEmail_NOME");
				PlayerPrefs.DeleteKey("LoginEmail_SOBRENOME");
				PlayerPrefs.DeleteKey("LoginEmail_ANO");
				PlayerPrefs.DeleteKey("LoginEmail_MES");
				PlayerPrefs.DeleteKey("LoginEmail_DIA");
				PlayerPrefs.DeleteKey("LoginEmail_MASCULINO");
				
			}
			// Returning here skips the normal start flow below whenever a return panel was
			// restored.
			return;
		}
		
		print ("2");
		
		// With no category chosen (0) the logo coroutine decides between login and selection.
		// Otherwise the flow continues at part 2b, and the transition panel is closed unless a
		// "_preload" object exists.
		if(Usuario.categoriaId==0){
			StartCoroutine(Start3_apresentarLogo());
		}else{
			Start3_continuacao_parte2b();
			if(GameObject.Find("_preload")==false) panel.fechar("panelTransicao",4,1f);
			if(!Usuario.inicioPorScenePreLoad) GameObject.Find("_btn").GetComponent<script_btnClick>().selecionarPerfilOuSelecionarCategoria();
		}
	}





	/// <summary>
	/// Does nothing on "_aberturas". Elsewhere it waits 0.1 seconds; in web preview mode it
	/// replaces the local user with a fixed sample profile and saves it. It then opens profile
	/// selection when Usuario.id is empty, or otherwise hands off to profile or category selection.
	/// </summary>
	IEnumerator Start3_apresentarLogo(){
		
		if(Application.loadedLevelName=="_aberturas"){
			yield break;
		}

		yield return new WaitForSeconds(0.1f);
		
		if(webPreview){
			Usuario.removerLocal();
			
			Usuario.usuarioOrigemId="1";
			Usuario.redeSocialId="1000000001";
			Usuario.first_name="Usuario";
			Usuario.last_name="Exemplo";
	        Usuario.username="usuarioexemplo";
	        Usuario.email="usuario@example.com";
	        Usuario.gender="male";
	        Usuario.timezone="-3";
	        Usuario.birthday="01/01/1990";
            Usuario.locale = "pt_BR";
            
			Usuario.urlOrigem = "https://app.example/hmapp/";
			
            Usuario.atualizarLocal();
		}	
		
		Debug.Log("REDE SOCIAL ID:"+Usuario.redeSocialId.ToString());
		
		// Se não está logado mostrar o login, caso contrário selecionar a categoria
		if(Usuario.id==string.Empty){
			panel.abrir("panelPerfilSelecao",2);
		}else{
			GameObject.Find("_btn").GetComponent<script_btnClick>().selecionarPerfilOuSelecionarCategoria();
		}
		
	}
	
	

}
