/*
 * Fades alvo through cores in an endless loop; each fade lasts exactly the five-second repeat
 * interval.
 */
using UnityEngine;

public class script_alternadorCor : MonoBehaviour {

	public Color[] cores;
	public Transform alvo;
	private int indice;

	// Use this for initialization
	void Start () {
		InvokeRepeating("alternar", 0.0f, 5.0f);
	}

	void alternar() {
		iTween.ColorTo(alvo.gameObject, iTween.Hash("color", cores[indice], "time", 5.0f, "easetype", "linear"));
		indice++;
		// Wraps back to the first colour after the last one.
		if(indice == cores.Length)
			indice = 0;
	}
}
