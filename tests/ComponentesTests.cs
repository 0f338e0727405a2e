using System.Linq;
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
}
