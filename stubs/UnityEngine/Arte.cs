// Stand-in for the Unity engine (UnityEngine): art, sound and rendering as blank placeholders
// that keep what is set on them. Texture2D keeps its pixels in an array (PNG written by
// EncodeToPNG/EncodeToJPG; LoadImage reads a PNG's or JPEG's size and leaves the pixels blank),
// cameras render nothing, Animation plays clips by name (their AnimationEvents sent as messages
// at their times), AudioSource keeps its clip and state, Resources.Load reads the Resources folder
// copied beside the game's assembly (text becomes a TextAsset, .png/.jpg a Texture2D).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Redimensionar(width, height); this.format = format; }

		void Redimensionar(int w, int h)
		{
			width = Math.Max(w, 1); height = Math.Max(h, 1);
			pixels = new Color[width * height];
		}
		public bool Resize(int w, int h) { Redimensionar(w, h); return true; }
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int w, int h)
		{
			Color[] r = new Color[w * h];
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public void SetPixels(int x, int y, int w, int h, Color[] colors)
		{
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, colors[j * w + i]);
		}
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Compress(bool highQuality) { }
		public void ReadPixels(Rect source, int destX, int destY)
		{
			// what the render texture shows: cameras render nothing, so a blank grey
			for (int j = 0; j < (int)source.height; j++) for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, Color.gray);
		}

		// Reads the image's size (PNG or JPEG); the pixels stay blank
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				Redimensionar(Inteiro(data, 16, 4), Inteiro(data, 20, 4));
				return true;
			}
			if (data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 8 < data.Length;)
				{
					if (data[i] != 0xFF) { i++; continue; }
					byte m = data[i + 1];
					if (m >= 0xC0 && m <= 0xC3) { Redimensionar(Inteiro(data, i + 7, 2), Inteiro(data, i + 5, 2)); return true; }
					i += 2 + Inteiro(data, i + 2, 2);
				}
			}
			return false;
		}
		static int Inteiro(byte[] d, int i, int n) { int v = 0; for (int k = 0; k < n; k++) v = (v << 8) | d[i + k]; return v; }

		public byte[] EncodeToJPG() { return EncodeToPNG(); }
		public byte[] EncodeToJPG(int quality) { return EncodeToPNG(); }
		public byte[] EncodeToPNG()
		{
			MemoryStream linhas = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				linhas.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					foreach (float f in new[] { c.r, c.g, c.b, c.a }) linhas.WriteByte((byte)(Mathf.Clamp01(f) * 255 + 0.5f));
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) linhas.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			Escrever(ihdr, 0, width); Escrever(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = 6;
			Bloco(png, "IHDR", ihdr);
			Bloco(png, "IDAT", z.ToArray());
			Bloco(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Escrever(byte[] d, int i, int v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }
		static void Bloco(Stream s, string tipo, byte[] dados)
		{
			byte[] cab = new byte[4]; Escrever(cab, 0, dados.Length); s.Write(cab, 0, 4);
			byte[] corpo = Encoding.ASCII.GetBytes(tipo).Concat(dados).ToArray();
			s.Write(corpo, 0, corpo.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in corpo)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			Escrever(cab, 0, (int)~crc); s.Write(cab, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public bool Create() { return true; }
	}

	public class Shader : Object
	{
		// the engine's built-in shaders, found by name
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> texturas = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> escalas = new Dictionary<string, Vector2>();
		public Shader shader;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source) { shader = source.shader; color = source.color; name = source.name; foreach (var t in source.texturas) texturas[t.Key] = t.Value; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string propertyName, Texture t) { texturas[propertyName] = t; }
		public Texture GetTexture(string propertyName) { Texture t; return texturas.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTextureScale(string propertyName, Vector2 scale) { escalas[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return escalas.TryGetValue(propertyName, out v) ? v : new Vector2(1, 1); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material;
		public Material sharedMaterial;
		public Material material
		{
			get { if (_material == null) _material = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null); return _material; }
			set { _material = value; }
		}
		public Material[] materials { get { return new[] { material }; } set { if (value != null && value.Length > 0) _material = value[0]; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Transform[] bones = new Transform[0]; }

	public class Light : Behaviour { public float intensity = 1f; public Color color = Color.white; }

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}
	public struct RaycastHit { public Vector3 point; public float distance; public Collider collider; }

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		public float depth;
		public float fieldOfView = 60f;
		public static Camera main { get { GameObject g = GameObject.FindGameObjectWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); } }
		public void Render() { }
		// a ray from the camera through the screen point (perspective, Screen's size)
		public Ray ScreenPointToRay(Vector3 p)
		{
			float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = (p.x / Screen.width * 2 - 1) * t * Screen.width / Screen.height;
			float y = (p.y / Screen.height * 2 - 1) * t;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { hit = new RaycastHit(); return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		// the ray against the box, axis-aligned in world space
		public override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			Vector3 c = transform.TransformPoint(center), e = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			float perto = 0, longe = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], min = c[i] - Math.Abs(e[i]), max = c[i] + Math.Abs(e[i]);
				if (Math.Abs(d) < 1e-8f) { if (o < min || o > max) return false; continue; }
				float t1 = (min - o) / d, t2 = (max - o) / d;
				perto = Math.Max(perto, Math.Min(t1, t2)); longe = Math.Min(longe, Math.Max(t1, t2));
				if (perto > longe) return false;
			}
			hit.distance = perto; hit.point = ray.GetPoint(perto); hit.collider = this;
			return true;
		}
	}

	public class AnimationEvent { public string functionName; public float time; public string stringParameter; }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> eventos = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { eventos.Add(e); }
		public AnimationEvent[] events { get { return eventos.ToArray(); } }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public WrapMode wrapMode;
		public bool enabled;
		public float weight;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		static readonly List<Animation> tocando = new List<Animation>();
		readonly List<AnimationState> estados = new List<AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		[NonSerialized] AnimationState atual; // not copied: a copy plays none of the original's states

		public AnimationState this[string name] { get { return estados.FirstOrDefault(e => e.name == name); } }
		public IEnumerator GetEnumerator() { return estados.GetEnumerator(); }
		public void AddClip(AnimationClip c, string newName) { if (this[newName] == null) estados.Add(new AnimationState { name = newName, clip = c, wrapMode = c.wrapMode }); }
		public bool isPlaying { get { return atual != null; } }
		public bool IsPlaying(string name) { return atual != null && atual.name == name; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			if (this[name] == null && clip != null && clip.name == name) AddClip(clip, name);
			AnimationState e = this[name];
			if (e == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			if (atual != null) atual.enabled = false;
			atual = e; e.time = 0; e.enabled = true; e.weight = 1;
			if (!tocando.Contains(this)) tocando.Add(this);
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFadeQueued(string name) { if (atual == null) Play(name); else fila.Enqueue(name); }
		readonly Queue<string> fila = new Queue<string>();
		public void Stop() { if (atual != null) atual.enabled = false; atual = null; fila.Clear(); tocando.Remove(this); }

		// moves the playing clips on; events are sent to the object when their time is passed
		internal static void Avancar(float dt)
		{
			foreach (Animation a in tocando.ToArray())
			{
				AnimationState e = a.atual;
				if (!a || e == null || !a.gameObject.activeInHierarchy) { tocando.Remove(a); continue; }
				float antes = e.time;
				e.time += dt * e.speed;
				foreach (AnimationEvent ev in e.clip.eventos.ToArray())
					if (ev.time > antes && ev.time <= e.time || (antes == 0 && ev.time == 0))
						a.gameObject.SendMessage(ev.functionName, ev.stringParameter, SendMessageOptions.DontRequireReceiver);
				WrapMode modo = e.wrapMode != WrapMode.Default ? e.wrapMode : a.wrapMode;
				if (e.time >= e.length && a.atual == e)
				{
					if (modo == WrapMode.Loop || modo == WrapMode.PingPong) e.time -= e.length;
					else if (a.fila.Count > 0) a.Play(a.fila.Dequeue());
					else if (modo != WrapMode.ClampForever) { e.enabled = false; a.atual = null; tocando.Remove(a); }
				}
			}
		}
	}

	public class AudioClip : Object
	{
		internal byte[] dados = new byte[0];
		float _length = -1;
		// an unknown clip's length is guessed from its size (128 kbit/s)
		public float length { get { return _length >= 0 ? _length : dados.Length / 16000f; } set { _length = value; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float inicio = -1;
		public bool isPlaying { get { return inicio >= 0 && (loop || clip == null || Time.time - inicio < clip.length); } }
		public void Play() { inicio = Time.time; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { inicio = -1; }
		public void Pause() { inicio = -1; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class TextAsset : Object
	{
		readonly byte[] _bytes;
		public TextAsset(byte[] bytes) { _bytes = bytes; }
		public byte[] bytes { get { return _bytes; } }
		public string text { get { return Encoding.UTF8.GetString(_bytes); } }
		public override string ToString() { return text; }
	}

	public class AsyncOperation : YieldInstruction { public bool isDone { get { return true; } } }

	public static class Resources
	{
		public static string pasta = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(pasta, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string arquivo = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
			if (arquivo == null) return null;
			byte[] dados = File.ReadAllBytes(arquivo);
			string ext = Path.GetExtension(arquivo).ToLowerInvariant();
			Object o;
			if (ext == ".png" || ext == ".jpg")
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(dados);
				o = t;
			}
			else o = new TextAsset(dados);
			o.name = Path.GetFileName(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		// every live object of the type, inactive ones included
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			Object[] achados = Motor.ObjetosDoTipo(type, true).ToArray();
			Object[] r = (Object[])Array.CreateInstance(type, achados.Length);
			Array.Copy(achados, r, achados.Length);
			return r;
		}
	}
}
