/*
 * Plain data holder with no methods: sixteen public string fields, including number-like ones such
 * as nivel and anoNascimento, plus one int, jogadorNumero; nothing here parses or checks them.
 */
using UnityEngine;

public class informacoesJogadorOnline {

	public string territorioId;
	public string configuracaoPersonagem;
	public string usuarioOrigemId;
	public string usuarioId;
	public string nome;
	public string codigo;
	public string nivel;
	public string userName;
	public string redeSocialId;
	public string personagemGuid;
	public string imagemPersonalizada;
	public string imagemEstiloId;
	public string idioma;
	public string anoNascimento;
	public string interagirComDesconhecidos;
	public string urlImagem;
	public int jogadorNumero;
}
