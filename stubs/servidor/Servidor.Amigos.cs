// Stand-in for the game's server: friends, followers, other players' profiles, the community search and
// the chat between players. Records: pedidoAmizade (usuarioId_origem, usuarioId_destino), amizade
// (usuarioId1, usuarioId2), seguidor (usuarioId_seguidor, usuarioId_seguido), mensagem (codigo,
// usuarioId_remetente, usuarioId_destinatario, mensagem, lida, dataInclusao yyyy/MM/dd HH:mm:ss,
// excluidaRemetente, excluidaDestinatario). mtd=1 gets the user's friends as <amigo> (SincronizarAmigos).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace servidor
{
	public partial class Servidor
	{
		static readonly string[] camposPessoa = { "usuarioId", "usuarioOrigemId", "imagemEstiloId", "imagemPersonalizada", "redeSocialId", "personagemGuid", "codigo" };

		// one rule each: a user's gender ("1" male) as the game reads it (Usuario.masculino), and language (territorioId 31
		// Portuguese, as mtd=1 sets it)
		static string Masculino(XElement u) { string g = Loja.Campo(u, "gender"); return g == "0" || g == "female" ? "0" : "1"; }
		static string Idioma(XElement u) { return Loja.Campo(u, "territorioId") == "31" ? "Portuguese" : "English"; }

		// the person's public fields, as the lists of friends and people read them
		static IEnumerable<XElement> Pessoa(XElement u)
		{
			return camposPessoa.Select(c => new XElement(c, Loja.Campo(u, c)))
				.Concat(new[] { new XElement("nome", Loja.Nome(u)), new XElement("masculino", Masculino(u)), new XElement("prsp", "0") });
		}

		XElement Pedido(string de, string para)
		{
			return loja.Registros("pedidoAmizade").FirstOrDefault(p => Loja.Campo(p, "usuarioId_origem") == de && Loja.Campo(p, "usuarioId_destino") == para);
		}

		XElement Amizade(string a, string b)
		{
			return loja.Registros("amizade").FirstOrDefault(x => (Loja.Campo(x, "usuarioId1") == a && Loja.Campo(x, "usuarioId2") == b)
				|| (Loja.Campo(x, "usuarioId1") == b && Loja.Campo(x, "usuarioId2") == a));
		}

		XElement Seguidor(string seguidor, string seguido)
		{
			return loja.Registros("seguidor").FirstOrDefault(x => Loja.Campo(x, "usuarioId_seguidor") == seguidor && Loja.Campo(x, "usuarioId_seguido") == seguido);
		}

		IEnumerable<string> Amigos(string id)
		{
			foreach (XElement a in loja.Registros("amizade"))
			{
				if (Loja.Campo(a, "usuarioId1") == id) yield return Loja.Campo(a, "usuarioId2");
				else if (Loja.Campo(a, "usuarioId2") == id) yield return Loja.Campo(a, "usuarioId1");
			}
		}

		// the user's friends in mtd=1's xmlRetorno (the game keeps them only in memory)
		IEnumerable<XElement> SincronizarAmigos(XElement u)
		{
			return Amigos(Loja.Campo(u, "usuarioId")).Select(loja.Usuario).Where(a => a != null)
				.Select(a => new XElement("amigo", Pessoa(a), new XElement("userName", Loja.Campo(a, "username")), new XElement("dataUltimoConvite")));
		}

		// send a friend request
		string Mtd72(Requisicao r)
		{
			string de = r["s"], para = r["s3"];
			if (loja.Usuario(de) == null || loja.Usuario(para) == null) return Resposta("ok", "0");
			if (de != para && Amizade(de, para) == null && Pedido(de, para) == null && Pedido(para, de) == null)
			{
				XElement p = loja.Novo("pedidoAmizade", "pedidoAmizadeId");
				p.SetAttributeValue("usuarioId_origem", de);
				p.SetAttributeValue("usuarioId_destino", para);
			}
			return Resposta("ok", "1");
		}

		// the requests sent and received: rows "k=v,k=v" separated by ';' (empty: none)
		string Mtd73(Requisicao r)
		{
			string id = r["s"];
			List<string> linhas = new List<string>();
			foreach (XElement p in loja.Registros("pedidoAmizade"))
			{
				bool enviado = Loja.Campo(p, "usuarioId_origem") == id;
				if (!enviado && Loja.Campo(p, "usuarioId_destino") != id) continue;
				XElement outro = loja.Usuario(Loja.Campo(p, enviado ? "usuarioId_destino" : "usuarioId_origem"));
				if (outro == null) continue;
				linhas.Add("pedidoEnviado=" + (enviado ? "1" : "0") + "," + string.Join(",", Pessoa(outro).Select(e => e.Name + "=" + e.Value)));
			}
			return string.Join(";", linhas);
		}

		// accept (a=1) or reject a request received from s3
		string Mtd74(Requisicao r)
		{
			string id = r["s"], de = r["s3"];
			XElement p = Pedido(de, id);
			if (p == null) return Resposta("ok", "0");
			p.Remove();
			if (r["a"] == "1" && Amizade(id, de) == null)
			{
				XElement a = loja.Novo("amizade", "amizadeId");
				a.SetAttributeValue("usuarioId1", de);
				a.SetAttributeValue("usuarioId2", id);
			}
			return Resposta("ok", "1");
		}

		// cancel a request sent to s3
		string Mtd75(Requisicao r)
		{
			XElement p = Pedido(r["s"], r["s3"]);
			if (p != null) p.Remove();
			return Resposta("ok", p == null ? "0" : "1");
		}

		// another player's profile: points of each category either player has played and how the two players relate
		string Mtd85(Requisicao r)
		{
			string id = r["s"];
			XElement eu = loja.Usuario(id) ?? new XElement("usuario");
			XElement dono = r["s3"] != "0" ? loja.Usuario(r["s3"]) : loja.Registros("usuario").FirstOrDefault(u =>
				Loja.Campo(u, "redeSocialId") == r["rsid"] && Loja.Campo(u, "usuarioOrigemId") == r["uoid"]);
			string donoId = dono == null ? "0" : Loja.Campo(dono, "usuarioId");
			bool euMenor = string.CompareOrdinal(id.PadLeft(10, '0'), donoId.PadLeft(10, '0')) < 0;
			XElement raiz = new XElement("root");
			for (int c = 1; c <= 7; c++)
			{
				if (Loja.Campo(eu, "pontos" + c) == "" && (dono == null || Loja.Campo(dono, "pontos" + c) == "")) continue;
				int meus = Loja.Numero(eu, "pontos" + c), dele = dono == null ? 0 : Loja.Numero(dono, "pontos" + c);
				raiz.Add(new XElement("usuarioPontuacaoCategoria", new XElement("categoriaId", c),
					new XElement("usuarioId1_menorId", euMenor ? id : donoId),
					new XElement("pontuacaoTodasTemporadas_usuarioId1_menorId", euMenor ? meus : dele),
					new XElement("pontuacaoTodasTemporadas_usuarioId2_maiorId", euMenor ? dele : meus)));
			}
			Func<string, string> privacidade = c => dono == null || Loja.Campo(dono, c) == "" ? "1" : Loja.Campo(dono, c);
			Func<bool, string> sn = b => b ? "1" : "0";
			raiz.Add(new XElement("informacoesAdicionais",
				new XElement("usuarioId_donoPerfil", donoId),
				new XElement("amigo", sn(Amizade(id, donoId) != null)),
				new XElement("seguindoEssePerfil", sn(Seguidor(id, donoId) != null)),
				new XElement("essePerfilSegueVoce", sn(Seguidor(donoId, id) != null)),
				new XElement("aguardandoVoceAprovarAmizade", sn(Pedido(donoId, id) != null)),
				new XElement("aguardandoAprovacaoAmizade", sn(Pedido(id, donoId) != null)),
				new XElement("nivelPrivacidadeBatePapoId", privacidade("nivelPrivacidadeBatePapoId")),
				new XElement("nivelPrivacidadeDesafioId", privacidade("nivelPrivacidadeDesafioId")),
				new XElement("nivelPrivacidadePedidoAmizadeId", privacidade("nivelPrivacidadePedidoAmizadeId")),
				camposPessoa.Skip(1).Select(c => new XElement(c, dono == null ? "" : Loja.Campo(dono, c))),
				new XElement("idioma", dono == null ? "English" : Idioma(dono))));
			return Resposta("xml", Cifrar(raiz.ToString(SaveOptions.DisableFormatting)));
		}

		// follow (sg=1) or stop following s3
		string Mtd86(Requisicao r)
		{
			string id = r["s"], outro = r["s3"];
			XElement s = Seguidor(id, outro);
			if (r["sg"] == "1" && s == null && loja.Usuario(outro) != null)
			{
				s = loja.Novo("seguidor", "seguidorId");
				s.SetAttributeValue("usuarioId_seguidor", id);
				s.SetAttributeValue("usuarioId_seguido", outro);
			}
			else if (r["sg"] == "0" && s != null) s.Remove();
			return Resposta("ok", "1");
		}

		// unfriend s3
		string Mtd87(Requisicao r)
		{
			XElement a = Amizade(r["s"], r["s3"]);
			if (a != null) a.Remove();
			return Resposta("ok", a == null ? "0" : "1");
		}

		// the community: the other players whose name contains the text p
		string Mtd96(Requisicao r)
		{
			string id = r["s"], p = r["p"].Trim();
			XElement raiz = new XElement("root", loja.Registros("usuario")
				.Where(u => Loja.Campo(u, "usuarioId") != id && Loja.Nome(u).IndexOf(p, StringComparison.OrdinalIgnoreCase) >= 0)
				.Select(u => new XElement("pessoa", Pessoa(u))));
			return Resposta("xml", Cifrar(raiz.ToString(SaveOptions.DisableFormatting)));
		}

		IEnumerable<XElement> Mensagens(string id)
		{
			return loja.Registros("mensagem").Where(m => (Loja.Campo(m, "usuarioId_remetente") == id && Loja.Campo(m, "excluidaRemetente") != "1")
				|| (Loja.Campo(m, "usuarioId_destinatario") == id && Loja.Campo(m, "excluidaDestinatario") != "1"));
		}

		static string Outro(XElement m, string id)
		{
			return Loja.Campo(m, "usuarioId_remetente") == id ? Loja.Campo(m, "usuarioId_destinatario") : Loja.Campo(m, "usuarioId_remetente");
		}

		// the conversation with s3 (oldest first); the messages received are read now
		string Mtd51(Requisicao r)
		{
			string id = r["s"], outro = r["s3"];
			XElement raiz = new XElement("root");
			foreach (XElement m in Mensagens(id).Where(m => Outro(m, id) == outro).OrderBy(m => (int)m.Attribute("mensagemId")))
			{
				if (Loja.Campo(m, "usuarioId_destinatario") == id) m.SetAttributeValue("lida", "1");
				raiz.Add(new XElement("conversa", new XElement("id", Loja.Campo(m, "mensagemId")), new XElement("codigo", Loja.Campo(m, "codigo")),
					new XElement("usuarioid_remetente", Loja.Campo(m, "usuarioId_remetente")), new XElement("mensagem", Loja.Campo(m, "mensagem")),
					new XElement("dataInclusao", Loja.Campo(m, "dataInclusao"))));
			}
			return Resposta("conversa", Cifrar(raiz.ToString(SaveOptions.DisableFormatting)));
		}

		// a message to the player s3
		string Mtd52(Requisicao r)
		{
			if (loja.Usuario(r["s"]) == null || loja.Usuario(r["s3"]) == null || r["m"] == "") return Resposta("id", "0", "codigo", "");
			XElement m = loja.Novo("mensagem", "mensagemId");
			m.SetAttributeValue("codigo", Guid.NewGuid().ToString("N"));
			m.SetAttributeValue("usuarioId_remetente", r["s"]);
			m.SetAttributeValue("usuarioId_destinatario", r["s3"]);
			m.SetAttributeValue("mensagem", r["m"]);
			m.SetAttributeValue("lida", "0");
			m.SetAttributeValue("dataInclusao", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture));
			return Resposta("id", Loja.Campo(m, "mensagemId"), "codigo", Loja.Campo(m, "codigo"));
		}

		// delete messages "id,codigo,0|1;...": 0 a message received, 1 a message sent (gone for this player only)
		string Mtd54(Requisicao r)
		{
			string id = r["s"];
			int n = 0;
			foreach (string[] sel in r["m"].Split(';').Select(x => x.Split(',')).Where(x => x.Length == 3))
			{
				XElement m = loja.Registro("mensagem", "mensagemId", sel[0]);
				if (m == null || Loja.Campo(m, "codigo") != sel[1]) continue;
				string campo = sel[2] == "1" ? "usuarioId_remetente" : "usuarioId_destinatario";
				if (Loja.Campo(m, campo) != id) continue;
				m.SetAttributeValue(sel[2] == "1" ? "excluidaRemetente" : "excluidaDestinatario", "1");
				n++;
			}
			return Resposta("ok", n.ToString());
		}

		// the last message of each conversation, newest first (dates d/m/y, with the hour when the message has one)
		string Mtd55(Requisicao r)
		{
			string id = r["s"];
			XElement raiz = new XElement("root");
			foreach (XElement m in Mensagens(id).GroupBy(m => Outro(m, id)).Select(g => g.OrderBy(m => (int)m.Attribute("mensagemId")).Last())
				.OrderByDescending(m => (int)m.Attribute("mensagemId")))
			{
				XElement outro = loja.Usuario(Outro(m, id));
				if (outro == null) continue;
				string quando = Loja.Campo(m, "dataInclusao");
				DateTime data = DateTime.ParseExact(quando, new[] { "yyyy/MM/dd HH:mm:ss", "yyyy/MM/dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
				raiz.Add(new XElement("conversa", new XElement("mensagemId", Loja.Campo(m, "mensagemId")), new XElement("mensagem", Loja.Campo(m, "mensagem")),
					new XElement("usuarioId_remetente", Loja.Campo(m, "usuarioId_remetente")), new XElement("usuarioId_destinatario", Loja.Campo(m, "usuarioId_destinatario")),
					new XElement("dataInclusao", data.ToString(quando.Contains(" ") ? "dd/MM/yyyy HH:mm:ss" : "dd/MM/yyyy", CultureInfo.InvariantCulture)), Pessoa(outro).Where(e => e.Name != "usuarioId")));
			}
			return Resposta("xml", Cifrar(raiz.ToString(SaveOptions.DisableFormatting)));
		}
	}
}
