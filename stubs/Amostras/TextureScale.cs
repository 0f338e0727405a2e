// Stand-in for TextureScale (a Unity wiki script): Bilinear resizes a Texture2D in place, each new
// pixel the bilinear blend of the four source pixels around its centre.
using UnityEngine;

public static class TextureScale
{
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		Color[] origem = tex.GetPixels();
		int w = tex.width, h = tex.height;
		Color[] novo = new Color[newWidth * newHeight];
		for (int y = 0; y < newHeight; y++)
		{
			float v = Mathf.Clamp((y + 0.5f) * h / newHeight - 0.5f, 0f, h - 1);
			int y0 = (int)v, y1 = Mathf.Min(y0 + 1, h - 1);
			float fy = v - y0;
			for (int x = 0; x < newWidth; x++)
			{
				float u = Mathf.Clamp((x + 0.5f) * w / newWidth - 0.5f, 0f, w - 1);
				int x0 = (int)u, x1 = Mathf.Min(x0 + 1, w - 1);
				float fx = u - x0;
				Color baixo = Color.Lerp(origem[y0 * w + x0], origem[y0 * w + x1], fx);
				Color cima = Color.Lerp(origem[y1 * w + x0], origem[y1 * w + x1], fx);
				novo[y * newWidth + x] = Color.Lerp(baixo, cima, fy);
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(novo);
		tex.Apply();
	}
}
