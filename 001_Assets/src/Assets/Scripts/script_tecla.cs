using UnityEngine;
using System.Collections.Generic;

// A tecla Voltar (Escape): uma pilha com o botao de voltar de cada tela aberta; a tecla clica o do topo.
// Sem tela na pilha, no menu inicial (permitirNivelZero), pergunta se o jogador quer sair.
public class script_tecla : MonoBehaviour {
	private static List<Transform> pilhaVolta = new List<Transform>();
	public static bool ativo = true;
	public static bool permitirNivelZero = false;
	public bool modoGravacaoCanal = false;

	public static void adicionarVolta(Transform botao) {
		pilhaVolta.Add(botao);
	}

	public static void removerVolta() {
		if (pilhaVolta.Count > 0) {
			pilhaVolta.RemoveAt(pilhaVolta.Count - 1);
		}
	}

	public static void reset() {
		pilhaVolta.Clear();
	}

	public static Transform botaoVoltaAtual() {
		return pilhaVolta.Count > 0 ? pilhaVolta[pilhaVolta.Count - 1] : null;
	}

	void Update() {
		if (!ativo || !Input.GetKeyDown(KeyCode.Escape)) {
			return;
		}
		Transform botao = botaoVoltaAtual();
		if (botao != null) {
			botao.SendMessage("OnClick");
		} else if (permitirNivelZero) {
			Time.timeScale = 0;
			panel.abrir("panelMsgboxSaida", 4);
			adicionarVolta(panel.Find("panelMsgboxSaida", "panelMsgboxSaida_btnNaoClick"));
		}
	}
}
