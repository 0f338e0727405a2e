using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// The stage booted (a new player at the profile screen) and then a player of the store signed in: Usuario's data
// as the sync (mtd=1) gives it back and its energy on the label, category 1 chosen
public abstract class CenaLoja : Palco
{
	protected void Entrar(string id)
	{
		Obj("NGUI/panelPauseVolume/tituloEnergia", "UILabel");
		Rodar(1);
		Sincronizar(id);
		Usuario.categoriaId = 1;
	}

	protected void Sincronizar(string id)
	{
		CarregarUsuario(id);
		C<UILabel>("NGUI/panelPauseVolume/tituloEnergia").text = Usuario.campoValor("quantidadeEnergia") + "/4";
	}
}

public class LojaTests : CenaLoja
{
	static string Data(DateTime d) { return d.Year + "/" + d.Month + "/" + d.Day; }
	string Acesso(string campo) { return Usuario.xdoc.Root.Element("acessoIlimitado").Element(campo).Value; }
	string Guardado(string campo) { return (string)servidor.loja.Usuario("1").Attribute(campo); }

	// the main menu, the shop's screens, the energy labels and the message box as the scene holds them
	void CenaDaLoja()
	{
		CriarPalco();
		Painel("panelMenuInicial2", "db_btnLojaMenuClick/icone:UISprite", "db_btnLojaMenuClick/iconeEnergia:UISprite", "db_btnLojaMenuClick/iconeEnergiaOk:UISprite",
			"db_btnLojaMenuClick", "lblEnergiaIlimitada:UILabel", "btnAnuncioRef:script_itemReferencia", "btnAnuncioClick/Label:UILabel",
			"btnAnuncioClick/iconeEnergia:UISprite", "btnAnuncioClick/iconeVideo:UISprite");
		C<script_itemReferencia>("NGUI/panelMenuInicial2/btnAnuncioRef").item = Obj("NGUI/panelMenuInicial2/btnAnuncioClick").transform;
		Painel("panelPauseVolume", "tituloEnergia:UILabel", "tituloTempoEnergia:UILabel", "logoEnergia:UISprite", "tituloEnergiaIlimitada:UILabel");
		Painel("panelLoja", "db_btnLoja_VoltarClick", "db_btnLoja_assinaturaMensalClick", "db_btnLoja_30diasClick", "db_btnLoja_1anoClick");
		Painel("panelAcessoIlimitadoStatus", "db_btnAcessoIlimitado_VoltarClick", "lblAcessoIlimitadoAno:UILabel", "lblAcessoIlimitadoMes:UILabel", "lblAcessoIlimitadoDia:UILabel");
		Painel("panelAcessoIlimitadoAssinatura", "db_btnAcessoIlimitadoAssinatura_VoltarClick");
		Painel("panelAcessoIlimitadoPromocode", "txtAcessoIlimitadoPromocode/Label:UILabel", "db_btnAcessoIlimitadoPromocode_OkClick");
		Painel("panelMsgbox", "Label:UILabel", "icone:UISprite");
		Obj("NGUI/panelMsgbox", "script_msgbox");
		foreach (string p in new[] { "panelMaisUmaEnergia", "panelPerfil" }) Painel(p);
		Obj("efeitoArcaneExplosionGreen", "script_itemReferencia").GetComponent<script_itemReferencia>().item = Obj("efeitos/explosao").transform;
		Obj("sons/energyReload", "AudioSource");
		Texto("txtEnergiaIlimitada", "Energia ilimitada");
		Texto("txtMeses", "jan,fev,mar,abr,mai,jun,jul,ago,set,out,nov,dez");
		Texto("txtMsgPromoCodeInvalido", "Código inválido");
		Texto("txtRemoverAnuncios", "Remover anúncios");
	}

