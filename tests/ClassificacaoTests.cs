using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

public class ClassificacaoTests : CenaLoja
{
	// the ranking screen as the scene holds it: its titles, the week/season lists and their row templates, the season buttons
	void CenaClassificacao()
	{
		CriarPalco();
		string[] labels = { "lblTitulo", "lblTituloOutrasTemporadas", "lblSubTituloSemana", "lblSubTituloTemporada", "lblTitulo3_ClassificacaoNivel",
			"lblTitulo3_Pontos", "lblTitulo3_VerPerfil", "lblTitulo3_Temporada", "lblTitulo3_ClassificacaoIndividual", "lblTitulo3_ClassificacaoEquipeIndividual" };
		GameObject p = Painel("panelClassificacao", labels.Select(l => l + ":UILabel").Concat(new[] { "classificacaoAguarde:UISprite",
			"db_btnClassificacao_checkIndividualClick:UIToggle", "db_btnClassificacao_checkEquipeClick:UIToggle", "db_btnClassificacaoOpcaoAvancarClick",
			"db_btnClassificacaoOpcaoRetrocederrClick", "db_btnClassificacao_ProximaPaginaClick", "db_btnClassificacao_PaginaAnteriorClick",
			"clipClassificacaoOutrasTemporadas:UIPanel,UIScrollView", "clipClassificacaoOutrasTemporadas/Table:UITable", "clipClassificacaoOutrasTemporadasDrag:BoxCollider",
			"clipClassificacaoOutrasTemporadasRef/db_btnClassificacao_SelecaoTemporadaClick:script_text", "clipClassificacaoOutrasTemporadasRef/db_btnClassificacao_SelecaoTemporadaClick/Label:UILabel",
			"scrollBarClassificacaoOutrasTemporadas" }).ToArray());
		C<UIToggle>("NGUI/panelClassificacao/db_btnClassificacao_checkIndividualClick").value = true;
		foreach (string tipo in new[] { "Individual", "Equipe" })
		{
			foreach (string periodo in new[] { "Semana", "Temporada" })
			{
				foreach (string f in new[] { "clipClassificacao" + tipo + periodo + ":UIPanel,UIScrollView", "btnClipDrag_" + tipo + periodo + ":BoxCollider",
					"scrollBarClassificacao" + tipo + periodo, "panelClassificacao" + tipo + periodo + ":UIPanel" })
					Obj("NGUI/panelClassificacao/" + f.Split(':')[0], f.Contains(':') ? f.Split(':')[1] : "");
				foreach (string l in new[] { "lblNome", "lblPontos", "lblEquipe", "lblLider", "lblSemPontos" + periodo + tipo })
					Obj("NGUI/panelClassificacao/panelClassificacao" + tipo + periodo + "/" + l, "UILabel");
			}
			string modelo = "NGUI/panelClassificacao/clipClassificacao" + tipo + "Ref/instanciaRef";
			Obj("NGUI/panelClassificacao/clipClassificacao" + tipo + "Ref", "UIPanel");
			Obj(modelo, "script_btnClick,BoxCollider,UIDragScrollView");
			foreach (string l in new[] { "lblNome", "lblPontos", "lblEquipe", "lblLider" }) Obj(modelo + "/" + l, "UILabel");
			foreach (string t in new[] { "usuarioId", "redeSocialId", "imagemEstiloId", "nome", "masculino" }) Obj(modelo + "/" + t, "script_text");
			Obj(modelo + "/icone", "UITexture");
			C<UILabel>(modelo + "/lblNome").text = "{p}º {nome}{n}";
			C<UILabel>(modelo + "/lblLider").text = "{lider}: {nomeLider}";
		}
		p.transform.Find("clipClassificacaoIndividualRef/instanciaRef/lblEquipe").GetComponent<UILabel>().text = "{equipe} {nomeEquipe}";
		Obj("textos/lblTxtEquipe", "UILabel").GetComponent<UILabel>().text = "Equipe";
		Texto("txtTemporada", "Temporada");
		Texto("txtRefNivel", "Nível {nivel}");
		Texto("txtLider", "Líder");
		Painel("panelMenuInicial2", "db_btnClassificacaoClick");
	}

	void Pontos(string campo, params int[] pontos)
	{
		for (int i = 0; i < pontos.Length; i++) servidor.loja.Usuario((i + 1).ToString()).SetAttributeValue(campo, pontos[i]);
	}

	Transform Lista(string nome) { return GameObject.Find(nome).transform; }

	// job: the ranking of the week, from the menu: the rows from the server (mtd=3) in order, the player's own place
	[Fact]
	public void ClassificacaoDaSemanaMostraOsJogadoresEALugarDoJogador()
	{
		CenaClassificacao();
		Pontos("pontosSemana1", 150, 300, 90);
		Entrar("1");
		Clicar("NGUI/panelMenuInicial2/db_btnClassificacaoClick");
		Rodar(2);
		Assert.True(panel.visivel("panelClassificacao"));
		Transform lista = Lista("clipClassificacaoIndividualSemana");
		Assert.Equal(new[] { "1º Bruno Lima", "2º Ana Souza", "3º Carla Dias" }, lista.Cast<Transform>().Select(l => l.Find("lblNome").GetComponent<UILabel>().text.Split(" [")[0]));
		Assert.Equal("300", lista.GetChild(0).Find("lblPontos").GetComponent<UILabel>().text);
		Assert.StartsWith("2º Ana Souza", C<UILabel>("NGUI/panelClassificacao/panelClassificacaoIndividualSemana/lblNome").text);
		Assert.Equal("150", C<UILabel>("NGUI/panelClassificacao/panelClassificacaoIndividualSemana/lblPontos").text);
		Assert.Equal("1", Pedidos(3)[0]["m"]);
		SemErros();
	}

