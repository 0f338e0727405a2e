using System.Linq;
using System.Xml.Linq;
using servidor;
using UnityEngine;
using Xunit;

// Jobs 2 and 3: the account (anonymous profile, e-mail sign-up and login, forgotten password, profile,
// password, settings, logout, Facebook), the user's saved data, the sync and the category screen.
public class ContaTests : Palco
{
	static readonly string[] categorias = { "01_Cinema/btnInicioCategoriaCinemaClick", "02_Esporte/btnInicioCategoriaEsporteClick",
		"03_Games/btnInicioCategoriaGamesClick", "04_Mundo/btnInicioCategoriaMundoClick", "05_Ciencia/btnInicioCategoriaCienciaClick" };

	static readonly string[][] paineis = {
		new[] { "panelPerfilSelecao", "btnPerfilSelecaoSemContaClick", "btnPerfilSelecaoEmailClick", "btnPerfilSelecaoFacebookClick" },
		new[] { "panelPerfilSelecaoAnominoGenero", "btnPerfilAnonimoMasculinoClick", "btnPerfilAnonimoFemininoClick" },
		new[] { "panelMsgbox", "Label:UILabel", "icone:UISprite" },
		new[] { "panelPerfilLoginEmail", "txtLoginEmail:UIInput", "txtLoginSenha:UIInput", "lblVerificandoDisponibilidade:UILabel",
			"lblAlgumaVezUtilizouEsteAplicativo:UILabel", "btnPanelLoginEmailCriarContaClick", "btnPanelLoginEmailEsqueceuSenhaClick",
			"btnPanelLoginEmailEfetuarLoginClick", "dataPicker/seletorAlterarMesMaxQuiz:IPTextPicker" },
		new[] { "panelPerfilLoginEmailNovo", "cabecalho/lblTitulo:UILabel", "container/dataPicker/seletorMesMaxQuiz:IPTextPicker",
			"seletorDiaMaxQuiz:IPNumberPicker", "seletorAnoMaxQuiz:IPNumberPicker", "txtLoginNovoNome:UIInput", "txtLoginNovoSobreNome:UIInput",
			"txtLoginNovoSenha:UIInput", "txtLoginNovoSenhaRepeat:UIInput", "checkPanelLoginNovoMasculinoClick:UIToggle",
			"checkPanelLoginNovoFemininoClick:UIToggle", "btnPanelLoginEmailNovoVoltarClick", "btnPanelLoginEmailNovoCriarContaClick",
			"iconePerfilLoginEmailNovoClick:UITexture" },
		new[] { "panelMsgboxUsuarioAnonimoDesejaCriarPerfil", "btnUsuarioAnonimoCriarPerfil_Nao_Click", "btnUsuarioAnonimoCriarPerfil_Sim_Click" },
		new[] { "panelMsgboxUsuarioAnonimo_inputEmail", "txtUsuarioAnonimoEmail:UIInput", "lblVerificandoDisponibilidade:UILabel",
			"lblQualSeuEmail_titulo:UILabel", "btnUsuarioAnonimoCriarPerfil_Ok_Click", "btnUsuarioAnonimoCriarPerfilVoltarClick" },
		new[] { "panelMsgboxUsuarioAnonimo_inputSenha", "txtUsuarioAnonimoNovoSenha:UIInput", "txtUsuarioAnonimoSenhaRepeat:UIInput",
			"btnUsuarioAnonimoCriarSenha_Ok_Click", "btnUsuarioAnonimoCriarSenhaVoltarClick" },
		new[] { "panelPerfil", "lblPerfilTitulo:UILabel", "btnpanelPerfil_Menu_01c_btnpanelPerfilEditarPerfilClick", "btnpanelPerfil_Menu_04_ConfiguracoesClick",
			"btnpanelPerfil_Menu_05_DesconectarClick", "btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/bgNotificacao:UISprite",
			"btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/lblNotificacao:UILabel" },
		new[] { "panelPerfilLoginEmailAlterar", "txtLoginAlterarNome:UIInput", "txtLoginAlterarNome/Label:UILabel", "txtLoginAlterarSobreNome:UIInput",
			"txtLoginAlterarSobreNome/Label:UILabel", "txtLoginAlterarPerfilSenhaAtual:UIInput", "txtLoginAlterarPerfilSenhaAtual/Label:UILabel",
			"checkPanelLoginAlterarMasculinoClick:UIToggle", "checkPanelLoginAlterarFemininoClick:UIToggle", "seletorAlterarAnoMaxQuiz:IPNumberPicker",
			"seletorAlterarDiaMaxQuiz:IPNumberPicker", "btnPanelLoginEmailAlterarVoltarClick", "btnPanelLoginEmailAlterarClick",
			"btnPanelLoginEmailAlterar_alterarSenhaClick" },
		new[] { "panelPerfilLoginEmailAlterarSenha", "txtLoginAlterarSenha_SenhaAtual:UIInput", "txtLoginAlterarSenha_SenhaNova:UIInput",
			"txtLoginAlterarSenha_SenhaNovaRepeat:UIInput", "btnPanelLoginEmailAlterarSenhaClick" },
		new[] { "panelConfiguracoes", "checkPanelConfiguracoesGraficoEfeitoLigadoClick:UIToggle", "checkPanelConfiguracoesGraficoEfeitoDesligadoClick:UIToggle",
			"btnPanelConfiguracoesAlterarClick" },
		new[] { "panelInicioCategoria", "lblTitulo:UILabel", "titulo_e_rodape", "infoRef:script_itemReferencia", "balaoRef:script_itemReferencia",
			"balaoMsg/seta:UISprite", "balaoMsg/Label:UILabel", "balaoMsg/bg:UISprite", "balaoMsg/ciranda:UISprite" },
		new[] { "panelMenuInicial2", "db_btnPerfilClick/bgNotificacao:UISprite", "db_btnPerfilClick/lblNotificacao:UILabel",
			"db_btnPerfilClick/icone_profile_usuario:UITexture", "btnInicioAlterarCategoriaClick", "btnInicioAlterarCategoriaClick/icone:UISprite",
			"db_btnJogarClick/bgNotificacao:UISprite", "db_btnJogarClick/lblNotificacao:UILabel", "btnAnuncioRef:script_itemReferencia" },
		new[] { "panelMenuInicialJogar", "db_btnDesafiosClick/bgNotificacao:UISprite", "db_btnDesafiosClick/lblNotificacao:UILabel" },
		new[] { "panelPauseVolume", "tituloEnergia:UILabel", "tituloTempoEnergia:UILabel" },
		new[] { "panelVolume", "sliderMusica:UISlider,script_sliderVolume", "sliderEfeitos:UISlider,script_sliderVolume" } };

