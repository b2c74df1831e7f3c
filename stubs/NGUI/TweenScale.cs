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
}
