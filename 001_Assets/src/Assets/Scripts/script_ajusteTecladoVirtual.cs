/*
 * Stores keyboard-adjustment settings; OnSelect is an empty overridable hook.
 */
using UnityEngine;

public class script_ajusteTecladoVirtual : MonoBehaviour {
	public string panelReferencia;
	public float alturaTextoFoco;
	public float alturaTextoSemFoco;
	
	protected virtual void OnSelect (bool isSelected) {
	}
}
