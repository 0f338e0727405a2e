using System;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// The championship (search, cancel, the CPU's recorded match, the online opponent's messages) and the
// challenges, on the match's scene of PartidaBase and what a match against an opponent looks up
public class CampeonatoTests : PartidaBase
{
	const string Procura = "NGUI/panelProcurandoParticipantesCampeonato/";

	static string Cifrar(string v) { return global::servidor.Servidor.Cifrar(v); }
	static string[] T(string tipo, params string[] nomes) { return nomes.Select(n => n + ":" + tipo).ToArray(); }

	// the match's scene, the screens of a match against an opponent and of the search; the player signed in
	void CriarCena(string usuarioId, int categoriaId)
	{
		CriarCenaPartida();
		foreach (string s in new[] { "participanteEncontrado", "musicaApresentacao1", "musicaVitoria2", "musicaEnvioDesafio" })
			Obj("sons/" + s, "AudioSource,script_volumeOriginal");
		string[] textos = { "txtEstabelecendoConexao", "Conectando", "txtRefNivel", "Nivel {nivel}", "txtRespondaMaisRapido", "Responda mais rapido",
			"txtVitoriaOnlineResumo_ref", "Voce passou para {fase} e ganhou {p} pontos", "txtFaseQuartas", "as quartas", "txtFaseSemiFinal", "a semifinal",
			"txtFaseFinal", "a final", "txtCarregandoQuestoes", "Carregando", "txtAguardandoAmigo", "Aguardando {n}" };
		for (int i = 0; i < textos.Length; i += 2) Texto(textos[i], textos[i + 1]);
		Painel("panelMenuInicialJogar", "db_btnCampeonatoClick");
		Painel("panelProcurandoParticipantesCampeonato", new[] { "db_btnHMGS_ProcurandoParticipantes_CancelarClick", "db_btnHMGS_ProcurandoParticipantes_CPUClick",
			"db_btnHMGS_ProcurandoParticipantes_CPUClick/Label:UILabel", "btnCPU_ref:script_itemReferencia" }
			.Concat(T("UILabel", "tituloEstabelecendoConexao", "tituloProcurandoParticipantes", "titulo_oitavas", "titulo_quartas", "titulo_semifinal", "titulo_final")).ToArray());
		C<script_itemReferencia>(Procura + "btnCPU_ref").item = Obj(Procura + "db_btnHMGS_ProcurandoParticipantes_CPUClick").transform;
		// a match against an opponent: the versus screens, the opponent's actions, the round's board, the defeat
		Painel("panelPartidaOnlineInfo", T("UILabel", "lblPartidaInfo_NomeLocal", "lblPartidaInfo_NomeAdversaio", "lblPartidaInfo_NivelLocal",
			"lblPartidaInfo_NivelAdversario", "lblPartidaInfo_x").Concat(T("UITexture", "iconePartidaInfo_Adversario", "imagemCategoria")).ToArray());
		Painel("panelApresentacaoParticipantes1", T("UILabel", "lblAp1Quiz", "lblAp1Max").Concat(T("UITexture", "iconeAp1_Adversario", "iconeAp1_Local", "imagemCategoria")).ToArray());
		Painel("panelAcaoAdversarioOnline", "tituloRefAguardando:UILabel", "tituloAcaoAdversaioOnline:UILabel", "iconeCartaBase:UISprite", "valorCartaBase:UILabel", "iconeAdversario1:UITexture");
		Painel("panelAcaoAdversarioOnline2", "tituloAcaoAdversaioOnline2:UILabel", "tituloRefCarta:UILabel", "iconeAdversario2:UITexture");
		string[] placar = { "rpo_Adversario", "rpo_Local", "iconeRpo_Adversario:UITexture" };
		foreach (string j in new[] { "1", "2" })
			placar = placar.Concat(new[] { "1", "2", "3" }.SelectMany(n => new[] { "rpo_p" + j + "_tempoIcone" + n + ":UISprite", "rpo_p" + j + "_tempo" + n + ":UILabel",
				"rpo_p" + j + "_icone" + n + ":UISprite", "lblResultadoRpo" + n + ":UILabel" })).ToArray();
		Painel("panelResultadoPartidaOnline", placar.Concat(T("UILabel", "lblRpo_NomeLocal", "lblRpo_NivelLocal", "lblRpo_NomeAdversario", "lblRpo_NivelAdversario")).ToArray());
		Painel("panelOnlineDerrota", "db_btnFinalPartida_04_PerfilClick/Texture:UITexture", "db_btnFinalPartida_04_PerfilClick/Label:UILabel", "db_btnDerrotaSairClick");
		C<UILabel>("NGUI/panelAcaoAdversarioOnline/tituloRefAguardando").text = "Aguardando {nome} (nivel {nivel})";
		foreach (string p in new[] { "panelRelatorioPontosGanhos/db_btnFinalPartida_04_PerfilClick/Texture", "panelPessoaConversa/iconeUsuarioConversa",
			"panelMensagemPopup/iconeUsuarioConversa", "panelPerfilOnline/secao_inicio/iconeDonoPerfil", "panelInicioCategoria/btnInicioCategoria_05_Ciencia/Texture" })
			Painel(p.Split('/')[0], p.Substring(p.IndexOf('/') + 1) + ":UITexture");
		Obj("NGUI/panelPerfilOnline/secao_inicioRef", "script_itemReferencia").GetComponent<script_itemReferencia>().item = Obj("NGUI/panelPerfilOnline/secao_inicio").transform;
		Obj("NGUI/panelOnlineDerrota/db_btnFinalPartida_04_PerfilClick", "BoxCollider");
		// the opponent (a copy of the player's model) is dressed and photographed: the photo studio, the nose of the library
		foreach (string f in new[] { "mesa:", "base:MeshRenderer", "occlusion:MeshRenderer", "occlusionCorpoPadrao:script_imgContainer",
			"occlusionCabecaPadrao:script_imgContainer", "Camera:Camera,script_estudioFotografiaCamera", ":script_estudioFotografia" })
			Obj(("loader_estudioFotografia/estudioFotografia/" + f.Split(':')[0]).TrimEnd('/'), f.Split(':')[1]);
		Obj("loader_customPlayer/customPlayer/cabeca/nariz/0001", "script_itemCustomizavel");
		Obj("loader_player/player/base3/corpo", "MeshRenderer");
		Obj("loader_player/player/base3/cabeca/nariz");
		Obj("loader_player/player/base3/cabeca", "MeshRenderer");
		C<UIPanel>("NGUI/panelDinamico").enabled = false;
		foreach (string t in new[] { "ApresentadorCampeonato/1", "PartidaCampeonato/1", "PartidaCampeonato/2", "PartidaCampeonato/3", "PartidaCampeonato/4" })
			foreach (string ab in new[] { "/a", "/b" }) Obj("transicoesCamera" + t + ab);
		C<script_customPlayer>("loader_player/player").estudioFotografia = Obj("loader_estudioFotografia/estudioFotografia").transform;
		Obj("posicionamentoJogadores/esquemaA/jogador1");
		Obj("posicionamentoJogadores/esquemaA/jogador2");
		Entrar(usuarioId, categoriaId);
	}

