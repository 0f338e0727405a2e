// Stand-in for the Unity engine (UnityEngine): objects, components and the hierarchy.
// Object, GameObject, Component, Behaviour, Transform: names, tags, layers, active state,
// components, Find by name and path, Instantiate (deep copy) and Destroy, as Unity does them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	public class Object
	{
		static int proximoId;
		readonly int id = ++proximoId;
		string _name = "";
		internal bool destruido;

		public virtual string name { get { return _name; } set { _name = value; } }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool Nulo(Object o) { return ReferenceEquals(o, null) || o.destruido; }
		public static implicit operator bool(Object o) { return !Nulo(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = Nulo(a), bn = Nulo(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && destruido); }
		public override int GetHashCode() { return id; }

		public static Object Instantiate(Object original) { return Clonagem.Clonar(original, null, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clonagem.Clonar(original, position, rotation, null); }
		public static Object Instantiate(Object original, Transform parent) { return Clonagem.Clonar(original, null, null, parent); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clonagem.Clonar(original, null, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clonagem.Clonar(original, position, rotation, null); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Motor.AgendarDestruicao(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) Motor.Destruir(obj); }

		// an array of the requested type, as Unity gives it
		public static Object[] FindObjectsOfType(Type type)
		{
			Object[] achados = Motor.ObjetosDoTipo(type).ToArray();
			Object[] r = (Object[])Array.CreateInstance(type, achados.Length);
			Array.Copy(achados, r, achados.Length);
			return r;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Motor.ObjetosDoTipo(typeof(T)).Cast<T>().ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> componentes = new List<Component>();
		internal bool ativo = true;
		internal bool ativoNaHierarquia;
		readonly Transform _transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}
		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform._gameObject = this;
			componentes.Add(_transform);
			ativoNaHierarquia = true;
			Motor.Registrar(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return ativo; } }
		public bool activeInHierarchy { get { return ativoNaHierarquia && !destruido; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (ativo == value) return;
			ativo = value;
			Motor.AtualizarAtividade(_transform);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = AdicionarSemCiclo(type);
			Motor.ComponenteAdicionado(c);
			return c;
		}
		internal Component AdicionarSemCiclo(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Clonagem.ValoresSerializados(c);
			c._gameObject = this;
			componentes.Add(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in componentes) if (!c.destruido && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in componentes) if (!c.destruido && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() { return componentes.Where(c => !c.destruido && c is T).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return componentes.Where(c => !c.destruido && type.IsInstanceOfType(c)).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> lista = new List<T>();
			Coletar(_transform, includeInactive, lista);
			return lista.ToArray();
		}
		static void Coletar<T>(Transform t, bool inativos, List<T> lista)
		{
			if (!inativos && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.componentes) if (!c.destruido && c is T) lista.Add((T)(object)c);
			foreach (Transform f in t.filhos.ToArray()) Coletar(f, inativos, lista);
		}

		public void SendMessage(string methodName) { Mensagens.Enviar(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Mensagens.Enviar(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Mensagens.Enviar(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Mensagens.Enviar(this, methodName, value, true, options); }

		// Active objects only, by name or by path "a/b" (a leading "/" starts at a root)
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (!name.Contains("/"))
				return Motor.Objetos().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
			bool raiz = name.StartsWith("/");
			string[] partes = name.TrimStart('/').Split('/');
			string resto = string.Join("/", partes.Skip(1));
			foreach (GameObject g in Motor.Objetos())
			{
				if (g.name != partes[0] || !g.activeInHierarchy || (raiz && g.transform.parent != null)) continue;
				Transform t = g.transform.Find(resto);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return Motor.Objetos().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Motor.Objetos().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject == null ? null : _gameObject.transform; } }
		public override string name { get { return _gameObject == null ? base.name : _gameObject.name; } set { if (_gameObject != null) _gameObject.name = value; else base.name = value; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
		public bool CompareTag(string t) { return _gameObject.tag == t; }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return _gameObject.GetComponentsInChildren<Component>().Where(c => type.IsInstanceOfType(c)).ToArray(); }

		public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { _gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }

		// Unity 4 shortcuts
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				Motor.HabilitacaoAlterada(this);
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
		internal bool enabledSemCiclo { set { _enabled = value; } }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _pai;
		internal readonly List<Transform> filhos = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return _pai; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _pai) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 esc = lossyScale;
			if (_pai != null) _pai.filhos.Remove(this);
			_pai = p;
			if (p != null) p.filhos.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ep = _pai == null ? Vector3.one : _pai.lossyScale;
				localScale = new Vector3(Div(esc.x, ep.x), Div(esc.y, ep.y), Div(esc.z, ep.z));
			}
			Motor.AtualizarAtividade(this);
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public int childCount { get { return filhos.Count; } }
		public Transform GetChild(int index) { return filhos[index]; }
		public IEnumerator GetEnumerator() { return filhos.ToList().GetEnumerator(); }

		// Direct path "a/b/c" under this transform, inactive children included
		public Transform Find(string name)
		{
			if (name == null) return null;
			Transform t = this;
			foreach (string parte in name.Split('/'))
			{
				if (parte.Length == 0) continue;
				t = t.filhos.FirstOrDefault(f => !f.destruido && f.name == parte);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 lossyScale
		{
			get { return _pai == null ? localScale : Vector3.Scale(_pai.lossyScale, localScale); }
		}
		public Vector3 position
		{
			get { return _pai == null ? localPosition : _pai.position + _pai.rotation * Vector3.Scale(_pai.lossyScale, localPosition); }
			set
			{
				if (_pai == null) { localPosition = value; return; }
				Vector3 l = Quaternion.Inverse(_pai.rotation) * (value - _pai.position);
				Vector3 e = _pai.lossyScale;
				localPosition = new Vector3(Div(l.x, e.x), Div(l.y, e.y), Div(l.z, e.z));
			}
		}
		public Quaternion rotation
		{
			get { return _pai == null ? localRotation : _pai.rotation * localRotation; }
			set { localRotation = _pai == null ? value : Quaternion.Inverse(_pai.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public void Translate(Vector3 t) { localPosition += localRotation * t; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 e) { localRotation = localRotation * Quaternion.Euler(e); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void LookAt(Transform alvo) { LookAt(alvo.position); }
		public void LookAt(Vector3 alvo)
		{
			Vector3 d = alvo - position;
			float y = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
			float x = -Mathf.Atan2(d.y, (float)Math.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
			rotation = Quaternion.Euler(x, y, 0);
		}
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (p - position), e = lossyScale;
			return new Vector3(Div(l.x, e.x), Div(l.y, e.y), Div(l.z, e.z));
		}
		public Matrix4x4 worldToLocalMatrix { get { return new Matrix4x4 { transformacao = this }; } }
	}

	// what the game uses of a matrix: the world-to-local transform of a Transform
	public struct Matrix4x4
	{
		internal Transform transformacao;
		public Vector3 MultiplyPoint3x4(Vector3 p) { return transformacao.InverseTransformPoint(p); }
	}

	// Instantiate: a deep copy of the hierarchy; component fields copied as Unity serialises them
	// (public and [SerializeField] fields; every field of the stand-ins' own components; an Animation's
	// clips), and references inside the copied hierarchy pointed at the copies.
	static class Clonagem
	{
		static readonly Assembly montagemStubs = typeof(Clonagem).Assembly;

		public static Object Clonar(Object original, Vector3? pos, Quaternion? rot, Transform pai)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> mapa = new Dictionary<Object, Object>();
			GameObject novo = ClonarObjeto(go, mapa, null);
			foreach (KeyValuePair<Object, Object> par in mapa.ToList())
				if (par.Key is Component && !(par.Key is Transform)) CopiarCampos((Component)par.Key, (Component)par.Value, mapa);
			novo.name = go.name + "(Clone)";
			if (pai != null) novo.transform.SetParent(pai, false);
			if (pos.HasValue) novo.transform.position = pos.Value;
			if (rot.HasValue) novo.transform.rotation = rot.Value;
			Motor.ObjetoClonado(novo);
			return mapa[original];
		}

		static GameObject ClonarObjeto(GameObject g, Dictionary<Object, Object> mapa, Transform pai)
		{
			GameObject n = new GameObject(g.name);
			n.tag = g.tag; n.layer = g.layer; n.ativo = g.ativo;
			n.ativoNaHierarquia = false;
			mapa[g] = n;
			mapa[g.transform] = n.transform;
			n.transform.localPosition = g.transform.localPosition;
			n.transform.localRotation = g.transform.localRotation;
			n.transform.localScale = g.transform.localScale;
			if (pai != null) { n.transform._pai = pai; pai.filhos.Add(n.transform); }
			foreach (Component c in g.componentes)
			{
				if (c is Transform || c.destruido) continue;
				mapa[c] = n.AdicionarSemCiclo(c.GetType());
			}
			foreach (Transform f in g.transform.filhos) if (!f.destruido) ClonarObjeto(f.gameObject, mapa, n.transform);
			return n;
		}

		static void CopiarCampos(Component de, Component para, Dictionary<Object, Object> mapa)
		{
			if (de is Behaviour) ((Behaviour)para).enabledSemCiclo = ((Behaviour)de).enabled;
			if (de is Animation) foreach (AnimationState e in (Animation)de) ((Animation)para).AddClip(e.clip, e.name);
			for (Type t = de.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serializado = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == montagemStubs;
					if (!serializado || f.IsNotSerialized || f.IsInitOnly) continue;
					f.SetValue(para, Copiar(f.GetValue(de), mapa));
				}
			}
		}

		// as Unity's serializer leaves a script's serialized fields: no null string or array
		internal static void ValoresSerializados(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != montagemStubs; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized || f.IsInitOnly || f.GetValue(c) != null) continue;
					if (f.FieldType == typeof(string)) f.SetValue(c, "");
					else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				}
			}
		}

		static object Copiar(object v, Dictionary<Object, Object> mapa)
		{
			if (v is Object)
			{
				Object o;
				return mapa.TryGetValue((Object)v, out o) ? o : v;
			}
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Copiar(a.GetValue(i), mapa), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Copiar(e, mapa));
				return l;
			}
			return v;
		}
	}
}
