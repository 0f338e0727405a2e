// Stand-in for the game's server: the teams. Records "equipe" (equipeId, equipeNome, categoriaId,
// usuarioId_lider, conviteCascata) and "equipeMembro" (equipeId, usuarioId, codigoConviteAtivado): a
// user is in at most one team of a category. The invite code that the game shows is
// <inviter's usuarioId>H<equipeId>M<categoriaId>; the game sends it with its letters made '|'. A
// member's code lets others in while the member has it on and is the leader or the team allows
// cascade invites. mtd=1 gets the user's teams as usuarioEquipe elements (categoriaId 0: no team).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace servidor
{
	public partial class Servidor
	{
		static readonly string[] camposUsuarioEquipe = { "categoriaId", "equipeId", "equipeNome", "equipe_usuarioId_lider",
			"equipe_usuario_lider_nome", "conviteCascata", "codigoConviteEquipeAtivado" };

		IEnumerable<XElement> SincronizarEquipes(XElement u)
		{
			yield return UsuarioEquipe(camposUsuarioEquipe.Select(c => "0").ToArray());
			foreach (XElement m in Membros(null).Where(m => Loja.Campo(m, "usuarioId") == Loja.Campo(u, "usuarioId")))
			{
				XElement e = Equipe(Loja.Campo(m, "equipeId"));
				yield return UsuarioEquipe(Loja.Campo(e, "categoriaId"), Loja.Campo(e, "equipeId"), Loja.Campo(e, "equipeNome"),
					Loja.Campo(e, "usuarioId_lider"), NomeUsuario(Loja.Campo(e, "usuarioId_lider")), Loja.Campo(e, "conviteCascata"),
					Loja.Campo(m, "codigoConviteAtivado"));
			}
		}

		static XElement UsuarioEquipe(params string[] valores)
		{
			return new XElement("usuarioEquipe", camposUsuarioEquipe.Select((c, i) => new XElement(c, valores[i])));
		}

		XElement Equipe(string equipeId) { return loja.Registro("equipe", "equipeId", equipeId); }

		IEnumerable<XElement> Membros(string equipeId)
		{
			return loja.Registros("equipeMembro").Where(m => equipeId == null || Loja.Campo(m, "equipeId") == equipeId);
		}

		XElement Membro(string equipeId, string usuarioId)
		{
			return Membros(equipeId).FirstOrDefault(m => Loja.Campo(m, "usuarioId") == usuarioId);
		}

		string NomeUsuario(string usuarioId) { return Loja.Nome(loja.Usuario(usuarioId) ?? new XElement("usuario")); }

		// the user joins the team (leaving the one it had in that category)
		void Entrar(XElement equipe, string usuarioId)
		{
			foreach (XElement m in Membros(null).Where(m => Loja.Campo(m, "usuarioId") == usuarioId).ToList())
				if (Loja.Campo(Equipe(Loja.Campo(m, "equipeId")), "categoriaId") == Loja.Campo(equipe, "categoriaId")) Sair(Equipe(Loja.Campo(m, "equipeId")), usuarioId);
			loja.dados.Root.Add(new XElement("equipeMembro", new XAttribute("equipeId", Loja.Campo(equipe, "equipeId")),
				new XAttribute("usuarioId", usuarioId), new XAttribute("codigoConviteAtivado", "1")));
		}

		// the user leaves; the last one out ends the team
		void Sair(XElement equipe, string usuarioId)
		{
			string equipeId = Loja.Campo(equipe, "equipeId");
			Membro(equipeId, usuarioId)?.Remove();
			if (!Membros(equipeId).Any()) equipe.Remove();
		}

		// members "k:v,k:v" separated by '|' (the leader first), but the one left out
		string ListaMembros(XElement equipe, string fora = "")
		{
			return string.Join("|", Membros(Loja.Campo(equipe, "equipeId")).Where(m => Loja.Campo(m, "usuarioId") != fora)
				.OrderBy(m => Loja.Campo(m, "usuarioId") == Loja.Campo(equipe, "usuarioId_lider") ? 0 : 1)
				.Select(m => loja.Usuario(Loja.Campo(m, "usuarioId"))).Where(u => u != null)
				.Select(u => string.Join(",", "usuarioId:" + Loja.Campo(u, "usuarioId"), "usuarioOrigemId:" + Loja.Campo(u, "usuarioOrigemId"),
					"userName:" + Loja.Campo(u, "username"), "usuarioRedeSocialId:" + Loja.Campo(u, "redeSocialId"),
					"usuarioNome:" + Loja.Nome(u), "masculino:" + Masculino(u),
					"imagemEstiloId:" + Loja.Campo(u, "imagemEstiloId"), "personagemGuid:" + Loja.Campo(u, "personagemGuid"),
					"imagemPersonalizada:" + Loja.Campo(u, "imagemPersonalizada"))));
		}

		// the teams of the category where the user's friends are (li: usuarioIds), one record each
		string Mtd11(Requisicao r)
		{
			HashSet<string> amigos = new HashSet<string>(r["li"].Split(',').Where(i => i != "0"));
			List<string> registros = new List<string>();
			foreach (XElement e in loja.Registros("equipe").Where(e => Loja.Campo(e, "categoriaId") == r["c"]))
			{
				List<string> presentes = Membros(Loja.Campo(e, "equipeId")).Select(m => Loja.Campo(m, "usuarioId")).Where(amigos.Contains).ToList();
				if (presentes.Count == 0) continue;
				string lider = Loja.Campo(e, "usuarioId_lider");
				XElement amigo = loja.Usuario(presentes.Contains(lider) ? lider : presentes[0]);
				registros.Add(string.Join(",", "usuarioLiderNome=" + NomeUsuario(lider), "equipeId=" + Loja.Campo(e, "equipeId"),
					"equipeNome=" + Loja.Campo(e, "equipeNome"), "usuarioId_lider=" + lider, "amigoUrlImagem=" + Loja.Campo(amigo, "urlImagem"),
					"amigoNome=" + Loja.Nome(amigo), "masculino=" + Masculino(amigo),
					"quantidadeAmigosNaEquipe=" + presentes.Count));
			}
			return string.Join(";", registros);
		}

		// leave (s2 "0"; a leader with members is asked for a new one) or, by the leader, hand the team to s2 and leave
		string Mtd12(Requisicao r)
		{
			XElement e = Equipe(r["eqid"]);
			if (e == null || Membro(r["eqid"], r["s"]) == null) return Resposta("equipeNecessitaNovoLider", "0");
			bool lider = Loja.Campo(e, "usuarioId_lider") == r["s"];
			List<XElement> outros = Membros(r["eqid"]).Where(m => Loja.Campo(m, "usuarioId") != r["s"]).ToList();
			if (r["s2"] == "0" && lider && outros.Count > 0)
				return Resposta("equipeNecessitaNovoLider", "1", "sugestaoNovoLider", ListaMembros(e, r["s"]));
			if (r["s2"] != "0" && lider && loja.Usuario(r["s2"]) != null)
			{
				if (Membro(r["eqid"], r["s2"]) == null) Entrar(e, r["s2"]);
				e.SetAttributeValue("usuarioId_lider", r["s2"]);
			}
			Sair(e, r["s"]);
			return Resposta("equipeNecessitaNovoLider", "0");
		}

		// a new team led by its creator, cascade invites allowed
		string Mtd13(Requisicao r)
		{
			if (ContaUsuario(r) == null || r["eqn"] == "") return Resposta("equipeId", "0");
			XElement e = loja.Novo("equipe", "equipeId");
			e.SetAttributeValue("equipeNome", r["eqn"]);
			e.SetAttributeValue("categoriaId", r["c"]);
			e.SetAttributeValue("usuarioId_lider", r["s"]);
			e.SetAttributeValue("conviteCascata", "1");
			Entrar(e, r["s"]);
			return Resposta("equipeId", Loja.Campo(e, "equipeId"));
		}

		// join a team from the friends' list: codigoErro 0 and the members, 1 when the team is not there
		string Mtd14(Requisicao r)
		{
			XElement e = Equipe(r["eqid"]);
			if (ContaUsuario(r) == null || e == null || Loja.Campo(e, "categoriaId") != r["c"] || r["eqid2"] != fug.codificarId(r.Inteiro("eqid")).ToString())
				return Resposta("codigoErro", "1", "eqcc", "0");
			if (Membro(r["eqid"], r["s"]) == null) Entrar(e, r["s"]);
			return Resposta("codigoErro", "0", "eqcc", Loja.Campo(e, "conviteCascata"), "membros", ListaMembros(e));
		}

		// the member's invite code on (e "1") or off
		string Mtd16(Requisicao r)
		{
			XElement m = ContaUsuario(r) != null ? Membro(r["eid"], r["s"]) : null;
			if (m != null) m.SetAttributeValue("codigoConviteAtivado", r["e"] == "1" ? "1" : "0");
			return Resposta("ok", m == null ? "0" : "1");
		}

		// join by invite code (c: "inviter|equipeId|categoriaId"): codigoErro 1 and the team, 0 when the code lets no one in
		string Mtd17(Requisicao r)
		{
			string[] partes = r["c"].Split('|');
			XElement e = partes.Length >= 3 && ContaUsuario(r) != null ? Equipe(partes[1]) : null;
			XElement convidante = e == null ? null : Membro(partes[1], partes[0]);
			bool lider = e != null && Loja.Campo(e, "usuarioId_lider") == partes[0];
			if (convidante == null || Loja.Campo(e, "categoriaId") != partes[2] || Loja.Campo(convidante, "codigoConviteAtivado") != "1"
				|| !(lider || Loja.Campo(e, "conviteCascata") == "1"))
				return Resposta("codigoErro", "0");
			if (Membro(partes[1], r["s"]) == null) Entrar(e, r["s"]);
			return Resposta("codigoErro", "1", "equipeNome", Loja.Campo(e, "equipeNome"), "equipe_usuarioId_lider", Loja.Campo(e, "usuarioId_lider"),
				"equipe_usuario_lider_nome", NomeUsuario(Loja.Campo(e, "usuarioId_lider")), "equipeConviteCascata", Loja.Campo(e, "conviteCascata"));
		}

		// the leader allows (e "1") or stops cascade invites
		string Mtd19(Requisicao r)
		{
			XElement e = Equipe(r["eid"]);
			bool lider = ContaUsuario(r) != null && e != null && Loja.Campo(e, "usuarioId_lider") == r["s"];
			if (lider) e.SetAttributeValue("conviteCascata", r["e"] == "1" ? "1" : "0");
			return Resposta("ok", lider ? "1" : "0");
		}

		// the team's members
		string Mtd36(Requisicao r)
		{
			XElement e = Equipe(r["eqid"]);
			return Resposta("membros", e != null && ContaUsuario(r) != null && Membro(r["eqid"], r["s"]) != null ? ListaMembros(e) : "");
		}

		// the leader removes a member
		string Mtd37(Requisicao r)
		{
			XElement e = Equipe(r["eqid"]);
			bool lider = e != null && Loja.Campo(e, "usuarioId_lider") == r["s"] && r["s2"] != r["s"];
			if (lider) Sair(e, r["s2"]);
			return Resposta("ok", lider ? "1" : "0");
		}
	}
}
