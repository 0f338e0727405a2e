using UnityEngine;

// O volume a que o som do objeto volta depois de abafado (o escolhido pelo jogador)
public class script_volumeOriginal : MonoBehaviour {
	public float volume = 1f;
}