	// the player answers each question as given (right or wrong) when its alternatives are shown
	void Jogar(params bool[] respostas)
	{
		foreach (bool certa in respostas) Responder(certa);
		Rodar(12);
	}

	// the recorded match of the category answers as given (1 right), after the times given
	void Gravada(int categoriaId, string respostas, string tempos)
	{
		XElement pg = servidor.loja.Registro("partidaGravada", "categoriaId", categoriaId.ToString());
		pg.SetAttributeValue("respostas", respostas);
		pg.SetAttributeValue("tempoRespostas", tempos);
	}

	void ProcurarEJogarContraMaquina()
	{
		panel.abrir("panelMenuInicialJogar", 0);
		Clicar("NGUI/panelMenuInicialJogar/db_btnCampeonatoClick");
		Rodar(9);
		Clicar(Procura + "db_btnHMGS_ProcurandoParticipantes_CPUClick");
	}

	// job 5: the championship's search (mtd=4) shows the player's phase and connects to the node server
	// it names; after 8 s the CPU button comes; cancelling (mtd=33) takes him out of the search
	[Fact]
	public void ProcurarECancelar()
	{
		servidor.loja.Usuario("1").SetAttributeValue("fase4", "2");
		CriarCena("1", 4);
		panel.abrir("panelMenuInicialJogar", 0);
		Clicar("NGUI/panelMenuInicialJogar/db_btnCampeonatoClick");
		Rodar(1);
		Assert.True(panel.visivel("panelProcurandoParticipantesCampeonato"));
		Assert.Equal(modoJogo.campeonatoOnline, gms.modo);
		Assert.True(C<UILabel>(Procura + "titulo_quartas").enabled);
		Assert.False(C<UILabel>(Procura + "titulo_oitavas").enabled);
		Assert.Equal("2", gms.modoJogoOnline);
		Assert.Equal(servidor.loja.Registro("procura", "usuarioId", "1").Attribute("guid").Value, gms.partidaOnline_Guid);
		UniWebView node = C<UniWebView>("webViewNode");
		Assert.Equal("http://127.0.0.1:" + servidor.porta + "/node/", node.urlsCarregadas.Single());
		node.concluirCarregamento(true, null);
		Assert.StartsWith("nodeConectarCliente('UNITY_ANDROID','http://127.0.0.1:" + servidor.porta + "/node/','4_2',", node.scriptsExecutados.Last());
		Assert.False(Obj(Procura + "db_btnHMGS_ProcurandoParticipantes_CPUClick").activeSelf);
		Rodar(8);
		Assert.True(Obj(Procura + "db_btnHMGS_ProcurandoParticipantes_CPUClick").activeSelf);
		Clicar(Procura + "db_btnHMGS_ProcurandoParticipantes_CancelarClick");
		Rodar(1);
		Assert.False(panel.visivel("panelProcurandoParticipantesCampeonato"));
		Assert.True(panel.visivel("panelMenuInicialJogar"));
		Assert.Single(Pedidos(33));
		Assert.Null(servidor.loja.Registro("procura", "usuarioId", "1"));
		SemErros();
	}

