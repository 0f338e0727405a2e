using UnityEngine;

// O relogio da resposta: conta o tempo da pergunta para baixo e, no zero, encerra a pergunta por tempo esgotado
public class script_tempoCircular : MonoBehaviour {
	public float tempo;
	public float tempoAtual;
	private bool contando = false;

	public void reduzir() {
		tempoAtual = tempo;
		contando = true;
		mostrar();
	}

	public void parar() {
		contando = false;
	}

	void Update() {
		if (!contando) {
			return;
		}
		tempoAtual = Mathf.Max(0f, tempoAtual - Time.deltaTime);
		mostrar();
		if (tempoAtual == 0f) {
			contando = false;
			script_gerenciadorGameShow gerenciador = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>();
			gerenciador.StartCoroutine(gerenciador.tempoEsgotado());
		}
	}

	private void mostrar() {
		if (GetComponentInChildren<UILabel>()) {
			GetComponentInChildren<UILabel>().text = Mathf.CeilToInt(tempoAtual).ToString();
		}
	}
}