	// the energy-exhausted screen, its items (each held by an itemRef_*) and the play button
	void CenaEnergia(int energia, string avaliacao)
	{
		CenaDaLoja();
		Painel("panelEnergiaEsgotada", "bg:UISprite", "db_EnergiaEsgotada_VoltarClick", "db_btnEnergiaEsgotada_Aguarde", "db_btnEnergiaEsgotada_ClassificarClick",
			"db_btnEnergiaEsgotada_PartidaAmigoClick", "lblOpcoesGratis:UILabel", "db_btnEnergiaEsgotada_AnuncioClick/iconeVideo:UISprite",
			"db_btnEnergiaEsgotada_AnuncioClick/lblAssistaUmVideoInteiro:UILabel", "db_btnEnergiaEsgotada_AnuncioClick/lblVejaUmAnuncio:UILabel");
		foreach (string r in new[] { "anuncio:db_btnEnergiaEsgotada_AnuncioClick", "classificar:db_btnEnergiaEsgotada_ClassificarClick",
			"partidaAmigo:db_btnEnergiaEsgotada_PartidaAmigoClick", "opGratis:lblOpcoesGratis" })
			Obj("NGUI/panelEnergiaEsgotada/itemRef_" + r.Split(':')[0], "script_itemReferencia").GetComponent<script_itemReferencia>().item = Obj("NGUI/panelEnergiaEsgotada/" + r.Split(':')[1]).transform;
		Obj("categoriaTemplate/1", "script_categoriaTemplate").GetComponent<script_categoriaTemplate>().corMenu = Color.red;
		Painel("panelMenuInicialJogar", "db_btnPartidaSimplesClick");
		servidor.loja.Usuario("1").SetAttributeValue("quantidadeEnergia", energia);
		servidor.loja.Usuario("1").SetAttributeValue("avaliacaoAppFornecedorId", avaliacao);
		Entrar("1");
		Clicar("NGUI/panelMenuInicialJogar/db_btnPartidaSimplesClick");
		Rodar(1);
	}

	bool Ativo(string nome) { return Obj("NGUI/panelEnergiaEsgotada/" + nome).activeSelf; }

	// a purchase as the store would approve it: its signed data (originalJson) names the product and a token
	static GooglePurchase Compra(string produto, string token)
	{
		return new GooglePurchase { productId = "com.lordanix.maxquiz" + produto, orderId = "GPA." + token, purchaseToken = token, signature = "assinatura." + token,
			originalJson = "{\"productId\":\"com.lordanix.maxquiz" + produto + "\",\"purchaseToken\":\"" + token + "\"}" };
	}

	void Aprovar(GooglePurchase compra)
	{
		GoogleIABManager.simularCompraAprovada(compra);
		Rodar(2);
	}

	// job: the shop from the menu, and buying there: the store (billing stand-in) answers unpaid, the game shows the
	// store's error and stays in the shop; nothing goes to the server and no access is given
	[Fact]
	public void LojaAbreECompraNaoPagaMostraOErro()
	{
		CenaDaLoja();
		Entrar("1");
		panel.abrir("panelMenuInicial2");
		Clicar("NGUI/panelMenuInicial2/db_btnLojaMenuClick");
		Rodar(1);
		Assert.True(panel.visivel("panelLoja"));
		Assert.Equal("db_btnLoja_VoltarClick", script_tecla.botaoVoltaAtual().name);
		Clicar("NGUI/panelLoja/db_btnLoja_30diasClick");
		Rodar(1);
		Assert.True(panel.visivel("panelMsgbox"));
		Assert.Contains("com.lordanix.maxquiz.prod1 not completed", C<UILabel>("NGUI/panelMsgbox/Label").text);
		Assert.True(panel.visivel("panelLoja"));
		Assert.Empty(Pedidos(26));
		Assert.Equal("0", Acesso("acessoIlimitado"));
		SemErros();
	}

