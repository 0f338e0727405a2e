using System.Linq;
using System.Reflection;
using servidor;
using UnityEngine;
using Xunit;

// Job 14: the small components, each set going as the scene sets it going (Start), or from the
// button that the player presses.
public class ComponentesTests : PartidaBase
{
	static script_idioma.idiomaValor Valor(script_idioma.idiomaValor.idiomaDisponivel idioma, string valor)
	{
		return new script_idioma.idiomaValor { idioma = idioma, valor = valor };
	}

	// script_idioma writes the text of the user's language into its label (and script_text); a
	// language the game does not offer is shown in English; a label without the language keeps its text
	[Fact]
	public void IdiomaEscreveOTextoDoIdiomaDoUsuario()
	{
		SystemLanguage original = Application.systemLanguage;
		try
		{
			var pt = script_idioma.idiomaValor.idiomaDisponivel.Portuguese;
			var en = script_idioma.idiomaValor.idiomaDisponivel.English;
			foreach (string nome in new[] { "jogar", "sair", "so" })
				Obj("textos/" + nome, "UILabel,script_text").GetComponent<UILabel>().text = "?";
			C<UILabel>("textos/so").text = "Só português";
			Application.systemLanguage = SystemLanguage.Portuguese;
			Obj("textos/jogar", "script_idioma").GetComponent<script_idioma>().idiomasDisponiveis = new[] { Valor(en, "Play"), Valor(pt, "Jogar") };
			Rodar(0.1f);
			Assert.Equal("Jogar", C<UILabel>("textos/jogar").text);
			Assert.Equal("Jogar", C<script_text>("textos/jogar").texto);

			Application.systemLanguage = SystemLanguage.German;
			Obj("textos/sair", "script_idioma").GetComponent<script_idioma>().idiomasDisponiveis = new[] { Valor(pt, "Sair"), Valor(en, "Quit") };
			Obj("textos/so", "script_idioma").GetComponent<script_idioma>().idiomasDisponiveis = new[] { Valor(pt, "Só") };
			Rodar(0.1f);
			Assert.Equal("Quit", C<UILabel>("textos/sair").text);
			Assert.Equal("Só português", C<UILabel>("textos/so").text);
			SemErros();
		}
		finally { Application.systemLanguage = original; }
	}

	// script_fps: on a slow device, frames of 0.2 s (5 fps) turn off the glow after 4 s, the bloom
	// after 6 s and the reflection after 8 s; then it stops watching
	[Fact]
	public void FpsBaixoDesligaOsEfeitos()
	{
		bool original = Usuario._hardwareBaixaPerformance;
		try
		{
			Usuario._hardwareBaixaPerformance = true;
			Obj("Main Camera", "Camera,Glow11,BloomAndLensFlares");
			Obj("reflexo", "PlanarRealtimeReflection");
			script_fps fps = Obj("_fps", "script_fps").GetComponent<script_fps>();
			Motor.Rodar(3.6f, 0.2f);
			Assert.True(C<Glow11.Glow11>("Main Camera").enabled);
			Motor.Rodar(0.8f, 0.2f);
			Assert.False(C<Glow11.Glow11>("Main Camera").enabled);
			Assert.True(C<BloomAndLensFlares>("Main Camera").enabled);
			Motor.Rodar(2f, 0.2f);
			Assert.False(C<BloomAndLensFlares>("Main Camera").enabled);
			Assert.True(Obj("reflexo").activeSelf);
			Motor.Rodar(2f, 0.2f);
			Assert.False(Obj("reflexo").activeSelf);
			Assert.False(fps.enabled);
			Assert.Equal(5f, fps.fps, 2);
			SemErros();
		}
		finally { Usuario._hardwareBaixaPerformance = original; }
	}

