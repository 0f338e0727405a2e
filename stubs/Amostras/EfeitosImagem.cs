// Stand-in for Unity's Standard Assets image effects (BloomAndLensFlares, BlurEffect) and for the
// Glow 11 asset (namespace Glow11, component Glow11 with its settings). Plain camera components:
// nothing is rendered; they keep what the game sets.
using UnityEngine;

public class BloomAndLensFlares : MonoBehaviour
{
	public float bloomIntensity = 1f;
}

public class BlurEffect : MonoBehaviour
{
}

namespace Glow11
{
	public class Glow11 : MonoBehaviour
	{
		public Settings settings = new Settings();

		public class Settings
		{
			public float innerStrength = 1f;
			public float outerStrength = 1f;
		}
	}
}
