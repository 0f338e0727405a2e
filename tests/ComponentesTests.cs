using System.Collections;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using servidor;
using UnityEngine;
using Xunit;

// Job 14: the small components, each set going as the scene sets it going (Start), or from the
// button that the player presses.
public class ComponentesTests : Palco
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
		finally { Usuario._hardwareBaixaPerformance = false; }
	}

	// at 30 fps the slow device keeps its effects; a fast device does not watch at all
	[Fact]
	public void FpsBomMantemOsEfeitos()
	{
		Obj("Main Camera", "Camera,Glow11,BloomAndLensFlares");
		Obj("reflexo");
		script_fps rapido = Obj("_fps", "script_fps").GetComponent<script_fps>();
		Rodar(0.1f);
		Assert.False(rapido.enabled);
		try
		{
			Usuario._hardwareBaixaPerformance = true;
			script_fps lento = Obj("_fps2", "script_fps").GetComponent<script_fps>();
			Rodar(9);
			Assert.False(lento.enabled);
			Assert.True(C<Glow11.Glow11>("Main Camera").enabled && C<BloomAndLensFlares>("Main Camera").enabled && Obj("reflexo").activeSelf);
			SemErros();
		}
		finally { Usuario._hardwareBaixaPerformance = false; }
	}

	// script_loader downloads its caminho from the server into its own image and into its destinos
	// (script_imgContainer or a renderer); a sound path goes into the AudioSources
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
		Rodar(0.5f);
		Assert.Null(C<AudioSource>("telao/som").clip);
		Rodar(1);
		Assert.Equal(1, C<script_imgContainer>("telao/imagem").textura.width);
		Assert.Equal(1, C<script_imgContainer>("telao/copia").textura.width);
		Assert.Equal(1, C<MeshRenderer>("telao/quadro").material.mainTexture.width);
		Assert.Equal("vinheta", C<AudioSource>("telao/som").clip.name);
		Assert.Equal(1f, C<AudioSource>("telao/eco").clip.length);
		SemErros();
	}

	// script_gerenciadorInput: the first gamepad walks the host (running while L2 is held), the
	// second walks player 1; each plays its walk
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

	// the user as the sync (mtd=1) leaves it: the server's reply for user 1
	void Sincronizar()
	{
		MethodInfo xmlRetorno = typeof(servidor.Servidor).GetMethod("XmlRetorno", BindingFlags.Instance | BindingFlags.NonPublic);
		Usuario.xdoc = new XDocument(xmlRetorno.Invoke(servidor, new object[] { servidor.loja.Usuario("1") }));
	}

	// the stage that the intros look up, and the match as the game has set it up when an intro starts
	// (its questions fetched, as recuperarPerguntas leaves them)
	script_animacoesGameShow PalcoAbertura()
	{
		CriarPalco();
		// the characters as the scene holds them: no eyes chosen, their mouths, the host's happy and hurt eyes
		string pescoco = "/base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck";
		foreach (string p in new[] { "_animacoes/containerApresentador/apresentador", "loader_player/player" })
		{
			C<script_customPlayer>(p).olhoSelecionado = "";
			foreach (FieldInfo boca in typeof(script_customPlayer).GetFields().Where(f => f.Name.StartsWith("boca") && f.FieldType == typeof(GameObject)))
				boca.SetValue(C<script_customPlayer>(p), Obj(p + pescoco + "/boca/" + boca.Name));
		}
		foreach (string olho in new[] { "0007/direita", "0004/direita/clip/pupila", "0004/direita/piscando", "0004/esquerda/clip/pupila", "0004/esquerda/piscando" })
			Obj("_animacoes/containerApresentador/apresentador" + pescoco + "/olho/panel_olho_" + olho, "UISprite");
		Rodar(4);
		Sincronizar();
		foreach (string som in new[] { "musicaAbertura1", "musicaAbertura2", "musicaAbertura3", "musicaAbertura4", "musicaAbertura5", "explosaoLogo", "musicaPergunta", "pergunta", "musicaTempo" })
			Obj("sons/" + som, "AudioSource,script_volumeOriginal");
		for (int i = 1; i <= 4; i++) Obj("luzes/flare" + i, "Light");
		Obj("_animacoes/Main Camera3", "Glow11");
		foreach (string f in new[] { "logoCompleto/logo/Particle System", "pontoFlash1" }) Obj("_animacoes/Main Camera3/" + f, "MeshRenderer");
		foreach (string f in new[] { "efeitoFlash1", "efeitoFlash2" })
			Obj("loader_cenario/cenarioDesafioBiblico/" + f, "script_itemReferencia").GetComponent<script_itemReferencia>().item = Obj("prefabs/" + f).transform;
		foreach (string t in new[] { "telaoTitulo1", "telaoTitulo2", "telaoTituloPergunta", "telaoTituloPerguntaNumero" })
			Obj("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/" + t, "MeshRenderer,TextMesh");
		Obj("telaoMidiaImagem", "MeshRenderer");
		Obj("textos/txtLogoSubTitulo", "UILabel");
		foreach (string t in new[] { "transicoesCameraApresentadorPartidaSimples/1/a", "transicoesCameraApresentadorPartidaSimples/1/b", "transicoesCameraFinal/1/a", "transicoesCameraFinal/1/b" }) Obj(t);
		Painel("panelBgClarao");
		Painel("panelInterromperAnimacao", "db_btnHMGSInterromperAnimacaoClick");
		Painel("panelVolume", "sliderEfeitos:UISlider");
		Painel("panelPergunta", "pergunta:UILabel");
		Painel("panelOpcoes", "db_btnHMGSDesistirClick", "db_btnHMGSDesistirClick/Label:UILabel", "db_btnHMGSCartaClick", "lblTempo:UILabel", "lblCarta:UILabel");
		for (int i = 1; i <= 4; i++)
			Painel("panelAlternativas", "db_btnHMGSResposta" + i + "Click:script_text", "db_btnHMGSResposta" + i + "Click/Label:UILabel", "db_btnHMGSResposta" + i + "Click/Background:UISprite");
		Animation apresentador = C<Animation>("_animacoes/containerApresentador/apresentador/base3");
		foreach (string clipe in new[] { "parkourSaltoCambalhota2", "apontamento2", "parkourSaltoObstaculo1", "parkourGiroParafuso1", "parkourGiroParafuso2",
			"danca1", "danca2", "danca3", "exercicioAbdominal", "exercicioFlexao", "exercicioPolichinelo", "exercicioAquecimento", "parkourEstrela", "puloGigante", "parado2" })
			apresentador.AddClip(new AnimationClip { name = clipe }, clipe);
		// the scene's clips of "_animacoes" for intros 1 and 2, their AnimationEvents calling the next steps
		Animation animacoes = Obj("_animacoes", "Animation").GetComponent<Animation>();
		string[][] eventos = { new[] { "aberturaPartida1_2", "aberturaPartida1_3", "aberturaPartida1_4", "aberturaPartida1_5" }, new[] { "aberturaPartida2_2", "aberturaPartida2_3" } };
		for (int a = 0; a < 2; a++)
		{
			AnimationClip clipe = new AnimationClip { name = "aberturaPartida" + (a + 1) + "_1", length = 5 };
			for (int e = 0; e < eventos[a].Length; e++) clipe.AddEvent(new AnimationEvent { functionName = eventos[a][e], time = 1 + e });
			animacoes.AddClip(clipe, clipe.name);
		}
		script_animacoesGameShow anim = C<script_animacoesGameShow>("_animacoes");
		anim.camera1_cenario = gms.camera1_cenario;
		anim.camera2_cenario = gms.camera2_cenario;
		anim.camera3_cenario = gms.camera3_cenario;
		string[] questoes = servidor.loja.Registros("questao").Where(q => Loja.Campo(q, "categoriaId") == "1").Select(servidor.loja.RegistroQuestao).ToArray();
		typeof(script_gerenciadorGameShow).GetField("perguntasPartida", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gms, questoes);
		gms.downloadMidia.iniciar(questoes);
		return anim;
	}

	// each of the five intros (1 and 2 driven by their clip's events, 3 to 5 coroutines) ends in
	// iniciarPartidaJogo: the first question is asked and the back key gives up the match
	[Fact]
	public void AberturasTerminamNoInicioDaPartida()
	{
		script_animacoesGameShow anim = PalcoAbertura();
		for (int abertura = 1; abertura <= 5; abertura++)
		{
			script_tecla.reset();
			gms.perguntaNumero = 0;
			C<UILabel>("NGUI/panelPergunta/pergunta").text = "";
			if (abertura == 1) anim.aberturaPartida1_1();
			else if (abertura == 2) anim.aberturaPartida2_1();
			else gms.StartCoroutine((IEnumerator)anim.GetType().GetMethod("aberturaPartida" + abertura + "_1").Invoke(anim, null));
			float tempo = 0;
			while (C<UILabel>("NGUI/panelPergunta/pergunta").text == "" && tempo < 30) { Motor.Quadro(0.05f); tempo += 0.05f; }
			Assert.Equal("Quem construiu a arca?", C<UILabel>("NGUI/panelPergunta/pergunta").text);
			Assert.Equal("db_btnHMGSDesistirClick", script_tecla.botaoVoltaAtual().name);
			Assert.True(C<Light>("luzes/flare1").enabled);
			Assert.Equal(1f, Time.timeScale);
			gms.StopAllCoroutines();
			anim.StopAllCoroutines();
			anim.CancelInvoke();
		}
		SemErros();
	}
}
