// Stand-in for NGUI (Tasharen Entertainment): input widgets and event delegates. UIInput keeps its
// value (shown on its label) and runs its onSubmit delegates on Submit(); UIToggle, UISlider keep
// their values; EventDelegate wraps a callback, Add puts it in a list once, Execute runs a list.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public void Execute()
	{
		if (callback != null) callback();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list) if (d.callback == callback) return d;
		EventDelegate novo = new EventDelegate(callback);
		list.Add(novo);
		return novo;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}

public class UIInput : MonoBehaviour
{
	string _value = "";
	public UILabel label;
	public bool isSelected;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	public string value
	{
		get { return _value; }
		set { _value = value ?? ""; UpdateLabel(); }
	}

	public void UpdateLabel()
	{
		if (label != null) label.text = _value;
	}

	public void Submit()
	{
		EventDelegate.Execute(onSubmit);
	}
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UISlider : MonoBehaviour
{
	public float value = 1f;
}
