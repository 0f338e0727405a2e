// Stand-in for the Unity engine (UnityEngine): the player loop.
// Motor.Quadro(dt) runs one frame: Start, Update, Invoke timers, coroutines, LateUpdate, OnGUI,
// end-of-frame coroutines and pending Destroy calls; Time moves by the simulated step (no sleeping).
// Awake/OnEnable run when a component is added to (or its object becomes) active; exceptions are
// logged as Unity logs them and only that call ends. MonoBehaviour, Time and the yield types live here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Motor
	{
		static readonly List<GameObject> objetos = new List<GameObject>();
		static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static readonly List<Coroutine> rotinas = new List<Coroutine>();
		static readonly List<Invocacao> invocacoes = new List<Invocacao>();
		static readonly List<KeyValuePair<Object, float>> destruicoes = new List<KeyValuePair<Object, float>>();
		public static float passoPadrao = 1f / 30f;

		class Invocacao { public MonoBehaviour dono; public string nome; public float quando; public float intervalo; }

		// Runs the loop for the given simulated seconds
		public static void Rodar(float segundos) { Rodar(segundos, passoPadrao); }
		public static void Rodar(float segundos, float passo)
		{
			float fim = Time.unscaledTime + segundos - passo * 0.5f;
			while (Time.unscaledTime < fim) Quadro(passo);
		}

		public static void Quadro(float dt)
		{
			Time.Avancar(dt);
			Input.InicioQuadro();
			foreach (MonoBehaviour mb in scripts.ToArray())
			{
				if (mb.iniciado || !mb.acordado || !mb.isActiveAndEnabled || mb.destruido) continue;
				mb.iniciado = true;
				Chamar(mb, "Start");
			}
			foreach (MonoBehaviour mb in scripts.ToArray()) if (mb.iniciado && mb.isActiveAndEnabled && !mb.destruido) Chamar(mb, "Update");
			Animation.Avancar(Time.deltaTime);
			foreach (Invocacao inv in invocacoes.ToArray())
			{
				if (inv.quando > Time.time || !invocacoes.Contains(inv)) continue;
				if (inv.intervalo > 0) inv.quando += inv.intervalo; else invocacoes.Remove(inv);
				if (inv.dono.destruido) { invocacoes.Remove(inv); continue; }
				Chamar(inv.dono, inv.nome);
			}
			AvancarRotinas(false);
			foreach (MonoBehaviour mb in scripts.ToArray()) if (mb.iniciado && mb.isActiveAndEnabled && !mb.destruido) Chamar(mb, "LateUpdate");
			foreach (Event e in Event.DoQuadro().ToArray())
			{
				Event.current = e;
				foreach (MonoBehaviour mb in scripts.ToArray()) if (mb.iniciado && mb.isActiveAndEnabled && !mb.destruido) Chamar(mb, "OnGUI");
			}
			AvancarRotinas(true);
			foreach (KeyValuePair<Object, float> d in destruicoes.ToArray())
			{
				if (d.Value > Time.time) continue;
				destruicoes.Remove(d);
				if (d.Key) Destruir(d.Key);
			}
		}

		// Clears the scene and the loop's state (tests run one after another on one engine)
		public static void Reiniciar()
		{
			foreach (GameObject g in objetos.ToArray()) if (g.transform.parent == null) Destruir(g);
			objetos.Clear(); scripts.Clear(); rotinas.Clear(); invocacoes.Clear(); destruicoes.Clear();
			Time.timeScale = 1f;
		}

		internal static void Registrar(GameObject g) { objetos.Add(g); }
		internal static GameObject[] Objetos() { return objetos.ToArray(); }
		internal static IEnumerable<Object> ObjetosDoTipo(Type t, bool inativos = false)
		{
			foreach (GameObject g in objetos.ToArray())
			{
				if (!inativos && !g.activeInHierarchy) continue;
				if (t.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.componentes.ToArray()) if (!c.destruido && t.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void ComponenteAdicionado(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			scripts.Add(mb);
			if (c.gameObject.activeInHierarchy) Acordar(mb);
		}

		internal static void ObjetoClonado(GameObject novo)
		{
			foreach (MonoBehaviour mb in novo.GetComponentsInChildren<MonoBehaviour>(true)) scripts.Add(mb);
			AtualizarAtividade(novo.transform);
		}

		static void Acordar(MonoBehaviour mb)
		{
			if (!mb.acordado)
			{
				mb.acordado = true;
				Chamar(mb, "Awake");
			}
			if (mb.enabled && !mb.habilitadoAtual && mb.gameObject.activeInHierarchy && !mb.destruido)
			{
				mb.habilitadoAtual = true;
				Chamar(mb, "OnEnable");
			}
		}

		static void Desabilitar(MonoBehaviour mb)
		{
			if (!mb.habilitadoAtual) return;
			mb.habilitadoAtual = false;
			Chamar(mb, "OnDisable");
		}

		internal static void HabilitacaoAlterada(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.acordado || mb._gameObject == null || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled) Acordar(mb); else Desabilitar(mb);
		}

		internal static void AtualizarAtividade(Transform t)
		{
			Propagar(t, t.parent == null || t.parent.gameObject.ativoNaHierarquia);
		}

		static void Propagar(Transform t, bool paiAtivo)
		{
			GameObject g = t.gameObject;
			bool novo = paiAtivo && g.ativo;
			bool mudou = novo != g.ativoNaHierarquia;
			g.ativoNaHierarquia = novo;
			if (mudou)
			{
				foreach (Component c in g.componentes.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destruido) continue;
					if (novo) Acordar(mb);
					else { Desabilitar(mb); PararRotinas(mb, null); }
				}
			}
			foreach (Transform f in t.filhos.ToArray()) Propagar(f, novo);
		}

		internal static void AgendarDestruicao(Object o, float t) { destruicoes.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		internal static void Destruir(Object o)
		{
			if (o.destruido) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (Transform f in g.transform.filhos.ToArray()) Destruir(f.gameObject);
				foreach (Component c in g.componentes.ToArray()) if (!(c is Transform)) Destruir(c);
				g.destruido = true;
				g.transform.destruido = true;
				if (g.transform._pai != null) g.transform._pai.filhos.Remove(g.transform);
				objetos.Remove(g);
				return;
			}
			Component comp = o as Component;
			if (comp == null || comp is Transform) { o.destruido = true; return; }
			MonoBehaviour mb = comp as MonoBehaviour;
			if (mb != null)
			{
				if (mb.gameObject.activeInHierarchy) Desabilitar(mb);
				if (mb.acordado) Chamar(mb, "OnDestroy");
				PararRotinas(mb, null);
				invocacoes.RemoveAll(i => i.dono == mb);
				scripts.Remove(mb);
			}
			comp.destruido = true;
			comp.gameObject.componentes.Remove(comp);
		}

		// --- calls by name (lifecycle, Invoke) ---
		internal static object Chamar(MonoBehaviour mb, string nome)
		{
			MethodInfo m = Reflexao.Metodo(mb.GetType(), nome, 0);
			if (m == null) return null;
			return ChamarMetodo(mb, m, null);
		}

		internal static object ChamarMetodo(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(mb, args);
				if (r is IEnumerator) return mb.StartCoroutine((IEnumerator)r);
				return r;
			}
			catch (Exception e)
			{
				// the script's own exception, as Unity shows it (calls by name wrap it)
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Debug.LogException(e);
			}
			return null;
		}

		// --- coroutines ---
		internal static Coroutine IniciarRotina(MonoBehaviour dono, IEnumerator rotina, string nome)
		{
			if (rotina == null) return null;
			if (!dono.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + dono.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { dono = dono, rotina = rotina, nome = nome };
			rotinas.Add(c);
			Passo(c);
			return c;
		}

		static void Passo(Coroutine c)
		{
			c.quadro = Time.frameCount;
			c.esperaAte = 0; c.fimDeQuadro = false; c.espera = null;
			object atual;
			try
			{
				if (!c.rotina.MoveNext()) { Terminar(c); return; }
				atual = c.rotina.Current;
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				Terminar(c);
				return;
			}
			if (atual is WaitForSeconds) c.esperaAte = Time.time + ((WaitForSeconds)atual).segundos;
			else if (atual is WaitForEndOfFrame) c.fimDeQuadro = true;
			else if (atual is Coroutine || atual is WWW) c.espera = atual;
			else if (atual is IEnumerator) c.espera = c.dono.StartCoroutine((IEnumerator)atual);
		}

		static void Terminar(Coroutine c) { c.terminada = true; rotinas.Remove(c); }

		static void AvancarRotinas(bool fimDeQuadro)
		{
			foreach (Coroutine c in rotinas.ToArray())
			{
				if (c.terminada || c.fimDeQuadro != fimDeQuadro) continue;
				if (c.dono.destruido || !c.dono.gameObject.activeInHierarchy) { Terminar(c); continue; }
				if (!fimDeQuadro && c.quadro >= Time.frameCount) continue;
				if (c.esperaAte > Time.time) continue;
				if (c.espera is Coroutine && !((Coroutine)c.espera).terminada) continue;
				if (c.espera is WWW && !((WWW)c.espera).isDone) continue;
				Passo(c);
			}
		}

		internal static void PararRotinas(MonoBehaviour dono, Func<Coroutine, bool> filtro)
		{
			foreach (Coroutine c in rotinas.ToArray())
				if (c.dono == dono && (filtro == null || filtro(c))) Terminar(c);
		}

		// --- Invoke ---
		internal static void Agendar(MonoBehaviour dono, string nome, float tempo, float intervalo)
		{
			invocacoes.Add(new Invocacao { dono = dono, nome = nome, quando = Time.time + tempo, intervalo = intervalo });
		}
		internal static void Cancelar(MonoBehaviour dono, string nome) { invocacoes.RemoveAll(i => i.dono == dono && (nome == null || i.nome == nome)); }
		internal static bool Agendado(MonoBehaviour dono, string nome) { return invocacoes.Any(i => i.dono == dono && (nome == null || i.nome == nome)); }
	}

	static class Reflexao
	{
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		// A method of the script by name, any access level, base classes included (engine classes excluded).
		// parametros: 0 = none, 1 = one argument, -1 = either
		public static MethodInfo Metodo(Type tipo, string nome, int parametros, Type tipoArgumento = null)
		{
			string chave = tipo.FullName + "." + nome + "/" + parametros + "/" + tipoArgumento;
			MethodInfo m;
			if (cache.TryGetValue(chave, out m)) return m;
			for (Type t = tipo; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] candidatos = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == nome && !x.IsGenericMethodDefinition).ToArray();
				if (parametros != 0)
					m = candidatos.FirstOrDefault(x => x.GetParameters().Length == 1 && (tipoArgumento == null || x.GetParameters()[0].ParameterType.IsAssignableFrom(tipoArgumento)));
				if (m == null && parametros != 1)
					m = candidatos.FirstOrDefault(x => x.GetParameters().All(p => p.IsOptional));
				if (m == null && parametros != 0)
					m = candidatos.FirstOrDefault(x => x.GetParameters().Length == 0);
			}
			cache[chave] = m;
			return m;
		}
	}

	static class Mensagens
	{
		public static void Enviar(GameObject g, string metodo, object valor, bool comValor, SendMessageOptions opcoes)
		{
			if (!g || !g.activeInHierarchy) return;
			bool recebida = false;
			foreach (Component c in g.componentes.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destruido) continue;
				MethodInfo m = Reflexao.Metodo(mb.GetType(), metodo, comValor ? -1 : 0, valor == null ? null : valor.GetType());
				if (m == null) continue;
				recebida = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : ps.Select((p, i) => i == 0 && comValor ? valor : p.DefaultValue).ToArray();
				Motor.ChamarMetodo(mb, m, args);
			}
			if (!recebida && opcoes == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + metodo + " has no receiver!");
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool acordado, iniciado, habilitadoAtual;

		public Coroutine StartCoroutine(IEnumerator routine) { return Motor.IniciarRotina(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Reflexao.Metodo(GetType(), methodName, value == null ? 0 : -1, value == null ? null : value.GetType());
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator r;
			try { r = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator; }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			return Motor.IniciarRotina(this, r, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Motor.PararRotinas(this, c => c.rotina == routine); }
		public void StopCoroutine(Coroutine routine) { Motor.PararRotinas(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Motor.PararRotinas(this, c => c.nome == methodName); }
		public void StopAllCoroutines() { Motor.PararRotinas(this, null); }

		public void Invoke(string methodName, float time) { Motor.Agendar(this, methodName, time, 0); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Motor.Agendar(this, methodName, time, Math.Max(repeatRate, 0.0001f)); }
		public void CancelInvoke() { Motor.Cancelar(this, null); }
		public void CancelInvoke(string methodName) { Motor.Cancelar(this, methodName); }
		public bool IsInvoking() { return Motor.Agendado(this, null); }
		public bool IsInvoking(string methodName) { return Motor.Agendado(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour dono;
		internal IEnumerator rotina;
		internal string nome;
		internal object espera;
		internal float esperaAte;
		internal bool fimDeQuadro, terminada;
		internal int quadro;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float segundos;
		public WaitForSeconds(float seconds) { segundos = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Avancar(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}
}
