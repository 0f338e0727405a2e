using UnityEngine;
using System.Collections;

// Publica no Twitter e responde ao botao de origem por SendMessage, como o script_Facebook2.
// O Twitter pede login numa conta, que este aparelho nao tem: a publicacao falha e nada e respondido.
public class script_Twitter : MonoBehaviour {
	public IEnumerator postar(string btnOrigem, string fnCallBack, string url, bool abrirDialogo) {
		yield return null;
		Debug.Log("postar - btnOrigem:" + btnOrigem + " - url:" + url + " - Twitter: sem sessao iniciada");
	}
}