	// the season buttons and the pages: the season list (m=2, season "t") 50 rows a page, the next page below the last
	// points shown (pmq), and back to the first page
	[Fact]
	public void TemporadaEPaginasDaClassificacao()
	{
		CenaClassificacao();
		for (int i = 4; i <= 60; i++)
		{
			XElement u = servidor.loja.Novo("usuario", "usuarioId");
			u.SetAttributeValue("first_name", "Jogador");
			u.SetAttributeValue("last_name", i.ToString());
			u.SetAttributeValue("pontos1", 1000 - i);
		}
		Entrar("1");
		Clicar("NGUI/panelMenuInicial2/db_btnClassificacaoClick");
		Rodar(2);
		Transform temporada = Lista("clipClassificacaoOutrasTemporadas/Table").GetChild(0);
		Assert.Equal("Temporada 2015", temporada.Find("Label").GetComponent<UILabel>().text);
		temporada.gameObject.SendMessage("OnClick");
		Rodar(2);
		Assert.Equal(new[] { "2", "1", "0" }, new[] { Pedidos(3)[1]["m"], Pedidos(3)[1]["t"], Pedidos(3)[1]["pmq"] });
		Transform lista = Lista("clipClassificacaoIndividualTemporada");
		Assert.Equal(50, lista.childCount);
		Assert.True(C<BoxCollider>("NGUI/panelClassificacao/db_btnClassificacao_ProximaPaginaClick").enabled);
		Clicar("NGUI/panelClassificacao/db_btnClassificacao_ProximaPaginaClick");
		Rodar(2);
		Assert.Equal("947", Pedidos(3)[2]["pmq"]);
		Assert.Equal(7, lista.childCount);
		Assert.StartsWith("51º Jogador 54", lista.GetChild(0).Find("lblNome").GetComponent<UILabel>().text);
		Assert.False(C<BoxCollider>("NGUI/panelClassificacao/db_btnClassificacao_ProximaPaginaClick").enabled);
		Clicar("NGUI/panelClassificacao/db_btnClassificacao_PaginaAnteriorClick");
		Rodar(2);
		Assert.Equal("0", Pedidos(3)[3]["pmq"]);
		Assert.StartsWith("1º Jogador 4", lista.GetChild(0).Find("lblNome").GetComponent<UILabel>().text);
		SemErros();
	}

	// job: a row opens that player's profile (the profile screen is the friends job's: only its opening is built
	// here, and the test stops where the profile asks the server for it); the player's own row opens nothing
	[Fact]
	public void LinhaDaClassificacaoAbreOPerfilDoJogador()
	{
		CenaClassificacao();
		Painel("panelPerfilOnline", "btnPanelPerfilOnlineVoltarClick", "usuarioId_donoPerfil:script_text", "panelRetorno:script_text", "categoriaId:script_text", "xmlConfronto:script_text",
			"secoes/titulo/lblPerfilTitulo:UILabel", "secoes/titulo/bgHead:UISprite", "secoes/inicio/iconeDonoPerfil:UITexture", "secoes/inicio/iconeVisitantePerfil:UITexture",
			"secoes/inicio/iconeCategoria:UITexture", "secoes/inicio/bgTile:UISprite", "secoes/inicio/bg:UISprite", "secoes/inicio/secao_01_base/bg:UISprite");
		foreach (string s in new[] { "tituloInicio:titulo", "aguarde:aguarde", "inicio:inicio", "amigoSeguidor:amigo" })
			Obj("NGUI/panelPerfilOnline/secao_" + s.Split(':')[0] + "Ref", "script_itemReferencia").GetComponent<script_itemReferencia>().item = Obj("NGUI/panelPerfilOnline/secoes/" + s.Split(':')[1]).transform;
		Obj("NGUI/panelMenuInicial2/icone_profile_usuario", "UITexture");
		Pontos("pontosSemana1", 150, 300);
		Entrar("1");
		Clicar("NGUI/panelMenuInicial2/db_btnClassificacaoClick");
		Rodar(2);
		Transform lista = Lista("clipClassificacaoIndividualSemana");
		lista.GetChild(1).gameObject.SendMessage("OnClick");
		Assert.False(panel.htPanelAberto.ContainsKey("panelPerfilOnline"));
		lista.GetChild(0).gameObject.SendMessage("OnClick");
		Assert.True(panel.htPanelAberto.ContainsKey("panelPerfilOnline"));
		Assert.Equal("2", C<script_text>("NGUI/panelPerfilOnline/usuarioId_donoPerfil").texto);
		Assert.Equal("Bruno Lima", C<UILabel>("NGUI/panelPerfilOnline/secoes/titulo/lblPerfilTitulo").text);
		Assert.Equal("btnPanelPerfilOnlineVoltarClick", script_tecla.botaoVoltaAtual().name);
		SemErros();
	}
}
