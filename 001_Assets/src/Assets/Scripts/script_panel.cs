using UnityEngine;

// Mostra e esconde o painel do seu objeto: o alpha do UIPanel vai a 1 ou a 0 (na hora com a transicao normal,
// senao no tempo dado) e os botoes do painel so recebem cliques enquanto ele esta aberto
public class script_panel : MonoBehaviour {
	public enum transicao { normal = 0, caixaAlta_padrao = 1 }

	private float alphaDestino;
	private float velocidade;
	private bool fechando;

	public void abrir(int efeito = 0, float tempo = -1f, bool ativarColisores = true) {
		gameObject.SetActive(true);
		fechando = false;
		fug.ativarDesativarPanel(gameObject, true, true);
		if (!ativarColisores) {
			foreach (BoxCollider col in GetComponentsInChildren<BoxCollider>()) {
				col.enabled = false;
			}
		}
		panel.htPanelAberto[name] = transform;
		mudarAlpha(1f, efeito, tempo);
	}

	public void fechar(int efeito = 0, float tempo = -1f) {
		panel.htPanelAberto.Remove(name);
		foreach (BoxCollider col in GetComponentsInChildren<BoxCollider>()) {
			col.enabled = false;
		}
		fechando = true;
		mudarAlpha(0f, efeito, tempo);
	}

	public void fechar(transicao efeito) {
		fechar((int)efeito);
	}

	public bool visivel() {
		UIPanel p = GetComponent<UIPanel>();
		return gameObject.activeInHierarchy && p.enabled && p.alpha > 0f;
	}

	private void mudarAlpha(float destino, int efeito, float tempo) {
		alphaDestino = destino;
		if (tempo < 0f) {
			tempo = panel.tempoPadraoFechar();
		}
		if (efeito == (int)transicao.normal || tempo == 0f) {
			GetComponent<UIPanel>().alpha = destino;
			concluir();
		} else {
			velocidade = 1f / tempo;
		}
	}

	private void concluir() {
		velocidade = 0f;
		if (fechando) {
			fug.ativarDesativarPanel(gameObject, false, true);
		}
	}

	void Update() {
		if (velocidade == 0f) {
			return;
		}
		UIPanel p = GetComponent<UIPanel>();
		p.alpha = Mathf.MoveTowards(p.alpha, alphaDestino, velocidade * Time.unscaledDeltaTime);
		if (p.alpha == alphaDestino) {
			concluir();
		}
	}
}
