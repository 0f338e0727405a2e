// Stand-in for HeadLookController (Unity's head-look sample script, changed by the game's authors:
// its target is the Portuguese field targetObjeto). Plain component: it keeps its target; nothing
// is drawn, so no head is turned.
using UnityEngine;

public class HeadLookController : MonoBehaviour
{
	public Transform targetObjeto;
}
