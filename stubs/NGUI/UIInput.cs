// Stand-in for NGUI's UIInput: a text field holding value; the host types into it and submits it (HostType).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// The input being submitted, while its submit message runs.
	public static UIInput current;

	// The label that shows the text (the first UILabel below the field when not set).
	public UILabel label;

	[SerializeField] string mValue = "";
	bool mSelected;

	void Start()
	{
		if (mValue.Length > 0) ShowValue();
	}

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			mValue = value;
			ShowValue();
		}
	}

	void ShowValue()
	{
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label != null) label.text = mValue;
	}

	// Whether the field has the keyboard focus.
	public bool selected
	{
		get { return mSelected; }
		set { mSelected = value; }
	}

	// The host's typing: focus the field, replace its text, press Enter.
	// Enter sends OnSubmit to the field's object (where the game's submit handler sits) and drops the focus.
	public void HostType(string text)
	{
		selected = true;
		value = text;
		current = this;
		gameObject.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
		current = null;
		selected = false;
	}
}
