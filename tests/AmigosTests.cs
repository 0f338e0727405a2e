using System;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// The screens of friends, people and chat as the scene holds them, and the signed-in player
public abstract class CenaAmigos : Palco
{
	const string B01b = "btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick";
	protected const string Pedidos01b = "NGUI/panelPerfil/" + B01b;
	protected const string Amigos = "NGUI/panelPerfilAmigos/panelPerfilAmigosScrollView";
	protected const string Perfil = "NGUI/panelPerfilOnline/_secoes/";
	protected const string Conversa = "NGUI/panelPessoaConversa/";

	static string[] T(string tipo, params string[] nomes) { return nomes.Select(n => n + ":" + tipo).ToArray(); }

	// the player signs in: Usuario's data is what the sync (mtd=1) gives back
	protected void Entrar(string id)
	{
		CarregarUsuario(id);
		Usuario.categoriaId = 1;
	}

	protected XElement Registro(string tipo, params string[] campos)
	{
		XElement e = servidor.loja.Novo(tipo, tipo + "Id");
		for (int i = 0; i + 1 < campos.Length; i += 2) e.SetAttributeValue(campos[i], campos[i + 1]);
		return e;
	}

	// a row template (inactive, outside the panels) held by the script_itemReferencia at refCaminho; "." is a row that is a button
	protected Transform Modelo(string refCaminho, params string[] filhos)
	{
		string m = "modelos/" + refCaminho.Replace('/', '_');
		foreach (string[] p in filhos.Select(x => x.Split(':')))
			Obj(p[0] == "." ? m : m + "/" + p[0], (p[0].EndsWith("Click") || p[0] == "." ? "script_btnClick,BoxCollider," : "") + (p.Length > 1 ? p[1] : ""));
		Transform t = Obj(m).transform;
		t.gameObject.SetActive(false);
		foreach (UISprite s in t.GetComponentsInChildren<UISprite>(true)) s.enabled = false;
		Obj(refCaminho, "script_itemReferencia").GetComponent<script_itemReferencia>().item = t;
		return t;
	}

	protected void Tocar(Transform t) { t.gameObject.SendMessage("OnClick"); }
	protected Transform[] Linhas(string tabela) { return Obj(tabela).transform.Cast<Transform>().ToArray(); }
	protected string[] Nomes(string tabela) { return Linhas(tabela).Select(l => l.Find("lblNome").GetComponent<UILabel>().text).ToArray(); }
	protected string Rotulo(string caminho) { return C<UILabel>(caminho).text; }

