// Stand-in for iTween (Bob Berkebile, Pixelplacement): the calls the game makes. Each call adds an
// iTween component to its target that animates in Update over "time" seconds (real time when
// "ignoretimescale" is true), eased ("easetype": linear, easeOutBounce, else easeOutExpo), then sets
// the exact end values and removes itself. Options read: time, islocal, easetype, ignoretimescale,
// volume, amount, x, y, z, position, scale, rotation, color. Stop removes running tweens.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Tipo { mover, escalar, girar, girarSomando, colorir, audio, sacudirEscala }

	Tipo tipo;
	float duracao = 1f;
	bool local, tempoReal;
	string easetype = "easeOutExpo";
	float decorrido;
	// Per-axis start and end; an axis not asked for keeps whatever it has
	Vector3 inicio, fim;
	bool[] eixos = { true, true, true };
	Quaternion rotacaoInicial;
	Color corInicial, corFinal;
	float volumeInicial, volumeFinal;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween t = Criar(target, Tipo.mover, args);
		t.inicio = t.local ? target.transform.localPosition : target.transform.position;
		t.fim = t.Alvo(args, "position", t.inicio);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween t = Criar(target, Tipo.escalar, args);
		t.inicio = target.transform.localScale;
		t.fim = t.Alvo(args, "scale", t.inicio);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		iTween t = Criar(target, Tipo.girar, args);
		t.inicio = t.local ? target.transform.localEulerAngles : target.transform.eulerAngles;
		Vector3 alvo = t.Alvo(args, "rotation", t.inicio);
		// the shorter way round on each axis
		t.fim = new Vector3(t.inicio.x + Diferenca(t.inicio.x, alvo.x), t.inicio.y + Diferenca(t.inicio.y, alvo.y), t.inicio.z + Diferenca(t.inicio.z, alvo.z));
	}

	public static void RotateAdd(GameObject target, Hashtable args)
	{
		iTween t = Criar(target, Tipo.girarSomando, args);
		t.rotacaoInicial = target.transform.localRotation;
		t.inicio = Vector3.zero;
		t.fim = t.Alvo(args, "amount", Vector3.zero);
	}

	public static void PunchScale(GameObject target, Hashtable args)
	{
		iTween t = Criar(target, Tipo.sacudirEscala, args);
		t.inicio = target.transform.localScale;
		t.fim = t.Alvo(args, "amount", Vector3.zero);
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		iTween t = Criar(target, Tipo.colorir, args);
		Renderer r = target.GetComponentInChildren<Renderer>();
		Light l = target.GetComponentInChildren<Light>();
		t.corInicial = r != null ? r.material.color : (l != null ? l.color : Color.white);
		t.corFinal = args.ContainsKey("color") ? (Color)args["color"] : t.corInicial;
	}

	public static void AudioTo(GameObject target, Hashtable args)
	{
		iTween t = Criar(target, Tipo.audio, args);
		AudioSource a = target.GetComponent<AudioSource>();
		t.volumeInicial = a != null ? a.volume : 0f;
		t.volumeFinal = args.ContainsKey("volume") ? Numero(args["volume"]) : t.volumeInicial;
	}

	public static void Stop()
	{
		foreach (iTween t in FindObjectsOfType<iTween>()) DestroyImmediate(t);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) DestroyImmediate(t);
	}

	// A newer tween of the same kind on the same axes takes over from the older ones
	// as iTween does it, an older tween of the same kind on the same axes, already running, ends when the new one starts
	void Start()
	{
		foreach (iTween o in GetComponents<iTween>())
		{
			if (o == this || !o.iniciado || o.tipo != tipo) continue;
			if (!(o.eixos[0] && eixos[0]) && !(o.eixos[1] && eixos[1]) && !(o.eixos[2] && eixos[2])) continue;
			if (tipo == Tipo.sacudirEscala) inicio = o.inicio;	// a punch swings around the scale before any punch
			DestroyImmediate(o);
		}
	}

	static iTween Criar(GameObject target, Tipo tipo, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.tipo = tipo;
		if (args.ContainsKey("time")) t.duracao = Numero(args["time"]);
		if (args.ContainsKey("islocal")) t.local = (bool)args["islocal"];
		if (args.ContainsKey("ignoretimescale")) t.tempoReal = (bool)args["ignoretimescale"];
		if (args.ContainsKey("easetype")) t.easetype = args["easetype"].ToString();
		return t;
	}

	// The end vector: the whole vector under nome, else the axes x, y, z given (the others keep atual)
	Vector3 Alvo(Hashtable args, string nome, Vector3 atual)
	{
		if (args.ContainsKey(nome)) return (Vector3)args[nome];
		eixos = new[] { args.ContainsKey("x"), args.ContainsKey("y"), args.ContainsKey("z") };
		return new Vector3(
			eixos[0] ? Numero(args["x"]) : atual.x,
			eixos[1] ? Numero(args["y"]) : atual.y,
			eixos[2] ? Numero(args["z"]) : atual.z);
	}

	static float Numero(object o) { return Convert.ToSingle(o, CultureInfo.InvariantCulture); }

	static float Diferenca(float de, float para)
	{
		float d = (para - de) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	void Update()
	{
		decorrido += tempoReal ? Time.unscaledDeltaTime : Time.deltaTime;
		float fator = duracao > 0f ? Mathf.Clamp01(decorrido / duracao) : 1f;
		Aplicar(fator);
		if (fator >= 1f) DestroyImmediate(this);
	}

	float Suavizar(float t)
	{
		if (t >= 1f) return 1f;
		switch (easetype)
		{
			case "linear": return t;
			case "easeOutBounce":
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			default: return 1f - Mathf.Pow(2f, -10f * t);
		}
	}

	Vector3 Interpolar(Vector3 atual, float s)
	{
		Vector3 v = inicio + (fim - inicio) * s;
		return new Vector3(eixos[0] ? v.x : atual.x, eixos[1] ? v.y : atual.y, eixos[2] ? v.z : atual.z);
	}

	void Aplicar(float fator)
	{
		float s = Suavizar(fator);
		Transform tr = transform;
		switch (tipo)
		{
			case Tipo.mover:
				if (local) tr.localPosition = Interpolar(tr.localPosition, s);
				else tr.position = Interpolar(tr.position, s);
				break;
			case Tipo.escalar:
				tr.localScale = Interpolar(tr.localScale, s);
				break;
			case Tipo.girar:
				if (local) tr.localEulerAngles = Interpolar(tr.localEulerAngles, s);
				else tr.eulerAngles = Interpolar(tr.eulerAngles, s);
				break;
			case Tipo.girarSomando:
				tr.localRotation = rotacaoInicial * Quaternion.Euler(fim * s);
				break;
			case Tipo.sacudirEscala:
				// swings around the start scale, dying away, back at the start at the end
				float onda = fator >= 1f ? 0f : Mathf.Sin(fator * Mathf.PI * 6f) * (1f - fator);
				tr.localScale = inicio + fim * onda;
				break;
			case Tipo.colorir:
				Color c = Color.Lerp(corInicial, corFinal, s);
				foreach (Renderer r in GetComponentsInChildren<Renderer>()) r.material.color = c;
				foreach (Light l in GetComponentsInChildren<Light>()) l.color = c;
				break;
			case Tipo.audio:
				AudioSource a = GetComponent<AudioSource>();
				if (a != null) a.volume = Mathf.Lerp(volumeInicial, volumeFinal, s);
				break;
		}
	}
}
