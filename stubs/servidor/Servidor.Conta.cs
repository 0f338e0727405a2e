// Stand-in for the game's server: the account (e-mail free?, login, forgotten password, profile and
// password changes, settings, an anonymous player's move to an e-mail account). Calls on a user's own
// data carry s (usuarioId) and s2 (its code, (id + 77) * 2 - 55); a password comes as its one-way code
// and is compared with the stored senhaCodigo.
using System.Linq;
using System.Xml.Linq;

namespace servidor
{
	public partial class Servidor
	{
		// is the e-mail free for a new account
		string Mtd45(Requisicao r)
		{
			return Resposta("emailDisponivel", loja.Registro("usuario", "email", r["e"]) == null ? "1" : "0");
		}

		// e-mail login: the password's code must match
		string Mtd46(Requisicao r)
		{
			XElement u = loja.Registro("usuario", "email", r["e"]);
			if (u == null || Loja.Campo(u, "senhaCodigo") != r.Bruto("s")) return Resposta("loginOk", "0");
			return Resposta("loginOk", "1", "firstName", Loja.Campo(u, "first_name"), "lastName", Loja.Campo(u, "last_name"),
				"masculino", Loja.Campo(u, "gender"), "dataNascimento", Loja.Campo(u, "birthDay"));
		}

		// forgotten password: the instructions are sent (kept as a record) to a known e-mail; t2 is the code of t1, the e-mail's length
		string Mtd22(Requisicao r)
		{
			string email = r["e"];
			int t1;
			if (!int.TryParse(r["t1"], out t1) || t1 != email.Length || r["t2"] != fug.codificarId(t1).ToString()
				|| loja.Registro("usuario", "email", email) == null) return Resposta("enviado", "0");
			loja.dados.Root.Add(new XElement("instrucoesSenha", new XAttribute("email", email), new XAttribute("idioma", r["i"])));
			return Resposta("enviado", "1");
		}

		// profile change: name, surname, gender and birth date, with the current password
		string Mtd49(Requisicao r)
		{
			XElement u = ContaUsuario(r);
			if (u == null || Loja.Campo(u, "senhaCodigo") != r.Bruto("p")) return Resposta("retorno", "0");
			u.SetAttributeValue("first_name", r["n"]);
			u.SetAttributeValue("last_name", r["sn"]);
			u.SetAttributeValue("gender", r["m"]);
			u.SetAttributeValue("birthDay", r["dn"]);
			return Resposta("retorno", "1");
		}

		// password change: pa the current one, pn the new one
		string Mtd50(Requisicao r)
		{
			XElement u = ContaUsuario(r);
			if (u == null || Loja.Campo(u, "senhaCodigo") != r.Bruto("pa")) return Resposta("retorno", "0");
			u.SetAttributeValue("senhaCodigo", r.Bruto("pn"));
			return Resposta("retorno", "1");
		}

		// settings: whether strangers may interact with the player (g is the session's guidTemp, sent as is)
		string Mtd76(Requisicao r)
		{
			XElement u = ContaUsuario(r, r.Bruto("g"));
			if (u == null) return Resposta("retorno", "0");
			u.SetAttributeValue("interagirComDesconhecidos", r["id"]);
			return Resposta("retorno", "1");
		}

		// an anonymous player takes an e-mail (ne, free) and a password (pn): ea and gt must be the stored ones
		string Mtd93(Requisicao r)
		{
			XElement u = ContaUsuario(r, r["gt"]);
			if (u == null || Loja.Campo(u, "email") != r["ea"]
				|| loja.Registros("usuario").Any(o => Loja.Campo(o, "email") == r["ne"])) return Resposta("sucesso", "0");
			u.SetAttributeValue("email", r["ne"]);
			u.SetAttributeValue("senhaCodigo", r.Bruto("pn"));
			return Resposta("sucesso", "1");
		}
	}
}