	// the stage with the account screens, the category screen and the main menu, as the scene holds them
	void Montar()
	{
		CriarPalco();
		foreach (string[] p in paineis) Painel(p[0], p.Skip(1).ToArray());
		foreach (string c in categorias)
		{
			string b = "table/btnInicioCategoria_" + c.Split('/')[0] + "/";
			Painel("panelInicioCategoria", b + c.Split('/')[1], b + c.Split('/')[1] + "/icone:UISprite", b + "Texture:UITexture",
				b + "bgNotificacao:UISprite", b + "lblNotificacao:UILabel");
		}
		Obj("NGUI/panelMsgbox", "script_msgbox");
		foreach (string r in new[] { "panelInicioCategoria/infoRef", "panelInicioCategoria/balaoRef", "panelMenuInicial2/btnAnuncioRef" })
			C<script_itemReferencia>("NGUI/" + r).item = Obj("NGUI/" + r.Replace("Ref", "")).transform;
		foreach (IPTextPicker t in new[] { "panelPerfilLoginEmail/dataPicker/seletorAlterarMesMaxQuiz", "panelPerfilLoginEmailNovo/container/dataPicker/seletorMesMaxQuiz" }
			.Select(t => C<IPTextPicker>("NGUI/" + t))) t.labelsText = new string[12];
		foreach (string t in new[] { "txtMsgEmailInvalido", "txtMsgEmailRegistrado", "txtMsgErroComunicacao", "txtMsgInstrucoesSenhaEmail",
			"txtMsgEmailOuSenhaInvalidos", "txtMsgSenhaInvalida", "txtMsgAlteracaoSalva", "txtMsgSenhaAlterada", "txtMsgCamposObrigatorios",
			"lblCategoriaTitulo", "txtEsporte", "txtCinemaSeriesArtistas" })
			Texto(t, t);
		Texto("txtMeses", "Jan,Fev,Mar,Abr,Mai,Jun,Jul,Ago,Set,Out,Nov,Dez");
		foreach (string o in new[] { "pontoRefCategoria_Direita", "posApresentadorSelecaoCategoria_foraTela", "menuUsuarioTopoPos", "maxQuizBmp",
			"mq3dLogo_max", "desafioBiblicoCenario_portaGiratoria_esq", "desafioBiblicoCenario_portaGiratoria_dir" })
			Obj(o);
		Obj("pontoRefCategoria_Direita").transform.position = new Vector3(1000, 0, 0);
		foreach (string o in new[] { "luz_customPlayer", "flare1", "flare2", "flare3", "flare4" }) Obj(o, "Light");
		Obj("txtLogoSubTitulo", "UILabel");
		Obj("telaoMidiaImagem", "MeshRenderer");
		Obj("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTitulo1", "MeshRenderer");
		Obj("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTitulo2", "MeshRenderer,TextMesh");
		gms.chuvaBrilhante = Obj("chuvaBrilhante").transform;
		gms.RenderTextureProfilePictureP1 = new RenderTexture(256, 256, 24);
		GuardaRoupa();
		C<script_customPlayer>("_animacoes/containerApresentador/apresentador").bocaPadrao =
			Obj("_animacoes/containerApresentador/apresentador/base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/boca/panel_000N_padrao");
		Rodar(4);
	}

