/*
 * Adds nothing to script_loader and inherits its download behaviour unchanged.
 */
using UnityEngine;

public class script_loaderAtlasNGUI : script_loader {
	
}
