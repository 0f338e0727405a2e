using UnityEngine;

// Gira o objeto sem parar (graus por segundo em cada eixo)
public class script_rotacao : MonoBehaviour {
	public Vector3 velocidade = new Vector3(0, 0, -180);

	void Update() {
		transform.Rotate(velocidade * Time.deltaTime);
	}
}