	// at 30 fps the slow device keeps its effects; a fast device does not watch at all
	[Fact]
	public void FpsBomMantemOsEfeitos()
	{
		bool original = Usuario._hardwareBaixaPerformance;
		try
		{
			Obj("Main Camera", "Camera,Glow11,BloomAndLensFlares");
			Obj("reflexo");
			Usuario._hardwareBaixaPerformance = false;
			script_fps rapido = Obj("_fps", "script_fps").GetComponent<script_fps>();
			Rodar(0.1f);
			Assert.False(rapido.enabled);
			Usuario._hardwareBaixaPerformance = true;
			script_fps lento = Obj("_fps2", "script_fps").GetComponent<script_fps>();
			Rodar(9);
			Assert.False(lento.enabled);
			Assert.True(C<Glow11.Glow11>("Main Camera").enabled && C<BloomAndLensFlares>("Main Camera").enabled && Obj("reflexo").activeSelf);
			SemErros();
		}
		finally { Usuario._hardwareBaixaPerformance = original; }
	}

	// script_loader downloads its caminho from the server into its own image and into its destinos
	// (script_imgContainer or a renderer); a sound path goes into the AudioSources; a missing file sets nothing
	[Fact]
	public void LoaderBaixaOCaminhoParaImagemSomEDestinos()
	{
		CriarPalco();
		script_loader img = Obj("telao/imagem", "script_imgContainer,script_loader").GetComponent<script_loader>();
		img.caminho = "http://gameserver.example/imagemcache/cartaz.png";
		img.destinos = new[] { Obj("telao/copia", "script_imgContainer").transform, Obj("telao/quadro", "MeshRenderer").transform };
		script_loader som = Obj("telao/som", "AudioSource,script_loader").GetComponent<script_loader>();
		som.caminho = "http://gameserver.example/pimgs/vinheta.mp3";
		som.destinos = new[] { Obj("telao/eco", "AudioSource").transform };
		som.delay = 1;
		script_loader falta = Obj("telao/faltando", "script_imgContainer,script_loader").GetComponent<script_loader>();
		falta.caminho = "http://gameserver.example/cartazes/faltando.png";
		falta.destinos = new[] { Obj("telao/copiaFaltando", "script_imgContainer").transform };
		Rodar(0.5f);
		Assert.Null(C<AudioSource>("telao/som").clip);
		Rodar(1);
		Assert.Equal(1, C<script_imgContainer>("telao/imagem").textura.width);
		Assert.Equal(1, C<script_imgContainer>("telao/copia").textura.width);
		Assert.Equal(1, C<MeshRenderer>("telao/quadro").material.mainTexture.width);
		Assert.Equal("vinheta", C<AudioSource>("telao/som").clip.name);
		Assert.Equal(1f, C<AudioSource>("telao/eco").clip.length);
		Rodar(2);
		Assert.Null(C<script_imgContainer>("telao/faltando").textura);
		Assert.Null(C<script_imgContainer>("telao/copiaFaltando").textura);
		SemErros();
	}

