// Stand-in for NGUI's UICheckbox: an on/off state toggled by clicks, shown by a check sprite and reported to a receiver.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	/// <summary>
	/// Shown (alpha 1) when checked, hidden (alpha 0) when not; may be left empty.
	/// </summary>
	public UISprite checkSprite;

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
			UpdateSprite();

			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void Start ()
	{
		UpdateSprite();
	}

	void OnClick ()
	{
		if (enabled) isChecked = !isChecked;
	}

	void UpdateSprite ()
	{
		if (checkSprite != null) checkSprite.alpha = mChecked ? 1f : 0f;
	}
}
