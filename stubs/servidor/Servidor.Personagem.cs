// Stand-in for the game's server: the profile picture. mtd=81 keeps the image style the user chose
// (1 character, 2 Facebook, 3 own photo); with style 3 the photo sent in the form field "binario" is
// stored as the user's imagemPersonalizada (an <imagemPersonalizada> record holding the bytes).
using System;
using System.Xml.Linq;

namespace servidor
{
	public partial class Servidor
	{
		string Mtd81(Requisicao r)
		{
			XElement u = ContaUsuario(r, r["g"]);
			if (u == null) return Resposta("ok", "0");
			u.SetAttributeValue("imagemEstiloId", r["i"]);
			if (r["i"] == "3" && r.arquivos.ContainsKey("binario"))
			{
				XElement imagem = loja.Novo("imagemPersonalizada", "imagemId");
				imagem.SetAttributeValue("usuarioId", Loja.Campo(u, "usuarioId"));
				imagem.SetAttributeValue("conteudo", Convert.ToBase64String(r.arquivos["binario"]));
				u.SetAttributeValue("imagemPersonalizada", Loja.Campo(u, "usuarioId") + "_" + Loja.Campo(imagem, "imagemId"));
			}
			return Resposta("ok", "1");
		}
	}
}
