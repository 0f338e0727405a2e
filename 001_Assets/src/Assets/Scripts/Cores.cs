using UnityEngine;

public class Cores {
	public static float tolerancia = 0.25f;

	// Troca pela cor nova a cor que a textura tem no ponto (hintX, hintY), mantendo o sombreado de cada pixel
	public static Texture substituirCorTextura(Color cor, Texture2D textura, int hintX, int hintY) {
		Color referencia = textura.GetPixel(hintX, hintY);
		float brilhoReferencia = Mathf.Max(referencia.r, Mathf.Max(referencia.g, referencia.b));
		Color[] pixels = textura.GetPixels();
		for (int i = 0; i < pixels.Length; i++) {
			Color p = pixels[i];
			if (Mathf.Abs(p.r - referencia.r) + Mathf.Abs(p.g - referencia.g) + Mathf.Abs(p.b - referencia.b) <= tolerancia * 3f) {
				float brilho = brilhoReferencia > 0f ? Mathf.Max(p.r, Mathf.Max(p.g, p.b)) / brilhoReferencia : 1f;
				pixels[i] = new Color(cor.r * brilho, cor.g * brilho, cor.b * brilho, p.a);
			}
		}
		Texture2D nova = new Texture2D(textura.width, textura.height);
		nova.SetPixels(pixels);
		nova.Apply();
		return nova;
	}
}
