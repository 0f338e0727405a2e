/*
 * Drives a character's mouth by switching mouth GameObjects exposed by the script_customPlayer on
 * the same object. Each expression method first calls limpar, which deactivates the whole mouth
 * panel group. It then activates one mouth and cancels the talking loop. fala instead repeats
 * falaProcesso every 0.15 s, cycling mouth shapes until pararDeFalar or another expression cancels
 * it.
 */
using UnityEngine;

public class script_expressao : MonoBehaviour {
	private string bocaAplicada;
	private script_customPlayer customPlayer;
	/// <summary>
	/// Position in the talking cycle, from 1 to 6. It resets to 0 after 6, so the cycle starts
	/// over.
	/// </summary>
	private int falaIndice;

	// Use this for initialization
	void Start () {
		customPlayer = transform.GetComponent<script_customPlayer>();
	}

	/// <summary>
	/// Fetches customPlayer lazily, because an expression can be requested before Start has run.
	/// </summary>
	public void limpar() {
		if(customPlayer == null)
			customPlayer = transform.GetComponent<script_customPlayer>();

		customPlayer.panelCustomPlayerDesativar("boca");
	}

	public void padrao() {
		limpar();
		// With no default mouth set, this returns with the mouth cleared and the talking loop
		// still running.
		if(customPlayer.bocaPadrao == null) {
			return;
		}

		customPlayer.bocaPadrao.SetActive(true);
		CancelInvoke("falaProcesso");
	}

	public void fala() {
		// Cancelling first stops a second call from stacking another repeating loop.
		CancelInvoke("falaProcesso");
		InvokeRepeating("falaProcesso", 0.0f, 0.15f);
	}

	public void pararDeFalar() {
		CancelInvoke("falaProcesso");
		limpar();
		customPlayer.bocaPadrao.SetActive(true);
	}

	/// <summary>
	/// Each tick clears the mouth and shows the next shape: default, 5, 2, 6, 3, then 5. For
	/// example, after the sixth tick falaIndice is 0, so the next tick shows the default again.
	/// </summary>
	public void falaProcesso() {
		falaIndice++;
		limpar();

		if(falaIndice == 1) {
			customPlayer.bocaPadrao.SetActive(true);
		} else if(falaIndice == 2) {
			customPlayer.bocaFala5.SetActive(true);
		} else if(falaIndice == 3) {
			customPlayer.bocaFala2.SetActive(true);
		} else if(falaIndice == 4) {
			customPlayer.bocaFala6.SetActive(true);
		} else if(falaIndice == 5) {
			customPlayer.bocaFala3.SetActive(true);
		} else if(falaIndice == 6) {
			customPlayer.bocaFala5.SetActive(true);
			falaIndice = 0;
		}
	}

	public void fala1() {
		limpar();
		customPlayer.bocaFala1.SetActive(true);
		CancelInvoke("falaProcesso");
	}

	public void fala2() {
		limpar();
		customPlayer.bocaFala2.SetActive(true);
		CancelInvoke("falaProcesso");
	}

	public void fala3() {
		limpar();
		customPlayer.bocaFala3.SetActive(true);
		CancelInvoke("falaProcesso");
	}

	public void fala4() {
		limpar();
		customPlayer.bocaFala4.SetActive(true);
		CancelInvoke("falaProcesso");
	}

	public void fala5() {
		limpar();
		customPlayer.bocaFala5.SetActive(true);
		CancelInvoke("falaProcesso");
	}

	public void fala6() {
		limpar();
		customPlayer.bocaFala6.SetActive(true);
		CancelInvoke("falaProcesso");
	}

	public void assustado() {
		limpar();
		customPlayer.bocaAssustado.SetActive(true);
		CancelInvoke("falaProcesso");
	}

	public void muitoFeliz() {
		limpar();
		customPlayer.bocaMuitoFeliz.SetActive(true);
		CancelInvoke("falaProcesso");
	}

	public void muitoTriste() {
		limpar();
		customPlayer.bocaMuitoTriste.SetActive(true);
		CancelInvoke("falaProcesso");
	}

	public void constrangido() {
		limpar();
		customPlayer.bocaConstrangido.SetActive(true);
		CancelInvoke("falaProcesso");
	}

	public void constrangido2() {
		limpar();
		customPlayer.bocaConstrangido2.SetActive(true);
		CancelInvoke("falaProcesso");
	}

	public void triste() {
		limpar();
		customPlayer.bocaTriste.SetActive(true);
		CancelInvoke("falaProcesso");
	}
	
	public void triste2() {
		limpar();
		customPlayer.bocaTriste2.SetActive(true);
		CancelInvoke("falaProcesso");
	}

	public void triste3() {
		limpar();
		customPlayer.bocaTriste3.SetActive(true);
		CancelInvoke("falaProcesso");
	}

	public void rindo() {
		limpar();
		customPlayer.bocaRindo.SetActive(true);
		CancelInvoke("falaProcesso");
	}

	public void maravilhado() {
		limpar();
		customPlayer.bocaMaravilhado.SetActive(true);
		CancelInvoke("falaProcesso");
	}
}
