// Stand-in for the game's server: the single match. mtd=10 spends one energy of the user (none while
// his unlimited access lasts, AcessoIlimitado) and opens a match (its guid), mtd=34 gives the 9 questions
// of the category (records in the order of the dicionario, joined by '^', encrypted), mtd=20 takes the
// hits of the match, adds the points to the user's points of the week and of the season in the category
// and answers each total and its place in the ranking (energy comes back with mtd=25, in
// Servidor.Loja.cs). The store keeps quantidadeEnergia, pontosSemana<categoria> and pontos<categoria> on
// the user, and a "partida" record for each match.
using System;
using System.Linq;
using System.Xml.Linq;

namespace servidor
{
	public partial class Servidor
	{
		const int energiaMaxima = 4;
		static readonly int[] pontosPorAcertos = { 0, 5, 10, 15, 20, 25, 30, 35, 40, 50 };

		string Mtd10(Requisicao r)
		{
			XElement u = ContaUsuario(r, r["g"]);
			if (u == null) return "";
			bool ilimitado = AcessoIlimitado(u);
			if (!ilimitado && Loja.Numero(u, "quantidadeEnergia") <= 0) return "";
			if (!ilimitado) u.SetAttributeValue("quantidadeEnergia", Loja.Numero(u, "quantidadeEnergia") - 1);
			string guid = Guid.NewGuid().ToString();
			XElement p = loja.Novo("partida", "partidaId");
			p.SetAttributeValue("guid", guid);
			p.SetAttributeValue("usuarioId", r["s"]);
			p.SetAttributeValue("categoriaId", r["c"]);
			p.SetAttributeValue("pmi", r["pmi"]);
			return Resposta("guid", guid);
		}

		string Mtd34(Requisicao r)
		{
			if (loja.Usuario(r["s"]) == null) return "";
			if (r["did"] != "") return QuestoesDoDesafio(r);
			string[] questoes = loja.Registros("questao").Where(q => Loja.Campo(q, "categoriaId") == r["c"]).Take(9).Select(loja.RegistroQuestao).ToArray();
			return Resposta("questoes", Cifrar(string.Join("^", questoes)));
		}

		string Mtd20(Requisicao r)
		{
			XElement u = loja.Usuario(r["s"]);
			XElement p = loja.Registro("partida", "guid", r["g"]);
			if (u == null || p == null || Loja.Campo(p, "usuarioId") != r["s"] || Loja.Campo(p, "acertos") != "") return "";
			int acertos = Math.Max(0, Math.Min(9, r.Inteiro("qa")));
			p.SetAttributeValue("acertos", acertos);
			return RelatorioPontos(u, r["c"], pontosPorAcertos[acertos]);
		}

		// the points won added to the user's points of the week (pontosSemana<c>, as mtd=3 reads them) and of the season
		// (pontos<c>); the report: each new total (ps, pt; ptt the season's, as mtd=1 gives it) and its place among the users (cs, ct)
		string RelatorioPontos(XElement u, string categoriaId, int ganhos)
		{
			Func<string, string[]> somar = campo =>
			{
				int pontos = Loja.Numero(u, campo) + ganhos;
				u.SetAttributeValue(campo, pontos);
				return new[] { pontos.ToString(), (1 + loja.Registros("usuario").Count(o => Loja.Numero(o, campo) > pontos)).ToString() };
			};
			string[] semana = somar("pontosSemana" + categoriaId), temporada = somar("pontos" + categoriaId);
			return Resposta("ps", semana[0], "pt", temporada[0], "ptt", temporada[0], "cs", semana[1], "ct", temporada[1]);
		}
	}
}
