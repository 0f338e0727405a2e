// Stand-in for Cartoon FX (Jean Moreno, asset store): CFX3_AutoStopLoopedEffect stops its effect after
// effectDuration seconds; CFX_AutoDestructShuriken removes the effect's object once it has stopped
// (there are no particles here, so an effect without an auto-stop has ended at once).
using UnityEngine;

public class CFX3_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;
	internal bool parado;
	float decorrido;

	void Update()
	{
		decorrido += Time.deltaTime;
		if (decorrido >= effectDuration) parado = true;
	}
}

public class CFX_AutoDestructShuriken : MonoBehaviour
{
	void Update()
	{
		CFX3_AutoStopLoopedEffect parada = GetComponent<CFX3_AutoStopLoopedEffect>();
		if (parada == null || parada.parado) Destroy(gameObject);
	}
}