	protected void CriarCena()
	{
		foreach (string t in new[] { "txtAguardandoAprovacao", "txtSolicitacaoRecebida", "txtRemoverAmigo", "txtAdicionarAosAmigos", "txtSeguir", "txtSeguirDeixar", "txtEnviando" })
			Texto(t, t);
		Texto("txtRefNivel", "Nivel {nivel}");
		Obj("sons/drop", "AudioSource");
		Painel("panelMenuInicial2", "db_btnPerfilClick/bgNotificacao:UISprite", "db_btnPerfilClick/lblNotificacao:UILabel", "icone_profile_usuario:UITexture");
		string rec = "btnpanelPerfilMensagensRecebidasClick", env = "btnpanelPerfilEnviarMensagemClick";
		Painel("panelPerfil", B01b + "/bgNotificacao:UISprite", B01b + "/lblNotificacao:UILabel", B01b,
			"btnpanelPerfil_Menu_01a_btnpanelPerfilAmigosClick", rec, rec + "/iconeRefresh:UISprite,script_text,script_rotacao", rec + "/lblConversas:UILabel",
			rec + "/bg:UISprite", env, env + "/lblEnviarMensagem:UILabel", env + "/bg:UISprite", "mensagemPerfil/panelConversas:UIPanel,UIScrollView,script_gerenciadorScrollView",
			"mensagemPerfil/panelConversas/table:UITable", "mensagemPerfil/panelEnviarMensagem:UIPanel,UIScrollView", "lblNenhumaConversa:UILabel",
			"panelEnviarMensagemControles:UIPanel", "itemDragPanelEnviarMensagem:BoxCollider");
		script_gerenciadorScrollView conversas = C<script_gerenciadorScrollView>("NGUI/panelPerfil/mensagemPerfil/panelConversas");
		conversas.nomeInstancia = "itemConversaPanelPerfilClick";
		conversas.onDragFinishedCallback = "carregarMaisConversas";
		Modelo("NGUI/panelPerfil/mensagemPerfil/itemRefConversa", T("UILabel", "lblNome", "lblMensagem", "lblData")
			.Concat(T("script_text", "codigo", "masculino", "usuarioId_remetente", "usuarioId_destinatario"))
			.Concat(T("UISprite", "iconeMensagemEnviada", "iconeMensagemRecebida")).Concat(new[] { "icone:UITexture,script_text" }).ToArray());

		Painel("panelPerfilPedidoAmizade", "lblAguarde:UILabel", "lblNenhumPedidoAmizadePendente:UILabel", "clipScrollView:UIScrollView", "clipScrollView/Table:UITable");
		C<UIScrollView>("NGUI/panelPerfilPedidoAmizade/clipScrollView").verticalScrollBar = Obj("NGUI/panelPerfilPedidoAmizade/barra", "UIScrollBar").GetComponent<UIScrollBar>();
		string[] pessoa = T("script_text", "usuarioId", "usuarioOrigemId", "imagemEstiloId", "redeSocialId", "personagemGuid", "codigo", "imagemPersonalizada", "masculino", "prsp");
		Modelo("NGUI/panelPerfilPedidoAmizade/itemRef", pessoa.Concat(new[] { "lblNome:UILabel", "lblTitulo:UILabel", "imagem:UITexture",
			"btnPedidoAmizadeAceitarClick", "btnPedidoAmizadeRecusarClick", "btnPedidoAmizadeCancelarClick" }).ToArray());

		Painel("panelPerfilAmigos", "itemPanelRetorno:script_text", "panelPerfilAmigosScrollView:UIPanel,UIScrollView,script_gerenciadorScrollView",
			"panelPerfilAmigosScrollView/table:UITable", "txtPesquisar_panelPerfilAmigos:UIInput", "btnMeusAmigos_panelPerfilAmigosClick:UISprite",
			"btnMeusAmigos_panelPerfilAmigosClick/Label:UILabel", "btnComunidade_panelPerfilAmigosClick:UISprite", "btnComunidade_panelPerfilAmigosClick/Label:UILabel", "lblAguarde:UILabel");
		script_gerenciadorScrollView amigos = C<script_gerenciadorScrollView>(Amigos);
		amigos.onDragFinishedCallback = "carregarMaisAmigos_panelPerfilAmigos";
		amigos.txtControleFiltro = "txtPesquisar_panelPerfilAmigos";
		Modelo("NGUI/panelPerfilAmigos/itemRefAmigo", pessoa.Concat(new[] { ".", "lblNome:UILabel", "icone:UITexture,script_text" }).ToArray());
		Painel("panelPartidaDesafio", "panelNovaPartida:UIScrollView", "panelNovaPartida/table:UITable");

		string amizade = "secao_amigoSeguidor/btnPanelPerfilOnlineAdicionarRemoverAmigoClick";
		Painel("panelPerfilOnline", new[] { "btnPanelPerfilOnlineVoltarClick", "_secoes/secao_titulo/lblPerfilTitulo:UILabel", "_secoes/secao_titulo/bgHead:UISprite",
			"_secoes/secao_aguarde", "_secoes/secao_inicio/btnPanelPerfilOnlineBatePapoClick", "_secoes/secao_inicio/btnPanelPerfilOnlineDesafiarClick",
			"_secoes/" + amizade, "_secoes/secao_amigoSeguidor/btnPanelPerfilOnlinePedidoAmizadeAceitarClick", "_secoes/secao_amigoSeguidor/btnPanelPerfilOnlinePedidoAmizadeRecusarClick",
			"_secoes/secao_amigoSeguidor/btnPanelPerfilOnlineSeguirOuDeixarClick", "_secoes/secao_amigoSeguidor/btnPanelPerfilOnlineSeguirOuDeixarClick/Label:UILabel",
			"_secoes/" + amizade + "/Label:UILabel", "_secoes/" + amizade + "/LabelIcone:UILabel" }
			.Concat(T("UITexture", "iconeDonoPerfil", "iconeVisitantePerfil", "iconeCategoria").Select(x => "_secoes/secao_inicio/" + x))
			.Concat(T("UISprite", "bgTile", "bg", "secao_01_base/bg", "btnPanelPerfilOnlineBatePapoClick/iconeBloqueado", "btnPanelPerfilOnlineDesafiarClick/iconeBloqueado").Select(x => "_secoes/secao_inicio/" + x))
			.Concat(T("UILabel", "lblPlacar", "lblNivelDonoPerfil", "lblNivelVisitantePerfil").Select(x => "_secoes/secao_inicio/" + x))
			.Concat(T("UILabel", "lblPedidoAmizade", "lblSeuSeguidor", "LabelIconeDeixar").Select(x => "_secoes/secao_amigoSeguidor/" + x))
			.Concat(T("UISprite", "iconeAguarde", "iconeBloqueado").Select(x => "_secoes/" + amizade + "/" + x))
			.Concat(T("script_text", "usuarioId_donoPerfil", "panelRetorno", "xmlConfronto", "usuarioCodigo_donoPerfil", "personagemGuid_donoPerfil",
				"imagemPersonalizada_donoPerfil", "redeSocialId_donoPerfil", "usuarioOrigemId_donoPerfil", "imagemEstiloId_donoPerfil", "idioma_donoPerfil", "categoriaId", "nivel_donoPerfil"))
			.Concat(new[] { "AprovacaoAmizade", "VoceAprovarAmizade", "PedidoAmizadeId", "BatePapoId", "DesafioId" }
				.Select(x => "informacoesAdicionais_" + (x.EndsWith("Id") ? "nivelPrivacidade" : "aguardando") + x + ":script_text"))
			.Concat(new[] { "informacoesAdicionais_acabouDeDisputarUmaPartida:script_text" }).ToArray());
		foreach (string s in new[] { "titulo:tituloInicio", "aguarde:aguarde", "inicio:inicio", "amigoSeguidor:amigoSeguidor" })
			Obj("NGUI/panelPerfilOnline/secao_" + s.Split(':')[1] + "Ref", "script_itemReferencia").GetComponent<script_itemReferencia>().item = Obj(Perfil + "secao_" + s.Split(':')[0]).transform;
		Painel("panelAmigoConfirmarExclusao", "btnAmigoExcluirNaoClick", "btnAmigoExcluirSimClick");
		Painel("panelPartidaDesafioModo", T("script_text", "categoriaId", "usuarioId", "usuarioOrigemId", "redeSocialId", "nivel", "imagemPersonalizada", "imagemEstiloId", "idioma")
			.Concat(T("UILabel", "lblNome", "lblModoPartida", "lblStatus")).Concat(new[] { "icone:UITexture", "btnPartidaDesafioEnviarDesafioClick",
			"btnPartidaDesafioModoOnlineClick", "btnPartidaDesafioModoVoltarClick" }).ToArray());

		Painel("panelPessoaConversa", new[] { "btnPanelPessoaConversaExcluirClick", "btnPanelPessoaConversaExcluirClick/Background:UISprite",
			"pessoaConversaParamPrspRef:script_itemReferencia", "txtEnviarMensagem_panelPessoaConversa:UIInput", "btnPanelPessoaConversaFecharClick",
			"btnPanelPessoaConversaDeselecionarTudoClick", "btnPanelPessoaConversaSelecionarTudoClick", "btnPanelPessoaConversaEnviarClick",
			"iconeUsuarioConversa:UITexture", "lblUsuarioConversaNome:UILabel", "lblUsuarioConversaCarregando:UILabel",
			"panelPessoaConversaScrollView:UIPanel,UIScrollView", "panelPessoaConversaScrollView/table:UITable" }
			.Concat(T("script_text", "AtualizarAposExclusao", "UsuarioId", "Codigo", "Prsp", "UsuarioOrigemId", "RedeSocialId", "ImagemEstiloId").Select(x => "pessoaConversaParam" + x))
			.Concat(new[] { "pessoaConversaPanelRetornoRef:script_text", "quantidadeConversasSelecionadas:script_text" }).ToArray());
		Modelo(Conversa + "itemConversaRef", T("script_text", "id", "codigo").Concat(T("UISprite", "itemConversaEnviadaClick", "itemConversaRecebidaClick",
			"itemConversaEnviadaClick/bg", "itemConversaEnviadaClick/borda", "itemConversaRecebidaClick/bg", "itemConversaRecebidaClick/borda", "setaEnviada", "setaRecebida"))
			.Concat(T("UILabel", "lblMensagemEnviada", "lblDataHoraEnviada", "lblMensagemRecebida", "lblDataHoraRecebida")).ToArray());
		Painel("panelPessoaConversaConfirmarExclusao", "btnConversaExcluirNaoClick", "btnConversaExcluirSimClick");
		Painel("panelMensagemPopup", "lblMensagem:UILabel");
	}

