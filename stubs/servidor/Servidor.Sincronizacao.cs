// Stand-in for the game's server: mtd=1, the sync at the category screen. The user's data (form "d")
// is matched to a stored user (by usuarioId, else by e-mail or social id) or stored as a new one, and
// the reply's xmlRetorno gives back the user, the platform parameters, unlimited access, the points of
// each category and the unread counts. Other parts add elements through methods named Sincronizar*.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace servidor
{
	public partial class Servidor
	{
		static readonly string[] camposPerfil = { "usuarioOrigemId", "first_name", "last_name", "username", "email", "gender", "birthDay",
			"timezone", "locale", "redeSocialId", "imagemEstiloId", "urlImagem", "interagirComDesconhecidos" };
		static readonly string[] camposRetorno = { "usuarioId", "guidTemp", "usuarioOrigemId", "first_name", "last_name", "username", "email",
			"gender", "birthDay", "timezone", "locale", "redeSocialId", "imagemEstiloId", "urlImagem", "interagirComDesconhecidos", "territorioId",
			"narrador", "codigo", "personagemGuid", "imagemPersonalizada", "quantidadeEnergia", "quantidadeMinutosProximaEnergia", "slam", "chaveAleatoria", "avaliacaoAppFornecedorId" };

		string Mtd1(Requisicao r)
		{
			XElement enviado = XElement.Parse(r["d"]);
			XElement u = loja.Usuario((string)enviado.Element("usuarioId") ?? "");
			string email = (string)enviado.Element("email") ?? "";
			string redeSocialId = (string)enviado.Element("redeSocialId") ?? "";
			if (u == null && email != "") u = loja.Registro("usuario", "email", email);
			if (u == null && redeSocialId != "") u = loja.Registro("usuario", "redeSocialId", redeSocialId);
			if (u == null)
			{
				u = loja.Novo("usuario", "usuarioId");
				u.SetAttributeValue("senhaCodigo", r.Bruto("s"));
				u.SetAttributeValue("quantidadeEnergia", 4);
				u.SetAttributeValue("territorioId", r["i"] == "Portuguese" ? "31" : "234");
			}
			foreach (string c in camposPerfil)
				if (enviado.Element(c) != null && enviado.Element(c).Value != "") u.SetAttributeValue(c, enviado.Element(c).Value);
			u.SetAttributeValue("guidTemp", Guid.NewGuid().ToString());
			if (Loja.Campo(u, "chaveAleatoria") == "") u.SetAttributeValue("chaveAleatoria", Guid.NewGuid().ToString("N"));
			return Resposta("xmlRetorno", XmlRetorno(u).ToString(SaveOptions.DisableFormatting), "ok", "1");
		}

		// unlimited access lasts while the subscription does, or until the date limit of what was bought
		static bool AcessoIlimitado(XElement u)
		{
			return Loja.Campo(u, "acessoIlimitado") == "1" && (Loja.Campo(u, "assinante") == "1" || LerData(Loja.Campo(u, "acessoIlimitadoDataLimite")) >= DateTime.Today);
		}

		XElement XmlRetorno(XElement u)
		{
			string id = Loja.Campo(u, "usuarioId");
			XElement usuario = new XElement("usuario", camposRetorno.Select(c => new XElement(c, Loja.Campo(u, c))));
			usuario.Element("quantidadeMinutosProximaEnergia").Value = "0";
			usuario.Element("slam").Value = "0";
			if (usuario.Element("avaliacaoAppFornecedorId").Value == "") usuario.Element("avaliacaoAppFornecedorId").Value = "0";
			usuario.Add(new XElement("dicionario", loja.dicionario));
			XElement raiz = new XElement("root", usuario,
				new XElement("acessoIlimitado",
					new XElement("acessoIlimitado", AcessoIlimitado(u) ? "1" : "0"),
					new XElement("acessoIlimitadoDataLimite", Loja.Campo(u, "acessoIlimitadoDataLimite")),
					new XElement("acessoIlimitadoPromoCode", Loja.Campo(u, "acessoIlimitadoPromoCode") == "1" ? "1" : "0"),
					new XElement("assinante", Loja.Campo(u, "assinante") == "1" ? "1" : "0"),
					new XElement("assinantePedidoOrigemId", Loja.Campo(u, "assinantePedidoOrigemId") == "" ? "0" : Loja.Campo(u, "assinantePedidoOrigemId")),
					new XElement("pagante", "0"),
					new XElement("inscritoNoCanal", "0"),
					new XElement("inscritoNoCanal_precisaRevalidar", "0"),
					new XElement("promoCodeRemoverInterstitial", Loja.Campo(u, "promoCodeRemoverInterstitial") == "1" ? "1" : "0")),
				new XElement("parametroPlataforma",
					new XElement("plataforma", "Android"),
					new XElement("sequenciaInterstitialAd", "admob"),
					new XElement("sequenciaVideoAd", "unityads"),
					new XElement("promoShareFB", "0"),
					new XElement("permitirOpcoesRecarga", "1"),
					new XElement("permitirRecargaVideoAd", "1"),
					new XElement("permitirRecargaPartidaAmigo", "1"),
					new XElement("permitirRecargaAvaliarApp", "1"),
					new XElement("promocaoCanalYoutube_ativada", "0"),
					new XElement("modoTTS", "1")),
				new XElement("quantidadeMensagemNaoLida", new XElement("quantidade",
					loja.Registros("mensagem").Count(m => Loja.Campo(m, "usuarioId_destinatario") == id && Loja.Campo(m, "lida") != "1"))),
				new XElement("quantidadePedidoAmizade", new XElement("quantidade",
					loja.Registros("pedidoAmizade").Count(p => Loja.Campo(p, "usuarioId_destino") == id))));
			for (int c = 1; c <= 7; c++)
			{
				raiz.Add(new XElement("usuarioCategoria", new XElement("categoriaId", c),
					new XElement("TotalPontos", Loja.Numero(u, "pontos" + c)),
					new XElement("faseCampeonato", Loja.Campo(u, "fase" + c) == "" ? "1" : Loja.Campo(u, "fase" + c))));
				raiz.Add(new XElement("categoriaTemporada", new XElement("categoriaId", c), new XElement("temporada", "1")));
				raiz.Add(new XElement("quantidadeDesafioNaoDisputado", new XElement("categoriaId", c), new XElement("quantidade",
					loja.Registros("desafio").Count(d => Loja.Campo(d, "usuarioId_convidado") == id && Loja.Campo(d, "categoriaId") == c.ToString() && Loja.Campo(d, "dataDisputa") == ""))));
			}
			foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic).Where(x => x.Name.StartsWith("Sincronizar")))
				raiz.Add(((IEnumerable<XElement>)m.Invoke(this, new object[] { u })).ToArray());
			return raiz;
		}
	}
}
