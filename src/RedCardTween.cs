/*
 * NGUI tweener that moves and scales a card together by linear interpolation on the tween factor.
 * Begin starts it from the current position toward a given one, and the scale endpoints stay as
 * set on the component.
 */
using UnityEngine;

public class RedCardTween : UITweener
{
	public Vector3 fromScale;
	public Vector3 toScale;
	public Vector3 fromPosition;
	public Vector3 toPosition;
	private Transform mTrans;
	private UITable mTable;
	
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	
	public Vector3 position { get { return cachedTransform.localPosition; } set { cachedTransform.localPosition = value; } }
	
	public Vector3 scale { get { return cachedTransform.localScale; } set { cachedTransform.localScale = value; } }
	
	protected override void OnUpdate(float factor, bool isFinished)
	{
		// Factor 0 gives the from values and 1 the to values; at 0.5, going from (0,0,0) to
		// (100,0,0), the card sits at (50,0,0).
		cachedTransform.localPosition = (fromPosition * (1.0f - factor) + toPosition * factor);
		cachedTransform.localScale = (fromScale * (1.0f - factor) + toScale * factor);
	}
	
	static public RedCardTween Begin(GameObject go, float duration, Vector3 pos)
	{
		RedCardTween comp = UITweener.Begin<RedCardTween>(go, duration);
		comp.fromPosition = comp.position;
		comp.toPosition = pos;
		
		// A zero or negative duration jumps straight to the end state and disables the tween.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
