// Stand-in for the Image Pickers asset (IPTextPicker, IPNumberPicker: scrolling pickers for NGUI).
// Plain components: the text picker keeps its labels (sized in the scene) and selected index, the
// number picker its current value; the Reset… calls set what is read back.
using UnityEngine;

public class IPTextPicker : MonoBehaviour
{
	public string[] labelsText = new string[0];
	public int SelectedIndex { get; private set; }

	public void ResetWidgets() { }
	public void ResetPickerAtContentIndex(int index) { SelectedIndex = index; }
}

public class IPNumberPicker : MonoBehaviour
{
	public int CurrentValue { get; private set; }

	public void ResetPickerAtValue(int value) { CurrentValue = value; }
}
