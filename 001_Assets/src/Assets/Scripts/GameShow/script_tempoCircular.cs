using UnityEngine;

// O relogio da resposta: tempoAtual e o tempo utilizado (de 0 a tempo); mostra o tempo restante e, no fim, encerra a pergunta por tempo esgotado
public class script_tempoCircular : MonoBehaviour {
	public float tempo;
	public float tempoAtual;
	private bool contando = false;

	public void reduzir() {
		tempoAtual = 0f;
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
		tempoAtual = Mathf.Min(tempo, tempoAtual + Time.deltaTime);
		mostrar();
		if (tempoAtual == tempo) {
			contando = false;
			script_gerenciadorGameShow gerenciador = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>();
			gerenciador.StartCoroutine(gerenciador.tempoEsgotado());
		}
	}

	private void mostrar() {
		if (GetComponentInChildren<UILabel>()) {
			GetComponentInChildren<UILabel>().text = Mathf.CeilToInt(tempo - tempoAtual).ToString();
		}
	}
}
