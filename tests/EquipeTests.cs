using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// Teams (job 7). The store starts with team 1 "Cientistas" of category 4: Carla (3) leads, Ana (1) is a member.
public class EquipeTests : Palco
{
	bool emExecucao;

	static readonly string[] linhaMembro = { "lblNome:UILabel", "usuarioId:script_text", "redeSocialId:script_text",
		"personagemGuid:script_text", "imagemEstiloId:script_text", "usuarioOrigemId:script_text", "iconeAbrirPerfilClick:UITexture" };

	// the rows that the game clones: "ref/instanciaRef/..." for each piece of the row
	static string[] Linha(string refe, params string[] extras)
	{
		return linhaMembro.Concat(extras).Select(p => refe + "/instanciaRef/" + p).ToArray();
	}

	// a run of the game by a signed-in user on its own device: the start syncs (mtd=1), then the player picks the category
	void Jogar(string usuarioId, int categoria, string amigo = null)
	{
		if (emExecucao) NovaExecucao();
		emExecucao = true;
		// the profile the device keeps for a signed-in user: its id; the sync brings the rest and the user's teams
		Usuario.xdoc = new XDocument(new XElement("root", new XElement("usuario", new XElement("usuarioId", usuarioId))));
		CriarPalco();
		CenaCategorias();
		CenaEquipes();
		Rodar(4);
		Assert.True(Pedidos(1).Count > 0);
		// the friend as the game keeps it (the friends' jobs fill these)
		if (amigo != null) Usuario.xdoc.Root.Add(new XElement("amigo", new XElement("usuarioId", amigo)));
		Usuario.categoriaId = categoria;
	}

	// the category screen that the sync fills
	void CenaCategorias()
	{
		string[] botoes = { "01_Cinema", "02_Esporte", "03_Games", "04_Mundo", "05_Ciencia" };
		Painel("panelInicioCategoria", botoes.SelectMany(b => new[] { "btnInicioCategoria_" + b + "/Texture:UITexture",
			"btnInicioCategoria_" + b + "/bgNotificacao:UISprite", "btnInicioCategoria_" + b + "/lblNotificacao:UILabel" })
			.Concat(new[] { "table", "titulo_e_rodape", "lblTitulo:UILabel", "infoRef:script_itemReferencia", "balaoRef:script_itemReferencia",
				"balaoMsg/ciranda:UISprite", "balaoMsg/seta:UISprite", "balaoMsg/bg:UISprite", "balaoMsg/Label:UILabel" }).ToArray());
		foreach (string r in new[] { "infoRef", "balaoRef" }) C<script_itemReferencia>("NGUI/panelInicioCategoria/" + r).item = Obj("NGUI/panelInicioCategoria/" + r + "Item").transform;
		Painel("panelMenuInicial2", "db_btnPerfilClick/bgNotificacao:UISprite", "db_btnPerfilClick/lblNotificacao:UILabel",
			"db_btnPerfilClick/icone_profile_usuario:UITexture", "db_btnEquipeClick");
		Painel("panelPerfil", "btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/bgNotificacao:UISprite",
			"btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/lblNotificacao:UILabel");
		foreach (string o in new[] { "pontoRefCategoria_Direita", "posApresentadorSelecaoCategoria_foraTela" }) Obj(o);
		Obj("luz_customPlayer", "Light");
		Texto("lblCategoriaTitulo", "Categorias");
	}

