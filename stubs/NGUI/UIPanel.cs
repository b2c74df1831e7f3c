// Stand-in for NGUI's UIPanel: the group of widgets under it, reduced to the alpha it multiplies them by.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;

	public float alpha
	{
		get
		{
			return mAlpha;
		}
		set
		{
			mAlpha = value;
		}
	}
}
