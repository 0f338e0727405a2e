using UnityEngine;
using System.Collections;

public partial class script_btnClick : MonoBehaviour {
	public float ultimoEnvioInstrucoesSenhaEmail;

	// O NGUI manda OnClick ao objeto do botao clicado: manda ao objeto a mensagem com o nome do botao (corrotina quando devolve IEnumerator);
	// linhas ordenadas por um sufixo ("...Click_0000012") vao ao mesmo metodo
	void OnClick() {
		string nome = gameObject.name;
		if (nome.Contains("Click")) {
			nome = nome.Substring(0, nome.LastIndexOf("Click") + 5);
		}
		SendMessage(nome, SendMessageOptions.DontRequireReceiver);
	}

	// Depois de carregar a tela de categorias: traz os botoes das categorias (postos fora da tela) de volta
	IEnumerator abrirPanelCategoria_continuacao() {
		Transform containerBtnsCategoria = panel.Find("panelInicioCategoria", "table");
		for (int i = 0; i <= containerBtnsCategoria.childCount - 1; i++) {
			iTween.MoveTo(containerBtnsCategoria.GetChild(i).gameObject, iTween.Hash("x", 0, "islocal", true, "ignoretimescale", true, "time", 0.5f));
			yield return new WaitForSeconds(0.1f);
		}
	}

	// O apresentador volta ao palco depois de posto a frente da tela de categorias
	void configurarApresentadorAposSelecionarUmaCategoria() {
		Transform apresentador = GameObject.Find("containerApresentador/apresentador").transform;
		apresentador.localPosition = Vector3.zero;
		fug.qu(apresentador, fug.quProp.localRotation, fug.quTipoValor.y, 0);
		fug.aplicarLayer(apresentador, "players");
		GameObject.Find("luz_customPlayer").GetComponent<Light>().enabled = false;
	}

	// Aplica a categoria atual a interface (o icone do botao de trocar de categoria)
	public void btnCategoriaClick_configurarAparenciaCategoria() {
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().Start3_continuacao_parte2b();
	}

	public void db_btnPartidaSimplesClick() {
		if (fug.energiaEsgotada()) {
			abrirPanelEnergiaEsgotada();
			return;
		}
		script_gerenciadorGameShow gms = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>();
		gms.modo = modoJogo.partidaSimples;
		panel.abrir("panelAguardeQuestoes", 0);
		gms.iniciarPartidaApresentacaoPartidaSimples();
	}

	void db_btnCampeonatoClick() {
		if (fug.energiaEsgotada()) {
			abrirPanelEnergiaEsgotada();
			return;
		}
		script_gerenciadorGameShow gms = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>();
		gms.modo = modoJogo.campeonatoOnline;
		StartCoroutine(gms.procurarParticipantesCampeonato());
	}

	void db_btnHMGS_ProcurandoParticipantes_CancelarClick() {
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().procurarParticipantesCampeonato_Cancelar();
	}

	void db_btnHMGS_ProcurandoParticipantes_CPUClick() {
		StartCoroutine(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().procurarParticipantesCampeonato_jogarContraMaquina());
	}

	void db_btnHMGSResposta1Click() {
		responder(1);
	}

	void db_btnHMGSResposta2Click() {
		responder(2);
	}

	void db_btnHMGSResposta3Click() {
		responder(3);
	}

	void db_btnHMGSResposta4Click() {
		responder(4);
	}

	// a alternativa real do botao fica no seu script_text (posta ao apresentar a pergunta)
	private void responder(int botaoNumero) {
		int alternativaReal = int.Parse(panel.Find("panelAlternativas", "db_btnHMGSResposta" + botaoNumero + "Click").GetComponent<script_text>().texto);
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().responderPergunta(alternativaReal, botaoNumero);
	}

