using UnityEngine;

/// <summary>
/// Replaces the text on this object with the entry whose enum name equals
/// Usuario.idiomaUtilizado(). If no entry matches, the text is left untouched.
/// </summary>
public class script_idioma : MonoBehaviour {
	[System.Serializable]
	public class idiomaValor{
		[System.Serializable]
		public enum idiomaDisponivel{
			Portuguese,
			English,
			Spanish,
			Chinese,
			Danish,
			Dutch,
			Finnish,
			French,
			German,
			Greek,
			Italian,
			Japanese,
			Korean,
			Norwegian,
			Russian,
			Swedish,	
		}
		
		public idiomaDisponivel idioma;
		public string valor;
	}
	
	public idiomaValor[] idiomasDisponiveis;
	public string idiomaValorEncontrado = string.Empty;//atribui a cadeia do idioma atual encontrado

	void Start () {
		string idiomaAtualString  = Usuario.idiomaUtilizado();
		
		for(int i=0; i <= idiomasDisponiveis.Length - 1;i++){
			if(idiomasDisponiveis[i].idioma.ToString() == idiomaAtualString){
				idiomaValorEncontrado = idiomasDisponiveis[i].valor;
				// Setting i to Length ends the loop at the first match, so with duplicated
				// languages the first entry wins.
				i = idiomasDisponiveis.Length;
			}
		}
		
		if(idiomaValorEncontrado == string.Empty){
			return;
		}
		
		//esta se aplicando o texto em 3 diferentes formatos de wedget texto do projeto, essa solucao foi temporaria pois no original existe
		//uma referencia ao label atraves de um script_text, porem no projeto antigo nao existe esse script
		if(GetComponent<UILabel>()){
			GetComponent<UILabel>().text = idiomaValorEncontrado;
		}
		if(GetComponent<TextMesh>()){
			GetComponent<TextMesh>().text = idiomaValorEncontrado;
		}
		if(GetComponent<script_text>()){
			GetComponent<script_text>().texto = idiomaValorEncontrado;
		}
	}
}