	// the purchase's branches: only a test's own approval raises a purchase, and only the server's confirmation
	// (mtd=26, 28) gives access: a confirmed one gives its days (then the shop shows the date), the subscription is read
	// back by the sync
	[Fact]
	public void CompraSoLiberaConfirmadaPeloServidor()
	{
		CenaDaLoja();
		Entrar("1");
		Aprovar(Compra(".prod1", "tok-1"));
		string limite = Data(DateTime.Today.AddDays(30));
		Assert.Equal("transacaoOk=1", Pedidos(26)[0].resposta);
		Assert.Equal(new[] { "1", limite }, new[] { Acesso("acessoIlimitado"), Acesso("acessoIlimitadoDataLimite") });
		Assert.Equal(new[] { "1", limite }, new[] { Guardado("acessoIlimitado"), Guardado("acessoIlimitadoDataLimite") });
		Assert.True(C<UILabel>("NGUI/panelPauseVolume/tituloEnergiaIlimitada").enabled);
		Assert.True(panel.visivel("panelMenuInicial2"));
		Clicar("NGUI/panelMenuInicial2/db_btnLojaMenuClick");
		Assert.True(panel.visivel("panelAcessoIlimitadoStatus"));
		Assert.Equal(DateTime.Today.AddDays(30).Day.ToString(), C<UILabel>("NGUI/panelAcessoIlimitadoStatus/lblAcessoIlimitadoDia").text);

		Aprovar(Compra(".unlimitedsub", "tok-2"));
		Assert.Equal("transacaoOk=1", Pedidos(28)[0].resposta);
		Sincronizar("1");
		Assert.Equal(new[] { "1", "1" }, new[] { Acesso("assinante"), Acesso("acessoIlimitado") });
		Clicar("NGUI/panelMenuInicial2/db_btnLojaMenuClick");
		Assert.True(panel.visivel("panelAcessoIlimitadoAssinatura"));
		SemErros();
	}

	// the promo codes the server's owner gives out (no code ships with the server stand-in: the test creates them)
	void CriarPromocodes()
	{
		servidor.loja.dados.Root.Add(new XElement("promoCode", new XAttribute("codigo", "MAXQUIZ30"), new XAttribute("quantidadeDias", "30"), new XAttribute("removerInterstitial", "1"), new XAttribute("validoAte", "2099/12/31")));
		servidor.loja.dados.Root.Add(new XElement("promoCode", new XAttribute("codigo", "VERAO2015"), new XAttribute("quantidadeDias", "7"), new XAttribute("removerInterstitial", "0"), new XAttribute("validoAte", "2015/3/20")));
	}

	void Promocode(string codigo)
	{
		C<UILabel>("NGUI/panelAcessoIlimitadoPromocode/txtAcessoIlimitadoPromocode/Label").text = codigo;
		Clicar("NGUI/panelAcessoIlimitadoPromocode/db_btnAcessoIlimitadoPromocode_OkClick");
		Rodar(1);
	}

	// job: a promo code (mtd=27) gives unlimited energy for its days, kept by the server and read back by the next sync
	[Fact]
	public void CodigoPromocionalDaEnergiaIlimitada()
	{
		CenaDaLoja();
		Entrar("1");
		CriarPromocodes();
		panel.abrir("panelAcessoIlimitadoPromocode");
		Promocode("MAXQUIZ30 ");
		Assert.Equal(new[] { "1", Data(DateTime.Today.AddDays(30)), "1" }, new[] { Acesso("acessoIlimitado"), Acesso("acessoIlimitadoDataLimite"), Acesso("promoCodeRemoverInterstitial") });
		Assert.True(panel.visivel("panelMenuInicial2"));
		Assert.False(panel.visivel("panelAcessoIlimitadoPromocode"));
		Assert.True(C<UILabel>("NGUI/panelPauseVolume/tituloEnergiaIlimitada").enabled);
		Sincronizar("1");
		Assert.Equal(new[] { "1", "1" }, new[] { Acesso("acessoIlimitado"), Acesso("acessoIlimitadoPromoCode") });
		// its days over, the next sync takes the access back
		servidor.loja.Usuario("1").SetAttributeValue("acessoIlimitadoDataLimite", Data(DateTime.Today.AddDays(-1)));
		Sincronizar("1");
		Assert.Equal("0", Acesso("acessoIlimitado"));
		SemErros();
	}