	// job 5: against the CPU (mtd=79) the recorded match of another player answers; the round of 3
	// questions ends 2-1 for the player, who wins his phase: the report (mtd=2) gives 50 points and the
	// next phase, which the server keeps
	[Fact]
	public void ContraMaquinaComPartidaGravada()
	{
		Gravada(4, "0,1,0,1,1,1,1,1,1", "6,6,6,6,6,6,6,6,6");
		CriarCena("1", 4);
		ProcurarEJogarContraMaquina();
		Rodar(1);
		Assert.False(panel.visivel("panelProcurandoParticipantesCampeonato"));
		Assert.Equal(modoJogo.campeonatoComRobo, gms.modo);
		Assert.Equal("Carla Dias", gms.adversario.nome);
		Assert.Equal("3", gms.adversario.usuarioId);
		Assert.Equal("Nivel 3", C<UILabel>("NGUI/panelPartidaOnlineInfo/lblPartidaInfo_NivelAdversario").text);
		Jogar(true, false, true);
		Assert.True(panel.visivel("panelRelatorioPontosGanhos"));
		Assert.Equal("Voce passou para as quartas e ganhou 50 pontos", C<UILabel>("NGUI/panelRelatorioPontosGanhos/lblVitoriaOnlineResumo").text);
		Assert.Equal("50", C<UILabel>("NGUI/panelRelatorioPontosGanhos/lblVitoriaOnlineMsgRelatorio_temporadaPontos").text);
		servidor.Requisicao relatorio = Pedidos(2).Single();
		Assert.Equal(new[] { "4", "3", "0", "2", "2" }, new[] { "c", "e", "em", "fc", "pmi" }.Select(k => relatorio[k]));
		Assert.Equal("50", servidor.loja.Usuario("1").Attribute("pontos4").Value);
		Assert.Equal("2", servidor.loja.Usuario("1").Attribute("fase4").Value);
		Assert.Equal("vitoria", servidor.loja.Registro("partida", "guid", relatorio["g"]).Attribute("resultado").Value);
		Assert.Equal("3/4", Energia);
		Assert.Equal(2, Usuario.faseCampeonato);
		Assert.Equal("1,0,1", gms.partidaOnline_pgRespostas);
		Assert.Equal("0,1,0", gms.partidaOnline_pgRespostas_adversario);
		SemErros();
	}