	// the list of people (mtd=96) opened from the player's profile menu, and a person's profile (mtd=85) from it
	protected void AbrirPerfil(string nome)
	{
		Clicar("NGUI/panelPerfil/btnpanelPerfil_Menu_01a_btnpanelPerfilAmigosClick");
		Rodar(1);
		Tocar(Linhas(Amigos + "/table").First(l => l.Find("lblNome").GetComponent<UILabel>().text == nome));
		Rodar(1);
	}
}

public class AmigosTests : CenaAmigos
{
	// friend requests: Ana asks Bruno, then Carla, from their profiles (mtd=72); Bruno lists his requests (mtd=73) and accepts (mtd=74)
	[Fact]
	public void PedidoEnviadoEAceitoFazDoisAmigos()
	{
		CriarCena();
		Entrar("1");
		AbrirPerfil("Bruno Lima");
		Clicar(Perfil + "secao_amigoSeguidor/btnPanelPerfilOnlineAdicionarRemoverAmigoClick");
		Rodar(1);
		Assert.Equal("txtAguardandoAprovacao", Rotulo(Perfil + "secao_amigoSeguidor/btnPanelPerfilOnlineAdicionarRemoverAmigoClick/Label"));
		AbrirPerfil("Carla Dias");
		Clicar(Perfil + "secao_amigoSeguidor/btnPanelPerfilOnlineAdicionarRemoverAmigoClick");
		Rodar(1);
		Assert.Equal(new[] { "2", "3" }, servidor.loja.Registros("pedidoAmizade").Select(p => (string)p.Attribute("usuarioId_destino")));

		Entrar("2");
		Assert.Equal("1", Usuario.xdoc.Root.Element("quantidadePedidoAmizade").Element("quantidade").Value);
		Clicar(Pedidos01b);
		Rodar(1);
		Transform linha = Linhas("NGUI/panelPerfilPedidoAmizade/clipScrollView/Table").Single();
		Assert.Equal("Ana Souza", linha.Find("lblNome").GetComponent<UILabel>().text);
		Assert.Equal("txtSolicitacaoRecebida", linha.Find("lblTitulo").GetComponent<UILabel>().text);
		Tocar(linha.Find("btnPedidoAmizadeAceitarClick"));
		Rodar(1);

		Assert.Empty(Linhas("NGUI/panelPerfilPedidoAmizade/clipScrollView/Table"));
		Assert.Equal("1", Usuario.xdoc.Root.Elements("amigo").Single().Element("usuarioId").Value);
		Assert.Equal("3", (string)servidor.loja.Registros("pedidoAmizade").Single().Attribute("usuarioId_destino"));
		Entrar("1");
		Assert.Equal("Bruno Lima", Usuario.xdoc.Root.Elements("amigo").Single().Element("nome").Value);
		SemErros();
	}

