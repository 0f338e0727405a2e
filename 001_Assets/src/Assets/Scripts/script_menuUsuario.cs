using UnityEngine;
using System.Collections;

// O menu do usuario ("menuUsuario"): mostra a imagem de perfil escolhida e guarda ou recupera a foto do aparelho
public class script_menuUsuario : MonoBehaviour {

	void apresentarUsuarioContexto() {
		StartCoroutine(configurarIconePerfil());
	}

	public IEnumerator configurarIconePerfil() {
		Texture imagem = (Usuario.gender == "0" || Usuario.gender == "female") ? Usuario.imagemPerfilPadraoFeminino : Usuario.imagemPerfilPadraoMasculino;
		if (Usuario.imagemEstiloId == "1") {
			imagem = Usuario.imagemCopia;
		} else if (Usuario.imagemEstiloId == "2") {
			WWW www = new WWW("http://graph.facebook.com/" + Usuario.redeSocialId + "/picture?type=large");
			yield return www;
			if (string.IsNullOrEmpty(www.error)) {
				imagem = www.texture;
			}
		} else if (Usuario.imagemEstiloId == "3") {
			imagem = Usuario.imagem;
		}
		panel.Find("panelMenuInicial2", "db_btnPerfilClick/icone_profile_usuario").GetComponent<UITexture>().mainTexture = imagem;
	}

	void imagemPerfilLocalSalvar() {
		script_comunicacaoExterna.invocarSalvarFotoPerfil();
		Usuario.imagemPerfilSalva = true;
	}

	void imagemPerfilLocalRecuperar() {
		script_comunicacaoExterna.invocarFotoPerfil();
	}
}
