using UnityEngine;

// A caixa de mensagem (painel "panelMsgbox"): mostra o texto e o icone, toca o som e se fecha apos o tempo
public class script_msgbox : MonoBehaviour {
	public float tempoPadrao = 3f;

	public void msgbox(string texto) {
		msgbox(texto, string.Empty, tempoPadrao, string.Empty);
	}

	public void msgbox(string texto, string icone) {
		msgbox(texto, icone, tempoPadrao, string.Empty);
	}

	public void msgbox(string texto, string icone, string som) {
		msgbox(texto, icone, tempoPadrao, som);
	}

	public void msgbox(string texto, string icone, float tempo, string som) {
		transform.Find("Label").GetComponent<UILabel>().text = texto;
		if (transform.Find("icone")) {
			transform.Find("icone").GetComponent<UISprite>().enabled = icone != string.Empty;
			transform.Find("icone").GetComponent<UISprite>().spriteName = icone;
		}
		if (som != string.Empty && GameObject.Find(som)) {
			GameObject.Find(som).GetComponent<AudioSource>().Play();
		}
		panel.abrir(name, 1);
		CancelInvoke("fecharMsgbox");
		Invoke("fecharMsgbox", tempo);
	}

	void fecharMsgbox() {
		panel.fechar(name, 1);
	}
}
