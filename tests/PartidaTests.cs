using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

public class PartidaTests : PartidaBase
{
	// job 4: a single match from the play button to the result and back to the menu: one energy spent,
	// the 9 questions of the category, 7 right answers give the 7th points of "5,10,15,20,25,30,35,40,50";
	// the report sent holds the hits, the server adds the points to the week's and the season's, each reported
	// with its own place; an unlimited access that ended plays on energy; the first question's music is prefetched;
	// the alternatives come a second after the spoken question (not after the time to read a long text); an
	// image shown after the answer comes on the big screen when the player answers, though the next question has none
	[Fact]
	public void PartidaSimplesDoJogarAoResultado()
	{
		XElement ana = servidor.loja.Usuario("1"), bruno = servidor.loja.Usuario("2");
		ana.SetAttributeValue("acessoIlimitado", "1");
		ana.SetAttributeValue("acessoIlimitadoDataLimite", "2020/1/1");
		ana.SetAttributeValue("pontosSemana4", 30);
		ana.SetAttributeValue("pontos4", 120);
		bruno.SetAttributeValue("pontosSemana4", 50);
		bruno.SetAttributeValue("pontos4", 200);
		servidor.loja.Registro("questao", "questaoId", "401").SetAttributeValue("midiaXml",
			"<midias><midia><midiaTipo>perguntaMusica</midiaTipo><urlId>7</urlId><guid>m401</guid><localMenor></localMenor><inativo>false</inativo><url></url></midia></midias>");
		XElement q402 = servidor.loja.Registro("questao", "questaoId", "402");
		string longa = "Qual gás as plantas absorvem do ar, pela folha, durante a fotossíntese, para produzir o açúcar de que se alimentam?";
		q402.SetAttributeValue("pergunta", longa);
		q402.SetAttributeValue("apresentarImagemAposResposta", "1");
		q402.SetAttributeValue("midiaXml",
			"<midias><midia><midiaTipo>perguntaImagemVideo</midiaTipo><urlId>8</urlId><guid>i402</guid><localMenor></localMenor><inativo>true</inativo><url></url></midia></midias>");
		CriarCenaPartida();
		Entrar("1", 4);
		Clicar("NGUI/panelMenuInicial2/db_btnJogarClick");
		PularAbertura();
		Assert.Equal("3/4", Energia);
		Assert.Equal("3/4", PlayerPrefs.GetString("tituloEnergia"));
		Responder(true);
		Assert.Equal("m401", C<AudioSource>("sons/musicaPergunta").clip.name);
		for (int i = 0; i < 100 && C<UILabel>("NGUI/panelPergunta/pergunta").text != longa; i++)
			Rodar(0.1f);
		float inicio = Time.time, fala = C<AudioSource>("NGUI/panelPergunta/pergunta").clip.length;
		XElement questao = AguardarPergunta();
		Assert.InRange(Time.time - inicio, fala + 1.7f, fala + 2.2f);
		Renderer telaoImagem = C<Renderer>(telao + "telaoMidiaImagem");
		Assert.Null(telaoImagem.material.mainTexture);
		Clicar(Resposta(Botao(questao, true)));
		Assert.NotNull(telaoImagem.material.mainTexture);
		Assert.True(telaoImagem.enabled);
		foreach (bool certa in new[] { false, true, false, true, true, true, true })
			Responder(certa);
		Rodar(10);
		Assert.True(panel.visivel("panelRelatorioPontosGanhos"));
		Assert.Equal("Você ganhou 35 pontos", C<UILabel>("NGUI/panelRelatorioPontosGanhos/lblVitoriaOnlineResumoSimples").text);
		Assert.Equal(new[] { "65", "1", "155", "2" }, new[] { "semanaPontos", "semanaClassificacao", "temporadaPontos", "temporadaClassificacao" }
			.Select(l => C<UILabel>("NGUI/panelRelatorioPontosGanhos/lblVitoriaOnlineMsgRelatorio_" + l).text));
		Assert.Equal("7", Pedidos(20).Single()["qa"]);
		Assert.Equal(Pedidos(10).Single().resposta, "guid=" + Pedidos(20).Single()["g"]);
		Assert.Equal(new[] { "65", "155", "3" }, new[] { "pontosSemana4", "pontos4", "quantidadeEnergia" }.Select(c => ana.Attribute(c).Value));
		Clicar("NGUI/panelRelatorioPontosGanhos/db_btnHMGS_FinalPartidaSimples_SairClick");
		Rodar(4);
		Assert.True(panel.visivel("panelMenuInicial2"));
		Assert.False(gms.partidaEmAndamento);
		SemErros();
	}

	// the device goes offline before the last answer: the points report gets no reply, and the report
	// screen still ends with its exit button, which takes the player back to the menu
	[Fact]
	public void RelatorioSemRespostaDoServidor()
	{
		CriarCenaPartida();
		Entrar("1", 4);
		Clicar("NGUI/panelMenuInicial2/db_btnJogarClick");
		PularAbertura();
		for (int i = 0; i < 8; i++)
			Responder(true);
		XElement ultima = AguardarPergunta();
		System.Environment.SetEnvironmentVariable("HMAPP_SERVIDOR", null);
		Clicar(Resposta(Botao(ultima, true)));
		Rodar(10);
		Assert.True(panel.visivel("panelRelatorioPontosGanhos"));
		Assert.True(C<UILabel>("NGUI/panelRelatorioPontosGanhos/db_btnHMGS_FinalPartidaSimples_SairClick/Label").enabled);
		Clicar("NGUI/panelRelatorioPontosGanhos/db_btnHMGS_FinalPartidaSimples_SairClick");
		Rodar(4);
		Assert.True(panel.visivel("panelMenuInicial2"));
		Assert.Empty(Pedidos(20));
		SemErros();
	}

