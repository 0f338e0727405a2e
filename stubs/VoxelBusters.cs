// Stand-in for VoxelBusters Native Plugins (namespace VoxelBusters.NativePlugins: NPBinding.UI,
// NPBinding.MediaLibrary, eImageSource, ePickImageFinishReason). The device's camera and album are
// outside: picking an image is always cancelled (reason CANCELLED, no image), unless a test has
// handed a picture in through MediaLibrary.imagemEntregue, which the next pick returns (SELECTED).
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public enum eImageSource { ALBUM, CAMERA, BOTH }
	public enum ePickImageFinishReason { CANCELLED, SELECTED, FAILED }

	public class UI
	{
		public void SetPopoverPointAtLastTouchPosition() { }
	}

	public class MediaLibrary
	{
		public delegate void PickImageCompletion(ePickImageFinishReason reason, Texture2D image);

		// Test only: the picture the next PickImage returns (taken once)
		public static Texture2D imagemEntregue;

		public void PickImage(eImageSource source, float scaleFactor, PickImageCompletion onCompletion)
		{
			Texture2D imagem = imagemEntregue;
			imagemEntregue = null;
			Debug.Log("[NativePlugins] PickImage " + source + (imagem == null ? ": cancelled" : ": selected"));
			if (onCompletion == null) return;
			if (imagem == null) onCompletion(ePickImageFinishReason.CANCELLED, null);
			else onCompletion(ePickImageFinishReason.SELECTED, imagem);
		}
	}

	public static class NPBinding
	{
		public static readonly UI UI = new UI();
		public static readonly MediaLibrary MediaLibrary = new MediaLibrary();
	}
}
