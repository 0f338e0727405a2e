using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConversaTests : CenaAmigos
{
	const string Mensagens = Conversa + "panelPessoaConversaScrollView/table";
	const string Conversas = "NGUI/panelPerfil/mensagemPerfil/panelConversas/table";

	// the managers (the game relays a chat message through its manager) and the screens
	void Preparar(string usuarioId)
	{
		CriarPalco();
		Rodar(4);
		CriarCena();
		Entrar(usuarioId);
	}

	// the chat button of a person's profile opens the conversation (mtd=51)
	void Conversar(string nome)
	{
		AbrirPerfil(nome);
		Clicar(Perfil + "secao_inicio/btnPanelPerfilOnlineBatePapoClick");
		Rodar(1);
	}

	string Rot(Transform linha, string rotulo) { return linha.Find(rotulo).GetComponent<UILabel>().text; }

	// chat: Ana sends Bruno a message (mtd=52); Bruno's conversation with Ana lists it as received
	[Fact]
	public void MensagemEnviadaApareceNaConversaDoOutro()
	{
		Preparar("1");
		Conversar("Bruno Lima");
		Assert.True(panel.visivel("panelPessoaConversa"));
		Assert.Equal("Bruno Lima", Rotulo(Conversa + "lblUsuarioConversaNome"));
		C<UIInput>(Conversa + "txtEnviarMensagem_panelPessoaConversa").value = "Oi, Bruno!";
		Clicar(Conversa + "btnPanelPessoaConversaEnviarClick");
		Rodar(1);
		Transform enviada = Linhas(Mensagens).Single();
		Assert.Equal("Oi, Bruno!", Rot(enviada, "lblMensagemEnviada"));
		Assert.Equal((string)servidor.loja.Registros("mensagem").Single().Attribute("mensagemId"), enviada.Find("id").GetComponent<script_text>().texto);

		Entrar("2");
		Assert.Equal("1", Usuario.xdoc.Root.Element("quantidadeMensagemNaoLida").Element("quantidade").Value);
		Conversar("Ana Souza");
		Transform recebida = Linhas(Mensagens).Single();
		Assert.Equal("Oi, Bruno!", Rot(recebida, "lblMensagemRecebida"));
		Assert.True(recebida.Find("itemConversaRecebidaClick").GetComponent<UISprite>().enabled);
		Assert.Equal("1", (string)servidor.loja.Registros("mensagem").Single().Attribute("lida"));
		SemErros();
	}

	// delete: the messages selected go from the conversation and, for this player, from the server (mtd=54)
	[Fact]
	public void ExcluirMensagensSelecionadas()
	{
		Preparar("1");
		string hoje = DateTime.Today.ToString("yyyy/MM/dd") + " 10:00:00";
		Registro("mensagem", "codigo", "c1", "usuarioId_remetente", "2", "usuarioId_destinatario", "1", "mensagem", "Primeira", "lida", "0", "dataInclusao", hoje);
		Registro("mensagem", "codigo", "c2", "usuarioId_remetente", "1", "usuarioId_destinatario", "2", "mensagem", "Segunda", "lida", "0", "dataInclusao", hoje);
		Conversar("Bruno Lima");
		Assert.Equal(2, Linhas(Mensagens).Length);
		Tocar(Linhas(Mensagens)[0].Find("itemConversaRecebidaClick"));
		Clicar(Conversa + "btnPanelPessoaConversaExcluirClick");
		Rodar(1);
		Assert.True(panel.visivel("panelPessoaConversaConfirmarExclusao"));
		Clicar("NGUI/panelPessoaConversaConfirmarExclusao/btnConversaExcluirSimClick");
		Rodar(1);
		Assert.Equal(new[] { "Segunda" }, Linhas(Mensagens).Select(l => Rot(l, "lblMensagemEnviada")));
		Assert.Equal("1", (string)servidor.loja.Registro("mensagem", "codigo", "c1").Attribute("excluidaDestinatario"));
		Assert.Null(servidor.loja.Registro("mensagem", "codigo", "c2").Attribute("excluidaRemetente"));
		SemErros();
	}

	// the last conversations (mtd=55): one row a person, newest first; today's shows the hour, an older one its date
	[Fact]
	public void UltimasConversasListadasComData()
	{
		Preparar("1");
		Registro("mensagem", "codigo", "c1", "usuarioId_remetente", "3", "usuarioId_destinatario", "1", "mensagem", "Feliz Natal", "lida", "1", "dataInclusao", "2015/12/25 14:05:00");
		Registro("mensagem", "codigo", "c2", "usuarioId_remetente", "1", "usuarioId_destinatario", "2", "mensagem", "Antiga", "lida", "1", "dataInclusao", "2016/01/02 08:00:00");
		Registro("mensagem", "codigo", "c3", "usuarioId_remetente", "2", "usuarioId_destinatario", "1", "mensagem", "Bom dia", "lida", "0", "dataInclusao", DateTime.Today.ToString("yyyy/MM/dd") + " 09:30:00");
		string davi = Registro("usuario", "first_name", "Davi", "last_name", "Rocha", "usuarioOrigemId", "4").Attribute("usuarioId").Value;
		Registro("mensagem", "codigo", "c4", "usuarioId_remetente", davi, "usuarioId_destinatario", "1", "mensagem", "Oi", "lida", "0", "dataInclusao", DateTime.Today.ToString("yyyy/MM/dd"));
		Clicar("NGUI/panelPerfil/btnpanelPerfilMensagensRecebidasClick");
		Rodar(1);
		Transform[] linhas = Linhas(Conversas);
		Assert.Equal(new[] { "Davi Rocha", "Bruno Lima", "Carla Dias" }, Nomes(Conversas));
		Assert.Equal(new[] { "Oi", "Bom dia", "Feliz Natal" }, linhas.Select(l => Rot(l, "lblMensagem")));
		Assert.Equal(DateTime.Today.ToString("dd/MM/yyyy"), Rot(linhas[0], "lblData"));	// today's without an hour: its date
		Assert.StartsWith("09:30", Rot(linhas[1], "lblData"));
		Assert.Equal("25/12/2015", Rot(linhas[2], "lblData"));
		Assert.True(linhas[1].Find("iconeMensagemRecebida").GetComponent<UISprite>().enabled);
		Assert.Equal("3", Usuario.xdoc.Root.Elements("conversa").Count().ToString());
		SemErros();
	}

	// the conversations come 12 at a time and the next ones when the player drags to the end; asked again
	// within 10 seconds they are not fetched again
	[Fact]
	public void UltimasConversasPaginaEEsperaDezSegundos()
	{
		Preparar("1");
		for (int i = 1; i <= 13; i++)
		{
			string id = Registro("usuario", "first_name", "Pessoa", "last_name", i.ToString("00"), "usuarioOrigemId", "4").Attribute("usuarioId").Value;
			Registro("mensagem", "codigo", "c" + i, "usuarioId_remetente", id, "usuarioId_destinatario", "1", "mensagem", "Oi " + i, "lida", "0", "dataInclusao", "2016/03/" + i.ToString("00") + " 10:00:00");
		}
		Clicar("NGUI/panelPerfil/btnpanelPerfilMensagensRecebidasClick");
		Rodar(1);
		Assert.Equal(12, Linhas(Conversas).Length);
		Assert.DoesNotContain("Pessoa 01", Nomes(Conversas));
		C<UIPanel>("NGUI/panelPerfil/mensagemPerfil/panelConversas").clipOffset = new Vector2(0, -300);
		C<UIScrollView>("NGUI/panelPerfil/mensagemPerfil/panelConversas").terminarArraste();
		Rodar(1);
		Assert.Equal(13, Linhas(Conversas).Length);
		Assert.Contains("Pessoa 01", Nomes(Conversas));

		Clicar("NGUI/panelPerfil/btnpanelPerfilMensagensRecebidasClick");
		Rodar(1);
		Assert.Single(Pedidos(55));
		Rodar(10);
		Clicar("NGUI/panelPerfil/btnpanelPerfilMensagensRecebidasClick");
		Rodar(1);
		Assert.Equal(2, Pedidos(55).Count);
		Assert.Equal(13, Linhas(Conversas).Length);
		SemErros();
	}

	// an incoming chat message ("chat_" from the online connection) joins the open conversation; with the
	// conversation closed it pops up
	[Fact]
	public void MensagemRecebidaDuranteOJogo()
	{
		Preparar("2");
		Conversar("Ana Souza");
		UniWebView node = C<UniWebView>("webViewNode");
		node.receberMensagem("uniwebview://acao?acao=chat_" + Guid.NewGuid() + "&parametro=7____c7____" + Seguranca.Encrypt("Tudo bem?").Replace("=", "!"));
		Rodar(1);
		Transform linha = Linhas(Mensagens).Single();
		Assert.Equal("Tudo bem?", Rot(linha, "lblMensagemRecebida"));
		Assert.Equal("7", linha.Find("id").GetComponent<script_text>().texto);
		Assert.Equal("c7", linha.Find("codigo").GetComponent<script_text>().texto);

		Clicar(Conversa + "btnPanelPessoaConversaFecharClick");
		Rodar(1);
		node.receberMensagem("uniwebview://acao?acao=chat_" + Guid.NewGuid() + "&parametro=8____c8____" + Seguranca.Encrypt("Vamos jogar?").Replace("=", "!"));
		Rodar(1);
		Assert.True(panel.visivel("panelMensagemPopup"));
		Assert.Equal("Vamos jogar?", Rotulo("NGUI/panelMensagemPopup/lblMensagem"));
		SemErros();
	}
}