	// the team screens, their row templates and texts
	void CenaEquipes()
	{
		Painel("panelEquipeBoasVindas", "btnEquipeBoasVindas_VoltarClick", "btnEquipeBoasVindasCriarClick",
			"btnEquipeBoasVindasParticiparViaCodigoClick", "btnEquipeBoasVindasParticiparViaAmigoClick");
		Painel("panelEquipeCriar", "txtNomeEquipe:UIInput", "db_btnEquipeCriar_CriarClick");
		Painel("panelEquipeCodigo", "txtCodigoEquipe/Label:UILabel", "txtCodigoEquipe:UIInput", "db_btnEquipeCodigo_ParticiparClick");
		C<UIInput>("NGUI/panelEquipeCodigo/txtCodigoEquipe").label = C<UILabel>("NGUI/panelEquipeCodigo/txtCodigoEquipe/Label");
		Painel("panelEquipeAtual", new[] { "lblNomeEquipeAtual:UILabel", "lblNomeLiderAtual:UILabel", "lblCodigoConvite:UILabel",
			"lblTituloMembrosEquipe:UILabel", "lblEquipeIntegrantesAguarde:UILabel", "tblEquipeIntegrantes:UIPanel", "tblEquipeAtualConvideSeusAmigos:UIPanel",
			"db_btnEquipeAtual_PanelMembrosClick", "db_btnEquipeAtual_PanelConvidarClick", "db_btnEquipeAtual_VoltarClick",
			"db_btnPermitirEquipeConviteCascataClick:UIToggle", "db_btnEquipeAtual_CodigoAtivarClick", "db_btnEquipeAtual_CodigoDesativarClick",
			"rodape/db_btnEquipeAtualSairClick", "clipEquipe_Integrantes:UIScrollView", "clipEquipe_Integrantes/Table:UITable",
			"clipEquipe_Integrantes/barra:UIScrollBar", "clipEquipe_IntegrantesRef:UIPanel", "clipEquipe_visaoLider_IntegrantesRef:UIPanel" }
			.Concat(Linha("clipEquipe_IntegrantesRef")).Concat(Linha("clipEquipe_visaoLider_IntegrantesRef", "db_btnEquipeIntegranteExcluirClick:script_text")).ToArray());
		Painel("panelEquipeTrocaLider", new[] { "clipEquipe_trocaLider_IntegrantesRef:UIPanel", "clipEquipe_trocaLider_Integrantes:UIScrollView",
			"clipEquipe_trocaLider_Integrantes/Table:UITable", "clipEquipe_trocaLider_Integrantes/barra:UIScrollBar", "db_btnEquipeTrocaLider_VoltarClick" }
			.Concat(Linha("clipEquipe_trocaLider_IntegrantesRef", "db_btnEquipeIntegrantePromoverClick:script_text")).ToArray());
		foreach (string c in new[] { "panelEquipeAtual/clipEquipe_Integrantes", "panelEquipeTrocaLider/clipEquipe_trocaLider_Integrantes" })
			C<UIScrollView>("NGUI/" + c).verticalScrollBar = C<UIScrollBar>("NGUI/" + c + "/barra");
		C<UILabel>("NGUI/panelEquipeAtual/lblEquipeIntegrantesAguarde").enabled = true;
		Painel("panelEquipeParticipar", "lblIncluindoFacebook:UILabel", "db_btnEquipeBuscarFacebookClick", "db_btnEquipeParticiparOuCriar_VoltarClick",
			"clipEquipeAmigosRef:UIPanel,script_panel", "clipEquipeAmigosRef/instanciaRef/db_btnEquipeParticiparClick:script_text",
			"clipEquipeAmigosRef/instanciaRef/db_btnEquipeParticiparClick/liderId:script_text", "clipEquipeAmigosRef/instanciaRef/lblNomeEquipe:UILabel",
			"clipEquipeAmigosRef/instanciaRef/lblLider:UILabel", "clipEquipeAmigosRef/instanciaRef/nomeLider:script_text",
			"clipEquipeAmigosRef/instanciaRef/lblDescricao:UILabel", "clipEquipeAmigosRef/instanciaRef/Texture:UITexture",
			"clipEquipeAmigosDrag/clipEquipeAmigos:UIPanel,UIScrollView", "clipEquipeAmigosDrag/clipEquipeAmigos/Table:UITable",
			"lblEquipeAmigos_NenhumaEncontrada:UILabel", "lblAguarde_equipeAmigos:UILabel");
		Painel("panelMsgExclusao", "db_btnEquipeExcluirMembroSimClick:script_itemReferencia,script_text", "db_btnEquipeExcluirMembroNaoClick",
			"panelExclusaoImagemIconePessoa:UITexture");
		Painel("panelMsgbox", "Label:UILabel", "icone:UISprite").AddComponent<script_msgbox>();
		string[,] textos = { { "txtLider", "Líder:" }, { "txtMsgVoceAmigoDe", "Você é amigo de {f}" }, { "txtMsgFulanoMembroDestaEquipe", "{f} é membro" },
			{ "txtMsgOutrosTantosAmigosEquipe", "e mais 7 amigos" }, { "txtMembros", "Membros" }, { "txtCodigoInvalido", "Código inválido" },
			{ "txtMsgEquipeLotada", "Equipe lotada" }, { "txtMsgErroComunicacao", "Erro de comunicação" } };
		for (int i = 0; i < textos.GetLength(0); i++) Texto(textos[i, 0], textos[i, 1]);
	}

	Transform Tabela(string painel, string caminho) { return panel.Find(painel, caminho); }

	static void ClicarEm(Transform botao) { botao.gameObject.SendMessage("OnClick"); }

	string[] NomesMembros() { return Tabela("panelEquipeAtual", "clipEquipe_Integrantes/Table").Cast<Transform>().Select(t => t.Find("lblNome").GetComponent<UILabel>().text).ToArray(); }

