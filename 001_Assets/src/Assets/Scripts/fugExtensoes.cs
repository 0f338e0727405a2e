using UnityEngine;

// As formas de extensao (str.valorChave(...), t.v3(...), go.ativarDesativarBotao(...)) das rotinas do fug
public static class fugExtensoes
{
	public static string valorChave(this string configuracao, string chave, string separadorChaveValor, string separadorRegistros) {
		return fug.valorChave(configuracao, chave, separadorChaveValor, separadorRegistros);
	}

	public static string retornarValorSeparacao(this string p, string nomeChave, string separador) {
		return fug.retornarValorSeparacao(p, nomeChave, separador);
	}

	public static void v3(this Transform obj, fug.v3Prop prop, fug.v3TipoValor tipo, float valor) {
		fug.v3(obj, prop, tipo, valor);
	}

	public static void cor(this Transform obj, fug.corProp prop, fug.corTipoValor tipo, float valor) {
		fug.cor(obj, prop, tipo, valor);
	}

	public static void eliminarChildren(this Transform objeto) {
		fug.eliminarChildren(objeto);
	}

	public static void ativarDesativarGameObject(this Transform objeto, bool ativar) {
		fug.ativarDesativarGameObject(objeto, ativar);
	}

	public static void ativarDesativarBotoes(this Transform container, bool ativado, bool visivel) {
		fug.ativarDesativarBotoes(container, ativado, visivel);
	}

	public static void ativarDesativarBotao(this GameObject btn, bool ativado) {
		fug.ativarDesativarBotao(btn, ativado);
	}

	public static void ativarDesativarBotao(this GameObject btn, bool ativado, bool visivel) {
		fug.ativarDesativarBotao(btn, ativado, visivel);
	}
}
