/*
 * Holds the colour set for a category's scenery, stairs and menu.
 */
using UnityEngine;

public class script_categoriaTemplate : MonoBehaviour {
	public Color corCenario, corCenarioTomEscuro, corEscada, corMenu;
}
