// Stand-in for NGUI's UIButtonMessage: on click, sends functionName to the target object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	/// <summary>
	/// Receiver of the message; this object when left empty.
	/// </summary>
	public GameObject target;
	public string functionName;

	void OnClick ()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;

		GameObject go = (target != null) ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