	// what the default male and female characters wear (catalogue, face panels, photo studio), on the model that the game clones
	void GuardaRoupa()
	{
		foreach (string i in new[] { "corpo/camisa/0001", "corpo/camisa2/0000", "corpo/calca/0001", "corpo/calcado/0001", "cabeca/cabelo/0001",
			"cabeca/olho/0001", "cabeca/sobrancelha/0001", "cabeca/boca/0001", "cabeca/nariz/0001", "cabeca/barba/0000",
			"corpo/camisa/0004", "corpo/calca/0004", "corpo/calcado/0004", "cabeca/cabelo/0002", "cabeca/olho/0012" })
			Obj("loader_customPlayer/customPlayer/" + i, "script_itemCustomizavel");
		string pescoco = "loader_player/player/base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/";
		foreach (string b in new[] { "0001_fala1", "0001_fala2", "0001_fala3", "0001_fala4", "0001_fala5", "0001_fala6", "0001_assustado", "0001_muitoFeliz",
			"0001_rindo", "0001_muitoTriste", "000N_constrangido", "000N_constrangido2", "000N_triste", "000N_triste2", "000N_triste3", "000N_padrao", "000N_maravilhado" })
			Obj(pescoco + "boca/panel_" + b);
		Obj(pescoco + "olho/panel_olho_0001");
		Obj(pescoco + "posEfeitoRosto");
		Obj(pescoco + "sobrancelha/panel_sobrancelha_0001/direita/sobrancelha", "UISprite");
		Obj(pescoco + "sobrancelha/panel_sobrancelha_0001/esquerda/sobrancelha", "UISprite");
		Obj("loader_player/player/base3/corpo", "MeshRenderer");
		Obj("loader_player/player/base3/cabeca", "MeshRenderer");
		Obj("loader_player/player/base3/cabeca/nariz");
		Obj("efeitoCartoonFight", "script_itemReferencia").GetComponent<script_itemReferencia>().item = Obj("efeitoCartoonFight/efeito").transform;
		foreach (string e in new[] { "mesa", "base:MeshRenderer", "occlusion:MeshRenderer", "occlusionCorpoPadrao:script_imgContainer",
			"occlusionCabecaPadrao:script_imgContainer", "Camera:Camera,script_estudioFotografiaCamera" })
			Obj("loader_estudioFotografia/estudioFotografia/" + e.Split(':')[0], e.Contains(':') ? e.Split(':')[1] : "");
		C<script_customPlayer>("loader_player/player").estudioFotografia = Obj("loader_estudioFotografia/estudioFotografia", "script_estudioFotografia").transform;
	}

	void Clique(string botao) { Clicar("NGUI/" + botao); }
	void Digitar(string campo, string valor) { C<UIInput>("NGUI/" + campo).value = valor; }
	string Msgbox() { return C<UILabel>("NGUI/panelMsgbox/Label").text; }
	string Categoria(int i) { return "panelInicioCategoria/table/btnInicioCategoria_" + categorias[i]; }
	XElement Guardado(string email) { return servidor.loja.Registro("usuario", "email", email); }

	void Anonimo(string genero = "Masculino")
	{
		Clique("panelPerfilSelecao/btnPerfilSelecaoSemContaClick");
		Clique("panelPerfilSelecaoAnominoGenero/btnPerfilAnonimo" + genero + "Click");
		Rodar(3);
	}

	void Entrar(string email, string senha)
	{
		Clique("panelPerfilSelecao/btnPerfilSelecaoEmailClick");
		Digitar("panelPerfilLoginEmail/txtLoginEmail", email);
		Digitar("panelPerfilLoginEmail/txtLoginSenha", senha);
		Clique("panelPerfilLoginEmail/btnPanelLoginEmailEfetuarLoginClick");
		Rodar(3);
	}

	void PreencherCadastro(string nome, string sobrenome, string senha)
	{
		string f = "panelPerfilLoginEmailNovo/";
		Digitar(f + "txtLoginNovoNome", nome);
		Digitar(f + "txtLoginNovoSobreNome", sobrenome);
		Digitar(f + "txtLoginNovoSenha", senha);
		Digitar(f + "txtLoginNovoSenhaRepeat", senha);
		C<UIToggle>("NGUI/" + f + "checkPanelLoginNovoMasculinoClick").value = true;
		C<IPNumberPicker>("NGUI/" + f + "seletorDiaMaxQuiz").ResetPickerAtValue(7);
		C<IPTextPicker>("NGUI/" + f + "container/dataPicker/seletorMesMaxQuiz").ResetPickerAtContentIndex(2);
		C<IPNumberPicker>("NGUI/" + f + "seletorAnoMaxQuiz").ResetPickerAtValue(1999);
	}

