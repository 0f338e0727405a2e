// Stand-in for NGUI (Tasharen Entertainment): NGUITools and NGUIMath, the helpers the game calls:
// the next free widget depth under an object, and the bounds of the widgets under a transform
// (each widget a width x height rectangle placed by its pivot), relative to that transform.
using UnityEngine;

public static class NGUITools
{
	public static int CalculateNextDepth(GameObject go)
	{
		int maior = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) if (w.depth > maior) maior = w.depth;
		return maior + 1;
	}
}

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform t)
	{
		UIWidget[] widgets = t.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (UIWidget w in widgets)
		{
			Vector2 f = w.fracaoPivo;
			float x0 = -w.width * f.x, y0 = -w.height * f.y;
			Vector3[] cantos = {
				new Vector3(x0, y0, 0), new Vector3(x0 + w.width, y0, 0),
				new Vector3(x0, y0 + w.height, 0), new Vector3(x0 + w.width, y0 + w.height, 0) };
			foreach (Vector3 c in cantos)
			{
				Vector3 p = paraLocal(t, w.transform.TransformPoint(c));
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	// A world point in the local space of t
	internal static Vector3 paraLocal(Transform t, Vector3 mundo)
	{
		Vector3 l = Quaternion.Inverse(t.rotation) * (mundo - t.position);
		Vector3 e = t.lossyScale;
		return new Vector3(e.x == 0 ? l.x : l.x / e.x, e.y == 0 ? l.y : l.y / e.y, e.z == 0 ? l.z : l.z / e.z);
	}
}
