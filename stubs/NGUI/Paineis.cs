// Stand-in for NGUI (Tasharen Entertainment): panels and scrolling. UIPanel keeps its alpha, depth
// and clip offset; UIScrollView keeps its scroll bar and drag-finished callback (nothing is drawn or
// dragged here: UpdateScrollbars/UpdatePosition have nothing to measure, and a host or test ends a drag
// with terminarArraste()); UIScrollBar keeps its value;
// UITable lays its active children out (columns per row, one column unless the scene sets more;
// 0 = one row) at Start and when repositionNow is set;
// SpringPanel moves a panel to a position over a few frames, shifting its clip offset the other way.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public int depth;
	public Vector2 clipOffset;
}

public class UIScrollBar : MonoBehaviour
{
	public float value;

	public void ForceUpdate() { }
}

public class UIScrollView : MonoBehaviour
{
	public UIScrollBar verticalScrollBar;
	public Action onDragFinished;


	public void UpdateScrollbars() { UpdateScrollbars(true); }
	public void UpdateScrollbars(bool recalculateBounds) { }
	public void UpdatePosition() { }

	// A drag by the player ends (the stand-in has no pointer): runs onDragFinished
	public void terminarArraste()
	{
		if (onDragFinished != null) onDragFinished();
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UITable : MonoBehaviour
{
	public int columns = 1;	// 0: no limit (one row)
	public Vector2 padding = Vector2.zero;
	public bool repositionNow;

	void Start() { Reposition(); }

	void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	// Each child's widget bounds placed with its top-left corner at the next cell, left to right, top to bottom
	public void Reposition()
	{
		List<Transform> filhos = new List<Transform>();
		foreach (Transform f in transform) if (f.gameObject.activeSelf) filhos.Add(f);
		float x = 0f, y = 0f, alturaLinha = 0f;
		int coluna = 0;
		foreach (Transform f in filhos)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(f);
			Vector3 escala = f.localScale;
			float esquerda = (b.center.x - b.size.x * 0.5f) * escala.x;
			float topo = (b.center.y + b.size.y * 0.5f) * escala.y;
			f.localPosition = new Vector3(x + padding.x - esquerda, -(y + padding.y) - topo, f.localPosition.z);
			x += b.size.x * escala.x + padding.x * 2f;
			alturaLinha = Mathf.Max(alturaLinha, b.size.y * escala.y + padding.y * 2f);
			if (columns > 0 && ++coluna >= columns)
			{
				coluna = 0;
				x = 0f;
				y += alturaLinha;
				alturaLinha = 0f;
			}
		}
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 antes = transform.localPosition;
		float passo = 1f - Mathf.Pow(2.718282f, -strength * Time.unscaledDeltaTime);
		Vector3 depois = Vector3.Lerp(antes, target, passo);
		if ((target - depois).magnitude < 0.01f) depois = target;
		transform.localPosition = depois;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - (depois.x - antes.x), p.clipOffset.y - (depois.y - antes.y));
		if (depois == target) enabled = false;
	}
}