	// script_gerenciadorInput: the first gamepad walks the host (running while L2 is held), the
	// second walks player 1 (the copy of the scene's player, with its clips); each plays its walk, and idle once released
	[Fact]
	public void GerenciadorInputMoveApresentadorEJogador()
	{
		CriarPalco();
		Rodar(4);
		Transform[] personagens = { Obj("_animacoes/containerApresentador/apresentador").transform, gms.player1 };
		foreach (Transform p in personagens)
			foreach (string clipe in new[] { "caminhada1", "run2" })
				p.Find("base3").GetComponent<Animation>().AddClip(new AnimationClip { name = clipe, length = 10 }, clipe);
		Obj("_gerenciadorInput", "script_gerenciadorInput");
		Rodar(1.1f);
		Vector3 apresentador = personagens[0].parent.localPosition, jogador = personagens[1].parent.localPosition;
		Input.DefinirEixo("Axis 9", 1);
		Input.DefinirTecla(KeyCode.JoystickButton4, true);
		Input.DefinirEixo("Axis 12", 1);
		Rodar(1);
		Assert.Equal(3f, personagens[0].parent.localPosition.x - apresentador.x, 1);
		Assert.Equal(-2f, personagens[1].parent.localPosition.z - jogador.z, 1);
		Assert.True(personagens[0].Find("base3").GetComponent<Animation>().IsPlaying("run2"));
		Assert.True(personagens[1].Find("base3").GetComponent<Animation>().IsPlaying("caminhada1"));
		Input.Limpar();
		Rodar(0.5f);
		Assert.All(personagens, p => Assert.True(p.Find("base3").GetComponent<Animation>().IsPlaying("idle")));

		// with the control inverted the host walks back and faces the way it walks
		float camera = GameObject.Find("_animacoes/Main Camera").transform.eulerAngles.y;
		apresentador = personagens[0].parent.localPosition;
		C<script_gerenciadorInput>("_gerenciadorInput").controleInvertido = true;
		Input.DefinirEixo("Axis 9", 1);
		Rodar(0.5f);
		Input.Limpar();
		Rodar(0.3f);
		Assert.Equal(-1f, personagens[0].parent.localPosition.x - apresentador.x, 1);
		Assert.Equal((camera + 270) % 360, personagens[0].Find("base3").eulerAngles.y, 1);

		// the right stick in the sector around 180 degrees (down and a little left): the host's scared mouth, as the
		// scene's preconfigured host holds it
		GameObject assustado = Obj("_animacoes/containerApresentador/apresentador/base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/boca/panel_0001_assustado");
		assustado.SetActive(false);
		personagens[0].GetComponent<script_customPlayer>().bocaAssustado = assustado;
		Input.DefinirEixo("Axis 1", -0.3f);
		Input.DefinirEixo("Axis 2", 1);
		Rodar(0.1f);
		Input.Limpar();
		Assert.True(assustado.activeSelf);
		SemErros();
	}

	// script_alternadorCor moves its target through its colours, 5 s each, and starts again
	[Fact]
	public void AlternadorCorCiclaAsCores()
	{
		Color[] cores = { Color.red, new Color(0, 1, 0), new Color(0, 0, 1) };
		script_alternadorCor alternador = Obj("luzes", "script_alternadorCor").GetComponent<script_alternadorCor>();
		alternador.cores = cores;
		alternador.alvo = Obj("luzes/painel", "MeshRenderer").transform;
		foreach (Color esperada in cores.Concat(cores))
		{
			Rodar(5);
			Color c = C<MeshRenderer>("luzes/painel").material.color;
			Assert.True(Mathf.Abs(c.r - esperada.r) + Mathf.Abs(c.g - esperada.g) + Mathf.Abs(c.b - esperada.b) < 0.05f, c + " " + esperada);
		}
		SemErros();
	}

	// script_gerenciadorEfeitos: Shift+click on its object spawns the chosen effect of "_gerenciadorEfeitos"
	// where the ray from the camera meets the collider; Shift+Right picks the next list
	[Fact]
	public void GerenciadorEfeitosCriaEfeitoNoShiftClique()
	{
		Obj("Main Camera", "Camera").transform.position = new Vector3(0, 1, -10);
		Obj("palco", "BoxCollider,script_gerenciadorEfeitos").GetComponent<BoxCollider>().size = new Vector3(20, 20, 1);
		foreach (string efeito in new[] { "fogo/CFX3_Fogo/faisca", "fogo/CFX3_Fogo", "fogo/Fumaca", "agua/CFX3_Respingo" })
		{
			GameObject e = Obj("_gerenciadorEfeitos/" + efeito);
			e.SetActive(false);
			e.transform.localPosition = new Vector3(0, 0.5f, 0);
		}
		Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		Input.DefinirTecla(KeyCode.LeftShift, true);
		Input.DefinirTecla(KeyCode.Mouse0, true);
		Motor.Quadro(0.1f);
		Input.DefinirTecla(KeyCode.Mouse0, false);
		GameObject fogo = GameObject.Find("CFX3_Fogo(Clone)");
		Assert.Equal(new Vector3(0, 1.5f, -0.5f), fogo.transform.position);
		Assert.True(GameObject.Find("CFX3_Fogo(Clone)/faisca") != null);
		Input.DefinirTecla(KeyCode.RightArrow, true);
		Motor.Quadro(0.1f);
		Input.DefinirTecla(KeyCode.RightArrow, false);
		Input.DefinirTecla(KeyCode.Mouse0, true);
		Motor.Quadro(0.1f);
		Input.Limpar();
		Assert.NotNull(GameObject.Find("CFX3_Respingo(Clone)"));
		Rodar(3);
		Assert.Null(GameObject.Find("CFX3_Fogo(Clone)"));
		SemErros();
	}