	// a promo code out of date or unknown is refused with the game's message, and a code works once for a player
	[Fact]
	public void CodigoPromocionalRecusado()
	{
		CenaDaLoja();
		Entrar("1");
		CriarPromocodes();
		foreach (string codigo in new[] { "VERAO2015", "NAOEXISTE" })
		{
			Promocode(codigo);
			Assert.Equal("Código inválido", C<UILabel>("NGUI/panelMsgbox/Label").text);
		}
		Assert.Equal("0", Acesso("acessoIlimitado"));
		Assert.Null(Guardado("acessoIlimitado"));
		Promocode("MAXQUIZ30");
		Promocode("MAXQUIZ30");
		Assert.Equal(new[] { "transacaoOk", "0" }, Pedidos(27)[3].resposta.Split('='));
		SemErros();
	}

	// job: out of energy, the match does not start: the energy-exhausted screen opens with its free option, rating the app
	[Fact]
	public void SemEnergiaAbreATelaDeEnergiaEsgotada()
	{
		CenaEnergia(0, "0");
		Assert.True(panel.visivel("panelEnergiaEsgotada"));
		Assert.True(Ativo("db_btnEnergiaEsgotada_ClassificarClick"));
		Assert.True(Ativo("lblOpcoesGratis"));
		Assert.Equal("db_EnergiaEsgotada_VoltarClick", script_tecla.botaoVoltaAtual().name);
		Assert.Empty(Pedidos(10));
		SemErros();
	}

	// a player who rated the app already, with no video ad to watch: the free option offered is the match with a friend
	[Fact]
	public void SemEnergiaJaAvaliadoOfereceAPartidaComAmigo()
	{
		CenaEnergia(0, "2");
		Assert.True(Ativo("db_btnEnergiaEsgotada_PartidaAmigoClick"));
		Assert.False(Ativo("db_btnEnergiaEsgotada_ClassificarClick"));
		Assert.True(Ativo("lblOpcoesGratis"));
		SemErros();
	}

	// job: rating the app (mtd=24) opens the store's page and gives one energy back (reloadEnergy, mtd=25)
	[Fact]
	public void AvaliarOAppDaUmaEnergia()
	{
		CenaEnergia(0, "0");
		Clicar("NGUI/panelEnergiaEsgotada/db_btnEnergiaEsgotada_ClassificarClick");
		Rodar(2);
		Assert.Equal("market://details?id=com.lordanix.maxquiz", Application.urlsAbertas[Application.urlsAbertas.Count - 1]);
		Assert.Equal("2", Guardado("avaliacaoAppFornecedorId"));
		Assert.Equal("1/4", C<UILabel>("NGUI/panelPauseVolume/tituloEnergia").text);
		Assert.Equal("1/4", PlayerPrefs.GetString("tituloEnergia"));
		Assert.Equal(new[] { "1", "0" }, new[] { Guardado("quantidadeEnergia"), Pedidos(25)[0]["rt"] });
		Assert.True(panel.visivel("panelMenuInicial2"));
		Assert.False(panel.visivel("panelEnergiaEsgotada"));
		SemErros();
	}

	// the rating refused by the server (the player rated the app on another device since the last sync): no store page,
	// the wait screen closes and the menu comes back
	[Fact]
	public void AvaliacaoRecusadaVoltaAoMenu()
	{
		CenaEnergia(0, "0");
		servidor.loja.Usuario("1").SetAttributeValue("avaliacaoAppFornecedorId", "2");
		int urls = Application.urlsAbertas.Count;
		Clicar("NGUI/panelEnergiaEsgotada/db_btnEnergiaEsgotada_ClassificarClick");
		Rodar(2);
		Assert.Equal("avaliacaoOk=0", Pedidos(24)[0].resposta);
		Assert.Equal(urls, Application.urlsAbertas.Count);
		Assert.False(panel.visivel("panelAguarde"));
		Assert.False(panel.visivel("panelBgPadrao"));
		Assert.True(panel.visivel("panelMenuInicial2"));
		SemErros();
	}