	void NovaConta(string email)
	{
		Clique("panelPerfilSelecao/btnPerfilSelecaoEmailClick");
		Digitar("panelPerfilLoginEmail/txtLoginEmail", email);
		Clique("panelPerfilLoginEmail/btnPanelLoginEmailCriarContaClick");
		Rodar(2);
	}

	// job 2: a player without an account gets an anonymous profile, stored by the sync, and the category screen;
	// the menu shows the default icon of her gender (script_menuUsuario)
	[Fact]
	public void PerfilAnonimoESincronizadoEAbreAsCategorias()
	{
		Montar();
		Anonimo("Feminino");
		Assert.Equal("usuario_anonimo___" + SystemInfo.deviceUniqueIdentifier, Usuario.email);
		XElement u = Guardado(Usuario.email);
		Assert.Equal(Loja.Campo(u, "usuarioId"), Usuario.id);
		script_customPlayer p1 = gms.player1.GetComponent<script_customPlayer>();
		Assert.Equal(p1.configuracaoPadraoFeminina(), p1.configuracao);
		Assert.Equal(new[] { "Player", "0", "19900101" }, new[] { Loja.Campo(u, "first_name"), Loja.Campo(u, "gender"), Loja.Campo(u, "birthDay") });
		Assert.True(panel.visivel("panelInicioCategoria"));
		Assert.False(panel.visivel("panelPerfilSelecao"));
		Assert.Equal("4/4", C<UILabel>("NGUI/panelPauseVolume/tituloEnergia").text);
		Assert.Same(Usuario.imagemPerfilPadraoFeminino, C<UITexture>("NGUI/panelMenuInicial2/db_btnPerfilClick/icone_profile_usuario").mainTexture);
		// the sync sends the question files' versions of the player's language, each once
		XElement manifesto = XElement.Parse(Pedidos(1)[0]["man"]);
		Assert.Equal(new[] { "elm_1_1", "elm_3_1", "elm_4_1", "elm_5_1", "elm_6_1", "elm_7_1" }, manifesto.Elements().Select(e => e.Name.LocalName));
		Assert.All(manifesto.Elements(), e => Assert.Equal(Usuario.idiomaUtilizado(), (string)e.Attribute("idioma")));
		SemErros();
	}

	// job 2: e-mail login (mtd=46); the sync, matched by e-mail, gives the id and the unread counts shown on the menu
	[Fact]
	public void LoginPorEmailSincronizaEMostraOsAvisos()
	{
		Montar();
		servidor.loja.dados.Root.Add(new XElement("mensagem", new XAttribute("usuarioId_destinatario", "1"), new XAttribute("lida", "0")),
			new XElement("pedidoAmizade", new XAttribute("usuarioId_destino", "1")));
		Entrar("ana@example.com", "segredo1");
		Assert.Equal(new[] { "1", "Ana", "Souza", "0", "19900512", "4" },
			new[] { Usuario.id, Usuario.first_name, Usuario.last_name, Usuario.gender, Usuario.birthday, Usuario.usuarioOrigemId });
		Assert.True(panel.visivel("panelInicioCategoria"));
		Assert.Equal("2", C<UILabel>("NGUI/panelMenuInicial2/db_btnPerfilClick/lblNotificacao").text);
		Assert.Equal("1", C<UILabel>("NGUI/panelPerfil/btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/lblNotificacao").text);
		SemErros();
	}

	// job 3: the category chosen opens the main menu with its challenges waiting; "change category" syncs and shows the categories
	// again, and another category chosen opens the menu again
	[Fact]
	public void CategoriaEscolhidaAbreOMenuETrocarVoltaAsCategorias()
	{
		Montar();
		servidor.loja.dados.Root.Add(new XElement("desafio", new XAttribute("usuarioId_convidado", "1"), new XAttribute("categoriaId", "3"),
			new XAttribute("dataDisputa", "")));
		Entrar("ana@example.com", "segredo1");
		Assert.Equal("1", C<UILabel>("NGUI/panelInicioCategoria/table/btnInicioCategoria_02_Esporte/lblNotificacao").text);
		Clique(Categoria(1));
		Rodar(3);
		Assert.Equal(3, Usuario.categoriaId);
		Assert.True(panel.visivel("panelMenuInicial2"));
		Assert.False(panel.visivel("panelInicioCategoria"));
		Assert.Equal("1", C<UILabel>("NGUI/panelMenuInicial2/db_btnJogarClick/lblNotificacao").text);
		Assert.Equal("txtEsporte", C<TextMesh>("loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTitulo2").text);
		Clique("panelMenuInicial2/btnInicioAlterarCategoriaClick");
		Rodar(3);
		Assert.True(panel.visivel("panelInicioCategoria"));
		Assert.False(panel.visivel("panelMenuInicial2"));
		Assert.Equal(2, Pedidos(1).Count);
		Clique(Categoria(0));
		Rodar(3);
		Assert.Equal(6, Usuario.categoriaId);
		Assert.True(panel.visivel("panelMenuInicial2"));
		SemErros();
	}

