// Stand-in for NGUI's UICheckbox: an on/off state toggled by clicks and reported to a receiver.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked = false;

	/// <summary>
	/// Setting a new value updates the check sprite and sends functionName with the new state to eventReceiver.
	/// </summary>
	public bool isChecked
	{
		get
		{
			return mChecked;
		}
		set
		{
			if (mChecked == value) return;
			mChecked = value;

			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnClick ()
	{
		if (enabled) isChecked = !isChecked;
	}
}
