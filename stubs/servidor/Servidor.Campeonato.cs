// Stand-in for the game's server: the championship and the challenges. mtd=4 puts the player in the
// search for an opponent of his category and phase (a "procura" record; the opponent is met through the
// node server, whose address it gives) and mtd=33 takes him out; mtd=79 gives a recorded match of
// another player (a "partidaGravada" record: its questions, answers and answer times) for the match
// against the CPU; mtd=35 gives the questions the other online player chose; mtd=2 takes a match won
// (or drawn) against an opponent: the points (50 a championship phase won, 20 a challenge), the next
// phase (fase<categoria>) and, for a received challenge, its result. Challenges are "desafio" records
// (usuarioId_anfitriao, usuarioId_convidado, categoriaId, dataInclusao, dataDisputa yyyy/MM/dd,
// perguntas, anfitriaoRespostas, convidadoRespostas, anfitriaoVencedor, excluidoAnfitriao/Convidado):
// mtd=83 searches a friend online, mtd=88 keeps a challenge sent, mtd=82 lists the user's challenges,
// mtd=34 with a challenge id gives its questions and the host's answers (and closes it), mtd=89 deletes
// (and closes) one, mtd=90 gives its questions and both players' answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace servidor
{
	public partial class Servidor
	{
		// the character of a player who has not customised one
		const string personagemPadrao = "pele=pele;pele:cor/230,180,150 cabeca/nariz=0001;Plane:cor/0,0,0";

		static string Hoje() { return DateTime.Now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture); }

		string EnderecoNode() { return "http://127.0.0.1:" + porta + "/node/"; }

		static int Fase(XElement u, string categoriaId) { int f; return int.TryParse(Loja.Campo(u, "fase" + categoriaId), out f) ? f : 1; }

		// "k=v;k2=v2" of the match data (pgdados), values that came encrypted ('=' written '!') decrypted
		static Dictionary<string, string> PgDados(string texto)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach (string par in texto.Split(';'))
			{
				int i = par.IndexOf('=');
				if (i > 0) d[par.Substring(0, i)] = par.Substring(i + 1);
			}
			return d;
		}

		static string Aberto(Dictionary<string, string> d, string chave) { return d.ContainsKey(chave) ? Seguranca.Decrypt(d[chave].Replace("!", "=")) : ""; }

		string Questoes(string lista)
		{
			return Cifrar(string.Join("^", lista.Split(',').Select(id => loja.Registro("questao", "questaoId", id)).Where(q => q != null).Select(loja.RegistroQuestao)));
		}

		void SairDaProcura(string usuarioId)
		{
			foreach (XElement p in loja.Registros("procura").Where(p => Loja.Campo(p, "usuarioId") == usuarioId).ToList()) p.Remove();
		}

		XElement Procurar(Requisicao r, string modo)
		{
			SairDaProcura(r["s"]);
			XElement p = loja.Novo("procura", "procuraId");
			p.SetAttributeValue("usuarioId", r["s"]);
			p.SetAttributeValue("categoriaId", r["c"]);
			p.SetAttributeValue("modo", modo);
			return p;
		}

		// the championship's search: the phase of the user in the category, the match's guid and the node server
		string Mtd4(Requisicao r)
		{
			XElement u = loja.Usuario(r["s"]);
			if (u == null) return "";
			XElement p = Procurar(r, "campeonato");
			p.SetAttributeValue("fase", Fase(u, r["c"]));
			p.SetAttributeValue("guid", Guid.NewGuid().ToString());
			return Resposta("modo", "2", "guid", Loja.Campo(p, "guid"), "fc", Loja.Campo(p, "fase"), "servidorNode", EnderecoNode());
		}

		string Mtd33(Requisicao r)
		{
			SairDaProcura(r["s"]);
			return Resposta("ok", "1");
		}

		// a friend's online match: the node server of the category
		string Mtd83(Requisicao r)
		{
			if (loja.Usuario(r["s"]) == null) return "";
			Procurar(r, "desafio");
			return Resposta("servidor", EnderecoNode());
		}

		// the CPU: a recorded match of another player in the category, its questions and its player
		string Mtd79(Requisicao r)
		{
			XElement pg = loja.Registros("partidaGravada").FirstOrDefault(g => Loja.Campo(g, "categoriaId") == r["c"] && Loja.Campo(g, "usuarioId") != r["s"]);
			XElement j = pg == null ? null : loja.Usuario(Loja.Campo(pg, "usuarioId"));
			if (j == null) return "";
			SairDaProcura(r["s"]);
			string dados = Resposta("pgId", Loja.Campo(pg, "partidaGravadaId"), "configuracaoPersonagem", Cifrar(Loja.Campo(pg, "configuracaoPersonagem")),
				"jogadorUsuarioOrigemId", Loja.Campo(j, "usuarioOrigemId"), "jogadorUsuarioId", Loja.Campo(j, "usuarioId"), "jogadorNome", Loja.Nome(j),
				"jogadorNivel", Loja.Campo(pg, "nivel"), "jogadorUserName", Loja.Campo(j, "username"), "jogadorRedeSocialId", Loja.Campo(j, "redeSocialId"),
				"personagemGuid", Loja.Campo(j, "personagemGuid"), "imagemEstiloId", Loja.Campo(j, "imagemEstiloId"), "respostas", Loja.Campo(pg, "respostas"),
				"tempoRespostas", Loja.Campo(pg, "tempoRespostas"), "cartaValor", Loja.Campo(pg, "cartaValor"),
				"cartaUtilizadaNaPergunta", Loja.Campo(pg, "cartaUtilizadaNaPergunta"), "cartaUtilizadaNaPerguntaTempo", Loja.Campo(pg, "cartaUtilizadaNaPerguntaTempo"));
			return Resposta("questoes", Questoes(Loja.Campo(pg, "questoes")), "pgdados", Cifrar(dados));
		}

		// the online match's second player: the questions the first one chose
		string Mtd35(Requisicao r)
		{
			if (loja.Usuario(r["s"]) == null) return "";
			return Resposta("questoes", Questoes(r["q"]));
		}

		// a match won or drawn against an opponent (the report of the winner)
		string Mtd2(Requisicao r)
		{
			XElement u = loja.Usuario(r["s"]);
			XElement p = loja.Registro("partida", "guid", r["g"]);
			if (u == null || p == null || Loja.Campo(p, "usuarioId") != r["s"] || Loja.Campo(p, "resultado") != "" || Loja.Campo(u, "guidTemp") != r["gt"]) return "";
			string c = r["c"], pmi = r["pmi"];
			int ganhos = 0;
			if (pmi == "2" || pmi == "3")
			{
				int fase = Fase(u, c);
				ganhos = 50 * fase;
				u.SetAttributeValue("fase" + c, fase < 4 ? fase + 1 : 1);
			}
			else if (pmi == "5" || pmi == "6" || pmi == "8") ganhos = 20;
			XElement d = r["did"] == "" ? null : loja.Registro("desafio", "desafioId", r["did"]);
			if (d != null && Loja.Campo(d, "usuarioId_convidado") == r["s"])
			{
				Dictionary<string, string> dados = PgDados(r["pgdados"]);
				d.SetAttributeValue("anfitriaoVencedor", dados.ContainsKey("anfitriaoVencedor") ? dados["anfitriaoVencedor"] : "");
				d.SetAttributeValue("convidadoRespostas", Aberto(dados, "convidadoRespostas"));
			}
			p.SetAttributeValue("resultado", r["em"] == "1" ? "empate" : "vitoria");
			p.SetAttributeValue("adversario", r["e"]);
			return RelatorioPontos(u, c, ganhos);
		}

		// a challenge sent: the host's match (questions, answers, times) kept for the guest
		string Mtd88(Requisicao r)
		{
			XElement p = loja.Registro("partida", "guid", r["g"]);
			if (p == null || Loja.Campo(p, "usuarioId") != r["s"] || loja.Usuario(r["e"]) == null) return Resposta("ok", "0");
			Dictionary<string, string> dados = PgDados(r["pgdados"]);
			XElement d = loja.Novo("desafio", "desafioId");
			d.SetAttributeValue("usuarioId_anfitriao", r["s"]);
			d.SetAttributeValue("usuarioId_convidado", r["e"]);
			d.SetAttributeValue("categoriaId", r["c"]);
			d.SetAttributeValue("dataInclusao", Hoje());
			d.SetAttributeValue("dataDisputa", "");
			d.SetAttributeValue("perguntas", Aberto(dados, "perguntas"));
			d.SetAttributeValue("anfitriaoRespostas", Aberto(dados, "anfitriaoRespostas"));
			d.SetAttributeValue("anfitriaoTempoRespostas", Aberto(dados, "anfitriaoTempoRespostas"));
			return Resposta("ok", "1");
		}

		static bool Excluido(XElement d, string usuarioId)
		{
			return Loja.Campo(d, Loja.Campo(d, "usuarioId_anfitriao") == usuarioId ? "excluidoAnfitriao" : "excluidoConvidado") == "1";
		}

		// the user's challenges in the category, with both players
		string Mtd82(Requisicao r)
		{
			string id = r["s"];
			XElement raiz = new XElement("root");
			foreach (XElement d in loja.Registros("desafio").Where(d => Loja.Campo(d, "categoriaId") == r["c"] && !Excluido(d, id)
				&& (Loja.Campo(d, "usuarioId_anfitriao") == id || Loja.Campo(d, "usuarioId_convidado") == id)))
			{
				XElement e = new XElement("desafio", new[] { "desafioId", "dataInclusao", "dataDisputa", "usuarioId_anfitriao", "usuarioId_convidado", "anfitriaoVencedor" }
					.Select(c => new XElement(c, Loja.Campo(d, c))));
				foreach (string lado in new[] { "anfitriao", "convidado" })
				{
					XElement u = loja.Usuario(Loja.Campo(d, "usuarioId_" + lado)) ?? new XElement("usuario");
					e.Add(new XElement("nome_" + lado, Loja.Nome(u)), new XElement("masculino_" + lado, Masculino(u)),
						new XElement("idioma_" + lado, Idioma(u)),
						new XElement("pontuacaoTodasTemporadas_" + lado, Loja.Numero(u, "pontos" + r["c"])),
						new[] { "imagemEstiloId", "redeSocialId", "personagemGuid", "imagemPersonalizada" }.Select(c => new XElement(c + "_" + lado, Loja.Campo(u, c))));
				}
				raiz.Add(e);
			}
			return Resposta("xml", Cifrar(raiz.ToString(SaveOptions.DisableFormatting)));
		}

		// the guest plays a challenge (mtd=34 with its id): its questions, the host's answers; it is closed
		// now, the host winning unless the guest's win comes (mtd=2)
		string QuestoesDoDesafio(Requisicao r)
		{
			XElement d = loja.Registro("desafio", "desafioId", r["did"]);
			if (d == null || Loja.Campo(d, "usuarioId_convidado") != r["s"] || Loja.Campo(d, "dataDisputa") != "") return "";
			d.SetAttributeValue("dataDisputa", Hoje());
			d.SetAttributeValue("anfitriaoVencedor", "1");
			string[] respostas = Loja.Campo(d, "anfitriaoRespostas").Split(','), tempos = Loja.Campo(d, "anfitriaoTempoRespostas").Split(',');
			XElement anfitriao = loja.Usuario(Loja.Campo(d, "usuarioId_anfitriao")) ?? new XElement("usuario");
			XElement raiz = new XElement("root", respostas.Select((a, i) => new XElement("desafioPergunta",
				new XElement("anfitriaoAlternativa", a), new XElement("anfitriaoTempoResposta", i < tempos.Length ? tempos[i] : "0"))),
				new XElement("anfitriao", new XElement("territorioId", Loja.Campo(anfitriao, "territorioId")),
					new XElement("configuracaoPersonagem", Cifrar(Loja.Campo(anfitriao, "configuracaoPersonagem") == "" ? personagemPadrao : Loja.Campo(anfitriao, "configuracaoPersonagem")))));
			return Resposta("questoes", Questoes(Loja.Campo(d, "perguntas")), "pgdados", Cifrar(raiz.ToString(SaveOptions.DisableFormatting)));
		}

		// delete a challenge for the user (an unplayed one is closed)
		string Mtd89(Requisicao r)
		{
			XElement d = loja.Registro("desafio", "desafioId", r["did"]);
			string id = r["s"];
			if (d == null || (Loja.Campo(d, "usuarioId_anfitriao") != id && Loja.Campo(d, "usuarioId_convidado") != id)) return Resposta("ok", "0");
			d.SetAttributeValue(Loja.Campo(d, "usuarioId_anfitriao") == id ? "excluidoAnfitriao" : "excluidoConvidado", "1");
			if (Loja.Campo(d, "dataDisputa") == "") d.SetAttributeValue("dataDisputa", Hoje());
			return Resposta("ok", "1");
		}

		// a challenge's questions (item 0 the question, 1-4 the alternatives as stored, 1 the right one) and
		// both players' answers (the alternative chosen, 0 not answered)
		string Mtd90(Requisicao r)
		{
			XElement d = loja.Registro("desafio", "desafioId", r["did"]);
			if (d == null) return "";
			string[] ids = Loja.Campo(d, "perguntas").Split(','), anfitriao = Loja.Campo(d, "anfitriaoRespostas").Split(','),
				convidado = Loja.Campo(d, "convidadoRespostas").Split(',');
			Func<string[], int, string> resposta = (a, i) => i < a.Length && a[i] != "" ? a[i] : "0";
			XElement raiz = new XElement("root");
			for (int i = 0; i < ids.Length; i++)
			{
				XElement q = loja.Registro("questao", "questaoId", ids[i]);
				if (q == null) continue;
				XElement musica = XElement.Parse("<m>" + Loja.Campo(q, "midiaXml") + "</m>").Descendants("midia").FirstOrDefault(m => (string)m.Element("midiaTipo") == "perguntaMusica");
				raiz.Add(new XElement("respostas", new XElement("perguntaNumero", i + 1), new XElement("questaoId", ids[i]),
					new XElement("anfitriaoAlternativa", resposta(anfitriao, i)), new XElement("convidadoAlternativa", resposta(convidado, i)),
					new XElement("imagemInativa", "false"), new XElement("imagemTamanhoOriginal", "0"), new XElement("imagemTamanhoArquivoGuid", "0"),
					new XElement("imagemUrl", ""), new XElement("imagemGuid", ""), new XElement("audioGuid", musica == null ? "" : (string)musica.Element("guid"))));
				string[] itens = new[] { "pergunta", "alternativa1", "alternativa2", "alternativa3", "alternativa4" }.Select(c => Loja.Campo(q, c)).ToArray();
				for (int n = 0; n < itens.Length; n++)
					raiz.Add(new XElement("perguntas", new XElement("questaoId", ids[i]), new XElement("itemNumero", n), new XElement("texto", itens[n])));
			}
			return Resposta("xml", Cifrar(raiz.ToString(SaveOptions.DisableFormatting)));
		}
	}
}