	// job 5: the online opponent as the node connection's web view delivers its messages: connected, the
	// opponent found (he is player 1), his questions (the same ones from the server, mtd=35), his answers;
	// the player's answers go out as hit flags; 1-2 after the round: the player loses (no report). Then the
	// connection drops, and "sair" closes the browser (the host's part) back to the menu
	[Fact]
	public void AdversarioOnline()
	{
		CriarCena("2", 4);
		bool navegadorFechado = false;
		Action fechar = () => navegadorFechado = true;
		script_comunicacaoExterna.fecharNavegador += fechar;
		panel.abrir("panelMenuInicialJogar", 0);
		Clicar("NGUI/panelMenuInicialJogar/db_btnCampeonatoClick");
		Rodar(1);
		UniWebView node = C<UniWebView>("webViewNode");
		node.concluirCarregamento(true, null);
		node.receberMensagem("uniwebview://acao?estado=CONNECTED");
		Assert.True(C<UILabel>(Procura + "tituloProcurandoParticipantes").enabled);
		string ana = "configuracaoPersonagem=" + Cifrar("pele=pele;pele:cor/200,150,120 cabeca/nariz=0001;Plane:cor/0,0,0") +
			";usuarioOrigemId=4;personagemGuid=;imagemPersonalizada=;imagemEstiloId=1;nivel=5;usuarioId=1;nome=" + Cifrar("Ana Souza") +
			";userName=;redeSocialId=;interagirComDesconhecidos=1;codigo=;anoNascimento=1990;territorioId=31;idioma=Portuguese";
		node.receberMensagem("uniwebview://acao?acao=jogadorEncontrado&jogadorNumero=1&informacoesUsuario=" + Cifrar(ana));
		Assert.Equal("Ana Souza", gms.adversario.nome);
		Assert.Equal(2, gms.partidaOnline_JogadorLocal_OwnerId);
		node.receberMensagem("uniwebview://acao?acao=jogador1ConfigurouQuestoes&parametro=409,408,407,406,405,404,403,402,401");
		Rodar(1);
		Assert.Equal("409,408,407,406,405,404,403,402,401", Pedidos(35).Single()["q"]);
		Assert.Contains("enviarAcaoNode('jogador2ConfigurouQuestoesEquivalentes','')", node.scriptsExecutados);
		bool[] minhas = { true, false, false };
		for (int i = 0; i < minhas.Length; i++)
		{
			XElement questao = AguardarPergunta();
			Assert.Equal((409 - i).ToString(), questao.Attribute("questaoId").Value);
			node.receberMensagem("uniwebview://acao?acao=adversarioOnlineTentativa&parametro=" + (i == 0 ? "0" : "1") + "|12");
			Clicar(Resposta(Botao(questao, minhas[i])));
		}
		Rodar(12);
		Assert.True(panel.visivel("panelOnlineDerrota"));
		Assert.Empty(Pedidos(2));
		Assert.Equal(new[] { "1", "0", "0" }, node.scriptsExecutados.Where(j => j.StartsWith("enviarAcaoNode('adversarioOnlineTentativa'"))
			.Select(j => j.Split('\'')[3].Split('|')[0]));
		Assert.True(gms.jogadorConectado);
		node.receberMensagem("uniwebview://acao?acao=DISCONNESSO");
		Assert.False(gms.jogadorConectado);
		node.receberMensagem("uniwebview://sair");
		Rodar(1);
		script_comunicacaoExterna.fecharNavegador -= fechar;
		Assert.True(navegadorFechado);
		Assert.True(panel.visivel("panelMenuInicial2"));
		SemErros();
	}
}
