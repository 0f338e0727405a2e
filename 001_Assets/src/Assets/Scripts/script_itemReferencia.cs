/*
 * Holds a reference to a template Transform that other scripts clone.
 */
using UnityEngine;

public class script_itemReferencia : MonoBehaviour {
	public Transform item;	
}
