using UnityEngine;

// Guarda uma imagem num objeto; para o personagem, o ponto (hint) da cor que se troca e uma imagem por cima
public class script_imgContainer : MonoBehaviour {
	public Texture textura;
	public Texture texturaSobreposicao;
	public int customPlayer_hintX;
	public int customPlayer_hintY;
}
