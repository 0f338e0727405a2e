/*
 * Prefetches the media for upcoming questions. atualizarBuffer parses each question's media XML,
 * picks one random image or GIF candidate and one random audio candidate, and hands them to
 * adicionarMidia, which downloads them in coroutines. Items are stored per question in
 * htPerguntaMidia under the loop index plus one, and each is marked concluido when its own
 * coroutine ends. iniciar must run first because it creates the dictionary and stores the question
 * records. Failed downloads fall back to cached copies, and a slow giphy download sets
 * conexaoLenta, so later downloadItem instances request the 200_s.gif variant.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

/// <summary>
/// Holds one media request and its result; tipo is chosen from the URL, and the data fields are
/// filled by adicionarMidia_coroutine.
/// </summary>
public class downloadItem 
{
	public string urlId;
	public string guid;
	public string url;
	public midiaTipo tipo;
	public bool concluido;
	public Texture image;
	public AudioClip audioClip;
	public byte[] byteArray;
	public bool erro;

	public downloadItem(Texture imagemReferencia)
	{
		// Object.Instantiate clones the reference texture, so each item writes to its own copy.
		image = (Texture)Object.Instantiate(imagemReferencia);
		tipo = midiaTipo.imagemEstatica;
	}

	public downloadItem(string _urlId, string _guid, string _url)
	{
		urlId = _urlId;
		guid = _guid;
		url = _url;
		
		// ".gif" gives animacaoGif and ".mp3" or ".ogg" gives audioInterno; anything else,
		// including ".m4a" and ".jpg", becomes imagemEstatica.
		if(url.EndsWith(".gif"))
		{
			tipo = midiaTipo.animacaoGif;
			
			if(conexaoLimitada() && url.Contains("giphy.com"))
			{
				// On a limited connection ".../giphy.gif" or ".../200.gif" becomes
				// ".../200_s.gif".
				url = url.Replace("/giphy.gif", "/200_s.gif");
				url = url.Replace("/200.gif", "/200_s.gif");
			}
		}
		else if((url.EndsWith(".mp3")) || (url.EndsWith(".ogg")))
		{
			tipo = midiaTipo.audioInterno;
		}
		else
		{
			tipo = midiaTipo.imagemEstatica;
		}
	}

	public bool conexaoLimitada()
	{
		// Requires a scene object named "_downloadMidia" carrying script_downloadMidia, and
		// searches for it on each call.
		return GameObject.Find("_downloadMidia").GetComponent<script_downloadMidia>().conexaoLimitada();
	}
}

public class script_downloadMidia : MonoBehaviour 
{
	public Texture imagemReferencia;
	/// <summary>
	/// Key is the question number, which is the record index plus one; a list can hold several
	/// items for one question, such as a giphy preview and its full GIF.
	/// </summary>
	public Dictionary<int, List<downloadItem>> htPerguntaMidia;
	public bool conexaoLenta;
	
	string[] perguntasPartida;
	
	public void iniciar(string[] perguntas)
	{		
		htPerguntaMidia = new Dictionary<int, List<downloadItem>>();
		perguntasPartida = perguntas;
	}
	
	public void atualizarBuffer(int perguntaNumero)
	{
		XDocument xDoc;

		string urlId = string.Empty;
		string guid = string.Empty;
		string localMenor = string.Empty;
		string inativo = string.Empty;
		string url = string.Empty;

		// Covers the current and next index, so perguntaNumero 3 fills keys 4 and 5; i <= 8 caps
		// the keys at 9. A key appears only once an item is added, so questions with no media are
		// parsed again on later calls.
		for(int i=perguntaNumero; i <= perguntaNumero+1; i++)
		{
			if((!htPerguntaMidia.ContainsKey(i + 1)) && (i <= 8))
			{			
				List<downloadItem> midiaGiphy = new List<downloadItem>();
				List<downloadItem> midiaMusica = new List<downloadItem>();

				string xmlPergunta = dbMan.campoValor(perguntasPartida[i].Split('|'), "midiaXml");
				// campoValor returns empty for a missing field, so this also skips records without
				// media XML.
				if(xmlPergunta.Length > 2)
				{
					xDoc = XDocument.Parse(xmlPergunta); 

					// The first passes only detect whether a question mixes GIFs with other
					// images; on low-performance hardware that mix sets throttling, which drops
					// plain GIFs but not "_s.gif" or giphy ones.
					bool throttling = false;
					bool foundGif = false;
					bool foundImage = false;
					foreach(XElement e in xDoc.Root.Elements("midia"))
					{
						if(e.Element("midiaTipo").Value == "perguntaImagemVideo")
						{
							if((e.Element("url").Value.EndsWith(".gif")))
							{
								foundGif = true;
							}
							else
							{
								foundImage = true;
							}
						}
					}

					foreach(XElement e in xDoc.Root.Elements("midiaImagem"))
					{
						if((e.Element("url").Value.EndsWith(".gif")))
						{
							foundGif = true;
						}
						else
						{
							foundImage = true;
						}
					}

					if(foundImage && foundGif && Usuario.hardwareBaixaPerformance())
					{
						throttling = true;
					}

					foreach(XElement e in xDoc.Root.Elements("midia"))
					{
						urlId = e.Element("urlId").Value;
						guid = e.Element("guid").Value;
						localMenor = e.Element("localMenor").Value;
						inativo = e.Element("inativo").Value;
						url = e.Element("url").Value;

						if(e.Element("midiaTipo").Value == "perguntaImagemVideo")
						{
							// Branch order matters: active "_s.gif" first, then any giphy URL,
							// then inactive entries with a guid, which are swapped for the cached
							// jpg, then other GIFs unless throttled, then everything else
							// unchanged.
							if((inativo == "false") && (url.Contains("_s.gif")))
							{
								midiaGiphy.Add(new downloadItem(urlId, guid, url));
							}
							else if(url.Contains("giphy"))
							{
								midiaGiphy.Add(new downloadItem(urlId, guid, url));
							}
							else if((guid != string.Empty) && (inativo =="true"))
							{	
								midiaGiphy.Add(new downloadItem(urlId, guid, "http://www.mediahost.example/hmapp/imagemcache/" + guid + ".jpg"));
							}
							else if(url.EndsWith(".gif"))
							{
								if(!throttling)
								{
									midiaGiphy.Add(new downloadItem(urlId, guid, url));
								}
							}
							else
							{
								midiaGiphy.Add(new downloadItem(urlId, guid, url));
							}
						}
						else if(e.Element("midiaTipo").Value == "perguntaMusica")
						{
							string formatoAudio = fug.formatoAudioPlataforma();
							// The audio URL is built from guid and the platform's format, so the
							// element's own url is ignored here.
							midiaMusica.Add(new downloadItem(urlId, guid, "http://www.mediahost.example/hmapp/intros/" + formatoAudio + "/" + guid + "." + formatoAudio));
						}
					}

					foreach(XElement e in xDoc.Root.Elements("midiaImagem"))
					{
						urlId = e.Element("urlId").Value;
						guid = e.Element("guid").Value;
						localMenor = e.Element("localMenor").Value;
						inativo = e.Element("inativo").Value;
						url = e.Element("url").Value;

						if((inativo == "false") && (url.Contains("_s.gif")))
						{
							midiaGiphy.Add(new downloadItem(urlId, guid, url));
						}
						else if((guid != string.Empty) && (url.Contains("giphy")))
						{
							midiaGiphy.Add(new downloadItem(urlId, guid, url));
						}
						else if((guid != string.Empty) && (inativo =="true"))
						{	
							midiaGiphy.Add(new downloadItem(urlId, guid, "http://www.mediahost.example/hmapp/imagemcache/" + guid + ".jpg"));
						}
						else if(url.EndsWith(".gif"))
						{
							if(!throttling)
							{
								midiaGiphy.Add(new downloadItem(urlId, guid, url));
							}
						}
						else
						{
							midiaGiphy.Add(new downloadItem(urlId, guid, url));
						}
					}
				}

				if(midiaGiphy.Count > 0)
				{
					// The int overload of Random.Range excludes its upper bound, so every index
					// from 0 to Count-1 can be chosen.
					downloadItem di = midiaGiphy[UnityEngine.Random.Range(0,midiaGiphy.Count)];
					adicionarMidia(i + 1, di); 
				}

				if(midiaMusica.Count > 0)
				{
					bool adicionarDownloadItemFlag = true;

					downloadItem di = midiaMusica[UnityEngine.Random.Range(0,midiaMusica.Count)];

					// Rewrites a language suffix: with language code L, ".../abc_L.m4a" keeps
					// "_L", while ".../abc_xx.m4a" becomes ".../abc.m4a"; the extension is taken
					// after removing "..".
					if(di.url.IndexOf("_") > 0)
					{
						string[] t = di.url.Replace("..", string.Empty).Split('.');
						string ext = t[t.Length - 1];

						if(di.url.IndexOf("_" + Usuario.idiomaUtilizado()) > 0)
						{
							di.url = di.url.Split('_')[0] + "_" + Usuario.idiomaUtilizado();
						}
						else
						{
							di.url = di.url.Split('_')[0];
						}
						di.url = di.url + "." + ext;
					}

					// .m4a audio is handed to the web view through load('...') with backslashes
					// and single quotes escaped, and is only recorded, not downloaded; other audio
					// goes through adicionarMidia.
					if(di.url.EndsWith(".m4a"))
					{
						di.tipo = midiaTipo.audioHtml5;
						string urlJs = di.url.Replace("\\", "\\\\").Replace("'", "\\'");
						GameObject.FindGameObjectWithTag("UniWebView").GetComponent<UniWebView>().EvaluatingJavaScript("load('" + urlJs + "')");
					}
					else
					{
						adicionarDownloadItemFlag = false;
						adicionarMidia(i + 1, di); 
					}

					if(adicionarDownloadItemFlag)
						adicionarDownloadItem(i+1, di);
				}
			}
		}
	}

	private void adicionarDownloadItem(int perguntaNumero, downloadItem di)
	{
		if(!htPerguntaMidia.ContainsKey(perguntaNumero))
		{
			htPerguntaMidia.Add(perguntaNumero, new List<downloadItem>());
		}
		htPerguntaMidia[perguntaNumero].Add(di);		
	}

	public bool conexaoLimitada()
	{
		bool retorno = false;
		
		// Any of mobile data, low-performance hardware or an earlier slow measurement counts as
		// limited; conexaoLenta is only ever set in this code.
		if((Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) || (Usuario.hardwareBaixaPerformance()) || (conexaoLenta))
		{
			retorno = true;
		}
		return retorno;
	}

	public void adicionarMidia(int perguntaNumero, downloadItem di)
	{
		// For giphy URLs a 200_s.gif preview item is also queued under the same question and
		// started before the full download.
		if(di.url.Contains("giphy"))
		{
			string urlprev = di.url;
			urlprev = urlprev.Replace("/giphy.gif", "/200_s.gif");
			urlprev = urlprev.Replace("/200.gif", "/200_s.gif");
			downloadItem diprev = new downloadItem(di.urlId, di.guid, urlprev);
			StartCoroutine(adicionarMidia_coroutine(perguntaNumero, diprev));
		}

		StartCoroutine(adicionarMidia_coroutine(perguntaNumero, di)); 
	}

	public IEnumerator adicionarMidia_coroutine(int perguntaNumero, downloadItem di)
	{
		Debug.Log("adicionarMidia - perguntaNumero:" + perguntaNumero + " - " + di.tipo + " - url:" + di.url);

		// The coroutine runs synchronously up to its first yield, so the item is in
		// htPerguntaMidia before atualizarBuffer checks the key again.
		adicionarDownloadItem(perguntaNumero, di);

		float tempoInicioDownload = Time.time;

		WWW www = null;

		// Media-host URLs are reduced to a relative path and fetched through fug.w wrapped in
		// CoroutineWithData; other URLs are fetched directly.
		if(di.url.StartsWith("http://www.mediahost.example/hmapp/"))
		{
			di.url = di.url.Replace("http://www.mediahost.example/hmapp/", string.Empty);
			CoroutineWithData cd = new CoroutineWithData(this, fug.w(di.url, null));
			yield return cd.coroutine;
			www = cd.www;
		}
		else 
		{
			www = new WWW(di.url);
			yield return www;

			#region if giphy do not exists
			// A failed giphy fetch falls back to the cached GIF for its guid, and in that case the
			// image validity checks below are skipped.
			if((!string.IsNullOrEmpty(www.error)) && (di.url.Contains("giphy")))
			{
				www.Dispose();
				di.url = "imagemcache/" + di.guid + ".gif";

				CoroutineWithData cd = new CoroutineWithData(this, fug.w(di.url, null));
				yield return cd.coroutine;
				www = cd.www;
			}
			#endregion
			else if ((di.tipo == midiaTipo.imagemEstatica) || (di.tipo == midiaTipo.animacaoGif))
			{
				bool imagemValida = true;

				// A static image counts as invalid when there is no texture, the width is 16 px or
				// less, or zero bytes arrived, and it then falls back to the cached jpg.
				if((www.texture == null) && (di.tipo == midiaTipo.imagemEstatica))
				{
					imagemValida = false;
				}
				else if((www.texture.width <= 16) && (di.tipo == midiaTipo.imagemEstatica))
				{
					imagemValida = false;
				}
				else if((di.tipo == midiaTipo.imagemEstatica) && (www.bytesDownloaded == 0))
				{
					imagemValida = false;
				}

				if((!string.IsNullOrEmpty(www.error)) || (!imagemValida))
				{
					www.Dispose();
					di.url = "imagemcache/" + di.guid + ".jpg";

					CoroutineWithData cd = new CoroutineWithData(this, fug.w(di.url, null));
					yield return cd.coroutine;
					www = cd.www;
				}
			} 
		}

		#region giphyComConexaoLimitada
		if(!string.IsNullOrEmpty(www.error))
		{
			di.erro = true;
		}
		else if ((di.url.EndsWith(".gif")) && (di.url.Contains("giphy")))
		{	
			float difTempoDownload = Time.time - tempoInicioDownload;
			
			// Throughput in bytes per second: 300000 bytes in 3 s gives 100000, which is at or
			// below 150000, so conexaoLenta is set.
			float bytesPorSegundo = (www.size / difTempoDownload);
			
			if(bytesPorSegundo <= 150 * 1000)
			{
				conexaoLenta = true;
			}
			
			//1 mb 1.000.000
			//1 kb 1.000
			Debug.Log("bytesPorSegundo:" + bytesPorSegundo);
		}
		#endregion

		// The download is copied into every item of the same tipo in this question's list, so a
		// preview and its full GIF both end with whichever download finished last; only di itself
		// is marked concluido.
		foreach(downloadItem _di in htPerguntaMidia[perguntaNumero])
		{
			if((!di.erro) && (di.tipo == _di.tipo))
			{
				if(_di.tipo == midiaTipo.animacaoGif)
				{
					_di.byteArray = www.bytes;
				}

				if(_di.tipo == midiaTipo.audioInterno)
				{
					_di.audioClip = www.audioClip;
				}
				else if(Usuario.hardwareBaixaPerformance())
				{
					// An existing texture is reused; otherwise a 4x4 placeholder is created, which
					// LoadImageIntoTexture resizes to the image.
					_di.image = _di.image ?? new Texture2D(4, 4);
					www.LoadImageIntoTexture((Texture2D)_di.image);
				}
				else
				{
					_di.image = www.texture;
				}
			}
			if(_di == di)
				_di.concluido = true;
		}			

		// Disposed only after its bytes, clip or texture were copied into the items.
		www.Dispose();
		www = null;
	}
}
