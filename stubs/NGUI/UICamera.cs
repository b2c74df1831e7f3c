// Stand-in for NGUI's UICamera: the event mask of a UI camera, the input focus flag, and Tap, through which a host delivers a touch.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// Layers whose objects receive touches; 0 blocks every touch on this camera's UI.
	/// </summary>
	public LayerMask eventReceiverMask = -1;

	/// <summary>
	/// True while a text input has focus, so key bindings stay quiet.
	/// </summary>
	static public bool inputHasFocus = false;

	/// <summary>
	/// Host-facing: a touch on go, as NGUI delivers it (OnPress true, OnPress false, OnClick).
	/// It reaches go only when go is active in the hierarchy, has an enabled Collider, and the
	/// UICamera under its root (if any) has go's layer in its mask. Returns whether it reached.
	/// </summary>
	static public bool Tap (GameObject go)
	{
		if (!CanTap(go)) return false;

		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>
	/// Host-facing: whether a touch on go would reach it.
	/// </summary>
	static public bool CanTap (GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;

		Collider col = go.GetComponent<Collider>();
		if (col == null || !col.enabled) return false;

		UICamera cam = go.transform.root.GetComponentInChildren<UICamera>();
		return cam == null || (cam.eventReceiverMask.value & (1 << go.layer)) != 0;
	}
}
