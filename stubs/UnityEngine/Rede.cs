// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm doing real HTTP (HttpClient).
// The setting HMAPP_SERVIDOR (e.g. http://127.0.0.1:8089/) points every request at this machine:
// the request keeps its path and query and goes to that origin. Unset, a request fails at once,
// as on a device that is offline; no address that the game names is ever called.
// A request is seen done from the frame after it was made (isDone waits for the local reply).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum AudioType { UNKNOWN = 0, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task<HttpResponseMessage> tarefa;
		byte[] _bytes;
		string _error;
		Dictionary<string, string> _headers = new Dictionary<string, string>();
		bool concluido;
		public readonly string url;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			string destino = Destino(url);
			if (destino == null)
			{
				_error = "Cannot resolve destination host";
				concluido = true;
				return;
			}
			HttpRequestMessage req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, destino);
			if (form != null) req.Content = form.Conteudo();
			tarefa = cliente.SendAsync(req);
		}

		// the game's address rewritten to the origin given by HMAPP_SERVIDOR; null when unset
		static string Destino(string url)
		{
			Uri u;
			if (url != null && url.StartsWith("file://")) return null;
			if (!Uri.TryCreate(url, UriKind.Absolute, out u) || (u.Scheme != "http" && u.Scheme != "https")) return null;
			string servidor = Environment.GetEnvironmentVariable("HMAPP_SERVIDOR");
			if (string.IsNullOrEmpty(servidor)) return null;
			return servidor.TrimEnd('/') + u.PathAndQuery;
		}

		void Aguardar()
		{
			if (concluido) return;
			concluido = true;
			try
			{
				HttpResponseMessage r = tarefa.GetAwaiter().GetResult();
				_bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				foreach (var h in r.Headers.Concat(r.Content.Headers)) _headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
				_headers["STATUS"] = "HTTP/1.1 " + (int)r.StatusCode + " " + r.ReasonPhrase;
				if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e)
			{
				_error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public bool isDone { get { Aguardar(); return true; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { Aguardar(); return _error; } }
		public byte[] bytes { get { Aguardar(); return _bytes ?? new byte[0]; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public int size { get { return bytes.Length; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get { Aguardar(); return _headers; } }
		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public AudioClip audioClip { get { return GetAudioClip(false); } }
		public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false); }
		public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD, stream, AudioType.UNKNOWN); }
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			return new AudioClip { name = Path.GetFileNameWithoutExtension(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).AbsolutePath : url), dados = bytes };
		}
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
		public void Dispose() { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace("+", " ")); }
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> campos = new List<KeyValuePair<string, string>>();
		readonly List<Tuple<string, byte[], string, string>> binarios = new List<Tuple<string, byte[], string, string>>();

		public void AddField(string fieldName, string value) { campos.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream"); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, "application/octet-stream"); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			binarios.Add(Tuple.Create(fieldName, contents ?? new byte[0], fileName, mimeType));
		}

		internal HttpContent Conteudo()
		{
			if (binarios.Count == 0) return new FormUrlEncodedContent(campos);
			MultipartFormDataContent m = new MultipartFormDataContent();
			foreach (var c in campos) m.Add(new StringContent(c.Value), c.Key);
			foreach (var b in binarios)
			{
				ByteArrayContent bc = new ByteArrayContent(b.Item2);
				bc.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(b.Item4);
				m.Add(bc, b.Item1, b.Item3);
			}
			return m;
		}
	}
}