	// no request; a request sent waits and can be cancelled (mtd=75); a request refused makes no friend;
	// a request seen on the sender's profile is accepted there
	[Fact]
	public void PedidosSemPedidoCanceladoRecusadoEAceitoNoPerfil()
	{
		CriarCena();
		string tabela = "NGUI/panelPerfilPedidoAmizade/clipScrollView/Table";
		Entrar("1");
		Clicar(Pedidos01b);
		Rodar(1);
		Assert.True(C<UILabel>("NGUI/panelPerfilPedidoAmizade/lblNenhumPedidoAmizadePendente").enabled);

		Registro("pedidoAmizade", "usuarioId_origem", "1", "usuarioId_destino", "3");
		Registro("pedidoAmizade", "usuarioId_origem", "2", "usuarioId_destino", "1");
		Clicar(Pedidos01b);
		Rodar(1);
		Transform enviado = Linhas(tabela).Single(l => l.Find("lblNome").GetComponent<UILabel>().text == "Carla Dias");
		Assert.Equal("txtAguardandoAprovacao", enviado.Find("lblTitulo").GetComponent<UILabel>().text);
		Assert.False(enviado.Find("btnPedidoAmizadeAceitarClick").GetComponent<BoxCollider>().enabled);
		Tocar(enviado.Find("btnPedidoAmizadeCancelarClick"));
		Tocar(Linhas(tabela).Single(l => l != enviado).Find("btnPedidoAmizadeRecusarClick"));
		Rodar(1);
		Assert.Empty(Linhas(tabela));
		Assert.Empty(servidor.loja.Registros("pedidoAmizade"));
		Assert.Empty(servidor.loja.Registros("amizade"));
		Assert.Empty(Usuario.xdoc.Root.Elements("amigo"));

		Registro("pedidoAmizade", "usuarioId_origem", "3", "usuarioId_destino", "1");
		AbrirPerfil("Carla Dias");
		Assert.True(C<UILabel>(Perfil + "secao_amigoSeguidor/lblPedidoAmizade").enabled);
		Clicar(Perfil + "secao_amigoSeguidor/btnPanelPerfilOnlinePedidoAmizadeAceitarClick");
		Rodar(1);
		Assert.Equal("-", Rotulo(Perfil + "secao_amigoSeguidor/btnPanelPerfilOnlineAdicionarRemoverAmigoClick/LabelIcone"));
		Assert.Equal("3", Usuario.xdoc.Root.Elements("amigo").Single().Element("usuarioId").Value);
		Assert.Single(servidor.loja.Registros("amizade"));
		SemErros();
	}