	// A carta (uma vez por partida): esconde as alternativas e pergunta; o Sim usa a carta e as traz de volta
	IEnumerator db_btnHMGSCartaClick() {
		if (GameObject.Find("db_btnHMGSCartaClick/icone").GetComponent<UISprite>().spriteName == "iconeCartaRasgada") {
			yield break;
		}
		iTween.ScaleTo(GameObject.Find("panelAlternativas"), iTween.Hash("scale", new Vector3(0.1f, 0.1f, 0.1f), "time", .35f, "ignoretimescale", true));
		iTween.ScaleTo(GameObject.Find("panelOpcoes"), iTween.Hash("scale", new Vector3(0.1f, 0.1f, 0.1f), "time", .35f, "ignoretimescale", true));
		yield return new WaitForSeconds(0.35f);
		panel.abrir("panelMsgCarta", 0);
		script_tecla.removerVolta();
		script_tecla.adicionarVolta(panel.Find("panelMsgCarta", "db_btnHMGS_Carta_SimClick").transform);
	}

	void db_btnHMGS_FinalPartidaSimples_SairClick() {
		panel.fechar("panelRelatorioPontosGanhos", 3);
		script_tecla.removerVolta();
		StartCoroutine(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().finalizarJogo());
	}

	// Preenche a tela de nova partida com o amigo escolhido e a abre
	void abrirPanelNovaPartidaComAmigo(string categoriaId, string usuarioId, string nome, string usuarioOrigemId, string redeSocialId, Texture icone,
		string nivel = "", string imagemPersonalizada = "", string imagemEstiloId = "", string idioma = "") {
		panel.Find("panelPartidaDesafioModo", "categoriaId").GetComponent<script_text>().texto = categoriaId;
		panel.Find("panelPartidaDesafioModo", "usuarioId").GetComponent<script_text>().texto = usuarioId;
		panel.Find("panelPartidaDesafioModo", "lblNome").GetComponent<UILabel>().text = nome;
		panel.Find("panelPartidaDesafioModo", "usuarioOrigemId").GetComponent<script_text>().texto = usuarioOrigemId;
		panel.Find("panelPartidaDesafioModo", "redeSocialId").GetComponent<script_text>().texto = redeSocialId;
		panel.Find("panelPartidaDesafioModo", "icone").GetComponent<UITexture>().mainTexture = icone;
		panel.Find("panelPartidaDesafioModo", "nivel").GetComponent<script_text>().texto = nivel;
		panel.Find("panelPartidaDesafioModo", "imagemPersonalizada").GetComponent<script_text>().texto = imagemPersonalizada;
		panel.Find("panelPartidaDesafioModo", "imagemEstiloId").GetComponent<script_text>().texto = imagemEstiloId;
		panel.Find("panelPartidaDesafioModo", "idioma").GetComponent<script_text>().texto = idioma;

		panel.Find("panelPartidaDesafioModo", "lblModoPartida").GetComponent<UILabel>().enabled = true;
		panel.Find("panelPartidaDesafioModo", "lblStatus").GetComponent<UILabel>().enabled = false;
		panel.abrir("panelPartidaDesafioModo", 4);
		fug.ativarDesativarBotao(panel.Find("panelPartidaDesafioModo", "btnPartidaDesafioEnviarDesafioClick").gameObject, true, true);
		fug.ativarDesativarBotao(panel.Find("panelPartidaDesafioModo", "btnPartidaDesafioModoOnlineClick").gameObject, true, true);
		script_tecla.adicionarVolta(panel.Find("panelPartidaDesafioModo", "btnPartidaDesafioModoVoltarClick"));
	}

	// Filtra os amigos da tela de nova partida pelo texto digitado
	void btnNovaPartidaPesquisarAmigoClick() {
		script_gerenciadorScrollView lista = panel.Find("panelPartidaDesafio", "panelNovaPartida").GetComponent<script_gerenciadorScrollView>();
		fug.eliminarChildren(panel.Find("panelPartidaDesafio", "panelNovaPartida/table"));
		lista.totalItens = -1;
		lista.indiceUltimoItemCarregado = 0;
		lista.carregarMaisAmigos(panel.Find("panelPartidaDesafio", "panelNovaPartida"), panel.Find("panelPartidaDesafio", "panelNovaPartida/table"),
			panel.Find("panelPartidaDesafio", "panelNovaPartida/itemRefNovaPartida").GetComponent<script_itemReferencia>().item,
			panel.Find("panelPartidaDesafio", "txtNovaPartidaPesquisarAmigo").GetComponent<UIInput>().value);
		lista.atualizarImagens();
	}
}
