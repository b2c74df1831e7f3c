// Stand-in for NGUI's UILabel: a widget holding its text and the layout settings the game assigns; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";
	UIFont mFont;
	int mMaxLineCount = 0;
	int mLineWidth = 0;
	bool mShrinkToFit = false;

	/// <summary>
	/// Never null: null is stored as the empty string.
	/// </summary>
	public string text
	{
		get
		{
			return mText;
		}
		set
		{
			mText = (value == null) ? "" : value;
		}
	}

	public UIFont font
	{
		get
		{
			return mFont;
		}
		set
		{
			mFont = value;
		}
	}

	public int maxLineCount
	{
		get
		{
			return mMaxLineCount;
		}
		set
		{
			mMaxLineCount = value;
		}
	}

	public int lineWidth
	{
		get
		{
			return mLineWidth;
		}
		set
		{
			mLineWidth = value;
		}
	}

	public bool shrinkToFit
	{
		get
		{
			return mShrinkToFit;
		}
		set
		{
			mShrinkToFit = value;
		}
	}
}
