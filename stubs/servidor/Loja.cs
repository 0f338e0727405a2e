// Stand-in for the game's server: the in-memory store, seeded from dados.xml (users, the question
// records of each category, teams...). Kept as one XML document: each record is an element whose
// attributes are its fields. requisicoes keeps every request answered, in order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace servidor
{
	public class Loja
	{
		public readonly XDocument dados;
		public readonly List<Requisicao> requisicoes = new List<Requisicao>();

		public Loja(string arquivo)
		{
			dados = XDocument.Load(arquivo);
			foreach (XElement u in Registros("usuario").Where(u => u.Attribute("senha") != null))
				u.SetAttributeValue("senhaCodigo", Seguranca.CodificarSenha((string)u.Attribute("senha")));
		}

		public IEnumerable<XElement> Registros(string tipo) { return dados.Root.Elements(tipo); }

		public XElement Registro(string tipo, string campo, string valor)
		{
			return Registros(tipo).FirstOrDefault(e => (string)e.Attribute(campo) == valor);
		}

		public XElement Novo(string tipo, string campoId)
		{
			int id = Registros(tipo).Select(e => (int?)e.Attribute(campoId) ?? 0).DefaultIfEmpty(0).Max() + 1;
			XElement e = new XElement(tipo, new XAttribute(campoId, id));
			dados.Root.Add(e);
			return e;
		}

		public XElement Usuario(string usuarioId) { return Registro("usuario", "usuarioId", usuarioId); }

		// the question's fields in the order of the dicionario that the users' data carries
		public string dicionario { get { return (string)dados.Root.Element("dicionario"); } }
		public string RegistroQuestao(XElement questao)
		{
			return string.Join("|", dicionario.Split('|').Select(c => (string)questao.Attribute(c) ?? ""));
		}

		public static string Campo(XElement e, string campo) { return (string)e.Attribute(campo) ?? ""; }
		public static int Numero(XElement e, string campo) { int n; return int.TryParse(Campo(e, campo), out n) ? n : 0; }
		public static string Nome(XElement u) { return (Campo(u, "first_name") + " " + Campo(u, "last_name")).Trim(); }
	}
}
