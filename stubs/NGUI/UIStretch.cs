// Stand-in for NGUI's UIStretch: the relative size setting of a stretch; nothing is resized.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
	/// <summary>
	/// A field, so the game can assign relativeSize.y alone.
	/// </summary>
	public Vector2 relativeSize = new Vector2(1f, 1f);
}