	// the match's scene (PartidaBase) with the logo's flashes of a device with the full effects, the player
	// signed in, and the match as the game has set it up when an intro starts (its questions fetched, as
	// recuperarPerguntas leaves them)
	script_animacoesGameShow PalcoAbertura()
	{
		CriarCenaPartida();
		Entrar("1", 1);
		Obj("_animacoes/Main Camera3", "Glow11");
		Obj("_animacoes/Main Camera3/pontoFlash1");
		Obj("logoCompleto/logo/Particle System", "MeshRenderer");	// the logo is under Main Camera3 since the start
		foreach (string f in new[] { "efeitoFlash1", "efeitoFlash2" })
			Obj("loader_cenario/cenarioDesafioBiblico/" + f, "script_itemReferencia").GetComponent<script_itemReferencia>().item = Obj("prefabs/" + f).transform;
		string[] questoes = servidor.loja.Registros("questao").Where(q => Loja.Campo(q, "categoriaId") == "1").Select(servidor.loja.RegistroQuestao).ToArray();
		typeof(script_gerenciadorGameShow).GetField("perguntasPartida", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gms, questoes);
		gms.downloadMidia.iniciar(questoes);
		return C<script_animacoesGameShow>("_animacoes");
	}

	// each of the five intros (1 and 2 driven by their clip's events, 3 to 5 coroutines) ends in
	// iniciarPartidaJogo: the first question is asked and the back key gives up the match
	[Fact]
	public void AberturasTerminamNoInicioDaPartida()
	{
		bool original = Usuario._hardwareBaixaPerformance;
		Usuario._hardwareBaixaPerformance = false;	// a device with the full effects: the logo's glow and flashes
		try
		{
			script_animacoesGameShow anim = PalcoAbertura();
			for (int abertura = 1; abertura <= 5; abertura++)
			{
				script_tecla.reset();
				gms.perguntaNumero = 0;
				C<UILabel>("NGUI/panelPergunta/pergunta").text = "";
				if (abertura == 1) anim.aberturaPartida1_1();
				else if (abertura == 2) anim.aberturaPartida2_1();
				else gms.StartCoroutine(abertura == 3 ? anim.aberturaPartida3_1() : abertura == 4 ? anim.aberturaPartida4_1() : anim.aberturaPartida5_1());
				float tempo = 0;
				while (C<UILabel>("NGUI/panelPergunta/pergunta").text == "" && tempo < 30) { Motor.Quadro(0.05f); tempo += 0.05f; }
				Assert.Equal("Quem construiu a arca?", C<UILabel>("NGUI/panelPergunta/pergunta").text);
				Assert.Equal("db_btnHMGSDesistirClick", script_tecla.botaoVoltaAtual().name);
				Assert.True(C<Light>("loader_cenario/luzes/flare1").enabled);
				Assert.Equal(1f, Time.timeScale);
				gms.StopAllCoroutines();
				anim.StopAllCoroutines();
				anim.CancelInvoke();
			}
			Assert.True(GameObject.Find("efeitoFlash1(Clone)") != null);
			SemErros();
		}
		finally { Usuario._hardwareBaixaPerformance = original; }
	}