	// another player's profile (mtd=85): name, level, the friendship and follow buttons as the server has them; "follows you" only on the profile of a follower
	[Fact]
	public void PerfilDeOutroJogadorMostraAmizadeENivel()
	{
		CriarCena();
		Registro("amizade", "usuarioId1", "1", "usuarioId2", "2");
		Registro("seguidor", "usuarioId_seguidor", "2", "usuarioId_seguido", "1");
		servidor.loja.Usuario("2").SetAttributeValue("pontos1", "1500");
		Entrar("1");
		AbrirPerfil("Bruno Lima");
		Assert.True(panel.visivel("panelPerfilOnline"));
		Assert.Equal("Bruno Lima", Rotulo(Perfil + "secao_titulo/lblPerfilTitulo"));
		Assert.Equal("Nivel " + fug.retornarNivelPelaPontuacao(1500), Rotulo(Perfil + "secao_inicio/lblNivelDonoPerfil"));
		Assert.Equal("Nivel 1", Rotulo(Perfil + "secao_inicio/lblNivelVisitantePerfil"));
		Assert.Equal("txtRemoverAmigo", Rotulo(Perfil + "secao_amigoSeguidor/btnPanelPerfilOnlineAdicionarRemoverAmigoClick/Label"));
		Assert.True(C<UILabel>(Perfil + "secao_amigoSeguidor/lblSeuSeguidor").enabled);
		Assert.Equal("txtSeguir", Rotulo(Perfil + "secao_amigoSeguidor/btnPanelPerfilOnlineSeguirOuDeixarClick/Label"));
		Assert.Equal("2", C<script_text>("NGUI/panelPerfilOnline/usuarioId_donoPerfil").texto);
		AbrirPerfil("Carla Dias");
		Assert.False(C<UILabel>(Perfil + "secao_amigoSeguidor/lblSeuSeguidor").enabled);
		Assert.Equal("Nivel 1", Rotulo(Perfil + "secao_inicio/lblNivelDonoPerfil"));	// neither has played the category
		Environment.SetEnvironmentVariable("HMAPP_SERVIDOR", null);	// offline: the profile's request (mtd=85) fails and the profile closes
		Tocar(Linhas(Amigos + "/table").First(l => l.Find("lblNome").GetComponent<UILabel>().text == "Bruno Lima"));
		Rodar(1);
		Assert.False(panel.visivel("panelPerfilOnline"));
		SemErros();
	}

