using UnityEngine;

// Mantem o objeto (uma camera) virado para o destino
public class script_olharPara : MonoBehaviour {
	public Transform destino;

	void LateUpdate() {
		if (destino != null) {
			transform.LookAt(destino);
		}
	}
}
