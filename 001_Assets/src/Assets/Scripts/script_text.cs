using UnityEngine;

// Um texto preso a um objeto: as frases traduzidas dos objetos txt* e os dados que botoes e linhas de lista carregam
public class script_text : MonoBehaviour {
	public string texto = string.Empty;
}