	// the user's data is kept encrypted in PlayerPrefs "dados"; after a restart the saved player goes straight to the category screen
	[Fact]
	public void UsuarioGuardadoVoltaDepoisDeReiniciar()
	{
		Montar();
		Anonimo();
		string id = Usuario.id, email = Usuario.email;
		Clique(Categoria(1));
		Rodar(3);
		Assert.DoesNotContain("usuario_anonimo", PlayerPrefs.GetString("dados"));
		NovaExecucao(mesmoAparelho: true);
		Assert.Equal(new[] { id, email, "Player" }, new[] { Usuario.id, Usuario.email, Usuario.first_name });
		Montar();
		Assert.True(panel.visivel("panelInicioCategoria"));
		Assert.Equal(id, (string)XElement.Parse(Pedidos(1)[1]["d"]).Element("usuarioId"));
		SemErros();
	}

	// data saved whole, with the player's teams, as earlier versions saved it: the load drops every team element
	[Fact]
	public void UsuarioGuardadoComEquipesVoltaSemAsEquipes()
	{
		Montar();
		Entrar("ana@example.com", "segredo1");
		Assert.Equal(2, Usuario.xdoc.Root.Elements("usuarioEquipe").Count());
		PlayerPrefs.SetString("dados", Seguranca.Encrypt(Usuario.xdoc.ToString()));
		PlayerPrefs.Save();
		NovaExecucao(mesmoAparelho: true);
		Assert.Equal("1", Usuario.id);
		Assert.Empty(Usuario.xdoc.Root.Elements("usuarioEquipe"));
		SemErros();
	}

	// job 2: e-mail sign-up: the e-mail is free (mtd=45), the form fills the account, which the sync stores with its password;
	// what the player typed ('+', accents) reaches the server as typed
	[Fact]
	public void CadastroPorEmailCriaAConta()
	{
		Montar();
		NovaConta("joao+quiz@example.com");
		Assert.True(panel.visivel("panelPerfilLoginEmailNovo"));
		Assert.Equal("joao+quiz@example.com", C<UILabel>("NGUI/panelPerfilLoginEmailNovo/cabecalho/lblTitulo").text);
		Assert.Equal("Dez", C<IPTextPicker>("NGUI/panelPerfilLoginEmailNovo/container/dataPicker/seletorMesMaxQuiz").labelsText[11]);
		PreencherCadastro("João", "Gonçalves", "abc123");
		Clique("panelPerfilLoginEmailNovo/btnPanelLoginEmailNovoCriarContaClick");
		Rodar(3);
		XElement u = Guardado("joao+quiz@example.com");
		Assert.Equal(new[] { Usuario.id, "João", "Gonçalves", "1", "19990307", Seguranca.CodificarSenha("abc123") },
			new[] { "usuarioId", "first_name", "last_name", "gender", "birthDay", "senhaCodigo" }.Select(c => Loja.Campo(u, c)));
		Assert.True(panel.visivel("panelInicioCategoria"));
		SemErros();
	}

	// sign-up refuses an invalid e-mail (no request) and one already taken (mtd=45)
	[Fact]
	public void CadastroRecusaEmailInvalidoOuJaUsado()
	{
		Montar();
		NovaConta("ana@example");
		Assert.Equal("txtMsgEmailInvalido", Msgbox());
		Assert.Empty(Pedidos(45));
		Digitar("panelPerfilLoginEmail/txtLoginEmail", "bruno@example.com");
		Clique("panelPerfilLoginEmail/btnPanelLoginEmailCriarContaClick");
		Rodar(2);
		Assert.Equal("txtMsgEmailRegistrado", Msgbox());
		Assert.Single(Pedidos(45));
		Assert.False(panel.visivel("panelPerfilLoginEmailNovo"));
		Assert.True(panel.visivel("panelPerfilLoginEmail"));
		SemErros();
	}

