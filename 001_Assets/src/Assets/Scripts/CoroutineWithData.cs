using UnityEngine;
using System.Collections;

// Roda uma rotina (como fug.w) e guarda o ultimo WWW que ela entregou e o texto dele
public class CoroutineWithData {
	public Coroutine coroutine { get; private set; }
	public WWW www;
	public string text = string.Empty;
	private IEnumerator target;

	public CoroutineWithData(MonoBehaviour owner, IEnumerator target) {
		this.target = target;
		this.coroutine = owner.StartCoroutine(Run());
	}

	private IEnumerator Run() {
		while (target.MoveNext()) {
			yield return target.Current;
			if (target.Current is WWW) {
				www = (WWW)target.Current;
				text = fug.processarWebReq(www);
			}
		}
	}
}