	bool Membro(string equipeId, string usuarioId)
	{
		return servidor.loja.Registros("equipeMembro").Any(m => (string)m.Attribute("equipeId") == equipeId && (string)m.Attribute("usuarioId") == usuarioId);
	}

	void AbrirEquipes() { Clicar("NGUI/panelMenuInicial2/db_btnEquipeClick"); Rodar(2); }

	// Ana creates a team; her friend Bruno finds it in the list of friends' teams and joins with the code Ana's screen shows
	[Fact]
	public void EquipeCriadaListadaEEntradaPorCodigo()
	{
		Jogar("1", 1);
		AbrirEquipes();
		Assert.True(panel.visivel("panelEquipeBoasVindas"));
		Clicar("NGUI/panelEquipeBoasVindas/btnEquipeBoasVindasCriarClick");
		C<UIInput>("NGUI/panelEquipeCriar/txtNomeEquipe").value = " Os Craques ";
		Clicar("NGUI/panelEquipeCriar/db_btnEquipeCriar_CriarClick");
		Rodar(2);
		Assert.True(panel.visivel("panelEquipeAtual"));
		Assert.Equal(new[] { "Ana Souza" }, NomesMembros());
		string codigo = C<UILabel>("NGUI/panelEquipeAtual/lblCodigoConvite").text;
		Assert.Equal("1H2M1", codigo);
		Usuario.categoriaId = 2;	// another category in the same session: the new team is not there
		Assert.Equal("0", Usuario.equipe.Element("equipeId").Value);
		SemErros();

		Jogar("2", 1, "1");
		AbrirEquipes();
		Clicar("NGUI/panelEquipeBoasVindas/btnEquipeBoasVindasParticiparViaAmigoClick");
		Rodar(2);
		Transform linha = Tabela("panelEquipeParticipar", "clipEquipeAmigos/Table").GetChild(0);
		Assert.Equal("Os Craques", linha.Find("lblNomeEquipe").GetComponent<UILabel>().text);
		Assert.Equal("Líder: Ana Souza", linha.Find("lblLider").GetComponent<UILabel>().text);
		Assert.Equal("Você é amigo de Ana Souza", linha.Find("lblDescricao").GetComponent<UILabel>().text);
		Clicar("NGUI/panelEquipeParticipar/db_btnEquipeParticiparOuCriar_VoltarClick");
		Clicar("NGUI/panelEquipeBoasVindas/btnEquipeBoasVindasParticiparViaCodigoClick");
		C<UIInput>("NGUI/panelEquipeCodigo/txtCodigoEquipe").value = codigo;
		Clicar("NGUI/panelEquipeCodigo/db_btnEquipeCodigo_ParticiparClick");
		Rodar(2);
		Assert.True(panel.visivel("panelEquipeAtual"));
		Assert.Equal("Os Craques", C<UILabel>("NGUI/panelEquipeAtual/lblNomeEquipeAtual").text);
		Assert.Equal("Ana Souza", C<UILabel>("NGUI/panelEquipeAtual/lblNomeLiderAtual").text);
		Assert.Equal("Membros (2):", C<UILabel>("NGUI/panelEquipeAtual/lblTituloMembrosEquipe").text);
		Assert.Equal(new[] { "Ana Souza", "Bruno Lima" }, NomesMembros());
		Assert.True(Membro("2", "2"));
		SemErros();
	}

	// codes that let no one in: not a code, another category's (both refused by the game), the leader's code that
	// she turned off (mtd=16) and a member's code once the leader stopped cascade invites (mtd=19), refused by the server
	[Fact]
	public void CodigoErradoRecusado()
	{
		Jogar("3", 4);
		AbrirEquipes();
		Assert.Equal("3H1M4", C<UILabel>("NGUI/panelEquipeAtual/lblCodigoConvite").text);
		C<UIToggle>("NGUI/panelEquipeAtual/db_btnPermitirEquipeConviteCascataClick").value = false;
		Clicar("NGUI/panelEquipeAtual/db_btnPermitirEquipeConviteCascataClick");
		Clicar("NGUI/panelEquipeAtual/db_btnEquipeAtual_CodigoDesativarClick");
		Rodar(1);
		Assert.Equal("-", C<UILabel>("NGUI/panelEquipeAtual/lblCodigoConvite").text);

		Jogar("2", 4);
		AbrirEquipes();
		Clicar("NGUI/panelEquipeBoasVindas/btnEquipeBoasVindasParticiparViaCodigoClick");
		foreach (string codigo in new[] { "ABC", "3H1M1", "3H1M4", "1H1M4" })
		{
			C<UILabel>("NGUI/panelMsgbox/Label").text = "";
			C<UIInput>("NGUI/panelEquipeCodigo/txtCodigoEquipe").value = codigo;
			Clicar("NGUI/panelEquipeCodigo/db_btnEquipeCodigo_ParticiparClick");
			Rodar(1);
			Assert.Equal("Código inválido", C<UILabel>("NGUI/panelMsgbox/Label").text);
		}
		Assert.Equal(new[] { "codigoErro=0", "codigoErro=0" }, Pedidos(17).Select(r => r.resposta));
		Assert.True(panel.visivel("panelEquipeCodigo"));
		Assert.Equal("0", Usuario.equipe.Element("equipeId").Value);
		Assert.False(Membro("1", "2"));
		SemErros();
	}

