// Stand-in for NGUI's TweenScale: tweens transform.localScale from one value to another.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	public Vector3 scale
	{
		get
		{
			return transform.localScale;
		}
		set
		{
			transform.localScale = value;
		}
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		scale = from * (1f - factor) + to * factor;
	}

	/// <summary>
	/// Tweens from the current scale to the given one; zero or less duration jumps there at once.
	/// </summary>
	static public TweenScale Begin (GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