	// a wrong password is refused: at login (mtd=46), at a profile change (mtd=49) and at a password change (mtd=50)
	[Fact]
	public void SenhaErradaERecusada()
	{
		Montar();
		Entrar("ana@example.com", "errada1");
		Assert.Equal("txtMsgEmailOuSenhaInvalidos", Msgbox());
		Assert.Equal("", Usuario.email);
		Assert.True(panel.visivel("panelPerfilLoginEmail"));
		Assert.Empty(Pedidos(1));
		Digitar("panelPerfilLoginEmail/txtLoginSenha", "segredo1");
		Clique("panelPerfilLoginEmail/btnPanelLoginEmailEfetuarLoginClick");
		Rodar(3);
		Clique("panelPerfil/btnpanelPerfil_Menu_01c_btnpanelPerfilEditarPerfilClick");
		Digitar("panelPerfilLoginEmailAlterar/txtLoginAlterarNome", "Outra");
		Digitar("panelPerfilLoginEmailAlterar/txtLoginAlterarPerfilSenhaAtual", "errada1");
		Clique("panelPerfilLoginEmailAlterar/btnPanelLoginEmailAlterarClick");
		Rodar(3);
		Assert.Equal("txtMsgSenhaInvalida", Msgbox());
		Assert.True(panel.visivel("panelPerfilLoginEmailAlterar"));
		Clique("panelPerfilLoginEmailAlterar/btnPanelLoginEmailAlterar_alterarSenhaClick");
		foreach (string c in new[] { "SenhaAtual:errada1", "SenhaNova:outra99", "SenhaNovaRepeat:outra99" })
			Digitar("panelPerfilLoginEmailAlterarSenha/txtLoginAlterarSenha_" + c.Split(':')[0], c.Split(':')[1]);
		Clique("panelPerfilLoginEmailAlterarSenha/btnPanelLoginEmailAlterarSenhaClick");
		Rodar(3);
		Assert.True(panel.visivel("panelPerfilLoginEmailAlterarSenha"));
		XElement u = servidor.loja.Usuario("1");
		Assert.Equal(new[] { "Ana", Seguranca.CodificarSenha("segredo1") }, new[] { Loja.Campo(u, "first_name"), Loja.Campo(u, "senhaCodigo") });
		SemErros();
	}

	// job 2: forgotten password: the instructions are asked for (mtd=22) at most once every 15 s
	[Fact]
	public void EsqueceuSenhaPedeInstrucoesNoMaximoACada15s()
	{
		Montar();
		Rodar(15);
		Clique("panelPerfilSelecao/btnPerfilSelecaoEmailClick");
		Digitar("panelPerfilLoginEmail/txtLoginEmail", "ana@example.com");
		for (int i = 0; i < 2; i++)
		{
			Clique("panelPerfilLoginEmail/btnPanelLoginEmailEsqueceuSenhaClick");
			Rodar(1);
		}
		Assert.Equal("txtMsgInstrucoesSenhaEmail\n\nana@example.com", Msgbox());
		Assert.Single(Pedidos(22));
		Assert.Equal("ana@example.com", (string)servidor.loja.dados.Root.Element("instrucoesSenha").Attribute("email"));
		Rodar(14);
		Clique("panelPerfilLoginEmail/btnPanelLoginEmailEsqueceuSenhaClick");
		Rodar(1);
		Assert.Equal(2, Pedidos(22).Count);
		SemErros();
	}

	// job 2: an anonymous player takes an e-mail (mtd=45) and a password (mtd=93); the profile form then opens with that password
	[Fact]
	public void AnonimoViraContaDeEmail()
	{
		Montar();
		Anonimo();
		string id = Usuario.id;
		Clique("panelPerfil/btnpanelPerfil_Menu_01c_btnpanelPerfilEditarPerfilClick");
		Assert.True(panel.visivel("panelMsgboxUsuarioAnonimoDesejaCriarPerfil"));
		Clique("panelMsgboxUsuarioAnonimoDesejaCriarPerfil/btnUsuarioAnonimoCriarPerfil_Sim_Click");
		Digitar("panelMsgboxUsuarioAnonimo_inputEmail/txtUsuarioAnonimoEmail", "player@example.com");
		Clique("panelMsgboxUsuarioAnonimo_inputEmail/btnUsuarioAnonimoCriarPerfil_Ok_Click");
		Rodar(1);
		Assert.True(panel.visivel("panelMsgboxUsuarioAnonimo_inputSenha"));
		Digitar("panelMsgboxUsuarioAnonimo_inputSenha/txtUsuarioAnonimoNovoSenha", "nova123");
		Digitar("panelMsgboxUsuarioAnonimo_inputSenha/txtUsuarioAnonimoSenhaRepeat", "nova123");
		Clique("panelMsgboxUsuarioAnonimo_inputSenha/btnUsuarioAnonimoCriarSenha_Ok_Click");
		Rodar(1);
		XElement u = servidor.loja.Usuario(id);
		Assert.Equal(new[] { "player@example.com", Seguranca.CodificarSenha("nova123") }, new[] { Loja.Campo(u, "email"), Loja.Campo(u, "senhaCodigo") });
		Assert.Equal("player@example.com", Usuario.email);
		Assert.True(panel.visivel("panelPerfilLoginEmailAlterar"));
		Assert.Equal("nova123", C<UIInput>("NGUI/panelPerfilLoginEmailAlterar/txtLoginAlterarPerfilSenhaAtual").value);
		SemErros();
	}

