// Stand-in for NGUI's UIAnchor: the settings of an anchor (container and offset); nothing is repositioned.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public UIWidget widgetContainer;

	/// <summary>
	/// A field, so the game can assign relativeOffset.x alone.
	/// </summary>
	public Vector2 relativeOffset = new Vector2(0f, 0f);
}
