// Stand-in for the Unity engine (UnityEngine): the platform services.
// Debug (to standard output), Application, PlayerPrefs (in memory, saved to a file under
// Application.persistentDataPath), Screen, SystemInfo (this machine's real values), Input (state
// that a host or test sets), Event/GUI for OnGUI, LayerMask, and the enums the game reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		public static void Log(object message) { Escrever(LogType.Log, message == null ? "Null" : message.ToString(), ""); }
		public static void LogWarning(object message) { Escrever(LogType.Warning, message == null ? "Null" : message.ToString(), ""); }
		public static void LogError(object message) { Escrever(LogType.Error, message == null ? "Null" : message.ToString(), ""); }
		public static void LogException(Exception e)
		{
			string pilha = string.Join(Environment.NewLine, (e.StackTrace ?? "").Split('\n').Select(l => l.TrimEnd()).Where(l => !l.Contains(" System.Reflection.")));
			Escrever(LogType.Exception, e.GetType().Name + ": " + e.Message, pilha);
		}
		public static void ClearDeveloperConsole() { }

		static void Escrever(LogType tipo, string texto, string pilha)
		{
			Console.Out.WriteLine((tipo == LogType.Log ? "" : tipo + ": ") + texto + (pilha.Length > 0 ? Environment.NewLine + pilha : ""));
			Action<string, string, LogType> ouvintes = Application.logMessageReceived;
			if (ouvintes != null) ouvintes(texto, pilha, tipo);
		}
	}

	public enum RuntimePlatform { WindowsEditor = 7, Android = 11, IPhonePlayer = 8, WP8Player = 20, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Hungarian = 18, Unknown = 42
	}

	public static class Application
	{
		static string pastaDados;
		public static Action<string, string, LogType> logMessageReceived;
		public static string loadedLevelName = "desafioBiblico_mobile";
		public static string absoluteURL = "";
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage = Idioma(CultureInfo.CurrentUICulture);
		public static readonly List<string> niveisCarregados = new List<string>();
		public static readonly List<string> urlsAbertas = new List<string>();
		public static bool encerrada;

		// A folder given by the host or test (HMAPP_DADOS), a temp folder by default
		public static string persistentDataPath
		{
			get
			{
				if (pastaDados == null)
				{
					pastaDados = Environment.GetEnvironmentVariable("HMAPP_DADOS");
					if (string.IsNullOrEmpty(pastaDados)) pastaDados = Path.Combine(Path.GetTempPath(), "maxquiz-dados");
					Directory.CreateDirectory(pastaDados);
				}
				return pastaDados;
			}
			set { pastaDados = value; Directory.CreateDirectory(value); PlayerPrefs.Recarregar(); }
		}

		static SystemLanguage Idioma(CultureInfo c)
		{
			SystemLanguage l;
			return Enum.TryParse(c.EnglishName.Split(' ')[0], out l) ? l : SystemLanguage.English;
		}

		public static void LoadLevel(string name)
		{
			Debug.Log("[Application] LoadLevel " + name);
			niveisCarregados.Add(name);
			loadedLevelName = name;
		}
		public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); urlsAbertas.Add(url); }
		public static void ExternalCall(string functionName, params object[] args) { Debug.Log("[Application] ExternalCall " + functionName + "(" + string.Join(", ", args) + ")"); }
		public static void Quit() { Debug.Log("[Application] Quit"); encerrada = true; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> valores;
		const string arquivo = "PlayerPrefs.txt";

		static Dictionary<string, string> Valores()
		{
			if (valores != null) return valores;
			valores = new Dictionary<string, string>();
			string p = Path.Combine(Application.persistentDataPath, arquivo);
			if (File.Exists(p))
				foreach (string linha in File.ReadAllLines(p))
				{
					int i = linha.IndexOf('\t');
					if (i > 0) valores[linha.Substring(0, i)] = Encoding.UTF8.GetString(Convert.FromBase64String(linha.Substring(i + 1)));
				}
			return valores;
		}
		// Forgets the values in memory; the next read comes from the saved file (as a new run does)
		public static void Recarregar() { valores = null; }

		public static void Save()
		{
			File.WriteAllLines(Path.Combine(Application.persistentDataPath, arquivo),
				Valores().Select(kv => kv.Key + "\t" + Convert.ToBase64String(Encoding.UTF8.GetBytes(kv.Value))));
		}
		static void Definir(string k, string v) { Valores()[k] = v; Save(); }
		static string Ler(string k) { string v; return Valores().TryGetValue(k, out v) ? v : null; }

		public static void SetString(string key, string value) { Definir(key, value ?? ""); }
		public static void SetInt(string key, int value) { Definir(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Definir(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Ler(key) ?? defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(Ler(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { float v; return float.TryParse(Ler(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Ler(key) != null; }
		public static void DeleteKey(string key) { if (Valores().Remove(key)) Save(); }
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string deviceModel { get { return Environment.MachineName; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] h = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName));
				return Convert.ToHexString(h).ToLowerInvariant();
			}
		}
		// no graphics device on this machine
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static int graphicsMemorySize { get { return 0; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
		JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
		JoystickButton18, JoystickButton19
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	// The state a host or test sets: keys, mouse buttons, axes, pointer and touches
	public static class Input
	{
		static readonly HashSet<KeyCode> teclas = new HashSet<KeyCode>();
		static HashSet<KeyCode> anteriores = new HashSet<KeyCode>();
		static HashSet<KeyCode> doQuadro = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> eixos = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		public static void DefinirTecla(KeyCode k, bool pressionada) { if (pressionada) teclas.Add(k); else teclas.Remove(k); }
		public static void DefinirEixo(string nome, float valor) { eixos[nome] = valor; }
		public static void Limpar() { teclas.Clear(); eixos.Clear(); touches = new Touch[0]; }

		internal static void InicioQuadro() { anteriores = doQuadro; doQuadro = new HashSet<KeyCode>(teclas); }
		internal static IEnumerable<KeyCode> Pressionadas() { return doQuadro.Where(k => !anteriores.Contains(k)); }

		public static bool GetKey(KeyCode k) { return doQuadro.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return doQuadro.Contains(k) && !anteriores.Contains(k); }
		public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
		public static float GetAxis(string nome) { float v; return eixos.TryGetValue(nome, out v) ? v : 0f; }
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

	// OnGUI events: one KeyDown for each key pressed in the frame, then a Repaint
	public class Event
	{
		public static Event current;
		public EventType type = EventType.Repaint;
		public KeyCode keyCode;
		public bool shift;
		internal static IEnumerable<Event> DoQuadro()
		{
			bool s = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
			foreach (KeyCode k in Input.Pressionadas().ToArray())
				yield return new Event { type = EventType.KeyDown, keyCode = k, shift = s };
			yield return new Event { type = EventType.Repaint, shift = s };
		}
	}

	public static class GUI
	{
		public static void Label(Rect position, string text) { }
	}

	public struct LayerMask
	{
		static readonly List<string> nomes = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		public static string LayerToName(int layer) { return layer >= 0 && layer < nomes.Count ? nomes[layer] : ""; }
		// a layer named by the scene is given the next free number
		public static int NameToLayer(string name)
		{
			if (string.IsNullOrEmpty(name)) return -1;
			int i = nomes.IndexOf(name);
			if (i < 0) { nomes.Add(name); i = nomes.Count - 1; }
			return i;
		}
	}
}
