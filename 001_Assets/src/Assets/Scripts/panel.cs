using UnityEngine;
using System.Collections;

// Os paineis da interface: cada painel e um objeto com UIPanel e script_panel, achado pelo nome mesmo quando inativo
public class panel {
	public static Hashtable htPanelAberto = new Hashtable();

	public static Transform retornarPanel(string nomePanel) {
		foreach (script_panel p in Resources.FindObjectsOfTypeAll(typeof(script_panel))) {
			if (p.name == nomePanel) {
				return p.transform;
			}
		}
		return null;
	}

	// caminho direto ("a/b") ou um nome achado em qualquer nivel do painel
	public static Transform Find(string nomePanel, string caminho) {
		Transform p = retornarPanel(nomePanel);
		if (p == null) {
			return null;
		}
		return p.FindDeepChild(caminho);
	}

	public static void abrir(string nomePanel) {
		abrir(nomePanel, 0);
	}

	public static void abrir(string nomePanel, script_panel.transicao efeito) {
		abrir(nomePanel, (int)efeito);
	}

	public static void abrir(string nomePanel, int valorEfeitoEntrar, float tempo = -1f, bool ativarColisores = true) {
		Transform p = retornarPanel(nomePanel);
		if (p == null) {
			Debug.Log("panel nao encontrado: " + nomePanel);
			return;
		}
		p.GetComponent<script_panel>().abrir(valorEfeitoEntrar, tempo, ativarColisores);
	}

	public static void fechar(string nomePanel) {
		fechar(nomePanel, 0);
	}

	public static void fechar(string nomePanel, script_panel.transicao efeito) {
		fechar(nomePanel, (int)efeito);
	}

	public static void fechar(string nomePanel, int valorEfeitoSair, float tempo = -1f) {
		Transform p = retornarPanel(nomePanel);
		if (p == null) {
			Debug.Log("panel nao encontrado: " + nomePanel);
			return;
		}
		p.GetComponent<script_panel>().fechar(valorEfeitoSair, tempo);
	}

	public static bool visivel(string nomePanel) {
		Transform p = retornarPanel(nomePanel);
		return p != null && p.GetComponent<script_panel>().visivel();
	}

	public static float tempoPadraoFechar() {
		return 0.3f;
	}
}