	// the leader leaving: with a member she must hand the team over (mtd=12 with the new leader); the last one out ends it
	[Fact]
	public void LiderSaindo()
	{
		Jogar("3", 4);
		AbrirEquipes();
		Clicar("NGUI/panelEquipeAtual/rodape/db_btnEquipeAtualSairClick");
		Rodar(1);
		Assert.True(panel.visivel("panelEquipeTrocaLider"));
		Transform ana = Tabela("panelEquipeTrocaLider", "clipEquipe_trocaLider_Integrantes/Table").GetChild(0);
		Assert.Equal("Ana Souza", ana.Find("lblNome").GetComponent<UILabel>().text);
		ClicarEm(ana.Find("db_btnEquipeIntegrantePromoverClick"));
		Rodar(1);
		Assert.True(panel.visivel("panelMenuInicial2"));
		Assert.Equal("0", Usuario.equipe.Element("equipeId").Value);
		Assert.False(Membro("1", "3"));
		Assert.Equal("1", (string)servidor.loja.Registros("equipe").Single().Attribute("usuarioId_lider"));
		SemErros();

		Jogar("1", 4);
		AbrirEquipes();
		Assert.Equal("Ana Souza", C<UILabel>("NGUI/panelEquipeAtual/lblNomeLiderAtual").text);
		Clicar("NGUI/panelEquipeAtual/rodape/db_btnEquipeAtualSairClick");
		Rodar(1);
		Assert.False(panel.visivel("panelEquipeTrocaLider"));
		Assert.True(panel.visivel("panelMenuInicial2"));
		Assert.Equal("0", Usuario.equipe.Element("equipeId").Value);
		Assert.Empty(servidor.loja.Registros("equipe"));
		SemErros();
	}

	// Bruno joins his friend Carla's team from the list (mtd=14); Carla removes Ana (mtd=37), then leaves naming
	// Bruno, through the page's friend picker (its callback), as the new leader: the team's id goes with it
	[Fact]
	public void EntradaPelaListaExclusaoENovoLiderAmigo()
	{
		Jogar("2", 4, "3");
		AbrirEquipes();
		Clicar("NGUI/panelEquipeBoasVindas/btnEquipeBoasVindasParticiparViaAmigoClick");
		Rodar(2);
		ClicarEm(Tabela("panelEquipeParticipar", "clipEquipeAmigos/Table").GetChild(0).Find("db_btnEquipeParticiparClick"));
		Rodar(2);
		Assert.Equal("Cientistas", C<UILabel>("NGUI/panelEquipeAtual/lblNomeEquipeAtual").text);
		Assert.Equal(new[] { "Carla Dias", "Ana Souza", "Bruno Lima" }, NomesMembros());
		Assert.True(Membro("1", "2"));
		SemErros();

		Jogar("3", 4);
		AbrirEquipes();
		Transform ana = Tabela("panelEquipeAtual", "clipEquipe_Integrantes/Table").GetChild(1);
		ClicarEm(ana.Find("db_btnEquipeIntegranteExcluirClick"));
		Rodar(1);
		Assert.True(panel.visivel("panelMsgExclusao"));
		Clicar("NGUI/panelMsgExclusao/db_btnEquipeExcluirMembroSimClick");
		Rodar(1);
		Assert.Equal(new[] { "Carla Dias", "Bruno Lima" }, NomesMembros());
		Assert.False(Membro("1", "1"));
		Clicar("NGUI/panelEquipeAtual/rodape/db_btnEquipeAtualSairClick");
		Rodar(1);
		GameObject.Find("_btn").SendMessage("db_btnEquipeTrocaLider_SelecionarAmigoClickCb", "2");
		Rodar(1);
		Assert.Equal("1", Pedidos(12).Last()["eqid"]);
		Assert.Equal("2", (string)servidor.loja.Registros("equipe").Single().Attribute("usuarioId_lider"));
		Assert.False(Membro("1", "3"));
		SemErros();
	}
}
