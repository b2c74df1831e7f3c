// Stand-in for NGUI's UIRoot: the top of a UI hierarchy, holding the scaling settings the game assigns.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		PixelPerfect,
		FixedSize,
	}

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
}
