using UnityEngine;

// Painel de escolha de cor ou textura: o registro da configuracao em edicao, o botao que abriu o painel e a opcao escolhida
public class script_gerenciardorCorTextura : MonoBehaviour {
	public string configuracao = string.Empty;
	public Transform btnOrigem;
	public Transform btnSelecionado;
}
