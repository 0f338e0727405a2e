using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

// The game show's scene content that a match looks up (panels of the question, the alternatives, the
// options, the card, giving up, the result; the studio's screens, lights, sounds and camera paths) and
// the signed-in player at the main menu. Built on the stage of Palco; the championship builds on it too.
public abstract class PartidaBase : Palco
{
	const string pescoco = "/base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/";
	protected const string telao = "loader_cenario/cenarioDesafioBiblico/estudio/telaoProjetor/";
	string ultimaPergunta;

	// the match's scene: the stage of Palco and what the match looks up on it; the managers boot (a new player)
	protected void CriarCenaPartida()
	{
		foreach (string som in new[] { "musicaTempo", "musicaPergunta", "alternativa", "acerto", "ooh", "tempoEsgotado", "newLevel", "drop",
			"explosaoLogo", "energyReload", "musicaVitoria1", "musicaDerrota1", "musicaAbertura1", "musicaAbertura2", "musicaAbertura3",
			"musicaAbertura4", "musicaAbertura5" })
			Obj("sons/" + som, "AudioSource,script_volumeOriginal");
		// the eyes of the characters that the expressions switch and the presenter's moves in the intros
		foreach (string p in new[] { "loader_player/player", "_animacoes/containerApresentador/apresentador" })
		{
			foreach (string olho in new[] { "0004/direita/clip/pupila", "0004/direita/piscando", "0004/esquerda/clip/pupila", "0004/esquerda/piscando", "0007/direita/piscando", "0001", "0003", "0012" })
				Obj(p + pescoco + "olho/panel_olho_" + olho, "UISprite");
		}
		Painel("panelAguardeQuestoes", "db_btnAquardeQuestoesCancelarClick");
		Painel("panelMenuInicial2", "db_btnJogarClick", "btnAnuncioRef:script_itemReferencia", "btnAnuncioClick");
		Painel("panelMenuInicialJogar");
		Painel("panelPauseVolume", "tituloEnergia:UILabel", "tituloTempoEnergia:UILabel");
		Painel("panelVolume", "sliderEfeitos:UISlider", "sliderMusica:UISlider");
		Painel("panelInterromperAnimacao", "db_btnHMGSInterromperAnimacaoClick");
		Painel("panelPergunta", "pergunta:UILabel,AudioSource");
		List<string> alternativas = new List<string> { "icone_erroAcerto/icone:UISprite" };
		for (int n = 1; n <= 4; n++)
			alternativas.AddRange(new[] { "db_btnHMGSResposta" + n + "Click:script_text", "db_btnHMGSResposta" + n + "Click/Label:UILabel",
				"db_btnHMGSResposta" + n + "Click/Background:UISprite", "db_btnHMGSResposta" + n + "Click/borda:UISprite" });
		Painel("panelAlternativas", alternativas.ToArray());
		Painel("panelOpcoes", "tempoCircular:script_tempoCircular,UILabel", "lblTempo:UILabel", "lblCarta:UILabel", "db_btnHMGSDesistirClick",
			"db_btnHMGSDesistirClick/Label:UILabel", "db_btnHMGSCartaClick", "db_btnHMGSCartaClick/icone:UISprite");
		Painel("panelMsgCarta", "db_btnHMGS_Carta_SimClick");
		Painel("panelMsgCartaResultado", "lblResultadoCarta:UILabel");
		Painel("panelMsgDesistir", "db_btnHMGS_Desistir_SimClick", "db_btnHMGS_Desistir_NaoClick");
		foreach (string p in new[] { "panelTempoEsgotado", "panelBgClarao", "panelPartidaOnlineInfo", "panelMaisUmaEnergia" })
			Painel(p);
		List<string> relatorio = new List<string> { "promoDisponivel:script_text", "db_btnFinalPartida_00_CompartilharClick/LabelCompartilhar:UILabel",
			"btnRef_00_Compartilhar:script_itemReferencia", "btnRef_04_Perfil:script_itemReferencia", "db_btnHMGS_FinalPartidaSimples_SairClick",
			"db_btnHMGS_FinalPartidaSimples_SairClick/Label:UILabel", "containerFinalPartidaOpcoes:UITable" };
		foreach (string l in new[] { "nivel", "semana", "semanaClassificacao", "semanaPontos", "temporada", "temporadaClassificacao", "temporadaPontos", "tituloPontos" })
			relatorio.Add("lblVitoriaOnlineMsgRelatorio_" + l + ":UILabel");
		foreach (string l in new[] { "Resumo", "ResumoCampeao", "ResumoSimples", "SubTitulo" })
			relatorio.Add("lblVitoriaOnline" + l + ":UILabel");
		Painel("panelRelatorioPontosGanhos", relatorio.ToArray());
		Painel("panelEnergiaEsgotada", "bg:UISprite", "db_EnergiaEsgotada_VoltarClick", "db_btnEnergiaEsgotada_Aguarde", "db_btnEnergiaEsgotada_ClassificarClick",
			"anuncio", "partidaAmigo", "opGratis", "itemRef_anuncio:script_itemReferencia", "itemRef_classificar:script_itemReferencia",
			"itemRef_partidaAmigo:script_itemReferencia", "itemRef_opGratis:script_itemReferencia");
		// panels that the game shows by their UIPanel alone; the intro's skip button is shown during the intro only
		foreach (string p in new[] { "panelInterromperAnimacao", "panelPergunta" })
			C<UIPanel>("NGUI/" + p).alpha = 1;
		C<UIPanel>("NGUI/panelInterromperAnimacao").enabled = false;
		C<BoxCollider>("NGUI/panelInterromperAnimacao/db_btnHMGSInterromperAnimacaoClick").enabled = false;
		// the studio: lights, the big screen, the scenery, the camera paths, the effects
		foreach (string o in new[] { "flare1", "flare2", "flare3", "flare4" })
			Obj("loader_cenario/luzes/" + o, "Light");
		foreach (string o in new[] { "telaoTitulo1", "telaoTitulo2", "telaoTituloPergunta", "telaoTituloPerguntaNumero" })
			Obj(telao + o, "MeshRenderer,TextMesh");
		Obj(telao + "telaoMidiaImagem", "MeshRenderer");
		foreach (string o in new[] { "desafioBiblicoCenario_portaGiratoria_esq", "desafioBiblicoCenario_portaGiratoria_dir", "chuvaBrilhante",
			"menuUsuarioTopoPos", "menuUsuarioTopoDireitaPos", "txtLogoSubTitulo:UILabel",
			"efeitoArcaneExplosionGreen:script_itemReferencia", "efeitoArcaneExplosionGreen/trilha", "_animacoes:Animation" })
			Obj(o.Split(':')[0], o.Contains(':') ? o.Split(':')[1] : "");
		C<script_itemReferencia>("efeitoArcaneExplosionGreen").item = Obj("efeitoArcaneExplosionGreen/trilha").transform;
		foreach (string caminho in new[] { "transicoesCameraApresentadorPartidaSimples/1", "transicoesCameraPartidaSimples/1", "transicoesCameraPartidaSimples/2",
			"transicoesCameraPartidaSimples/3", "transicoesCameraPartidaSimples/4", "transicoesCameraTelao/1", "transicoesCameraFinal/1" })
		{
			Obj(caminho + "/a");
			Obj(caminho + "/b");
		}
		// the categories: their colours and names
		string[] categorias = { "1", "txtBiblia", "Bíblia", "3", "txtEsporte", "Esporte", "4", "txtCiencia", "Ciência", "5", "txtMundo", "Mundo",
			"6", "txtCinemaSeriesArtistas", "Cinema", "7", "txtJogosHerois", "Jogos" };
		for (int i = 0; i < categorias.Length; i += 3)
		{
			Obj("categoriaTemplate/" + categorias[i], "script_categoriaTemplate");
			Texto(categorias[i + 1], categorias[i + 2]);
		}
		Texto("txtTemporada", "Temporada");
		Texto("txtSemana", "Semana");
		Texto("txtCompartilhar", "Compartilhar");
		Texto("txtVitoriaOnlineResumoSimples_ref", "Você ganhou {p} pontos");
		Texto("txtVitoriaOnlineMsgRelatorio_nivelRef", "Faltam {p} pontos para o nível {n}");
		CriarPalco();
		Animation apresentador = C<Animation>("_animacoes/containerApresentador/apresentador/base3");
		foreach (string clipe in new[] { "parado2", "apontamento2", "parkourSaltoCambalhota2", "parkourSaltoObstaculo1", "parkourGiroParafuso1", "parkourGiroParafuso2",
			"parkourEstrela", "puloGigante", "danca1", "danca2", "danca3", "exercicioAbdominal", "exercicioFlexao", "exercicioPolichinelo", "exercicioAquecimento" })
			apresentador.AddClip(new AnimationClip { name = clipe }, clipe);
		// the intros 1 and 2 are clips of "_animacoes" whose events move the intro on
		foreach (string[] intro in new[] { new[] { "1_1", "1_2", "1_3", "1_4", "1_5" }, new[] { "2_1", "2_2", "2_3" } })
		{
			AnimationClip clipe = new AnimationClip { name = "aberturaPartida" + intro[0], length = intro.Length };
			for (int i = 1; i < intro.Length; i++)
				clipe.AddEvent(new AnimationEvent { functionName = "aberturaPartida" + intro[i], time = i });
			C<Animation>("_animacoes").AddClip(clipe, clipe.name);
		}
		script_animacoesGameShow animacoes = C<script_animacoesGameShow>("_animacoes");
		animacoes.camera1_cenario = gms.camera1_cenario;
		animacoes.camera2_cenario = gms.camera2_cenario;
		animacoes.camera3_cenario = gms.camera3_cenario;
		gms.chuvaBrilhante = Obj("chuvaBrilhante").transform;
		foreach (string p in new[] { "loader_player/player", "_animacoes/containerApresentador/apresentador" })
		{
			script_customPlayer cp = C<script_customPlayer>(p);
			cp.olhoSelecionado = "0001";
			foreach (FieldInfo f in typeof(script_customPlayer).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.Name.StartsWith("boca")))
				f.SetValue(cp, Obj(p + pescoco + "boca/" + f.Name));
		}
		// the items that the references hold
		string[] itens = { "panelMenuInicial2/btnAnuncioRef", "btnAnuncioClick", "panelEnergiaEsgotada/itemRef_anuncio", "anuncio",
			"panelEnergiaEsgotada/itemRef_classificar", "db_btnEnergiaEsgotada_ClassificarClick", "panelEnergiaEsgotada/itemRef_partidaAmigo", "partidaAmigo",
			"panelEnergiaEsgotada/itemRef_opGratis", "opGratis" };
		for (int i = 0; i < itens.Length; i += 2)
			C<script_itemReferencia>("NGUI/" + itens[i]).item = Obj("NGUI/" + itens[i].Split('/')[0] + "/" + itens[i + 1]).transform;
		Rodar(4);
	}

	// the player signed in, as the sync at the category screen leaves him (mtd=1's reply is his data, the
	// energy label and PlayerPrefs written from it), with the category chosen and the main menu open by the
	// game as the category's choice opens it
	protected void Entrar(string usuarioId, int categoriaId)
	{
		CarregarUsuario(usuarioId);
		Usuario.categoriaId = categoriaId;
		PlayerPrefs.SetString("tituloEnergia", Usuario.campoValor("quantidadeEnergia") + "/4");
		PlayerPrefs.SetString("tituloTempoEnergia", "05:59");
		C<UILabel>("NGUI/panelPauseVolume/tituloEnergia").text = PlayerPrefs.GetString("tituloEnergia");
		C<UILabel>("NGUI/panelPauseVolume/tituloTempoEnergia").text = PlayerPrefs.GetString("tituloTempoEnergia");
		panel.fechar("panelPerfilSelecao", 0);
		typeof(script_gerenciadorGameShow).GetMethod("apresentarMenuInicial", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gms, new object[] { true, true });
	}

	protected string Energia { get { return C<UILabel>("NGUI/panelPauseVolume/tituloEnergia").text; } }

	// plays until the intro's skip button is shown, then the player skips the intro
	protected void PularAbertura()
	{
		for (int i = 0; i < 100 && !C<BoxCollider>("NGUI/panelInterromperAnimacao/db_btnHMGSInterromperAnimacaoClick").enabled; i++)
			Rodar(0.1f);
		Clicar("NGUI/panelInterromperAnimacao/db_btnHMGSInterromperAnimacaoClick");
	}

	// plays until the next question's alternatives are shown and its clock runs; its record in the store
	protected XElement AguardarPergunta()
	{
		script_tempoCircular tempo = C<script_tempoCircular>("NGUI/panelOpcoes/tempoCircular");
		UILabel pergunta = C<UILabel>("NGUI/panelPergunta/pergunta");
		for (int i = 0; i < 600; i++)
		{
			float antes = tempo.tempoAtual;
			Rodar(0.1f);
			if (pergunta.text != ultimaPergunta && tempo.tempoAtual != antes)
			{
				ultimaPergunta = pergunta.text;
				return servidor.loja.Registro("questao", "pergunta", pergunta.text);
			}
		}
		throw new Xunit.Sdk.XunitException("nenhuma pergunta apresentada\n" + string.Join("\n", erros));
	}

	// the answer button showing the right alternative of the question, or a wrong one
	protected int Botao(XElement questao, bool certa)
	{
		return Enumerable.Range(1, 4).First(n => (C<script_text>(Resposta(n)).texto == (string)questao.Attribute("correta")) == certa);
	}

	protected static string Resposta(int n) { return "NGUI/panelAlternativas/db_btnHMGSResposta" + n + "Click"; }

	// the player waits for the next question and answers it right or wrong at once; the alternative chosen
	protected string Responder(bool certa)
	{
		string botao = Resposta(Botao(AguardarPergunta(), certa)), alternativa = C<script_text>(botao).texto;
		Clicar(botao);
		return alternativa;
	}
}
