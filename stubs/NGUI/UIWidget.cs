// Stand-in for NGUI's UIWidget: the base of every drawn element, reduced to its color, alpha and depth.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;
	int mDepth = 0;

	public Color color
	{
		get
		{
			return mColor;
		}
		set
		{
			mColor = value;
		}
	}

	/// <summary>
	/// The alpha of color; setting it keeps r, g and b.
	/// </summary>
	public float alpha
	{
		get
		{
			return mColor.a;
		}
		set
		{
			Color c = mColor;
			c.a = value;
			mColor = c;
		}
	}

	public int depth
	{
		get
		{
			return mDepth;
		}
		set
		{
			mDepth = value;
		}
	}

	/// <summary>
	/// Nothing to adjust on a plain widget; sprites override it.
	/// </summary>
	public virtual void MakePixelPerfect ()
	{
	}
}