	// the profile's buttons: follow and stop (mtd=86), challenge (the new match screen), unfriend (mtd=87)
	[Fact]
	public void PerfilSeguirDesafiarEDesfazerAmizade()
	{
		CriarCena();
		Registro("amizade", "usuarioId1", "2", "usuarioId2", "1");
		Entrar("1");
		AbrirPerfil("Bruno Lima");
		Clicar(Perfil + "secao_amigoSeguidor/btnPanelPerfilOnlineSeguirOuDeixarClick");
		Rodar(1);
		Assert.Equal("txtSeguirDeixar", Rotulo(Perfil + "secao_amigoSeguidor/btnPanelPerfilOnlineSeguirOuDeixarClick/Label"));
		Assert.Single(servidor.loja.Registros("seguidor"), s => (string)s.Attribute("usuarioId_seguidor") == "1" && (string)s.Attribute("usuarioId_seguido") == "2");
		Clicar(Perfil + "secao_amigoSeguidor/btnPanelPerfilOnlineSeguirOuDeixarClick");
		Rodar(1);
		Assert.Empty(servidor.loja.Registros("seguidor"));

		Clicar(Perfil + "secao_inicio/btnPanelPerfilOnlineDesafiarClick");
		Rodar(1);
		Assert.True(panel.visivel("panelPartidaDesafioModo"));
		Assert.Equal("Bruno Lima", Rotulo("NGUI/panelPartidaDesafioModo/lblNome"));
		Assert.Equal("2", C<script_text>("NGUI/panelPartidaDesafioModo/usuarioId").texto);

		Clicar(Perfil + "secao_amigoSeguidor/btnPanelPerfilOnlineAdicionarRemoverAmigoClick");
		Rodar(1);
		Assert.True(panel.visivel("panelAmigoConfirmarExclusao"));
		Clicar("NGUI/panelAmigoConfirmarExclusao/btnAmigoExcluirSimClick");
		Rodar(1);
		Assert.False(panel.visivel("panelPerfilOnline"));
		Assert.Empty(servidor.loja.Registros("amizade"));
		Assert.Empty(Usuario.xdoc.Root.Elements("amigo"));
		SemErros();
	}

	// friends and community: the people found (mtd=96), a search by name, the player's own friends
	[Fact]
	public void ListaDeAmigosEComunidade()
	{
		CriarCena();
		Registro("amizade", "usuarioId1", "1", "usuarioId2", "3");
		Entrar("1");
		Clicar("NGUI/panelPerfil/btnpanelPerfil_Menu_01a_btnpanelPerfilAmigosClick");
		Rodar(1);
		Assert.True(panel.visivel("panelPerfilAmigos"));
		Assert.Equal(new[] { "Bruno Lima", "Carla Dias" }, Nomes(Amigos + "/table"));

		C<UIInput>("NGUI/panelPerfilAmigos/txtPesquisar_panelPerfilAmigos").value = "lim";
		C<UIInput>("NGUI/panelPerfilAmigos/txtPesquisar_panelPerfilAmigos").Submit();
		Rodar(1);
		Assert.Equal(new[] { "Bruno Lima" }, Nomes(Amigos + "/table"));
		Assert.Equal("lim", Pedidos(96).Last()["p"]);

		Clicar("NGUI/panelPerfilAmigos/btnMeusAmigos_panelPerfilAmigosClick");
		Rodar(1);
		Assert.Equal(new[] { "Carla Dias" }, Nomes(Amigos + "/table"));
		Assert.Equal("3", Linhas(Amigos + "/table")[0].Find("usuarioId").GetComponent<script_text>().texto);
		SemErros();
	}

