using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The character: its configuration string, the customisation screen (with the photo studio, eyes and
// mouth) and the profile picture
public class PersonagemTests : Palco
{
	// each slot of the item library with the parts its items colour; the first six are 3D items
	static readonly string[] compartimentos = { "corpo/camisa:camisa", "corpo/camisa2:Plane", "corpo/calca:p1_1,under", "corpo/calcado:p1_1,p1_2,p1_3,p1_4",
		"cabeca/cabelo:Plane,laco", "cabeca/barba:Plane", "cabeca/olho:Plane", "cabeca/sobrancelha:Plane", "cabeca/boca:Plane", "cabeca/nariz:cabeca" };
	static readonly Color azul = new Color(0, 0, 1), pele = new Color(217 / 255f, 143 / 255f, 118 / 255f), vinho = new Color(127 / 255f, 0, 12 / 255f);
	const string pescoco = "/base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/";
	const string voltar = "NGUI/panelPersonalizarPersonagem/db_btnPersonalizarVoltarClick", corDinamica = "btnInicioPersonalizar_ItemDinamicoCor_Click(Clone)";
	const string camisa = "btnInicioPersonalizar_07_Camisa_Click", corPele = "btnInicioPersonalizar_01_CorPele_Click";

	// job: the customisation screen; a colour picked for the shirt is on the model, photographed, and saved on leaving
	[Fact]
	public void CorEscolhidaNaTelaMudaOPersonagemSalvo()
	{
		script_customPlayer cp = CriarTela("cena/personagem");
		Abrir();
		EscolherCor(camisa, azul);
		Voltar(1);
		Assert.Contains("corpo/camisa=0001;camisa:cor/0,0,255", Salvo());
		Assert.Equal(azul, cp.transform.Find("base3/corpo/camisa/0001/camisa").GetComponent<Renderer>().material.color);
		Assert.Same(C<script_estudioFotografia>("loader_estudioFotografia/estudioFotografia").renderTextCorpoLista[0], cp.transform.Find("base3/corpo").GetComponent<Renderer>().material.mainTexture);
		Assert.True(panel.visivel("panelPerfil"));
		SemErros();
	}

	// job: the configuration string; a shirt chosen and saved comes back on the character of a new run, and is what the game sends
	[Fact]
	public void PersonagemSalvoVoltaDepoisDeReiniciar()
	{
		script_customPlayer cp = CriarTela("cena/personagem");
		Abrir();
		EscolherOpcao(camisa, "0003");
		Voltar(1);
		string salvo = Salvo();
		Assert.Contains("corpo/camisa=0003;camisa:cor/255,0,0", salvo);

		// a new run: what was in memory is gone, the scene's character is loaded again
		PlayerPrefs.Recarregar();
		Usuario.personagemConfiguracao = string.Empty;
		Object.DestroyImmediate(GameObject.Find("poolCustomItem_personagem"));
		Object.DestroyImmediate(cp.transform.parent.gameObject);
		cp = Modelo("cena2/personagem");
		C<script_gerenciadorCustomPlayer>("_gerenciadorCustomPlayer").customPlayer = cp;
		Rodar(0.1f);
		Abrir();
		Assert.Equal(salvo, cp.configuracao);
		Assert.Equal(Color.red, cp.transform.Find("base3/corpo/camisa/0003/camisa").GetComponent<Renderer>().material.color);
		Assert.Equal(salvo, Usuario.personagemConfiguracao);
		SemErros();
	}

	// job: the profile picture; the photo screen, the camera (cancelled on the device stand-in), a photo picked from the album,
	// saved and sent with its style (mtd=81)
	[Fact]
	public void FotoEscolhidaVaiParaOServidor()
	{
		CriarPalco();
		Rodar(4);
		Usuario.campoValorAtualizar("usuarioId", "2");
		Usuario.campoValorAtualizar("usuarioOrigemId", "4");
		Usuario.campoValorAtualizar("guidTemp", "g2");
		Usuario.imagemEstiloId = "1";
		servidor.loja.Usuario("2").SetAttributeValue("guidTemp", "g2");
		gms.RenderTextureProfilePictureP1 = new RenderTexture(128, 128, 24);
		Painel("panelPerfil", "btnpanelPerfil_Menu_00_Click");
		Painel("panelMenuInicial2", "db_btnPerfilClick/icone_profile_usuario:UITexture");
		Clicar("NGUI/panelPerfil/btnpanelPerfil_Menu_00_Click");
		Rodar(1);
		Assert.Equal("perfilFoto", Application.niveisCarregados.Last());

		// the scene "perfilFoto"
		Painel("panelPerfilFoto", "icone:UITexture", "iconeAguarde:UISprite", "lblSubTituloFoto:UILabel", "btnPanelPerfilFoto_02_Fotografar_Click", "btnPanelPerfilFoto_03_EscolherFoto_Click",
			"btnPanelPerfilFoto_04_Facebook_Click", "btnPanelPerfilFotoVoltarClick:script_text");
		Obj("_gerenciadorPerfilFoto", "script_gerenciadorPerfilFoto");
		Rodar(1.5f);
		Assert.True(panel.visivel("panelPerfilFoto"));
		Assert.Same(Usuario.imagemCopia, C<UITexture>("NGUI/panelPerfilFoto/icone").mainTexture);
		Assert.Null(GameObject.Find("btnPanelPerfilFoto_04_Facebook_Click"));
		Clicar("NGUI/panelPerfilFoto/btnPanelPerfilFoto_02_Fotografar_Click");
		Assert.Equal("1", Usuario.imagemEstiloId);
		Assert.True(C<UITexture>("NGUI/panelPerfilFoto/icone").enabled && !C<UISprite>("NGUI/panelPerfilFoto/iconeAguarde").enabled);
		VoxelBusters.NativePlugins.MediaLibrary.imagemEntregue = new Texture2D(400, 300);
		Clicar("NGUI/panelPerfilFoto/btnPanelPerfilFoto_03_EscolherFoto_Click");
		Assert.Equal("3", Usuario.imagemEstiloId);
		Assert.Equal(256, Usuario.imagem.width);
		Assert.Same(Usuario.imagem, C<UITexture>("NGUI/panelPerfilFoto/icone").mainTexture);
		Clicar("NGUI/panelPerfilFoto/btnPanelPerfilFotoVoltarClick");
		Rodar(1);
		Assert.Equal("desafioBiblico_mobile", Application.niveisCarregados.Last());
		Assert.Equal("panelPerfil", PlayerPrefs.GetString("panelRetorno"));

		// back on the main scene the game updates the style on the server (Start3, return to "panelPerfil")
		script_btnClick btn = C<script_btnClick>("_btn");
		btn.StartCoroutine(btn.atualizarImagemEstiloServidor_coroutine(false));
		Rodar(1);
		Assert.True(File.Exists(Application.persistentDataPath + "/2.jpg"));
		Assert.Equal("3", servidor.loja.Usuario("2").Attribute("imagemEstiloId").Value);
		System.Xml.Linq.XElement imagem = servidor.loja.Registro("imagemPersonalizada", "usuarioId", "2");
		Assert.Equal(System.Convert.ToBase64String(Usuario.imagemBytes), imagem.Attribute("conteudo").Value);
		SemErros();
	}

	// the profile picture of a Facebook player whose picture cannot be fetched (the stand-in has no Facebook pictures):
	// the screen keeps its icon, and after a photo picked from the album the Facebook button keeps that photo and its style
	[Fact]
	public void FotoDoFacebookQueFalhaMantemAFotoAtual()
	{
		Usuario.campoValorAtualizar("usuarioId", "2");
		Usuario.campoValorAtualizar("usuarioOrigemId", "1");
		Usuario.campoValorAtualizar("redeSocialId", "100");
		Usuario.imagemEstiloId = "2";
		Painel("panelPerfilFoto", "icone:UITexture", "iconeAguarde:UISprite", "lblSubTituloFoto:UILabel", "btnPanelPerfilFoto_03_EscolherFoto_Click",
			"btnPanelPerfilFoto_04_Facebook_Click");
		Obj("_gerenciadorPerfilFoto", "script_gerenciadorPerfilFoto");
		Rodar(1.5f);
		UITexture icone = C<UITexture>("NGUI/panelPerfilFoto/icone");
		Assert.Null(icone.mainTexture);
		VoxelBusters.NativePlugins.MediaLibrary.imagemEntregue = new Texture2D(400, 300);
		Clicar("NGUI/panelPerfilFoto/btnPanelPerfilFoto_03_EscolherFoto_Click");
		Texture foto = Usuario.imagem;
		Assert.Equal("3", Usuario.imagemEstiloId);
		Clicar("NGUI/panelPerfilFoto/btnPanelPerfilFoto_04_Facebook_Click");
		Rodar(1);
		Assert.Equal("3", Usuario.imagemEstiloId);
		Assert.True(foto != null);
		Assert.Same(foto, Usuario.imagem);
		Assert.Same(foto, icone.mainTexture);
		Assert.True(icone.enabled && !C<UISprite>("NGUI/panelPerfilFoto/iconeAguarde").enabled);
		SemErros();
	}

	// the string's rules: the presets the opponent's string may name, and the string sent (encrypted, '=' as '!') read back
	[Fact]
	public void PresetsEStringEnviadaSaoLidosDeVolta()
	{
		string m2 = fug.descodificarConfiguracaoPersonagem("configuracaoM2");
		Assert.StartsWith("pele=pele;pele:cor/217,143,118 corpo/camisa=0003;", m2);
		Assert.Equal(11, m2.Split(' ').Length);
		Assert.Contains("cabeca/cabelo=0004;Plane:cor/64,36,35|laco:cor/255,0,0", fug.descodificarConfiguracaoPersonagem("configuracaoF2"));
		Assert.Equal(fug.descodificarConfiguracaoPersonagem("configuracaoF1"), fug.descodificarConfiguracaoPersonagem(Seguranca.Encrypt("configuracaoF1").Replace("=", "!")));
		Assert.Equal(m2, fug.descodificarConfiguracaoPersonagem(m2));
		Assert.Equal(m2, fug.descodificarConfiguracaoPersonagem(Seguranca.Encrypt(m2).Replace("=", "!")));
		SemErros();
	}

	// the string's rules for clothes: "0000" is none (the item leaves the model, no eyebrows); a shirt or trousers colour near the
	// skin is refused, and so is a skin colour near the shirt
	[Fact]
	public void NenhumItemECorDaPeleNasRoupas()
	{
		script_customPlayer cp = CriarTela("cena/personagem");
		Abrir();
		EscolherOpcao("btnInicioPersonalizar_07b_Camisa2_Click", "0001");
		Assert.NotNull(cp.transform.Find("base3/corpo/camisa2/0001"));
		EscolherOpcao("btnInicioPersonalizar_07b_Camisa2_Click", "0000");
		Assert.Contains("corpo/camisa2=0000;", cp.configuracao);
		Assert.Null(cp.transform.Find("base3/corpo/camisa2"));
		Assert.False(GameObject.Find("poolCustomItem_personagem/camisa2/0001/Plane").GetComponent<Renderer>().enabled);
		EscolherOpcao("btnInicioPersonalizar_03b_Sobrancelha_Click", "0000");
		Assert.Contains("cabeca/sobrancelha=0000;", cp.configuracao);
		Assert.False(cp.transform.Find(pescoco.Substring(1) + "sobrancelha/panel_sobrancelha_0001").gameObject.activeSelf);

		string antes = cp.configuracao;
		EscolherCor(camisa, pele);
		EscolherCor("btnInicioPersonalizar_08_Calca_Click", pele);
		EscolherCor(corPele, vinho);
		Assert.Equal(antes, cp.configuracao);
		EscolherCor(corPele, azul);
		Assert.StartsWith("pele=pele;pele:cor/0,0,255 ", cp.configuracao);
		SemErros();
	}

	// the string's rules for textures: set on a part, its size stepped by 0.25 within [0.25, 10] (first step written "1.25f"),
	// kept when the colour changes, dropped with the texture; a string with a size dresses the model and the photo studio,
	// read and stepped alike in pt-BR; an overlay mixed onto a face texture covers every pixel
	[Fact]
	public void TexturaETamanhoNaConfiguracao()
	{
		script_customPlayer cp = CriarTela("cena/personagem");
		C<script_itemCustomizavel>("loader_customPlayer/customPlayer/corpo/camisa/0001").textura3d = Prefab("prefabs/textura/camisa", "camisa");
		Obj("loader_customPlayer/customPlayer/texturas/estampas/0001", "script_imgContainer").GetComponent<script_imgContainer>().textura = new Texture2D(4, 4);
		cp.configuracao = cp.configuracaoPadraoMasculina();
		Assert.Equal("camisa:cor/122,1,10+textura/estampas_0001", cp.fac_atualizarItemTextura("corpo/camisa", "0001", "camisa", "estampas_0001"));
		Assert.Equal("camisa:cor/122,1,10+textura/estampas_0001+texturaTamanho/1.25f", cp.fac_aumentarReduzirTamanhoTextura("corpo/camisa", "0001", "camisa", true));
		Assert.EndsWith("texturaTamanho/1.5", cp.fac_aumentarReduzirTamanhoTextura("corpo/camisa", "0001", "camisa", true));
		for (int i = 0; i < 8; i++) cp.fac_aumentarReduzirTamanhoTextura("corpo/camisa", "0001", "camisa", false);
		Assert.EndsWith("texturaTamanho/0.25", cp.fac_retornaDetalhe("corpo/camisa", "0001"));
		for (int i = 0; i < 50; i++) cp.fac_aumentarReduzirTamanhoTextura("corpo/camisa", "0001", "camisa", true);
		Assert.Equal("camisa:cor/0,0,255+textura/estampas_0001+texturaTamanho/10", cp.fac_atualizarItemCor("corpo/camisa", "0001", "camisa", azul));
		Assert.DoesNotContain("textura", cp.fac_atualizarItemTextura("corpo/camisa", "0001", "camisa", ""));
		Assert.DoesNotContain("estampas", cp.configuracao);

		cp.configuracao = cp.configuracaoPadraoMasculina().Replace("camisa:cor/122,1,10", "camisa:cor/122,1,10+textura/estampas_0001+texturaTamanho/1.25f");
		cp.configuracaoAplicar();
		Material estudio = GameObject.Find("loader_estudioFotografia/estudioFotografia/mesa").transform.GetChild(0).Find("camisa").GetComponent<Renderer>().material;
		Material modelo = cp.transform.Find("base3/corpo/camisa/0001/camisa").GetComponent<Renderer>().material;
		foreach (Material m in new[] { estudio, modelo })
		{
			Assert.Equal(new Vector2(1.25f, 1.25f), m.GetTextureScale("_DecalTex"));
			Assert.Same(C<script_imgContainer>("loader_customPlayer/customPlayer/texturas/estampas/0001").textura, m.GetTexture("_DecalTex"));
		}
		Rodar(2);
		SemErros();

		// on a device in the game's own locale (pt-BR, a comma for decimals) a stored size such as 0.75 reads the same,
		// and a step is written with a dot
		EmPortugues(() =>
		{
			cp.configuracao = cp.configuracaoPadraoMasculina().Replace("camisa:cor/122,1,10", "camisa:cor/122,1,10+textura/estampas_0001+texturaTamanho/0.75");
			cp.configuracaoAplicar();
			estudio = GameObject.Find("loader_estudioFotografia/estudioFotografia/mesa").transform.GetChild(0).Find("camisa").GetComponent<Renderer>().material;
			modelo = cp.transform.Find("base3/corpo/camisa/0001/camisa").GetComponent<Renderer>().material;
			foreach (Material m in new[] { estudio, modelo })
				Assert.Equal(new Vector2(0.75f, 0.75f), m.GetTextureScale("_DecalTex"));
			Assert.EndsWith("texturaTamanho/1", cp.fac_aumentarReduzirTamanhoTextura("corpo/camisa", "0001", "camisa", true));
			Assert.EndsWith("texturaTamanho/1.25", cp.fac_aumentarReduzirTamanhoTextura("corpo/camisa", "0001", "camisa", true));
			Rodar(2);
		});
		SemErros();

		// an overlay on a face texture covers every pixel
		Texture2D branca = new Texture2D(2, 2), vermelha = new Texture2D(2, 2);
		branca.SetPixels(Enumerable.Repeat(Color.white, 4).ToArray());
		vermelha.SetPixels(Enumerable.Repeat(Color.red, 4).ToArray());
		Assert.All(((Texture2D)fug.mesclarTexturas(branca, vermelha)).GetPixels(), p => Assert.Equal(Color.red, p));
	}

	// the photo studio with an eye that this device's item library lacks: the studio leaves the item out and takes both photos
	[Fact]
	public void EstudioFotografaSemOItemNaBiblioteca()
	{
		script_customPlayer cp = CriarTela("cena/personagem");
		Renderer cabeca = cp.transform.Find("base3/cabeca").GetComponent<Renderer>();
		Assert.Null(cabeca.material.mainTexture);
		cp.configuracao = cp.configuracaoPadraoMasculina().Replace("cabeca/olho=0001", "cabeca/olho=0004");
		cp.configuracaoAplicar();
		Rodar(1.5f);
		Assert.Same(C<script_estudioFotografia>("loader_estudioFotografia/estudioFotografia").renderTextCabecaLista[0], cabeca.material.mainTexture);
		Assert.True(cp.personagemConfigurado);
		SemErros();
	}

	// the screen's character: it blinks every 3 s, smiles when a mouth is chosen (mouth 0008 takes the white set 000B in the
	// chosen colour), talks, turns when dragged on the right of the screen, and keeps its eyes while its gaze moves
	[Fact]
	public void PersonagemDaTelaPiscaSorriFalaEGira()
	{
		script_customPlayer cp = CriarTela("cena/personagem");
		Abrir();
		script_olhos olhos = cp.GetComponent<script_olhos>();
		for (int i = 0; i < 200 && !olhos.piscando; i++) Motor.Quadro(1 / 30f);
		string olho = pescoco.Substring(1) + "olho/panel_olho_0001/direita/";
		Assert.False(cp.transform.Find(olho + "clip").gameObject.activeSelf);
		Assert.True(cp.transform.Find(olho + "piscando").GetComponent<UISprite>().enabled);
		Rodar(0.2f);
		Assert.True(cp.transform.Find(olho + "clip").gameObject.activeSelf && !cp.transform.Find(olho + "piscando").gameObject.activeSelf);

		Clicar("NGUI/panelInicio/btnInicioPersonalizar_04_Boca_Click");
		Rodar(0.2f);
		panel.Find("panelDinamico", "clip/instancias/0008").SendMessage("OnClick");
		Assert.Equal("feliz", olhos.imagemAplicada);
		Assert.Equal("panel_0008_muitoFeliz", cp.bocaMuitoFeliz.name);
		Assert.True(cp.bocaMuitoFeliz.activeSelf);
		Assert.Equal(Color.red, cp.bocaPadrao.transform.Find("boca").GetComponent<UISprite>().color);
		Rodar(2.1f);
		Assert.Equal("panel_000B_padrao", cp.bocaPadrao.name);
		Assert.True(cp.bocaPadrao.activeSelf && !cp.bocaMuitoFeliz.activeSelf);
		cp.GetComponent<script_expressao>().fala();
		Rodar(0.2f);
		Assert.True(cp.bocaFala5.activeSelf && !cp.bocaPadrao.activeSelf);
		cp.GetComponent<script_expressao>().pararDeFalar();
		Assert.True(cp.bocaPadrao.activeSelf);

		Input.mousePosition = new Vector3(Screen.width * 0.9f, 100, 0);
		Input.DefinirTecla(KeyCode.Mouse0, true);
		Input.DefinirEixo("Mouse X", 5);
		Rodar(0.5f);
		Input.Limpar();
		Input.mousePosition = Vector3.zero;
		Assert.NotEqual(0f, cp.transform.localEulerAngles.y);

		// the reading gaze looks right, then left: the eyes stay on
		GameObject painelOlho = cp.transform.Find(pescoco.Substring(1) + "olho/panel_olho_0001").gameObject;
		olhos.alterarOlharTipo(script_olhos.olharTipo.leitura);
		Assert.Equal("direita", olhos.imagemAplicada);
		Assert.True(painelOlho.activeSelf);
		olhos.olharLeitura();
		Assert.Equal("esquerda", olhos.imagemAplicada);
		Assert.True(painelOlho.activeSelf);
		SemErros();
	}

	// the customisation screen as the scene holds it: the item library, the character, the photo studio and the panels
	script_customPlayer CriarTela(string caminho)
	{
		Usuario.campoValorAtualizar("usuarioId", "2");
		Usuario.campoValorAtualizar("gender", "1");
		for (int s = 0; s < compartimentos.Length; s++)
		{
			string[] c = compartimentos[s].Split(':');
			for (int v = 0; v < (c[0] == "cabeca/boca" ? 9 : 4); v++)
			{
				script_itemCustomizavel item = Obj("loader_customPlayer/customPlayer/" + c[0] + "/" + v.ToString("0000"), "script_itemCustomizavel").GetComponent<script_itemCustomizavel>();
				item.itemCustomizavel = true;
				item.partes = c[1].Split(',').Select(n => new itemCustomizavelParte { nome = n, corPadrao = Color.red }).ToArray();
				if (s < 6 && v > 0) item.item3d = Prefab("prefabs/" + c[0] + "/" + v.ToString("0000"), c[1]);
			}
		}
		Obj("efeitoCartoonFight", "script_itemReferencia").GetComponent<script_itemReferencia>().item = Obj("prefabs/efeito").transform;
		Obj("prefabs").SetActive(false);
		foreach (string f in new[] { "mesa:", "base:MeshRenderer", "occlusion:MeshRenderer", "occlusionCorpoPadrao:script_imgContainer",
			"occlusionCabecaPadrao:script_imgContainer", "Camera:Camera,script_estudioFotografiaCamera", ":script_estudioFotografia" })
			Obj(("loader_estudioFotografia/estudioFotografia/" + f.Split(':')[0]).TrimEnd('/'), f.Split(':')[1]);

		Painel("panelPerfil", "btnpanelPerfil_Menu_02_PersonalizarClick");
		Painel("panelPersonalizarPersonagem", "db_btnPersonalizarVoltarClick", "db_btnPersonalizarVoltarClick/Label:UILabel");
		foreach (string b in new[] { "02_Cabelo", "03_Olho", "03b_Sobrancelha", "04_Boca", "05_Nariz", "06_Barba", "07_Camisa", "07b_Camisa2", "08_Calca", "09_Calcado" })
		{
			string n = "btnInicioPersonalizar_" + b + "_Click";
			Painel("panelInicio", n, n + "/Label:UILabel", n + "/icone2:UISprite", n + "/iconeVazio:UISprite");
			if (b == "03_Olho" || b == "03b_Sobrancelha" || b == "04_Boca") Obj("NGUI/panelInicio/" + n + "/panel_0001", "UIPanel");
		}
		Painel("panelDinamico", "titulo:UILabel", "clip/instancias", "clip/selecaoOpcao");
		Painel("panelDinamicoCor", "titulo:UILabel", "clip/instancias", "clip/selecaoCor", "Scroll Bar:UIScrollBar");
		Obj("NGUI/panelDinamico/clip/selecaoOpcao").tag = "selecaoOpcao";
		Obj("NGUI/panelDinamicoCor/clip/selecaoCor").tag = "selecaoCor";
		Obj("NGUI/panelDinamicoCor", "script_gerenciardorCorTextura");
		// the item, colour and texture buttons that the dynamic panel copies, the palette and the skin colour button
		string[] botoes = { "panelDinamico/clip/btnInicioPersonalizar_ItemDinamico_Click", "panelDinamico/clip/btnInicioPersonalizar_ItemDinamicoCor_Click",
			"panelDinamico/clip/btnInicioPersonalizar_ItemDinamicoTextura_Click", "panelInicio/" + corPele };
		Color[] paleta = { azul, pele, vinho };
		botoes = botoes.Concat(paleta.Select((p, i) => "panelDinamicoCor/clip/instancias/btnInicioPersonalizar_ItemDinamicoCor_Click_" + i)).ToArray();
		for (int i = 0; i < botoes.Length; i++)
		{
			foreach (string f in new[] { "fundo", "icone2", "iconeVazio", "cor", "iconeTextura" }) Obj("NGUI/" + botoes[i] + "/" + f, "UISprite");
			Obj("NGUI/" + botoes[i] + "/textura", "UITexture,script_text");
			script_itemDinamicoClick d = Obj("NGUI/" + botoes[i], "script_itemDinamicoClick,script_text,BoxCollider").GetComponent<script_itemDinamicoClick>();
			d.nomeBotaoVoltar = "";
			d.tituloReferencia = Obj("NGUI/panelDinamico/titulo").transform;
			d.tipoItem = (script_itemDinamicoClick.itemDinamico)(i == 1 || i == 2 ? i + 1 : 1);
			if (i >= 4) C<UISprite>("NGUI/" + botoes[i] + "/cor").color = paleta[i - 4];
		}
		C<UISprite>("NGUI/panelDinamico/clip/btnInicioPersonalizar_ItemDinamico_Click/icone2").atlas = Obj("atlas", "UIAtlas").GetComponent<UIAtlas>();
		C<script_text>("NGUI/panelInicio/" + corPele).texto = "pele=pele:pele";
		Texto("txtVoltar", "Voltar");
		script_customPlayer cp = Modelo(caminho);
		Obj("_gerenciadorCustomPlayer", "script_gerenciadorCustomPlayer,script_rotacaoPersonagem").GetComponent<script_gerenciadorCustomPlayer>().customPlayer = cp;
		Rodar(0.1f);
		return cp;
	}

	// the character: eyes, eyebrows and mouths under Neck (mouth 0001 with the dark set 000N, 0008 with the white 000B), body and head
	script_customPlayer Modelo(string caminho)
	{
		foreach (string lado in new[] { "direita", "esquerda" })
		{
			foreach (string olho in new[] { "0001", "0007" })
				foreach (string s in new[] { "clip/cor", "clip/pupila", "piscando" }) Obj(caminho + pescoco + "olho/panel_olho_" + olho + "/" + lado + "/" + s, "UISprite");
			Obj(caminho + pescoco + "sobrancelha/panel_sobrancelha_0001/" + lado + "/sobrancelha", "UISprite");
		}
		foreach (string[] b in new[] { new[] { "0001", "000N" }, new[] { "0008", "000B" } })
		{
			foreach (string n in "fala1,fala2,fala3,fala4,fala5,fala6,assustado,muitoFeliz,rindo,muitoTriste".Split(',')) Obj(caminho + pescoco + "boca/panel_" + b[0] + "_" + n + "/boca", "UISprite");
			foreach (string n in "constrangido,constrangido2,triste,triste2,triste3,padrao,maravilhado".Split(',')) Obj(caminho + pescoco + "boca/panel_" + b[1] + "_" + n + "/boca", "UISprite");
		}
		Obj(caminho + pescoco + "posEfeitoRosto");
		Obj(caminho + "/base3/corpo", "SkinnedMeshRenderer");
		Obj(caminho + "/base3/cabeca", "MeshRenderer");
		script_customPlayer cp = Personagem(caminho).GetComponent<script_customPlayer>();
		cp.preConfigurado = false;
		cp.configuracao = string.Empty;
		return cp;
	}

	// a 3D item (or a studio texture model) with a renderer for each part
	Transform Prefab(string caminho, string partes)
	{
		foreach (string p in partes.Split(',')) Obj(caminho + "/" + p, "MeshRenderer").GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		return Obj(caminho).transform;
	}

	void Abrir()
	{
		Clicar("NGUI/panelPerfil/btnpanelPerfil_Menu_02_PersonalizarClick");
		Rodar(2);
	}

	void EscolherOpcao(string botao, string valor)
	{
		Clicar("NGUI/panelInicio/" + botao);
		Rodar(0.2f);
		panel.Find("panelDinamico", "clip/instancias/" + valor).SendMessage("OnClick");
		Rodar(2.5f);
		Voltar(1);
	}

	// a colour from the palette for the first part of the slot's item (or for the skin), then back to the first panel
	void EscolherCor(string botao, Color cor)
	{
		Clicar("NGUI/panelInicio/" + botao);
		Rodar(0.2f);
		if (botao != corPele)
		{
			panel.Find("panelDinamico", "clip/instancias/" + corDinamica).SendMessage("OnClick");
			Rodar(0.2f);
		}
		int i = cor == azul ? 0 : cor == pele ? 1 : 2;
		Clicar("NGUI/panelDinamicoCor/clip/instancias/btnInicioPersonalizar_ItemDinamicoCor_Click_" + i);
		Rodar(1.2f);
		Voltar(botao == corPele ? 1 : 2);
	}

	void Voltar(int vezes)
	{
		for (int i = 0; i < vezes; i++)
		{
			Clicar(voltar);
			Rodar(0.5f);
		}
	}

	static string Salvo() { return Seguranca.Decrypt(PlayerPrefs.GetString("PersonagemUsuarioId_2")); }
}
