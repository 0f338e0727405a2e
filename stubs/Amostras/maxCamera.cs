// Stand-in for maxCamera (a Unity wiki orbit/zoom camera script). Plain component keeping its zoom rate.
using UnityEngine;

public class maxCamera : MonoBehaviour
{
	public float zoomRate = 40f;
}