	// the shots while a question waits for its answer: the big screen's while the question shows its media
	// (focoCamera "telao", as apresentarPerguntaMidia sets it); once the focus moves to the host, the big
	// screen's next turn hands over to the host's shot, which the camera then follows alone
	[Fact]
	public void TransicaoDoTelaoPassaAoApresentador()
	{
		CriarCenaPartida();
		Obj("transicoesCameraTelao/1/b").transform.position = new Vector3(0, 0, 10);
		Obj("transicoesCameraApresentadorPartidaSimples/1/b").transform.position = new Vector3(5, 0, 0);
		gms.transicaoCamerasMenuInicial = false;	// as the match's start leaves them
		gms.partidaEmAndamento = true;
		gms.focoCamera = "telao";
		C<script_animacoesGameShow>("_animacoes").iniciarAnimacoesTransicaoCameraJogo(8);
		Rodar(1);
		gms.focoCamera = "apresentador";
		Rodar(11.5f);
		Assert.Equal(new Vector3(5, 0, 0), gms.camera1_cenario.position);
		SemErros();
	}

	void Tecla(KeyCode k)
	{
		Input.DefinirTecla(k, true);
		Motor.Quadro(1 / 30f);
		Input.DefinirTecla(k, false);
		Rodar(0.5f);
	}

	// the recording menu (its hidden button) shows the big screen's titles and the camera's zoom rate; OK applies
	// the titles and their visibility, and a zoom rate left empty keeps the camera's
	[Fact]
	public void MenuDeGravacaoAplicaOsTitulos()
	{
		string[] titulos = { "telaoTitulo1", "telaoTitulo2", "telaoTituloPergunta", "telaoTituloPerguntaNumero" };
		Painel("panelMenuGravacao_botaoOculto", "btnMenuOcultoGravacaoClick");
		Painel("panelMenuGravacao", new[] { "btnMenuGravacaoOkClick", "txtMaxCameraZoomRate:UIInput", "checkTituloPergunta_visivel:UIToggle",
			"checkTituloPerguntaNumero_visivel:UIToggle", "checkTelaoTitulo1_visivel:UIToggle", "checkTelaoTitulo2_visivel:UIToggle" }
			.Concat(titulos.Select(t => "txtT" + t.Substring(1) + ":UIInput")).ToArray());
		Obj("Main Camera", "Camera,maxCamera");
		foreach (string t in titulos) Obj(t, "TextMesh,MeshRenderer");
		Clicar("NGUI/panelMenuGravacao_botaoOculto/btnMenuOcultoGravacaoClick");
		Assert.Equal("40", C<UIInput>("NGUI/panelMenuGravacao/txtMaxCameraZoomRate").value);
		C<UIInput>("NGUI/panelMenuGravacao/txtMaxCameraZoomRate").value = "";
		C<UIInput>("NGUI/panelMenuGravacao/txtTelaoTitulo2").value = "Final";
		C<UIToggle>("NGUI/panelMenuGravacao/checkTelaoTitulo2_visivel").value = false;
		Clicar("NGUI/panelMenuGravacao/btnMenuGravacaoOkClick");
		Assert.Equal("Final", C<TextMesh>("telaoTitulo2").text);
		Assert.False(C<MeshRenderer>("telaoTitulo2").enabled);
		Assert.Equal(40f, C<maxCamera>("Main Camera").zoomRate);
		SemErros();
	}

