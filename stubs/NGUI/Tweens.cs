// Stand-in for NGUI (Tasharen Entertainment): tweens. A UITweener waits its delay, then moves from
// 0 to 1 over its duration in Update (real time unless ignoreTimeScale is off), applies each step
// and switches itself off at the end. TweenAlpha fades the UIWidget or UIPanel of its object.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	float decorrido;

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.decorrido = 0f;
		comp.enabled = true;
		return comp;
	}

	void Update()
	{
		decorrido += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (decorrido < delay) return;
		float fator = duration > 0f ? Mathf.Clamp01((decorrido - delay) / duration) : 1f;
		aplicar(fator);
		if (fator >= 1f) enabled = false;
	}

	// Applies the tween at fator (0 = start, 1 = end)
	protected abstract void aplicar(float fator);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : to;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.alpha = value;
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}

	protected override void aplicar(float fator) { value = Mathf.Lerp(from, to, fator); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.aplicar(1f);
			comp.enabled = false;
		}
		return comp;
	}
}
