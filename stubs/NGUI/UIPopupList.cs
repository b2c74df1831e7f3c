// Stand-in for NGUI's UIPopupList: a list of choices and the current selection, reported to a receiver when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	string mSelection;

	/// <summary>
	/// Setting a different value sends functionName with it to eventReceiver.
	/// </summary>
	public string selection
	{
		get
		{
			return mSelection;
		}
		set
		{
			if (mSelection == value) return;
			mSelection = value;

			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mSelection, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
