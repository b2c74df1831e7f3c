/*
 * NGUI tweener that counts the leading number of a label from `from` to `to`. It writes the text
 * back in "N/10" form and plays the AudioSource on the same GameObject each time the shown integer
 * changes. Begin takes the starting value from whatever number the label shows.
 */
using UnityEngine;

/// <summary>
/// Tween the numeric value of a label.
/// </summary>

[AddComponentMenu("NGUI/Tween/Numeric Label")]
public class TweenNumericLabel : UITweener
{
	private UILabel mLabel;
	
	public int from = 1;
	public int to = 1;
		
	public int numericalValue
	{
		get
		{
			if (mLabel != null)
			{
				// Reads the text before the first '/', for example "7/10" gives 7. Text without a
				// leading integer makes int.Parse throw.
				string[] t = mLabel.text.Split('/');
				return int.Parse(t[0]);
			}
			return 0;
		}
		set
		{
			if (mLabel != null)
			{
				mLabel.text = value.ToString()+"/10";
			}
		}
	}
	
	void Awake() 
	{ 
		mLabel = GetComponentInChildren<UILabel>();
	}
	
	/// <summary>
	/// Tween's update function -- interpolate between the 'from' value and the 'to' value.
	/// </summary>
	
	protected override void OnUpdate (float factor, bool isFinished) 
	{ 
		// Lerp clamps the factor and the cast truncates. From 3 to 8 at factor 0.5 gives 5.5, so
		// 5; `to` is reached only at factor 1 when counting up.
		int newValue = (int)Mathf.Lerp(from, to, factor);
		 
		if(this.numericalValue != newValue)
		{
			this.numericalValue = newValue;
			this.GetComponent<AudioSource>().Play();
		}
	}
	
	/// <summary>
	/// Starts the tweening operation. 
	/// </summary>
	static public TweenNumericLabel Begin (GameObject go, float duration, int targetValue)
	{
		TweenNumericLabel comp = UITweener.Begin<TweenNumericLabel>(go, duration);
		comp.from = comp.numericalValue;
		comp.to = targetValue;

		// A zero or negative duration jumps straight to the final value and disables the tween.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
