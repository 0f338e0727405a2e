/*
 * Rotates the customised character around its vertical axis while the mouse or a touch drags from
 * the right 35% of the screen. Mouse and touch are tracked separately. Rotation begins 0.1 s after
 * the press, and a started drag keeps rotating wherever it moves until release.
 */
using UnityEngine;

public class script_rotacaoPersonagem : MonoBehaviour {
	private bool emRotacaoMouse;
	private bool emRotacaoTouch;
	private float touchTime;

	void Update () {
		if(Input.GetMouseButton(0) == false && emRotacaoMouse)
			emRotacaoMouse = false;

		if(Input.GetMouseButton(0) && emRotacaoMouse == false)
			touchTime = Time.time;

		if(Input.GetMouseButton(0) || emRotacaoMouse) {
			// For example, on a 1000-pixel-wide screen a press beyond x = 650 starts rotation.
			if(Input.mousePosition.x > Screen.width * .65f)
				emRotacaoMouse = true;

			if(emRotacaoMouse && Time.time - touchTime > 0.1f)
				if(GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>().customPlayer != null)
					GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>().customPlayer.transform.Rotate(0, Input.GetAxis("Mouse X") * -4, 0);
		}

		if(Input.touchCount == 0 && emRotacaoTouch)
			emRotacaoTouch = false;

		if(Input.touchCount > 0 && emRotacaoTouch == false)
			touchTime = Time.time;

		if(Input.touchCount > 0 || emRotacaoTouch) {
			if(Input.touches[0].position.x > Screen.width * .65f)
				emRotacaoTouch = true;

			if(emRotacaoTouch && Time.time - touchTime > 0.1f)
				if(GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>().customPlayer != null)
					GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>().customPlayer.transform.Rotate(0, Input.touches[0].deltaPosition.x * -1, 0);
		}
	}
}
