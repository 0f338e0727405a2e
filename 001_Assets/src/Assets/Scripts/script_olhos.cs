/*
 * Controls a character's eyes through NGUI sprites under the eye panel for
 * script_customPlayer.olhoSelecionado in the rig. mudarImagem is the entry point for changing the
 * eye image: it clears the current panel, records the new name in imagemAplicada and activates the
 * matching panel through script_customPlayer. Two gaze modes reschedule themselves with
 * InvokeRepeating: random every 4 to 6 s, and a reading cycle every 4 s. A separate three-second
 * timer blinks by swapping the clip and piscando objects for 0.15 s.
 */
using UnityEngine;
using System.Collections;

public class script_olhos : MonoBehaviour {
	private script_customPlayer customPlayer;
	private GameObject olhoDireita;
	private GameObject olhoEsquerda;
	private GameObject olhoDireitaPiscando;
	/// <summary>
	/// Cached by fecharOlho and reused by abrirOlho, so abrirOlho relies on an earlier fecharOlho.
	/// </summary>
	private GameObject olhoEsquerdaPiscando;

	/// <summary>
	/// Name of the current eye image. piscar reads it to skip blinking on feliz, dor or fechado.
	/// </summary>
	public string imagemAplicada = "padrao";
	public olharTipo olhar = olharTipo.fixo;
	/// <summary>
	/// True only during the 0.15 s that a blink keeps the eyes closed.
	/// </summary>
	public bool piscando;
	
	// Use this for initialization
	void Start () {
		customPlayer = transform.GetComponent<script_customPlayer>();
		InvokeRepeating("piscar", 3.0f, 3.0f);		//CHAMADA DA FUNÇÃO QUE FAZ O PERSONAGEM PISCAR
	}
	
