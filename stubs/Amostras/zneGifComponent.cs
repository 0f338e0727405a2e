// Stand-in for zneGifComponent (an asset-store GIF player; its clip's eventoComplete was added by the
// game's authors). Loading keeps the GIF's bytes and reads its width from the GIF header;
// Play marks it playing. No frames are decoded or drawn.
using System;
using System.IO;
using UnityEngine;

public class zneGifClip
{
	public byte[] dados = new byte[0];
	public Action eventoComplete;
	int largura;

	internal void Carregar(byte[] dados)
	{
		this.dados = dados;
		bool gif = dados.Length >= 10 && dados[0] == 'G' && dados[1] == 'I' && dados[2] == 'F';
		largura = gif ? dados[6] | (dados[7] << 8) : 0;
		if (largura > 0 && eventoComplete != null) eventoComplete();
	}

	public int GetWidth() { return largura; }
}

public class zneGifComponent : MonoBehaviour
{
	public enum LoopType { Normal, Cycle }

	public GameObject[] _targets = new GameObject[1];
	public LoopType _loopType;
	public zneGifClip _clip = new zneGifClip();
	public bool tocando;

	public void LoadGifClipByStream(Stream stream)
	{
		MemoryStream m = new MemoryStream();
		stream.CopyTo(m);
		_clip.Carregar(m.ToArray());
	}

	public void Play() { tocando = true; }
}