	// the new-version button of the Bible edition opens that edition's store page
	[Fact]
	public void NovaVersaoDaEdicaoBiblicaAbreSuaLoja()
	{
		Obj("NGUI/db_btnNovaVersaoClick", "script_btnClick,BoxCollider");
		Usuario.aplicativoSelecionado = Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS;
		try { Clicar("NGUI/db_btnNovaVersaoClick"); }
		finally { Usuario.aplicativoSelecionado = Usuario.aplicativo.Max_Quiz_GRATIS; }
		Assert.Equal("https://play.google.com/store/apps/details?id=com.lordanix.maxquizbible", Application.urlsAbertas[Application.urlsAbertas.Count - 1]);
		SemErros();
	}

	// reloadEnergy's rules: a full reload fills to 4 and hides the ad button and the timer; at 4 nothing more is sent
	[Fact]
	public void RecargaDeEnergiaAteQuatro()
	{
		CenaDaLoja();
		servidor.loja.Usuario("1").SetAttributeValue("quantidadeEnergia", 1);
		Entrar("1");
		gms.reloadEnergy(true);
		Rodar(1);
		Assert.Equal(new[] { "4/4", "4", "1" }, new[] { C<UILabel>("NGUI/panelPauseVolume/tituloEnergia").text, Guardado("quantidadeEnergia"), Pedidos(25)[0]["rt"] });
		Assert.False(Obj("NGUI/panelMenuInicial2/btnAnuncioClick").activeSelf);
		Assert.False(C<UILabel>("NGUI/panelPauseVolume/tituloTempoEnergia").enabled);
		gms.reloadEnergy(false);
		Rodar(1);
		Assert.Single(Pedidos(25));
		SemErros();
	}

	// the interstitial after a match: the sync asked AdMob for one (the stand-in never fills it), so at the match's end no
	// ad is available: no ad is shown and the game goes straight back to the menu, with no ad button offered
	[Fact]
	public void FimDaPartidaSemInterstitialVoltaAoMenu()
	{
		CenaDaLoja();
		Painel("panelOpcoes", "tempoCircular:script_tempoCircular");
		Painel("panelRelatorioPontosGanhos", "db_btnHMGS_FinalPartidaSimples_SairClick");
		foreach (string o in new[] { "loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTitulo1", "loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/telaoTitulo2", "telaoMidiaImagem" })
			Obj(o, "MeshRenderer");
		foreach (string o in new[] { "menuUsuarioTopoPos", "desafioBiblicoCenario_portaGiratoria_esq", "desafioBiblicoCenario_portaGiratoria_dir" }) Obj(o);
		Obj("textos/txtLogoSubTitulo", "UILabel");
		gms.chuvaBrilhante = Obj("chuvaBrilhante").transform;
		C<script_customPlayer>("loader_player/player").olhoSelecionado = "";
		C<script_customPlayer>("_animacoes/containerApresentador/apresentador").bocaPadrao = Obj("_animacoes/containerApresentador/apresentador/base3/boca");
		servidor.loja.Usuario("1").SetAttributeValue("quantidadeEnergia", 2);
		Entrar("1");
		script_gerenciadorPropaganda propaganda = C<script_gerenciadorPropaganda>("_gerenciadorPropaganda");
		propaganda.invocarInterstitialAdCarregar("admob");
		panel.abrir("panelRelatorioPontosGanhos");
		Clicar("NGUI/panelRelatorioPontosGanhos/db_btnHMGS_FinalPartidaSimples_SairClick");
		Rodar(3);
		Assert.True(string.IsNullOrEmpty(propaganda.btnRetorno));
		Assert.True(panel.visivel("panelMenuInicial2"));
		Assert.False(Obj("NGUI/panelMenuInicial2/btnAnuncioClick").activeSelf);
		SemErros();
	}
}
