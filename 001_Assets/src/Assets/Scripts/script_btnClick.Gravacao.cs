/*
 * Applies the recording menu's settings to the scene when its OK button is pressed. The menu panel
 * is closed and its hidden button panel is opened. Each big-screen title text mesh then takes the
 * text typed in the matching input field, and is shown or hidden according to the matching toggle.
 * The camera zoom rate is also taken from an input field. btnTesteClick writes a new random GUID
 * into the object named Label.
 */
using UnityEngine;
using System;

public partial class script_btnClick : MonoBehaviour {
	private void btnMenuGravacaoOkClick() {
		panel.abrir("panelMenuGravacao_botaoOculto", 1);
		panel.fechar("panelMenuGravacao", 0);
		
		GameObject.Find("telaoTitulo1").GetComponent<TextMesh>().text = panel.Find("panelMenuGravacao", "txtTelaoTitulo1").GetComponent<UIInput>().value;
		int zoomRate;
		// The zoom rate is changed only when the field parses as an integer; an empty or
		// non-numeric entry leaves the camera's current zoomRate as it is.
		if(int.TryParse(panel.Find("panelMenuGravacao", "txtMaxCameraZoomRate").GetComponent<UIInput>().value, out zoomRate)){
			GameObject.Find("Main Camera").GetComponent<maxCamera>().zoomRate = zoomRate;
		}
		GameObject.Find("telaoTitulo2").GetComponent<TextMesh>().text = panel.Find("panelMenuGravacao", "txtTelaoTitulo2").GetComponent<UIInput>().value;
		GameObject.Find("telaoTituloPergunta").GetComponent<TextMesh>().text = panel.Find("panelMenuGravacao", "txtTelaoTituloPergunta").GetComponent<UIInput>().value;
		GameObject.Find("telaoTituloPerguntaNumero").GetComponent<TextMesh>().text = panel.Find("panelMenuGravacao", "txtTelaoTituloPerguntaNumero").GetComponent<UIInput>().value;

		// Toggling Renderer.enabled hides the title without deactivating its GameObject, so
		// GameObject.Find can still locate it on the next OK click.
		GameObject.Find("telaoTitulo1").GetComponent<Renderer>().enabled = panel.Find("panelMenuGravacao", "checkTelaoTitulo1_visivel").GetComponent<UIToggle>().value;
		GameObject.Find("telaoTitulo2").GetComponent<Renderer>().enabled = panel.Find("panelMenuGravacao", "checkTelaoTitulo2_visivel").GetComponent<UIToggle>().value;
		GameObject.Find("telaoTituloPergunta").GetComponent<Renderer>().enabled = panel.Find("panelMenuGravacao", "checkTituloPergunta_visivel").GetComponent<UIToggle>().value;
		GameObject.Find("telaoTituloPerguntaNumero").GetComponent<Renderer>().enabled = panel.Find("panelMenuGravacao", "checkTituloPerguntaNumero_visivel").GetComponent<UIToggle>().value;		
	}
	
//funcao usada pelo desenvolvedor como fonte de testes
	private void btnTesteClick() {
		GameObject.Find("Label").GetComponent<UILabel>().text = Guid.NewGuid().ToString();
	}
}