	// on a device of low performance an image shown with the question comes on the big screen
	[Fact]
	public void ImagemNoAparelhoDeBaixoDesempenho()
	{
		bool original = Usuario._hardwareBaixaPerformance;
		try
		{
			Usuario._hardwareBaixaPerformance = true;
			servidor.loja.Registro("questao", "questaoId", "401").SetAttributeValue("midiaXml",
				"<midias><midia><midiaTipo>perguntaImagemVideo</midiaTipo><urlId>8</urlId><guid>i401</guid><localMenor></localMenor><inativo>true</inativo><url></url></midia></midias>");
			CriarCenaPartida();
			Entrar("1", 4);
			Clicar("NGUI/panelMenuInicial2/db_btnJogarClick");
			PularAbertura();
			AguardarPergunta();
			Renderer telaoImagem = C<Renderer>(telao + "telaoMidiaImagem");
			Assert.NotNull(telaoImagem.material.mainTexture);
			Assert.True(telaoImagem.enabled);
			SemErros();
		}
		finally { Usuario._hardwareBaixaPerformance = original; }
	}

	// a wrong answer shows the error and the right alternative and the match goes on; the clock shows the
	// seconds left; a question whose time runs out ends the match: no points report, back to the menu with
	// the energy spent. The player watches the intro (the seed picks intro 2, moved on by its clip's events)
	[Fact]
	public void RespostaErradaETempoEsgotado()
	{
		CriarCenaPartida();
		Entrar("2", 1);
		Random.InitState(1);
		Clicar("NGUI/panelMenuInicial2/db_btnJogarClick");
		XElement questao = AguardarPergunta();
		int errada = Botao(questao, false), certa = Botao(questao, true);
		Clicar(Resposta(errada));
		Rodar(0.5f);
		Assert.Equal("icone_erro", C<UISprite>("NGUI/panelAlternativas/icone_erroAcerto/icone").spriteName);
		Assert.Equal(new Color(1, 0.75f, 0.75f), C<UILabel>(Resposta(errada) + "/Label").color);
		Assert.Equal(new Color(0.5f, 1, 0.5f), C<UILabel>(Resposta(certa) + "/Label").color);
		AguardarPergunta();
		Rodar(5.5f);
		Assert.Equal("15", C<UILabel>("NGUI/panelOpcoes/tempoCircular").text);
		Rodar(15);
		Assert.True(panel.visivel("panelTempoEsgotado"));
		Rodar(8);
		Assert.True(panel.visivel("panelMenuInicial2"));
		Assert.Empty(Pedidos(20));
		Assert.Equal("3/4", Energia);
		SemErros();
	}

	// the card (once a match) takes away as many alternatives as its value, wrong ones only; giving up
	// ends the match without a report; cancelling while the questions come gives the energy back
	[Fact]
	public void CartaDesistenciaECancelamento()
	{
		CriarCenaPartida();
		Entrar("3", 4);
		Clicar("NGUI/panelMenuInicial2/db_btnJogarClick");
		PularAbertura();
		XElement questao = AguardarPergunta();
		Clicar("NGUI/panelOpcoes/db_btnHMGSCartaClick");
		Rodar(0.5f);
		Clicar("NGUI/panelMsgCarta/db_btnHMGS_Carta_SimClick");
		Rodar(2);
		int valor = int.Parse(C<UILabel>("NGUI/panelMsgCartaResultado/lblResultadoCarta").text);
		int[] tiradas = Enumerable.Range(1, 4).Where(n => !C<BoxCollider>(Resposta(n)).enabled).ToArray();
		Assert.Equal(valor, tiradas.Length);
		Assert.DoesNotContain(Botao(questao, true), tiradas);
		Assert.Equal("iconeCartaRasgada", C<UISprite>("NGUI/panelOpcoes/db_btnHMGSCartaClick/icone").spriteName);
		Clicar("NGUI/panelOpcoes/db_btnHMGSCartaClick");
		Rodar(0.5f);
		Assert.False(panel.visivel("panelMsgCarta"));
		Clicar(Resposta(Botao(questao, true)));
		AguardarPergunta();
		Clicar("NGUI/panelOpcoes/db_btnHMGSDesistirClick");
		Rodar(0.5f);
		Clicar("NGUI/panelMsgDesistir/db_btnHMGS_Desistir_SimClick");
		Rodar(4);
		Assert.True(panel.visivel("panelMenuInicial2"));
		Assert.Empty(Pedidos(20));
		Assert.Equal("3/4", Energia);
		Clicar("NGUI/panelMenuInicial2/db_btnJogarClick");
		Clicar("NGUI/panelAguardeQuestoes/db_btnAquardeQuestoesCancelarClick");
		Rodar(3);
		Assert.Equal(2, Pedidos(34).Count);
		Assert.Equal("3/4", Energia);
		Assert.Equal("3/4", PlayerPrefs.GetString("tituloEnergia"));
		Assert.True(panel.visivel("panelMenuInicialJogar"));
		Assert.False(gms.partidaEmAndamento);
		SemErros();
	}
}
