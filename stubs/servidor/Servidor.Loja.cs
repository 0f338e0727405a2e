// Stand-in for the game's server: rankings (mtd=3), rating the app (24), energy reload (25), purchases
// confirmed after the store's approval (26 products, 28 subscription) and promo codes (27). Unlimited access
// (the user's acessoIlimitado, acessoIlimitadoDataLimite, assinante, read back by mtd=1) is set here only
// by a confirmed purchase or a valid promo code ("promoCode" records: none ships with the stand-in).
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;

namespace servidor
{
	public partial class Servidor
	{
		const string temporadaAtual = "1"; // the season that mtd=1 gives
		const string urlAvaliacao = "market://details?id=com.lordanix.maxquiz";

		static string Limpo(string v) { return new string(v.Where(ch => ",;=|".IndexOf(ch) < 0).ToArray()); }
		static string Data(DateTime d) { return d.Year + "/" + d.Month + "/" + d.Day; }
		static DateTime LerData(string v)
		{
			DateTime d;
			return DateTime.TryParseExact(v, "yyyy/M/d", CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : DateTime.MinValue;
		}

		// mtd=3: the ranking of a category ("list|self|count"): the week (m=1) or a season (m=2, t), of players (m2=u)
		// or teams (m2=e), 50 a page, the next page below the points "pmq". A user's points: pontosSemana<c> for the
		// week, pontos<c> for the current season (as mtd=1 gives them), pontos<c>_t<t> for a past one
		string Mtd3(Requisicao r)
		{
			string c = r["c"];
			string campo = r["m"] == "1" ? "pontosSemana" + c : r["t"] == temporadaAtual ? "pontos" + c : "pontos" + c + "_t" + r["t"];
			int pmq = r.Inteiro("pmq");
			if (r["m2"] == "e") return ClassificacaoEquipes(c, r["s"], campo, pmq);
			var ranking = loja.Registros("usuario").Select(u => new { u, p = Loja.Numero(u, campo) }).Where(x => x.p > 0)
				.OrderByDescending(x => x.p).ThenBy(x => Loja.Numero(x.u, "usuarioId")).ToList();
			string lista = string.Join(";", ranking.Where(x => pmq == 0 || x.p < pmq).Take(50).Select(x => string.Join(",",
				"nome=" + Limpo(Loja.Nome(x.u)), "pontos=" + x.p, "usuarioId=" + Loja.Campo(x.u, "usuarioId"), "usuarioOrigemId=" + Loja.Campo(x.u, "usuarioOrigemId"),
				"imagemEstiloId=" + Loja.Campo(x.u, "imagemEstiloId"), "personagemGuid=" + Limpo(Loja.Campo(x.u, "personagemGuid")),
				"imagemPersonalizada=" + Limpo(Loja.Campo(x.u, "imagemPersonalizada")), "userName=" + Limpo(Loja.Campo(x.u, "username")),
				"redeSocialId=" + Limpo(Loja.Campo(x.u, "redeSocialId")), "nomeEquipe=" + NomeEquipe(x.u, c), "pontosTodasTemporadas=" + Loja.Numero(x.u, "pontos" + c),
				"masculino=" + Masculino(x.u))));
			XElement eu = loja.Usuario(r["s"]) ?? new XElement("usuario");
			int meus = Loja.Numero(eu, campo);
			return lista + "|pontos=" + meus + ",classificacao=" + (ranking.Count(x => x.p > meus) + 1) + ",pontosUsuarioTodasTemporadas="
				+ Loja.Numero(eu, "pontos" + c) + "|" + ranking.Count;
		}

		// the user's team in the category (the teams' records: equipe, equipeMembro)
		string NomeEquipe(XElement u, string c)
		{
			XElement e = Membros(null).Where(m => Loja.Campo(m, "usuarioId") == Loja.Campo(u, "usuarioId")).Select(m => Equipe(Loja.Campo(m, "equipeId")))
				.FirstOrDefault(x => x != null && Loja.Campo(x, "categoriaId") == c);
			return e == null ? "" : Limpo(Loja.Campo(e, "equipeNome"));
		}

		// the teams of the category by their members' points
		string ClassificacaoEquipes(string c, string equipeId, string campo, int pmq)
		{
			var ranking = loja.Registros("equipe").Where(e => Loja.Campo(e, "categoriaId") == c).Select(e => new { e, p = Membros(Loja.Campo(e, "equipeId"))
				.Select(m => loja.Usuario(Loja.Campo(m, "usuarioId"))).Where(u => u != null).Sum(u => Loja.Numero(u, campo)) }).Where(x => x.p > 0)
				.OrderByDescending(x => x.p).ToList();
			string lista = string.Join(";", ranking.Where(x => pmq == 0 || x.p < pmq).Take(50).Select(x => "nome=" + Limpo(Loja.Campo(x.e, "equipeNome"))
				+ ",pontos=" + x.p + ",nomeLider=" + Limpo(NomeUsuario(Loja.Campo(x.e, "usuarioId_lider")))));
			int meus = ranking.Where(x => Loja.Campo(x.e, "equipeId") == equipeId).Select(x => x.p).FirstOrDefault();
			return lista + "|pontos=" + meus + ",classificacao=" + (ranking.Count(x => x.p > meus) + 1) + "|" + ranking.Count;
		}

		// mtd=24: the player rates the app (once): the store's page to open
		string Mtd24(Requisicao r)
		{
			XElement u = ContaUsuario(r, r["gt"]);
			if (u == null || (Loja.Campo(u, "avaliacaoAppFornecedorId") != "" && Loja.Campo(u, "avaliacaoAppFornecedorId") != "0"))
				return Resposta("avaliacaoOk", "0");
			u.SetAttributeValue("avaliacaoAppFornecedorId", r.Bruto("f"));
			return Resposta("avaliacaoOk", "1", "url", Uri.EscapeDataString(urlAvaliacao));
		}

		// mtd=25: energy reloaded, one more (rt=0) or full (rt=1), 4 at most
		string Mtd25(Requisicao r)
		{
			XElement u = ContaUsuario(r, r["g"], r["t"]);
			if (u == null) return Resposta("ok", "0");
			int energia = r["rt"] == "1" ? 4 : Math.Min(4, Loja.Numero(u, "quantidadeEnergia") + 1);
			u.SetAttributeValue("quantidadeEnergia", energia);
			return Resposta("ok", "1", "quantidadeEnergia", energia.ToString());
		}

		// mtd=26 (a product: pd 1 = 30 days, 2 = a year, 0 = a year) and mtd=28 (the subscription): a purchase that the
		// store approved, confirmed once: its originalJson names the product and the token sent
		string Mtd26(Requisicao r) { return Compra(r, r["pd"] == "1" ? ".prod1" : r["pd"] == "2" ? ".prod2" : ".prod3"); }
		string Mtd28(Requisicao r) { return Compra(r, ".unlimitedsub"); }

		string Compra(Requisicao r, string produto)
		{
			XElement u = ContaUsuario(r, null, r["t"]);
			string token = r["purchaseToken"], produtoJson = "", tokenJson = "";
			try
			{
				using (JsonDocument j = JsonDocument.Parse(r["originalJson"]))
				{
					produtoJson = j.RootElement.GetProperty("productId").GetString();
					tokenJson = j.RootElement.GetProperty("purchaseToken").GetString();
				}
			}
			catch (Exception) { }
			if (u == null || token == "" || token != tokenJson || !produtoJson.EndsWith(produto) || r["orderId"] == "" || r["signature"] == ""
				|| loja.Registro("compra", "purchaseToken", token) != null)
				return Resposta("transacaoOk", "0");
			XElement compra = loja.Novo("compra", "compraId");
			foreach (string c in new[] { "orderId", "purchaseToken", "po" }) compra.SetAttributeValue(c, r[c]);
			compra.SetAttributeValue("usuarioId", Loja.Campo(u, "usuarioId"));
			compra.SetAttributeValue("produto", produtoJson);
			if (produto == ".unlimitedsub")
			{
				u.SetAttributeValue("assinante", "1");
				u.SetAttributeValue("assinantePedidoOrigemId", r["po"]);
			}
			else
			{
				DateTime inicio = LerData(Loja.Campo(u, "acessoIlimitadoDataLimite")) > DateTime.Today ? LerData(Loja.Campo(u, "acessoIlimitadoDataLimite")) : DateTime.Today;
				u.SetAttributeValue("acessoIlimitadoDataLimite", Data(produto == ".prod1" ? inicio.AddDays(30) : inicio.AddYears(1)));
			}
			u.SetAttributeValue("acessoIlimitado", "1");
			return Resposta("transacaoOk", "1");
		}

		// mtd=27: a promo code (record "promoCode": codigo, quantidadeDias, removerInterstitial, validoAte), once per user
		string Mtd27(Requisicao r)
		{
			XElement u = ContaUsuario(r);
			string codigo = r["c"].Trim();
			XElement p = loja.Registros("promoCode").FirstOrDefault(x => Loja.Campo(x, "codigo") == codigo);
			if (u == null || p == null || LerData(Loja.Campo(p, "validoAte")) < DateTime.Today
				|| loja.Registros("promoCodeUso").Any(x => Loja.Campo(x, "usuarioId") == Loja.Campo(u, "usuarioId") && Loja.Campo(x, "codigo") == Loja.Campo(p, "codigo")))
				return Resposta("transacaoOk", "0");
			loja.dados.Root.Add(new XElement("promoCodeUso", new XAttribute("usuarioId", Loja.Campo(u, "usuarioId")), new XAttribute("codigo", Loja.Campo(p, "codigo"))));
			DateTime limite = DateTime.Today.AddDays(Loja.Numero(p, "quantidadeDias"));
			if (LerData(Loja.Campo(u, "acessoIlimitadoDataLimite")) > limite) limite = LerData(Loja.Campo(u, "acessoIlimitadoDataLimite"));
			u.SetAttributeValue("acessoIlimitado", "1");
			u.SetAttributeValue("acessoIlimitadoDataLimite", Data(limite));
			u.SetAttributeValue("acessoIlimitadoPromoCode", "1");
			u.SetAttributeValue("promoCodeRemoverInterstitial", Loja.Campo(p, "removerInterstitial"));
			return Resposta("transacaoOk", "1", "quantidadeDias", Loja.Campo(p, "quantidadeDias"), "promoCodeRemoverInterstitial", Loja.Campo(p, "removerInterstitial"));
		}
	}
}
