// Stand-in for NGUI (Tasharen Entertainment): the widgets. UIWidget keeps its colour, alpha, depth,
// size and pivot as plain values (nothing is drawn; isVisible: enabled, active, and not faded out by
// its own or its panels' alpha); UILabel keeps its text and effect colour,
// UISprite its sprite name and atlas, UITexture its texture and material; UIAtlas lists its sprites.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;
	public Pivot pivot = Pivot.Center;

	public float alpha { get { return color.a; } set { color.a = value; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && alphaFinal > 0.001f; } }

	// Its alpha times the alpha of each panel above it (a switched-off panel draws nothing)
	float alphaFinal
	{
		get
		{
			float a = color.a;
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIPanel p = t.GetComponent<UIPanel>();
				if (p != null) a *= p.enabled ? p.alpha : 0f;
			}
			return a;
		}
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// Fraction of the size that lies left of / below the widget's origin, from its pivot
	internal Vector2 fracaoPivo
	{
		get
		{
			int i = (int)pivot;
			return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
		}
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public UIAtlas atlas;
}

public class UITexture : UIWidget
{
	Texture textura;
	public Material material;

	// Its own texture, else the texture of its material
	public Texture mainTexture
	{
		get { return textura != null ? textura : (material != null ? material.mainTexture : null); }
		set { textura = value; }
	}
}

public class UISpriteData
{
	public string name = "";
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData s in spriteList) if (s.name == name) return s;
		return null;
	}
}
