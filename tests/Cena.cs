using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

[CollectionDefinition("motor", DisableParallelization = true)]
public class ColecaoMotor { }

// Each test: an empty scene on the engine stand-in, the game's static state as at a new start, and a
// fresh server stand-in on a loopback port (HMAPP_SERVIDOR). The test creates the objects that the
// job's code looks up (scene content, which the project does not hold) and starts the job where a
// player would.
[Collection("motor")]
public abstract class Cena : IDisposable
{
	protected readonly servidor.Servidor servidor;
	protected readonly List<string> erros = new List<string>();
	readonly Dictionary<string, GameObject> criados = new Dictionary<string, GameObject>();

	protected Cena()
	{
		NovaExecucao();
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int porta = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		servidor = new servidor.Servidor(porta, Path.Combine(AppContext.BaseDirectory, "dados.xml"));
		servidor.Iniciar();
		Environment.SetEnvironmentVariable("HMAPP_SERVIDOR", "http://127.0.0.1:" + porta + "/");
		Application.logMessageReceived = (texto, pilha, tipo) => { if (tipo == LogType.Exception) erros.Add(texto + "\n" + pilha); };
	}

	// a new run of the game: an empty scene, the game's static state as at a start, PlayerPrefs read back
	// from this device's file (on another device, none); the server stand-in and its store go on
	protected void NovaExecucao(bool mesmoAparelho = false)
	{
		criados.Clear();
		Motor.Reiniciar();
		Input.Limpar();
		Application.loadedLevelName = "desafioBiblico_mobile";
		Application.niveisCarregados.Clear();
		foreach (FieldInfo f in typeof(FacebookManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) f.SetValue(null, null);
		if (mesmoAparelho) PlayerPrefs.Recarregar();
		else Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "maxquiz-testes", Guid.NewGuid().ToString("N"));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Usuario.xdoc = new XDocument();
		Usuario.senha = string.Empty;
		Usuario.categoriaId = 0;
		Usuario.imagem = null;
		Usuario.imagemBytes = null;
		Usuario.recarregouEnergia = false;
		typeof(Usuario).GetMethod("carregarLocal", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null); // as Usuario's static constructor
		script_tecla.reset();
		script_tecla.ativo = true;
		script_tecla.permitirNivelZero = false;
		panel.htPanelAberto.Clear();
		((System.Collections.IDictionary)typeof(dbMan).GetField("dicionarioCampos", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
	}

	public void Dispose()
	{
		Application.logMessageReceived = null;
		servidor.Parar();
	}

	// "a/b/c": each missing object of the path is created; the last one gets the components named in
	// "tipos" ("UILabel,script_text") and is returned
	protected GameObject Obj(string caminho, string tipos = "")
	{
		GameObject go = null;
		string atual = "";
		foreach (string parte in caminho.Split('/'))
		{
			atual = atual.Length == 0 ? parte : atual + "/" + parte;
			if (!criados.TryGetValue(atual, out GameObject g))
			{
				g = new GameObject(parte);
				if (go != null) g.transform.SetParent(go.transform, false);
				criados[atual] = g;
			}
			go = g;
		}
		foreach (string t in tipos.Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			Type tipo = Tipo(t.Trim());
			if (go.GetComponent(tipo) == null) go.AddComponent(tipo);
		}
		return go;
	}

	static Type Tipo(string nome)
	{
		foreach (Type t in new[] { typeof(GameObject), typeof(script_text) })
		{
			Type achado = t.Assembly.GetTypes().FirstOrDefault(x => x.Name == nome);
			if (achado != null) return achado;
		}
		throw new ArgumentException("tipo desconhecido: " + nome);
	}

	// a panel under "NGUI" (UIPanel + script_panel, closed) with its children, each "caminho:Tipo,Tipo";
	// a child whose name ends in "Click" is a button (script_btnClick + BoxCollider)
	protected GameObject Painel(string nome, params string[] filhos)
	{
		GameObject p = Obj("NGUI/" + nome, "UIPanel,script_panel");
		p.GetComponent<UIPanel>().alpha = 0;
		foreach (string f in filhos)
		{
			string[] partes = f.Split(':');
			string tipos = partes.Length > 1 ? partes[1] : "";
			if (partes[0].EndsWith("Click")) tipos = "script_btnClick,BoxCollider" + (tipos.Length > 0 ? "," + tipos : "");
			Obj("NGUI/" + nome + "/" + partes[0], tipos);
		}
		return p;
	}

	// a localised text object (txt*) as the scene holds them
	protected void Texto(string nome, string texto) { Obj("textos/" + nome, "script_text").GetComponent<script_text>().texto = texto; }

	protected T C<T>(string caminho) { return Obj(caminho).GetComponent<T>(); }

	// a click as NGUI gives it: OnClick sent to the button's object
	protected void Clicar(string caminho) { Obj(caminho).SendMessage("OnClick"); }

	protected void Rodar(float segundos) { Motor.Rodar(segundos); }

	// steps run on a device in the game's own locale (pt-BR: a comma for decimals); the locale goes back after them
	protected static void EmPortugues(Action passos)
	{
		System.Globalization.CultureInfo cultura = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
		try { passos(); }
		finally { System.Globalization.CultureInfo.CurrentCulture = cultura; }
	}

	// no exception was logged by the game's code
	protected void SemErros() { Assert.True(erros.Count == 0, string.Join("\n", erros)); }

	// a signed-in player's data in Usuario, as the sync (mtd=1) gives it back
	protected void CarregarUsuario(string usuarioId)
	{
		WWWForm f = new WWWForm();
		f.AddField("d", Seguranca.Encrypt("<usuario><usuarioId>" + usuarioId + "</usuarioId></usuario>"));
		WWW w = new WWW("http://servidor/db2.aspx?mtd=1&i=" + Seguranca.Encrypt("Portuguese"), f);
		Usuario.xdoc = XDocument.Parse(fug.retornarValorSeparacao(w.text, "xmlRetorno", ";"));
	}

	// the requests the server stand-in answered, by mtd
	protected List<servidor.Requisicao> Pedidos(int mtd) { return servidor.loja.requisicoes.Where(r => r.mtd == mtd).ToList(); }
}
