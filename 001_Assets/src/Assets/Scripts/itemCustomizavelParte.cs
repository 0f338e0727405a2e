using UnityEngine;

// Uma parte de um item do personagem: sua cor padrao (ou a cor do personagem que ela copia), a textura padrao
// e as outras partes do modelo 3D e da textura que recebem a mesma cor
[System.Serializable]
public class itemCustomizavelParte {
	public string nome = string.Empty;
	public Color corPadrao = Color.white;
	public string corPadraoCopiaCustomPlayer = string.Empty;
	public string texturaPadrao = string.Empty;
	public bool textura3d;
	public string[] copiarParaItem3d = new string[0];
	public string[] copiarParaTextura3d = new string[0];
}
