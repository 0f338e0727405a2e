// Stand-in for PlanarRealtimeReflection (a Unity wiki reflection script, changed by the game's
// authors: atualizacaoDelay, the seconds between reflection renders). Plain component keeping its delay.
using UnityEngine;

public class PlanarRealtimeReflection : MonoBehaviour
{
	public float atualizacaoDelay;
}
