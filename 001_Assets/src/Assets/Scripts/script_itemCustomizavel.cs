using UnityEngine;

// Um item do personagem (cabelo, camisa...): o modelo 3D, o modelo da textura para o estudio de fotografia e as partes que se colorem
public class script_itemCustomizavel : MonoBehaviour {
	public Transform item3d;
	public Transform textura3d;
	public itemCustomizavelParte[] partes = new itemCustomizavelParte[0];
	public bool itemCustomizavel;
}
