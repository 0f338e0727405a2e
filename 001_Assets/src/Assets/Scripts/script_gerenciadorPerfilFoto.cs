/*
 * On scene start, reads and clears the stored return-panel name and frees unused assets, then one
 * second later swaps the waiting panel for the photo panel and fills the icon texture from the
 * user's saved image or a downloaded profile picture.
 */
using UnityEngine;
using System.Collections;

public class script_gerenciadorPerfilFoto : MonoBehaviour {
	
	public string panelRetorno;
	
	void Start (){
		panelRetorno = PlayerPrefs.GetString("panelRetorno", string.Empty);
		// Deleted right after it is read, so the value applies to this visit only.
		PlayerPrefs.DeleteKey("panelRetorno");
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		StartCoroutine (Start2());
	}
	
	IEnumerator Start2(){
		yield return new WaitForSeconds(1f);
        
		panel.fechar ("panelAguarde", 1);
        panel.abrir("panelPerfilFoto", 1); 
		
		if (panelRetorno == "panelPerfil"){
			Destroy (GameObject.Find("lblSubTituloFoto"));
		}
		
		if (Usuario.usuarioOrigemId != "1"){
			if (GameObject.Find("btnPanelPerfilFoto_04_Facebook_Click")){
				Destroy(GameObject.Find("btnPanelPerfilFoto_04_Facebook_Click"));	
			}
		}
		
		// Style "1" uses imagemCopia, "2" waits for the Facebook Graph picture of redeSocialId and
		// leaves the icon unchanged on error, and "3" uses imagem.
		if (Usuario.imagemEstiloId == "1"){
			GameObject.Find("icone").GetComponent<UITexture>().mainTexture = Usuario.imagemCopia;
		} else if (Usuario.imagemEstiloId == "2"){
			string urlFb = "http://graph.facebook.com/" + Usuario.redeSocialId + "/picture?type=large";		
			WWW www = new WWW (urlFb);
			
			yield return www;
			
			if (www.error == null){
				GameObject.Find("icone").GetComponent<UITexture>().mainTexture = www.texture;
			}
		} else if (Usuario.imagemEstiloId == "3"){
			GameObject.Find("icone").GetComponent<UITexture>().mainTexture = Usuario.imagem;
		}

	}
}