	// job 2: edit profile: the form shows the player's data; the change (mtd=49, with the current password) is stored, saved and shown
	[Fact]
	public void EditarPerfilGuardaNomeEData()
	{
		Montar();
		Entrar("ana@example.com", "segredo1");
		Clique("panelPerfil/btnpanelPerfil_Menu_01c_btnpanelPerfilEditarPerfilClick");
		string f = "panelPerfilLoginEmailAlterar/";
		Assert.Equal(new[] { "Ana", "Souza" }, new[] { C<UIInput>("NGUI/" + f + "txtLoginAlterarNome").value, C<UIInput>("NGUI/" + f + "txtLoginAlterarSobreNome").value });
		Assert.True(C<UIToggle>("NGUI/" + f + "checkPanelLoginAlterarFemininoClick").value);
		Assert.Equal(1990, C<IPNumberPicker>("NGUI/" + f + "seletorAlterarAnoMaxQuiz").CurrentValue);
		Digitar(f + "txtLoginAlterarNome", "Anália");
		C<IPNumberPicker>("NGUI/" + f + "seletorAlterarAnoMaxQuiz").ResetPickerAtValue(1991);
		Digitar(f + "txtLoginAlterarPerfilSenhaAtual", "segredo1");
		Clique(f + "btnPanelLoginEmailAlterarClick");
		Rodar(3);
		XElement u = servidor.loja.Usuario("1");
		Assert.Equal(new[] { "Anália", "Souza", "0", "19910512" }, new[] { "first_name", "last_name", "gender", "birthDay" }.Select(c => Loja.Campo(u, c)));
		Assert.Equal("Anália Souza", C<UILabel>("NGUI/panelPerfil/lblPerfilTitulo").text);
		Assert.Contains("<first_name>Anália</first_name>", Seguranca.Decrypt(PlayerPrefs.GetString("dados")));
		Assert.True(panel.visivel("panelPerfil"));
		SemErros();
	}

	// job 2: password change (mtd=50): the server keeps the new password and so does Usuario.senha (mended), which the next sync sends
	[Fact]
	public void AlterarSenhaGuardaANovaSenha()
	{
		Montar();
		Entrar("ana@example.com", "segredo1");
		Clique("panelPerfil/btnpanelPerfil_Menu_01c_btnpanelPerfilEditarPerfilClick");
		Clique("panelPerfilLoginEmailAlterar/btnPanelLoginEmailAlterar_alterarSenhaClick");
		Assert.True(panel.visivel("panelPerfilLoginEmailAlterarSenha"));
		foreach (string c in new[] { "SenhaAtual:segredo1", "SenhaNova:outra99", "SenhaNovaRepeat:outra99" })
			Digitar("panelPerfilLoginEmailAlterarSenha/txtLoginAlterarSenha_" + c.Split(':')[0], c.Split(':')[1]);
		Clique("panelPerfilLoginEmailAlterarSenha/btnPanelLoginEmailAlterarSenhaClick");
		Rodar(3);
		Assert.Equal(Seguranca.CodificarSenha("outra99"), Loja.Campo(servidor.loja.Usuario("1"), "senhaCodigo"));
		Assert.Equal("txtMsgSenhaAlterada", Msgbox());
		Assert.True(panel.visivel("panelPerfil"));
		Clique("panelMenuInicial2/btnInicioAlterarCategoriaClick");
		Rodar(2);
		Assert.Equal(Seguranca.CodificarSenha("outra99"), Pedidos(1).Last().Bruto("s"));
		SemErros();
	}

	// job 2: settings: the effects choice is kept in PlayerPrefs and the profile settings go to the server (mtd=76)
	[Fact]
	public void ConfiguracoesGuardamEfeitosEAvisamOServidor()
	{
		Montar();
		Anonimo();
		Clique("panelPerfil/btnpanelPerfil_Menu_04_ConfiguracoesClick");
		string f = "NGUI/panelConfiguracoes/checkPanelConfiguracoesGraficoEfeito";
		Assert.Equal(PlayerPrefs.GetString("conf_efeitosEspeciais") == "0", C<UIToggle>(f + "DesligadoClick").value);
		C<UIToggle>(f + "LigadoClick").value = true;
		C<UIToggle>(f + "DesligadoClick").value = false;
		Clique("panelConfiguracoes/btnPanelConfiguracoesAlterarClick");
		Rodar(1);
		Assert.Equal("1", PlayerPrefs.GetString("conf_efeitosEspeciais"));
		Assert.True(panel.visivel("panelPerfil"));
		Assert.False(panel.visivel("panelConfiguracoes"));
		Requisicao r = Pedidos(76).Single();
		Assert.Equal(new[] { Usuario.id, Usuario.campoValor("guidTemp"), "retorno=1" }, new[] { r["s"], r.Bruto("g"), r.resposta });
		SemErros();
	}

