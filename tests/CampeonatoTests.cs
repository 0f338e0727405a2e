using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// The championship (search, cancel, the CPU's recorded match, the online opponent's messages) and the
// challenges, on the match's scene of PartidaBase and what a match against an opponent looks up
public class CampeonatoTests : PartidaBase
{
	const string Procura = "NGUI/panelProcurandoParticipantesCampeonato/";
	const string Modo = "NGUI/panelPartidaDesafioModo/";
	const string Lista = "NGUI/panelPartidaDesafio/panelPartidas/table";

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
		C<UIPanel>("NGUI/panelDinamico").enabled = false; // the customisation screen is off during a match
		foreach (string t in new[] { "ApresentadorCampeonato/1", "PartidaCampeonato/1", "PartidaCampeonato/2", "PartidaCampeonato/3", "PartidaCampeonato/4" })
			foreach (string ab in new[] { "/a", "/b" }) Obj("transicoesCamera" + t + ab);
		// the model's serialized studio field, which its copy for the opponent keeps
		C<script_customPlayer>("loader_player/player").estudioFotografia = Obj("loader_estudioFotografia/estudioFotografia").transform;
		// the challenge's screen (a friend chosen) and the category's icon that its way back puts again
		Painel("panelPartidaDesafioModo", T("script_text", "categoriaId", "usuarioId", "usuarioOrigemId", "redeSocialId", "nivel", "imagemPersonalizada",
			"imagemEstiloId", "idioma", "personagemGuid").Concat(T("UILabel", "lblNome", "lblModoPartida", "lblStatus")).Concat(new[] { "icone:UITexture",
			"btnPartidaDesafioEnviarDesafioClick", "btnPartidaDesafioModoOnlineClick", "btnPartidaDesafioModoCancelarClick", "btnPartidaDesafioModoVoltarClick" }).ToArray());
		Painel("panelDesafioEnviado", "db_btnFinalPartida_04_PerfilClick/Texture:UITexture", "db_btnDesafioEnviadoSairClick");
		Painel("panelMenuInicial2", "btnInicioAlterarCategoriaClick/icone:UISprite");
		Painel("panelInicioCategoria", "btnInicioCategoriaCienciaClick/icone:UISprite");
		Obj("posicionamentoJogadores/esquemaA/jogador1");
		Obj("posicionamentoJogadores/esquemaA/jogador2");
		Entrar(usuarioId, categoriaId);
	}

	// the player answers each question as given (right or wrong) when its alternatives are shown; the
	// alternatives chosen
	string Jogar(params bool[] respostas)
	{
		string escolhidas = string.Join(",", respostas.Select(Responder));
		Rodar(12);
		return escolhidas;
	}

	// the times used, each under a second (answers given at once)
	static void Imediatos(string tempos) { Assert.All(tempos.Split(','), t => Assert.InRange(float.Parse(t), 0f, 1f)); }

	// the recorded match of the category answers the alternatives given (1 the right one), after the times given
	void Gravada(int categoriaId, string respostas, string tempos)
	{
		XElement pg = servidor.loja.Registro("partidaGravada", "categoriaId", categoriaId.ToString());
		pg.SetAttributeValue("respostas", respostas);
		pg.SetAttributeValue("tempoRespostas", tempos);
	}

	// the challenge's screen with a friend, as the game opens it for a friend it found (the 6 values' call)
	void DesafiarAmigo(string usuarioId, string nome)
	{
		typeof(script_btnClick).GetMethod("abrirPanelNovaPartidaComAmigo", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(C<script_btnClick>("_btn"), new object[] { "4", usuarioId, nome, "1", "", null, "", "", "", "" });
	}

	// a row template (inactive, outside the panels) that the script_itemReferencia at refCaminho holds
	void Modelo(string refCaminho, params string[] filhos)
	{
		string m = "modelos/" + refCaminho.Replace('/', '_');
		Obj(m);
		foreach (string[] f in filhos.Select(x => x.Split(':')))
			Obj(m + "/" + f[0], (f[0].EndsWith("Click") ? "script_btnClick,BoxCollider," : "") + (f.Length > 1 ? f[1] : ""));
		Obj(m).SetActive(false);
		Obj(refCaminho, "script_itemReferencia").GetComponent<script_itemReferencia>().item = Obj(m).transform;
	}

	// a challenge of category 4 in the store (questions 401-409)
	XElement Desafio(string anfitriao, string convidado, string dataDisputa, string anfitriaoRespostas, string convidadoRespostas = "", string vencedor = "")
	{
		XElement d = servidor.loja.Novo("desafio", "desafioId");
		string[] campos = { "usuarioId_anfitriao", anfitriao, "usuarioId_convidado", convidado, "categoriaId", "4", "dataInclusao", "2015/03/02",
			"dataDisputa", dataDisputa, "perguntas", "401,402,403,404,405,406,407,408,409", "anfitriaoRespostas", anfitriaoRespostas,
			"anfitriaoTempoRespostas", "0.1,0.1,0.1,0.1,0.1,0.1,0.1,0.1,0.1", "convidadoRespostas", convidadoRespostas, "anfitriaoVencedor", vencedor };
		for (int i = 0; i < campos.Length; i += 2) d.SetAttributeValue(campos[i], campos[i + 1]);
		return d;
	}

	// the challenges' screen (the list's rows, the deletion's question, the review of the questions); the
	// player opens it from the play menu (mtd=82)
	Transform[] AbrirDesafios()
	{
		Texto("txtVoceVenceu", "Voce venceu {n}");
		Texto("txtVocePerdeu", "Voce perdeu para {n}");
		Texto("txtAvaliarQuestoes", "Avaliar questoes");
		Painel("panelMenuInicialJogar", "db_btnDesafiosClick", "db_btnDesafiosClick/bgNotificacao:UISprite", "db_btnDesafiosClick/lblNotificacao:UILabel");
		Painel("panelMenuInicial2", "db_btnJogarClick/bgNotificacao:UISprite", "db_btnJogarClick/lblNotificacao:UILabel", "icone_profile_usuario:UITexture");
		const string D = "NGUI/panelPartidaDesafio/";
		Painel("panelPartidaDesafio", new[] { "panelNovaPartida:UIScrollView,script_gerenciadorScrollView", "panelNovaPartida/table:UITable",
			"txtNovaPartidaPesquisarAmigo:UIInput", "panelPartidas:UIScrollView,script_gerenciadorScrollView", "panelPartidas/table:UITable", "bgNovaPartidaAmigoFB:UISprite" }
			.Concat(T("script_text", "total", "totalSuaVez", "totalVezDoOponente", "totalHistorico")).ToArray());
		Modelo(D + "panelNovaPartida/itemRefNovaPartida");
		string[] linha = T("script_text", "desafioId", "usuarioId", "imagemEstiloId", "redeSocialId", "masculino", "personagemGuid", "imagemPersonalizada",
			"idioma", "pontuacaoTodasTemporadas", "usuarioId_anfitriao").Concat(T("UILabel", "lblNome", "lblData", "lblMensagem", "lblCorVitoria", "lblCorDerrota"))
			.Concat(new[] { "iconeAbrirPerfilClick:UITexture,script_text", "btnDesafioJogarClick", "btnExcluirDesafioClick", "btnDesafioVerQuestoesClick" }).ToArray();
		string[] refs = { "01_SuaVezTitulo", "02_SuaVezItem", "03_VezDoOponenteTitulo", "04_VezDoOponenteItem", "05_HistoricoTitulo", "06_historicoItem", "07_NenhumItem" };
		for (int i = 0; i < refs.Length; i++) Modelo(D + "itemRef_" + refs[i], i % 2 == 1 ? linha : new[] { "separador:UISprite" });
		Painel("panelDesafioConfirmarExclusao", new[] { "itemRef:script_itemReferencia", "lblSubTitulo:UILabel", "btnDesafioExcluirSimClick", "btnDesafioExcluirNaoClick" }
			.Concat(T("script_text", "desafioId", "usuarioId1", "usuarioId2")).ToArray());
		const string A = "NGUI/panelAvaliarQuestoes/";
		Painel("panelAvaliarQuestoes", new[] { "iconeUsuario:UITexture", "iconeAbrirPerfilClick:UITexture", "pos_iconeAnfitriao", "pos_iconeConvidado",
			"panelQuestoes/table:UITable", "item_00_questao/lblPergunta:UILabel", "lblTitulo:UILabel", "itemRef_audio:script_itemReferencia", "itemRef_imagem:script_itemReferencia" }
			.Concat(T("script_text", "panelRetornoRef", "solo", "musicaAmbienteEmExecucao", "dadosXml", "perguntaNumero", "apresentando_questaoId", "totalPerguntas"))
			.Concat(new[] { "Anterior", "Proxima" }.SelectMany(b => new[] { "btnAvaliarQuestoes" + b + "Click", "btnAvaliarQuestoes" + b + "Click/Label:UILabel", "btnAvaliarQuestoes" + b + "Click/Background:UISprite" })).ToArray());
		Obj(A + "itemRef_IconeUsuario", "script_itemReferencia").GetComponent<script_itemReferencia>().item = Obj(A + "iconeUsuario").transform;
		Obj(A + "itemRef_IconeAbrirPerfil", "script_itemReferencia").GetComponent<script_itemReferencia>().item = Obj(A + "iconeAbrirPerfilClick").transform;
		Modelo(A + "itemRef_alternativa", new[] { "1", "2", "3" }.SelectMany(n => new[] { "bgEspacoPara" + n + ":UISprite", "bgA" + n + ":UISprite", "lblA" + n + ":UILabel",
			"bgP1A" + n + ":UISprite", "bgP2A" + n + ":UISprite" }).ToArray());
		panel.abrir("panelMenuInicialJogar", 0);
		Clicar("NGUI/panelMenuInicialJogar/db_btnDesafiosClick");
		Rodar(2);
		return Obj(Lista).transform.Cast<Transform>().ToArray();
	}

	static string Rotulo(Transform t, string filho) { return t.Find(filho).GetComponent<UILabel>().text; }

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
		Gravada(4, "2,1,3,1,1,1,1,1,1", "6.5,6.5,6.5,6.5,6.5,6.5,6.5,6.5,6.5");
		CriarCena("1", 4);
		ProcurarEJogarContraMaquina();
		Rodar(1);
		Assert.False(panel.visivel("panelProcurandoParticipantesCampeonato"));
		Assert.Equal(modoJogo.campeonatoComRobo, gms.modo);
		Assert.Equal("Carla Dias", gms.adversario.nome);
		Assert.Equal("3", gms.adversario.usuarioId);
		Assert.Equal("Nivel 3", C<UILabel>("NGUI/panelPartidaOnlineInfo/lblPartidaInfo_NivelAdversario").text);
		string minhas = null;
		EmPortugues(() => minhas = Jogar(true, false, true)); // the recorded times are read, and the player's written, with a point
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
		Assert.Equal(minhas, gms.partidaOnline_pgRespostas);
		Imediatos(gms.partidaOnline_pgTempoRespostas);
		Assert.Equal("2,1,3", gms.partidaOnline_pgRespostas_adversario);
		SemErros();
	}

	// job 5: the online opponent as the node connection's web view delivers its messages: connected, the
	// opponent found (he is player 1), his questions (the same ones from the server, mtd=35), his screen ready
	// before the player's at the first question (the next one waits for him again), his answers;
	// the player's answers go out as the alternatives chosen, with the times used; 1-2 after the round: the
	// player loses (no report). Then the connection drops, and "sair" closes the browser back to the menu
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
		string[] escolhidas = new string[3];
		EmPortugues(() => // the times go out and come in with a point
		{
			for (int i = 0; i < minhas.Length; i++)
			{
				if (i == 0) // the opponent's screen is ready first: his flag comes while the question is read out
				{
					for (int k = 0; k < 300 && C<UILabel>("NGUI/panelPergunta/pergunta").text == ""; k++) Rodar(0.1f);
					node.receberMensagem("uniwebview://acao?acao=comunicarFlagTelaSincronizada");
				}
				XElement questao = AguardarPergunta();
				Assert.Equal((409 - i).ToString(), questao.Attribute("questaoId").Value);
				node.receberMensagem("uniwebview://acao?acao=adversarioOnlineTentativa&parametro=" + (i == 0 ? "2" : "1") + "|12.5");
				Assert.Equal(12.5f, typeof(script_gerenciadorGameShow).GetField("partidaOnline_JogadorAdversarioTempoResposta", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gms));
				string botao = Resposta(Botao(questao, minhas[i]));
				escolhidas[i] = C<script_text>(botao).texto;
				Clicar(botao);
				if (i == 0)
				{
					Rodar(4);
					Assert.False(gms.partidaOnlineTelasSincronizadas_flagRemoto); // the next screen waits for the opponent again
				}
			}
		});
		Rodar(12);
		Assert.True(panel.visivel("panelOnlineDerrota"));
		Assert.Empty(Pedidos(2));
		string[] enviadas = node.scriptsExecutados.Where(j => j.StartsWith("enviarAcaoNode('adversarioOnlineTentativa'")).Select(j => j.Split('\'')[3]).ToArray();
		Assert.Equal(escolhidas, enviadas.Select(e => e.Split('|')[0]));
		Imediatos(string.Join(",", enviadas.Select(e => e.Split('|')[1])));
		Assert.All(enviadas, e => Assert.InRange(float.Parse(e.Split('|')[1], NumberStyles.Float, CultureInfo.InvariantCulture), 0f, 1f));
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

	// job 6: a friend challenged online: the node server of the category (mtd=83) with the two players' key;
	// connected, the screen waits for the friend; cancelling leaves the search (mtd=33) and the connection
	[Fact]
	public void DesafioOnlineComAmigo()
	{
		CriarCena("1", 4);
		DesafiarAmigo("2", "Bruno Lima");
		Clicar(Modo + "btnPartidaDesafioModoOnlineClick");
		Rodar(1);
		Assert.Equal(modoJogo.partidaDesafioOnline, gms.modo);
		Assert.Equal("1_4_2", Usuario.chavePartidaDesafio);
		Assert.Equal("desafio", servidor.loja.Registro("procura", "usuarioId", "1").Attribute("modo").Value);
		UniWebView node = C<UniWebView>("webViewNode");
		node.concluirCarregamento(true, null);
		Assert.Contains("','1_4_2','", node.scriptsExecutados.Last());
		node.receberMensagem("uniwebview://acao?estado=CONNECTED");
		Assert.Equal("Aguardando Bruno Lima", C<UILabel>(Modo + "lblStatus").text);
		Clicar(Modo + "btnPartidaDesafioModoCancelarClick");
		Rodar(1);
		Assert.False(panel.visivel("panelPartidaDesafioModo"));
		Assert.Single(Pedidos(33));
		Assert.Null(servidor.loja.Registro("procura", "usuarioId", "1"));
		Assert.Equal("nodeDesconectar()", node.scriptsExecutados.Last());
		SemErros();
	}

	// job 6: a challenge sent: the friend's data (mtd=85), the 9 questions played alone, the match kept for
	// the friend (mtd=88) with the alternatives he chose and the times he used; the challenge sent screen
	[Fact]
	public void EnviarDesafio()
	{
		CriarCena("1", 4);
		DesafiarAmigo("2", "Bruno Lima");
		Clicar(Modo + "btnPartidaDesafioEnviarDesafioClick");
		string escolhidas = string.Join(",", new[] { true, false, true, true, false, true, true, true, false }.Select(Responder));
		Rodar(5);
		Assert.True(panel.visivel("panelDesafioEnviado"));
		Assert.Equal("2", Pedidos(85).Single()["s3"]);
		Assert.Equal(modoJogo.partidaEnviandoDesafio, gms.modo);
		Assert.Equal("3/4", Energia);
		XElement d = servidor.loja.Registros("desafio").Single();
		Assert.Equal(new[] { "1", "2", "4", "" }, new[] { "usuarioId_anfitriao", "usuarioId_convidado", "categoriaId", "dataDisputa" }.Select(c => d.Attribute(c).Value));
		Assert.Equal("401,402,403,404,405,406,407,408,409", d.Attribute("perguntas").Value);
		Assert.Equal(escolhidas, d.Attribute("anfitriaoRespostas").Value);
		Imediatos(d.Attribute("anfitriaoTempoRespostas").Value);
		SemErros();
	}

	// job 6: the list of challenges (mtd=82) in its three parts: the player's turn, the opponent's turn and
	// the history with who won; deleting one (mtd=89) takes it from the list and the server closes it
	[Fact]
	public void ListaDeDesafios()
	{
		Desafio("3", "1", "", "1,2,1,1,3,1,1,1,4");
		XElement enviado = Desafio("1", "2", "", "1,1,1,1,1,1,1,1,1");
		Desafio("2", "1", "2015/03/05", "1,3,2,2,2,2,2,2,2", "1,1,1,4,4,4,4,4,4", "0");
		CriarCena("1", 4);
		Transform[] linhas = AbrirDesafios();
		Assert.True(panel.visivel("panelPartidaDesafio"));
		Assert.Equal(new[] { "item_01_suaVezTitulo_instancia", "item_02_0000001", "item_03_vezDoOponenteTitulo_instancia", "item_04_0000001",
			"item_05_historicoTitulo_instancia", "item_06_0000001" }, linhas.Select(l => l.name));
		Assert.Equal(new[] { "Carla Dias", "Bruno Lima", "Bruno Lima" }, linhas.Where(l => l.Find("lblNome")).Select(l => Rotulo(l, "lblNome")));
		Assert.Equal("Voce venceu Bruno Lima", Rotulo(linhas[5], "lblMensagem"));
		Assert.Equal("05/03/2015", Rotulo(linhas[5], "lblData"));
		Assert.Equal("3", C<script_text>("NGUI/panelPartidaDesafio/total").texto);
		linhas[3].Find("btnExcluirDesafioClick").SendMessage("OnClick");
		Rodar(0.5f);
		Assert.True(panel.visivel("panelDesafioConfirmarExclusao"));
		Clicar("NGUI/panelDesafioConfirmarExclusao/btnDesafioExcluirSimClick");
		Rodar(0.5f);
		Assert.Equal(4, Obj(Lista).transform.childCount);
		Assert.Equal("2", C<script_text>("NGUI/panelPartidaDesafio/total").texto);
		Assert.Equal(enviado.Attribute("desafioId").Value, Pedidos(89).Single()["did"]);
		Assert.Equal("1", enviado.Attribute("excluidoAnfitriao").Value);
		Assert.NotEqual("", enviado.Attribute("dataDisputa").Value);
		SemErros();
	}

	// job 6: reviewing a played challenge's questions (mtd=90): the question, its right alternative and
	// each player's hit (the host's first); the next question, where the host chose a wrong alternative
	[Fact]
	public void AvaliarQuestoesDoDesafio()
	{
		Desafio("2", "1", "2015/03/05", "1,3,2,2,2,2,2,2,2", "1,1,1,4,4,4,4,4,4", "0");
		CriarCena("1", 4);
		AbrirDesafios()[1].Find("btnDesafioVerQuestoesClick").SendMessage("OnClick");
		Rodar(2);
		Assert.True(panel.visivel("panelAvaliarQuestoes"));
		Assert.False(panel.visivel("panelPartidaDesafio"));
		Assert.Equal("Avaliar questoes (1/9)", C<UILabel>("NGUI/panelAvaliarQuestoes/lblTitulo").text);
		XElement q = servidor.loja.Registro("questao", "questaoId", "401");
		Assert.Equal(q.Attribute("pergunta").Value, C<UILabel>("NGUI/panelAvaliarQuestoes/item_00_questao/lblPergunta").text);
		Transform alternativas = Obj("NGUI/panelAvaliarQuestoes/panelQuestoes/table").transform.Find("item_03_Alternativa");
		Assert.Equal(q.Attribute("alternativa1").Value, Rotulo(alternativas, "lblA1"));
		Assert.True(alternativas.Find("bgP1A1").GetComponent<UISprite>().enabled && alternativas.Find("bgP2A1").GetComponent<UISprite>().enabled);
		Clicar("NGUI/panelAvaliarQuestoes/btnAvaliarQuestoesProximaClick");
		Rodar(0.5f);
		Assert.Equal("Avaliar questoes (2/9)", C<UILabel>("NGUI/panelAvaliarQuestoes/lblTitulo").text);
		alternativas = Obj("NGUI/panelAvaliarQuestoes/panelQuestoes/table").transform.Find("item_03_Alternativa");
		Assert.False(alternativas.Find("bgP1A1").GetComponent<UISprite>().enabled);
		Assert.Equal("icone_erro", alternativas.Find("bgP1A2").GetComponent<UISprite>().spriteName);
		Assert.Equal(servidor.loja.Registro("questao", "questaoId", "402").Attribute("alternativa3").Value, Rotulo(alternativas, "lblA2"));
		Assert.Equal("icone_acerto", alternativas.Find("bgP2A1").GetComponent<UISprite>().spriteName);
		Assert.Equal(servidor.loja.Registros("desafio").Single().Attribute("desafioId").Value, Pedidos(90).Single()["did"]);
		SemErros();
	}

	// job 6: a received challenge played: the host's questions and answers (mtd=34 with the challenge) replayed
	// against the player, each after the time the host used (at once here); 2-1 after the round: he wins,
	// the report (mtd=2) gives 20 points and the server keeps the challenge's result and the guest's answers
	[Fact]
	public void JogarDesafioRecebido()
	{
		XElement d = Desafio("3", "1", "", "1,2,3,1,1,1,1,1,1");
		CriarCena("1", 4);
		AbrirDesafios()[1].Find("btnDesafioJogarClick").SendMessage("OnClick");
		Rodar(1);
		Assert.Equal(modoJogo.partidaRecebendoDesafio, gms.modo);
		Assert.Equal("Carla Dias", gms.adversario.nome);
		XElement primeira = AguardarPergunta();
		Rodar(1);
		Assert.Equal("1", gms.partidaOnline_pgRespostas_adversario);
		Clicar(Resposta(Botao(primeira, true)));
		string minhas = "1," + Jogar(true, false);
		Assert.Equal(d.Attribute("desafioId").Value, Pedidos(34).Single()["did"]);
		Assert.Equal("1,2,3", gms.partidaOnline_pgRespostas_adversario);
		Assert.True(panel.visivel("panelRelatorioPontosGanhos"));
		Assert.Equal("Você ganhou 20 pontos", C<UILabel>("NGUI/panelRelatorioPontosGanhos/lblVitoriaOnlineResumoSimples").text);
		Assert.Equal(new[] { "8", "3", d.Attribute("desafioId").Value }, new[] { "pmi", "e", "did" }.Select(k => Pedidos(2).Single()[k]));
		Assert.Equal("20", servidor.loja.Usuario("1").Attribute("pontos4").Value);
		Assert.Equal("0", d.Attribute("anfitriaoVencedor").Value);
		Assert.Equal(minhas, d.Attribute("convidadoRespostas").Value);
		Assert.NotEqual("", d.Attribute("dataDisputa").Value);
		Assert.Equal("3/4", Energia);
		SemErros();
	}

	// the rules against an opponent (the CPU): a round is 3 questions, the hits start again at questions 4
	// and 7; a round ends at 2-0 or unequal after its 3rd question; from question 7 (golden goal) the first
	// answer decides: the CPU's right answer closes the player's alternatives, the player's wrong answer
	// gives the CPU the point; 0-2 in the last round: the player loses at question 8 (no report). Then (a
	// new run) the recorded player leaves after question 1 at 1-1: a tie, which the player wins (em=1)
	[Fact]
	public void RegrasDasRodadas()
	{
		Gravada(4, "1,2,1,3,1,4,1,1,1", "6,6,6,6,6,6,2,6,6");
		CriarCena("1", 4);
		ProcurarEJogarContraMaquina();
		string minhas = string.Join(",", new[] { true, false, true, true, false, false }.Select(Responder));
		AguardarPergunta();
		Rodar(2);
		Assert.False(panel.visivel("panelAlternativas"));
		minhas += ",0," + Jogar(false);
		Assert.True(panel.visivel("panelOnlineDerrota"));
		Assert.Equal("8", C<TextMesh>(telao + "telaoTituloPerguntaNumero").text);
		Assert.Equal(minhas, gms.partidaOnline_pgRespostas);
		Assert.Empty(Pedidos(2));

		NovaExecucao();
		Gravada(4, "1", "6");
		CriarCena("2", 4);
		ProcurarEJogarContraMaquina();
		Jogar(true, false);
		Assert.Equal("iconeDesistir", new[] { "1", "2" }.Select(j => C<UISprite>("NGUI/panelResultadoPartidaOnline/rpo_p" + j + "_icone2").spriteName).Single(n => n != "icone_erro"));
		Assert.True(panel.visivel("panelRelatorioPontosGanhos"));
		servidor.Requisicao relatorio = Pedidos(2).Single();
		Assert.Equal("1", relatorio["em"]);
		Assert.Equal("empate", servidor.loja.Registro("partida", "guid", relatorio["g"]).Attribute("resultado").Value);
		Assert.Equal("50", servidor.loja.Usuario("2").Attribute("pontos4").Value);
		SemErros();
	}
}