	// offline, the people's search (mtd=96) fails: the list stays empty and the waiting label goes
	[Fact]
	public void ComunidadeSemServidor()
	{
		CriarCena();
		Entrar("1");
		Environment.SetEnvironmentVariable("HMAPP_SERVIDOR", null);
		Clicar("NGUI/panelPerfil/btnpanelPerfil_Menu_01a_btnpanelPerfilAmigosClick");
		Rodar(1);
		Assert.Empty(Linhas(Amigos + "/table"));
		Assert.False(C<UILabel>("NGUI/panelPerfilAmigos/lblAguarde").enabled);
		SemErros();
	}

	// the friends list shows a page of 18 and the next page when the player drags to its end; the typed filter
	// looks only at the names
	[Fact]
	public void ListaDeAmigosPaginaEFiltra()
	{
		CriarCena();
		for (int i = 1; i <= 20; i++)
			Registro("amizade", "usuarioId1", "1", "usuarioId2", Registro("usuario", "first_name", "Amigo", "last_name", i.ToString("00"), "usuarioOrigemId", "4").Attribute("usuarioId").Value);
		Entrar("1");
		Clicar("NGUI/panelPerfil/btnpanelPerfil_Menu_01a_btnpanelPerfilAmigosClick");
		Rodar(1);
		Clicar("NGUI/panelPerfilAmigos/btnMeusAmigos_panelPerfilAmigosClick");
		Rodar(1);
		Assert.Equal(Enumerable.Range(1, 18).Select(i => "Amigo " + i.ToString("00")), Nomes(Amigos + "/table"));
		C<UIPanel>(Amigos).clipOffset = new Vector2(0, -300);
		C<UIScrollView>(Amigos).terminarArraste();
		Rodar(1);
		Assert.Equal(Enumerable.Range(1, 20).Select(i => "Amigo " + i.ToString("00")), Nomes(Amigos + "/table"));

		C<UIInput>("NGUI/panelPerfilAmigos/txtPesquisar_panelPerfilAmigos").value = "amigo 2";
		C<UIInput>("NGUI/panelPerfilAmigos/txtPesquisar_panelPerfilAmigos").Submit();
		Rodar(1);
		Assert.Equal(new[] { "Amigo 20" }, Nomes(Amigos + "/table"));
		SemErros();
	}

	// Facebook friends sync: the sign-in stand-in gives no friends, so nothing reaches the server (mtd=43)
	[Fact]
	public void AmigosDoFacebookSemLoginNaoSincronizam()
	{
		CriarPalco();
		Rodar(4);
		Entrar("1");
		GameObject.Find("_btn").SendMessage("atualizarListaAmigosServidor");
		Rodar(2);
		Assert.Empty(Pedidos(43));
		Assert.Empty(Usuario.xdoc.Root.Elements("amigo"));
		SemErros();
	}

	// a Facebook friend who does not play, as the game keeps it (no gender), is listed among the player's friends;
	// the social network gives no profile (the sign-in stand-in has no token), so the profile closes
	[Fact]
	public void AmigoDoFacebookSemPerfilNaRede()
	{
		CriarPalco();
		Rodar(4);
		CriarCena();
		Entrar("1");
		Usuario.xdoc.Root.Add(new XElement("amigo", new XElement("usuarioId", "0"), new XElement("usuarioOrigemId", "1"), new XElement("dataUltimoConvite"),
			new XElement("codigo"), new XElement("imagemEstiloId", "2"), new XElement("personagemGuid"), new XElement("prsp", "0"),
			new XElement("redeSocialId", "555"), new XElement("nome", "Davi Rocha")));
		Clicar("NGUI/panelPerfil/btnpanelPerfil_Menu_01a_btnpanelPerfilAmigosClick");
		Rodar(1);
		Clicar("NGUI/panelPerfilAmigos/btnMeusAmigos_panelPerfilAmigosClick");
		Rodar(1);
		Tocar(Linhas(Amigos + "/table").Single(l => l.Find("lblNome").GetComponent<UILabel>().text == "Davi Rocha"));
		Rodar(1);
		Assert.False(panel.visivel("panelPerfilOnline"));
		Assert.Empty(Pedidos(85));
		SemErros();
	}
}