	// job 2: logout forgets the player (Usuario and PlayerPrefs) and reloads the game's scene
	[Fact]
	public void DesconectarEsqueceOJogador()
	{
		Montar();
		Anonimo();
		Clique("panelPerfil/btnpanelPerfil_Menu_05_DesconectarClick");
		Rodar(1);
		Assert.Equal("", Usuario.id);
		Assert.False(PlayerPrefs.HasKey("dados"));
		Assert.False(PlayerPrefs.HasKey("tituloEnergia"));
		Assert.Equal(new[] { "desafioBiblico_mobile" }, Application.niveisCarregados);
		Assert.True(panel.visivel("panelTransicao"));
		SemErros();
	}

	// job 2: Facebook login: the game goes to its login scene, whose sign-in fails on this device; the game's error path
	// brings back the profile choice with the sign-in's message
	[Fact]
	public void LoginPeloFacebookFalhaEVoltaAEscolhaDePerfil()
	{
		Montar();
		Clique("panelPerfilSelecao/btnPerfilSelecaoFacebookClick");
		Rodar(1);
		Assert.Equal(new[] { "loginFacebook" }, Application.niveisCarregados);
		Assert.True(panel.visivel("panelAguarde"));
		// the sign-in that the "loginFacebook" scene (not part of the project) starts, with the callbacks of this button
		C<script_Facebook2>("_Facebook").login("_btn", "btnPerfilSelecaoFacebookClick_Callback", "btnPerfilSelecaoFacebookClick_erro", true);
		Rodar(1);
		Assert.True(panel.visivel("panelPerfilSelecao"));
		Assert.False(panel.visivel("panelAguarde"));
		Assert.Equal(C<script_Facebook2>("_Facebook").ultimaMensagemErro, Msgbox());
		Assert.Equal("", Usuario.id);
		Assert.Empty(servidor.loja.requisicoes);
		// tapped again, the sign-in fails again: its failure reaches the game once
		string erro = C<script_Facebook2>("_Facebook").ultimaMensagemErro;
		int falhas = 0;
		Application.logMessageReceived += (texto, pilha, tipo) => { if (texto == erro) falhas++; };
		C<script_Facebook2>("_Facebook").login("_btn", "btnPerfilSelecaoFacebookClick_Callback", "btnPerfilSelecaoFacebookClick_erro", true);
		Rodar(1);
		Assert.Equal(1, falhas);
		SemErros();
	}

	// after a failed Facebook sign-in the player signs in by e-mail; the Facebook friends' sync, which gives no error handler,
	// does not run the sign-in's error handler (the profile choice stays closed)
	[Fact]
	public void AmigosDoFacebookDepoisDoLoginFalhoNaoReabremAEscolhaDePerfil()
	{
		Montar();
		Clique("panelPerfilSelecao/btnPerfilSelecaoFacebookClick");
		Rodar(1);
		C<script_Facebook2>("_Facebook").login("_btn", "btnPerfilSelecaoFacebookClick_Callback", "btnPerfilSelecaoFacebookClick_erro", true);
		Rodar(1);
		Entrar("ana@example.com", "segredo1");
		GameObject.Find("_btn").SendMessage("atualizarListaAmigosServidor");
		Rodar(1);
		Assert.True(panel.visivel("panelInicioCategoria"));
		Assert.False(panel.visivel("panelPerfilSelecao"));
		SemErros();
	}

	// the sign-up form goes to the photo scene and comes back with its fields; the surname is kept from its own field (mended)
	[Fact]
	public void CadastroGuardaOSobrenomeAoIrParaAFoto()
	{
		Montar();
		NovaConta("joao@example.com");
		PreencherCadastro("João", "Gonçalves", "abc123");
		Clique("panelPerfilLoginEmailNovo/iconePerfilLoginEmailNovoClick");
		Rodar(1);
		Assert.Equal(new[] { "perfilFoto" }, Application.niveisCarregados);
		Digitar("panelPerfilLoginEmailNovo/txtLoginNovoNome", "");
		Digitar("panelPerfilLoginEmailNovo/txtLoginNovoSobreNome", "");
		gms.Start3();
		Rodar(1);
		Assert.True(panel.visivel("panelPerfilLoginEmailNovo"));
		Assert.Equal(new[] { "João", "Gonçalves" }, new[] { C<UIInput>("NGUI/panelPerfilLoginEmailNovo/txtLoginNovoNome").value,
			C<UIInput>("NGUI/panelPerfilLoginEmailNovo/txtLoginNovoSobreNome").value });
		SemErros();
	}
}