	public void limpar() {
		if(customPlayer == null)
			customPlayer = transform.GetComponent<script_customPlayer>();

		// With no eye selected there is no panel path to build, so nothing is cleared.
		if(customPlayer.olhoSelecionado == string.Empty)
			return;

		fug.ativarDesativarSubPanels(transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_" + customPlayer.olhoSelecionado).gameObject, false, true);
		customPlayer.panelCustomPlayerDesativar("olho");

		// Hides any piscando sprite left enabled by fecharOlho or by the dor image.
		foreach(UISprite s in transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_" + customPlayer.olhoSelecionado).GetComponentsInChildren<UISprite>()) {
			if(s.transform.name == "piscando") {
				s.GetComponent<UISprite>().enabled = false;
			}
		}

	}

	/// <summary>
	/// Cancels both gaze loops before starting the one for the new mode. fixo starts none, so the
	/// eyes keep whatever image is set.
	/// </summary>
	public void alterarOlharTipo(olharTipo tipo) {
		olhar = tipo;
		CancelInvoke("olharAleatorio");
		CancelInvoke("olharLeitura");

		if(tipo == olharTipo.aleatorio) {
			olharAleatorio();

		} else if(tipo == olharTipo.leitura) {
			olharLeitura();
		}
	}
	
	public void fixarPosicao(string posicao, string imagem) {
		alterarOlharTipo(olharTipo.fixo);
		mudarImagem(imagem);
	}
	
	/// <summary>
	/// Rearms itself on every call with a fresh interval of 4, 5 or 6 seconds, so the period
	/// varies. The mode check ends the loop once another mode is chosen.
	/// </summary>
	public void olharAleatorio() {
		CancelInvoke("olharAleatorio");
		if(olhar != olharTipo.aleatorio)
			return;

		float f = Random.Range(4, 7);
		InvokeRepeating("olharAleatorio", f, f);

		string[] a = new string[5]{"padrao", "cima", "baixo", "esquerda", "direita"};
		// The integer Range excludes its upper bound, so any of the five names can be picked.
		int rI = Random.Range(0, a.Length);
		
		mudarImagem(a[rI]);
	}
	
	public void olharLeitura() {
		CancelInvoke("olharLeitura");
		if(olhar != olharTipo.leitura)
			return;

		float f = 4.0f;
		InvokeRepeating("olharLeitura", f, f);

		// Cycles padrao, direita, esquerda and back to padrao; any other image restarts at padrao.
		// For example, from feliz the next image is padrao, then direita.
		string s = imagemAplicada;
		if(s == "padrao")
			s = "direita";
		else if(s == "direita")
			s = "esquerda";
		else
			s = "padrao";

		mudarImagem(s);
	}

	//FUNÇÃO QUE FAZ O PERSONAGEM PISCAR
	private void piscar() {
		// The character named apresentador never blinks; its timer is cancelled on the first tick.
		if(transform.name == "apresentador") {
			CancelInvoke("piscar");
			print("nunca mais pisque!");
			return;
		}
		
		// Skips a blink when the eyes already show a closed or special image, when no eye is
		// selected, or when the selected panel has no piscando child.
		if(imagemAplicada == "feliz" ||
		   imagemAplicada == "dor" ||
		   imagemAplicada == "fechado" ||
		   customPlayer.olhoSelecionado == string.Empty ||
		   transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_" + customPlayer.olhoSelecionado + "/direita/piscando") == false)
			return;
		
		// A coroutine cannot start on an inactive GameObject, so only active characters blink.
		if(gameObject.activeSelf)
			StartCoroutine(piscarCoroutine());
	}
	
	private IEnumerator piscarCoroutine() {
		piscando = true;
		fecharOlho();
		yield return new WaitForSeconds(0.15f);
		abrirOlho();
		piscando = false;
	}
	
	public void fecharOlho() {
		// Setting fechado also stops piscar from starting another blink until abrirOlho sets
		// padrao.
		imagemAplicada = "fechado";
		
		olhoDireita = transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_" + customPlayer.olhoSelecionado + "/direita/clip").gameObject;
		olhoEsquerda = transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_" + customPlayer.olhoSelecionado + "/esquerda/clip").gameObject;
		olhoDireitaPiscando = transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_" + customPlayer.olhoSelecionado + "/direita/piscando").gameObject;
		olhoEsquerdaPiscando = transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_" + customPlayer.olhoSelecionado + "/esquerda/piscando").gameObject;

		olhoDireita.SetActive(false);
		olhoEsquerda.SetActive(false);
		olhoDireitaPiscando.SetActive(true);
		olhoEsquerdaPiscando.SetActive(true);

		transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_" + customPlayer.olhoSelecionado + "/direita/piscando").GetComponent<UISprite>().enabled = true;
		transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_" + customPlayer.olhoSelecionado + "/esquerda/piscando").GetComponent<UISprite>().enabled = true;
	}
	
	public void abrirOlho() {
		// Resets imagemAplicada to padrao, whatever it held before the blink.
		imagemAplicada = "padrao";
		
		olhoDireita.SetActive(true);
		olhoEsquerda.SetActive(true);
		olhoDireitaPiscando.SetActive(false);
		olhoEsquerdaPiscando.SetActive(false);
	}
	
	public void mudarImagem(string p) {
		limpar();
		imagemAplicada = p;

		// feliz and dor use the fixed panels 0007 and 0004 instead of the selected eye panel.
		if(p == "feliz") {
			customPlayer.panelCustomPlayerAtivar("olho", "panel_olho_0007");
			fug.ativarDesativarSubPanels(transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_0007").gameObject, true, true);

		} else if(p == "dor") {
			customPlayer.panelCustomPlayerAtivar("olho", "panel_olho_0004");
			// For dor, the pupils are hidden and the closed-eye sprites shown. The selected
			// panel's borda sprites are hidden if they exist.
			transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_0004/direita/clip/pupila").GetComponent<UISprite>().enabled = false;
			transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_0004/esquerda/clip/pupila").GetComponent<UISprite>().enabled = false;
			transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_0004/direita/piscando").GetComponent<UISprite>().enabled = true;
			transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_0004/esquerda/piscando").GetComponent<UISprite>().enabled = true;
			if(transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_" + customPlayer.olhoSelecionado + "/direita/borda")) {
				transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_" + customPlayer.olhoSelecionado + "/direita/borda").GetComponent<UISprite>().enabled = false;
				transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_" + customPlayer.olhoSelecionado + "/esquerda/borda").GetComponent<UISprite>().enabled = false;
			}
		} else if(p == "fechado") {
			customPlayer.panelCustomPlayerAtivar("olho", "panel_olho_" + customPlayer.olhoSelecionado);
			fecharOlho();

		} else if(p == "padrao") {
			customPlayer.panelCustomPlayerAtivar("olho", "panel_olho_" + customPlayer.olhoSelecionado);

		} else if(p == "esquerda") {
			customPlayer.panelCustomPlayerAtivar("olho", "panel_olho_" + customPlayer.olhoSelecionado);
		} else if(p == "direita") {
			customPlayer.panelCustomPlayerAtivar("olho", "panel_olho_" + customPlayer.olhoSelecionado);
			fug.ativarDesativarSubPanels(transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_" + customPlayer.olhoSelecionado).gameObject, true, true);
		} else if(p == "cima") {
			customPlayer.panelCustomPlayerAtivar("olho", "panel_olho_" + customPlayer.olhoSelecionado);
		} else if(p == "baixo") {
			customPlayer.panelCustomPlayerAtivar("olho", "panel_olho_" + customPlayer.olhoSelecionado);
		}
	}

	/// <summary>
	/// fixo starts at 1, so aleatorio is 2 and leitura is 3.
	/// </summary>
	public enum olharTipo {fixo = 1, aleatorio, leitura};
}