	// the back key: with no screen on the stack and outside the main menu it does nothing; at the
	// main menu (level zero) it asks whether to quit, freezing the game; Escape then clicks the
	// question's No (the top of the stack), which closes it; Yes quits
	[Fact]
	public void TeclaVoltarPerguntaSeQuerSair()
	{
		Application.encerrada = false;
		Obj("_gerenciadorTecla", "script_tecla");
		Obj("NGUI/Camera", "Camera").GetComponent<Camera>().depth = 5;
		Painel("panelMsgboxSaida", "panelMsgboxSaida_btnSimClick", "panelMsgboxSaida_btnNaoClick");
		Tecla(KeyCode.Escape);
		Assert.False(panel.visivel("panelMsgboxSaida"));
		script_tecla.permitirNivelZero = true;	// as the main menu leaves it
		Tecla(KeyCode.Escape);
		Assert.True(panel.visivel("panelMsgboxSaida"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("panelMsgboxSaida_btnNaoClick", script_tecla.botaoVoltaAtual().name);
		Tecla(KeyCode.Escape);
		Assert.False(panel.visivel("panelMsgboxSaida"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(script_tecla.botaoVoltaAtual());
		Assert.Equal(2f, C<Camera>("NGUI/Camera").depth);
		Assert.False(Application.encerrada);
		Tecla(KeyCode.Escape);
		Clicar("NGUI/panelMsgboxSaida/panelMsgboxSaida_btnSimClick");
		Assert.True(Application.encerrada);
		Application.encerrada = false;
		SemErros();
	}

	// the booted game with the player signed in at the main menu, the web views and the energy HUD
	void PalcoMenus(string promocaoYoutube)
	{
		CriarCenaPartida();
		Obj("webViewPopup", "UniWebView").tag = "UniWebViewPopup";
		Obj("webViewColab", "UniWebView").tag = "UniWebViewColab";
		Obj("sons/energyReload", "AudioSource");
		Painel("panelPauseVolume", "tituloEnergia:UILabel", "tituloTempoEnergia:UILabel", "logoEnergia:UISprite", "tituloEnergiaIlimitada:UILabel");
		Painel("panelPopupWebVoltar", "btnPopupWebVoltarClick");
		Painel("panelInicioCategoria", "btn_01_youtubeClick");
		Painel("panelMenuInicialJogar", "btnYoutubePromoMenuJogarClick", "youtube");
		Painel("panelMenuInicial2", "db_btnBancoQuestoesClick", "db_btnNovaVersaoClick", "btn_02_twClick", "btn_03_fbClick");
		Entrar("1", 1);
		Usuario.parametroPlataforma.Element("promocaoCanalYoutube_ativada").Value = promocaoYoutube;	// the server's setting
		Application.urlsAbertas.Clear();
	}

	// the YouTube button of the category screen shows Google's sign-in for the channel, the back key
	// closing it; when the page reports the subscription the player gets unlimited energy
	[Fact]
	public void YoutubeDaCategoriaDaAcessoIlimitado()
	{
		PalcoMenus("1");
		UniWebView web = C<UniWebView>("webViewPopup");
		Clicar("NGUI/panelInicioCategoria/btn_01_youtubeClick");
		Assert.True(web.visivel);
		Assert.StartsWith("https://accounts.google.com/o/oauth2/auth?", web.url);
		string estado = web.url.Substring(web.url.IndexOf("&state=") + 7);
		Assert.Equal("usuarioId=1;plataforma=UNITY_ANDROID;idioma=" + Usuario.idiomaUtilizado(), Seguranca.Decrypt(estado.Replace("!", "=")));
		Assert.Equal(5f, C<Camera>("NGUI/Camera").depth);
		Tecla(KeyCode.Escape);
		Assert.False(web.visivel);
		Assert.Null(script_tecla.botaoVoltaAtual());
		Assert.Equal(2f, C<Camera>("NGUI/Camera").depth);
		Clicar("NGUI/panelInicioCategoria/btn_01_youtubeClick");
		Assert.Equal(2, web.urlsCarregadas.Count);
		web.receberMensagem("uniwebview://sucesso");
		Assert.False(web.visivel);
		Assert.Equal("1", Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value);
		Assert.Equal("1", Usuario.xdoc.Root.Element("acessoIlimitado").Element("inscritoNoCanal").Value);
		Assert.False(C<UILabel>("NGUI/panelPauseVolume/tituloEnergia").enabled);
		Assert.True(C<UILabel>("NGUI/panelPauseVolume/tituloEnergiaIlimitada").enabled);
		Assert.True(C<AudioSource>("sons/energyReload").isPlaying);
		Assert.Empty(Application.urlsAbertas);
		SemErros();
	}

	// the promotion in the play menu (redirecionarParaYoutube): leaving the page (btn_retornoYoutube
	// "sair") closes it and gives nothing; subscribing (btn_retornoYoutube "sucesso") gives unlimited energy and
	// removes the promotion from the menu
	[Fact]
	public void YoutubeDoMenuJogarRetornaDaPagina()
	{
		PalcoMenus("1");
		UniWebView web = C<UniWebView>("webViewPopup");
		Clicar("NGUI/panelMenuInicialJogar/btnYoutubePromoMenuJogarClick");
		Assert.True(web.visivel);
		Assert.False(panel.visivel("panelMenuInicialJogar"));
		web.receberMensagem("uniwebview://sair");
		Rodar(0.5f);
		Assert.False(web.visivel);
		Assert.Equal(2f, C<Camera>("NGUI/Camera").depth);
		Assert.Equal("0", Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value);
		web.receberMensagem("uniwebview://sucesso");
		Rodar(0.1f);
		Assert.Equal("1", Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value);
		Assert.Null(panel.Find("panelMenuInicialJogar", "youtube"));
		SemErros();
	}

	// without the promotion the YouTube buttons open the channel in the browser (the menu's through
	// the server's mtd=94 address); the Twitter, Facebook and new-version buttons open their pages
	[Fact]
	public void LinksAbremNoNavegador()
	{
		PalcoMenus("0");
		foreach (string b in new[] { "panelInicioCategoria/btn_01_youtubeClick", "panelMenuInicialJogar/btnYoutubePromoMenuJogarClick",
			"panelMenuInicial2/btn_02_twClick", "panelMenuInicial2/btn_03_fbClick", "panelMenuInicial2/db_btnNovaVersaoClick" })
			Clicar("NGUI/" + b);
		Assert.Equal(new[] { "https://www.youtube.com/channel/QUIZAPP_CHANNEL_ID",
			"http://gameserver.example/db2.aspx?mtd=94&i=" + Application.systemLanguage + "&appId=2", "https://social.example/quizapp",
			"http://social.example/quizapp-page", "https://play.google.com/store/apps/details?id=com.lordanix.maxquiz" }, Application.urlsAbertas);
		Assert.Empty(C<UniWebView>("webViewPopup").urlsCarregadas);
		SemErros();
	}

	// the question bank: the web view loads the collaboration site for the user and category, the
	// stage camera goes off and the return panel comes up; the page's "sair" brings the menu back
	[Fact]
	public void BancoDeQuestoesAbreEFechaAWebView()
	{
		PalcoMenus("0");
		Texto("txtBiblia", "Bíblia");
		Painel("panelBancoQuestoesRetornar");
		UniWebView web = C<UniWebView>("webViewColab");
		Clicar("NGUI/panelMenuInicial2/db_btnBancoQuestoesClick");
		Assert.StartsWith("https://colab.example/colab/Default.aspx?s=" + Seguranca.Encrypt("1").Replace("=", "%3D"), web.urlsCarregadas.Single());
		Assert.EndsWith("&cid=1&c=B%C3%ADblia", web.url);
		Rodar(3.2f);
		Assert.False(gms.camera1_cenario.gameObject.activeSelf);
		Assert.True(panel.visivel("panelBancoQuestoesRetornar"));
		Assert.False(panel.visivel("panelAguarde"));
		web.receberMensagem("uniwebview://sair");
		Rodar(2.5f);
		Assert.False(web.visivel);
		Assert.True(gms.camera1_cenario.gameObject.activeSelf);
		Assert.True(panel.visivel("panelMenuInicial2"));
		Assert.False(panel.visivel("panelBancoQuestoesRetornar"));
		Assert.Equal(C<script_volumeOriginal>("sons/trilhaSonora").volume, C<AudioSource>("sons/trilhaSonora").volume);
		SemErros();
	}
}
