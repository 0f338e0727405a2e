// Stand-in for UniWebView (onevcat): a web view is a program on the host, so nothing is loaded or
// shown. The component keeps what the game asks of it, for a host or test to read: url, each Load
// (urlsCarregadas), Show/Hide (visivel), each EvaluatingJavaScript (scriptsExecutados). Its events
// fire only when a host or test calls the page's part: receberMensagem(raw) raises
// OnReceivedMessage, concluirCarregamento raises OnLoadComplete. UniWebViewMessage reads "scheme://path?k=v&k2=v2".
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebViewMessage
{
	public readonly string rawMessage;
	public readonly string scheme = "";
	public readonly string path = "";
	public readonly Dictionary<string, string> args = new Dictionary<string, string>();

	public UniWebViewMessage(string rawMessage)
	{
		this.rawMessage = rawMessage ?? "";
		string resto = this.rawMessage;
		int i = resto.IndexOf("://", StringComparison.Ordinal);
		if (i >= 0)
		{
			scheme = resto.Substring(0, i);
			resto = resto.Substring(i + 3);
		}
		int q = resto.IndexOf('?');
		path = Uri.UnescapeDataString(q >= 0 ? resto.Substring(0, q) : resto);
		if (q < 0) return;
		foreach (string par in resto.Substring(q + 1).Split('&'))
		{
			if (par.Length == 0) continue;
			int igual = par.IndexOf('=');
			string chave = Uri.UnescapeDataString(igual >= 0 ? par.Substring(0, igual) : par);
			args[chave] = igual >= 0 ? Uri.UnescapeDataString(par.Substring(igual + 1)) : "";
		}
	}
}

public class UniWebView : MonoBehaviour
{
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	public event ReceivedMessageDelegate OnReceivedMessage;
	public event LoadCompleteDelegate OnLoadComplete;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	public string url = "";
	public bool zoomEnable;
	public bool visivel;
	public readonly List<string> urlsCarregadas = new List<string>();
	public readonly List<string> scriptsExecutados = new List<string>();

	public void Load()
	{
		Debug.Log("[UniWebView] Load " + url);
		urlsCarregadas.Add(url);
	}

	public void Show() { visivel = true; }
	public void Hide() { visivel = false; }
	public void CleanCache() { }

	public void EvaluatingJavaScript(string javaScript)
	{
		Debug.Log("[UniWebView] EvaluatingJavaScript " + javaScript);
		scriptsExecutados.Add(javaScript);
	}

	// The page sends a message (a "uniwebview://…" address it navigates to)
	public void receberMensagem(string rawMessage)
	{
		if (OnReceivedMessage != null) OnReceivedMessage(this, new UniWebViewMessage(rawMessage));
	}

	// The page finishes loading
	public void concluirCarregamento(bool sucesso, string erro)
	{
		if (OnLoadComplete != null) OnLoadComplete(this, sucesso, erro);
	}
}
