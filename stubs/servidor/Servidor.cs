// Stand-in for the game's server: an HttpListener on 127.0.0.1 answering db2.aspx?mtd=N (values
// decrypted and replies "key=value;..." written with the game's own Seguranca) from a small in-memory
// store seeded from dados.xml, and a blank placeholder file for every media path (pimgs/, imagemcache/,
// intros/, audiopergunta/). Each mtd is a method "MtdN(Requisicao)" in one of the Servidor.*.cs files.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace servidor
{
	public partial class Servidor
	{
		readonly HttpListener ouvinte = new HttpListener();
		readonly object trava = new object();
		public readonly Loja loja;
		public readonly int porta;

		public Servidor(int porta, string arquivoDados)
		{
			this.porta = porta;
			loja = new Loja(arquivoDados);
			ouvinte.Prefixes.Add("http://127.0.0.1:" + porta + "/");
		}

		public void Iniciar()
		{
			ouvinte.Start();
			new Thread(Ouvir) { IsBackground = true }.Start();
		}

		public void Parar() { ouvinte.Close(); }

		void Ouvir()
		{
			while (ouvinte.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = ouvinte.GetContext(); }
				catch (Exception) { return; }
				try { lock (trava) Atender(ctx); }
				catch (Exception e)
				{
					Console.WriteLine("servidor: erro: " + e);
					Escrever(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
				}
			}
		}

		void Atender(HttpListenerContext ctx)
		{
			string caminho = ctx.Request.Url.AbsolutePath;
			if (caminho.EndsWith("db2.aspx"))
			{
				Requisicao r = new Requisicao(ctx.Request);
				MethodInfo m = GetType().GetMethod("Mtd" + r.Bruto("mtd"), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null)
				{
					Console.WriteLine("servidor: mtd desconhecido " + r.Bruto("mtd"));
					Escrever(ctx, 404, "text/plain", new byte[0]);
					return;
				}
				r.resposta = (string)m.Invoke(this, new object[] { r });
				loja.requisicoes.Add(r);
				Escrever(ctx, 200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(r.resposta ?? ""));
				return;
			}
			foreach (string pasta in new[] { "/pimgs/", "/imagemcache/", "/intros/", "/audiopergunta/" })
			{
				if (caminho.Contains(pasta))
				{
					Escrever(ctx, 200, "application/octet-stream", Placeholder(Path.GetExtension(caminho).ToLowerInvariant()));
					return;
				}
			}
			Escrever(ctx, 404, "text/plain", new byte[0]);
		}

		// a blank file of the media's kind
		static byte[] Placeholder(string extensao)
		{
			if (extensao == ".gif") return Convert.FromBase64String("R0lGODlhAQABAIAAAP///wAAACH5BAEAAAAALAAAAAABAAEAAAICRAEAOw==");
			if (extensao == ".jpg" || extensao == ".png") return Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
			return new byte[16000];
		}

		static void Escrever(HttpListenerContext ctx, int status, string tipo, byte[] corpo)
		{
			try
			{
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = tipo;
				ctx.Response.ContentLength64 = corpo.Length;
				ctx.Response.OutputStream.Write(corpo, 0, corpo.Length);
				ctx.Response.Close();
			}
			catch (Exception) { }
		}

		// the user of s, when s2 is its id coded as the game codes it (fug.codificarId) and, when given, guidTemp
		// is its session key (of its last sync) and chave its chaveAleatoria
		XElement ContaUsuario(Requisicao r, string guidTemp = null, string chave = null)
		{
			XElement u = loja.Usuario(r["s"]);
			return u != null && r["s2"] == fug.codificarId(r.Inteiro("s")).ToString() && (guidTemp == null || Loja.Campo(u, "guidTemp") == guidTemp)
				&& (chave == null || Loja.Campo(u, "chaveAleatoria") == chave) ? u : null;
		}

		// "k=v;k2=v2" from pairs; values that the game decrypts go through Cifrar
		public static string Resposta(params string[] pares)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i + 1 < pares.Length; i += 2)
			{
				if (sb.Length > 0) sb.Append(';');
				sb.Append(pares[i]).Append('=').Append(pares[i + 1]);
			}
			return sb.ToString();
		}

		// encrypted as the game reads it back: Seguranca.Encrypt with '=' written as '!'
		public static string Cifrar(string valor) { return Seguranca.Encrypt(valor).Replace("=", "!"); }
	}
}
