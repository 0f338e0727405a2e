using UnityEngine;

public class Conectividade {
	public static bool internetDisponivel() {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
