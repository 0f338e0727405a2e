// Stand-in for the game's server: one request to db2.aspx, its query and form fields (raw and decrypted).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace servidor
{
	public class Requisicao
	{
		public readonly Dictionary<string, string> campos = new Dictionary<string, string>();
		public readonly Dictionary<string, byte[]> arquivos = new Dictionary<string, byte[]>();
		public string resposta;

		public Requisicao(HttpListenerRequest req)
		{
			string raw = req.RawUrl;
			int q = raw.IndexOf('?');
			// the game writes Base64 values unescaped: '+' stays '+'
			if (q >= 0) Pares(raw.Substring(q + 1), v => Uri.UnescapeDataString(v));
			if (!req.HasEntityBody) return;
			byte[] corpo;
			using (MemoryStream ms = new MemoryStream()) { req.InputStream.CopyTo(ms); corpo = ms.ToArray(); }
			string tipo = req.ContentType ?? "";
			if (tipo.StartsWith("multipart/form-data")) Partes(corpo, tipo.Substring(tipo.IndexOf("boundary=") + 9).Trim('"'));
			else Pares(Encoding.UTF8.GetString(corpo), WebUtility.UrlDecode);
		}

		void Pares(string texto, Func<string, string> decodificar)
		{
			foreach (string par in texto.Split('&'))
			{
				int i = par.IndexOf('=');
				if (i > 0) campos[par.Substring(0, i)] = decodificar(par.Substring(i + 1));
			}
		}

		void Partes(byte[] corpo, string fronteira)
		{
			string texto = Encoding.Latin1.GetString(corpo);
			foreach (string parte in texto.Split(new[] { "--" + fronteira }, StringSplitOptions.None))
			{
				int fimCab = parte.IndexOf("\r\n\r\n");
				if (fimCab < 0) continue;
				string cab = parte.Substring(0, fimCab);
				int n = cab.IndexOf("name=");
				if (n < 0) continue;
				string nome = cab.Substring(n + 5).Split(';', '\r')[0].Trim('"');
				string conteudo = parte.Substring(fimCab + 4);
				if (conteudo.EndsWith("\r\n")) conteudo = conteudo.Substring(0, conteudo.Length - 2);
				if (cab.Contains("filename=")) arquivos[nome] = Encoding.Latin1.GetBytes(conteudo);
				else campos[nome] = Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(conteudo));
			}
		}

		public string Bruto(string chave) { string v; return campos.TryGetValue(chave, out v) ? v : ""; }
		// the value as the game sent it through Seguranca.Encrypt
		public string this[string chave] { get { return Seguranca.Decrypt(Bruto(chave)); } }
		public int Inteiro(string chave) { int v; return int.TryParse(this[chave], out v) ? v : 0; }
		public int mtd { get { return int.Parse(Bruto("mtd")); } }
	}
}
