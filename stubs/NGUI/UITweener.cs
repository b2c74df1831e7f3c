// Stand-in for NGUI's UITweener: the base of all tweens, moving a factor from 0 to 1 (or back) over time and reporting the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
	}

	public delegate void OnFinished (UITweener tween);

	public Method method = Method.Linear;

	/// <summary>
	/// Seconds of game time to wait, counted from each enable or Play, before the factor moves.
	/// </summary>
	public float delay = 0f;

	/// <summary>
	/// Seconds for the factor to go from one end to the other; zero or less jumps to the end.
	/// </summary>
	public float duration = 1f;

	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	float mFactor = 0f;
	bool mForward = true;
	float mEnableTime = 0f;
	bool mMoving = false;
	int mPlayCount = 0;

	public AnimationOrTween.Direction direction
	{
		get
		{
			return mForward ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse;
		}
	}

	void OnEnable ()
	{
		Restart();
	}

	/// <summary>
	/// Starts the delay again from now. The delay itself is read when it runs out, so a delay set
	/// right after enabling (or after AddComponent) still applies.
	/// </summary>
	void Restart ()
	{
		mEnableTime = Time.time;
		mMoving = false;
		++mPlayCount;
	}

	void Update ()
	{
		if (!mMoving)
		{
			if (Time.time < mEnableTime + delay) return;
			mMoving = true;
		}

		bool finished;

		if (duration <= 0f)
		{
			mFactor = mForward ? 1f : 0f;
			finished = true;
		}
		else
		{
			float step = Time.deltaTime / duration;
			mFactor = mForward ? mFactor + step : mFactor - step;
			finished = mForward ? (mFactor >= 1f) : (mFactor <= 0f);
			mFactor = Mathf.Clamp01(mFactor);
		}

		Sample(mFactor, finished);
		if (!finished) return;

		// A callback may replay the tween (Play, Toggle, or disable and enable it again); that
		// replay must keep running, so the tween is only switched off when none happened.
		int playCount = mPlayCount;

		if (onFinished != null) onFinished(this);

		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}

		if (playCount == mPlayCount && this != null) enabled = false;
	}

	/// <summary>
	/// Applies the value for this factor (0 = from, 1 = to) after easing. The running factor is
	/// left as it is.
	/// </summary>
	public void Sample (float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	/// <summary>
	/// Plays forward (to 1) or in reverse (to 0) from the current factor, after the delay.
	/// </summary>
	public void Play (bool forward)
	{
		mForward = forward;
		enabled = true;
		Restart();
	}

	/// <summary>
	/// Puts the factor back to the start of the current direction and applies it.
	/// </summary>
	public void Reset ()
	{
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor, false);
	}

	/// <summary>
	/// Plays in the other direction.
	/// </summary>
	public void Toggle ()
	{
		Play(!mForward);
	}

	abstract protected void OnUpdate (float factor, bool isFinished);

	/// <summary>
	/// Gets or adds the tween on go and plays it forward from 0 with no delay.
	/// </summary>
	static public T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();

		UITweener tw = comp;
		tw.duration = duration;
		tw.delay = 0f;
		tw.mFactor = 0f;
		tw.Play(true);
		return comp;
	}
}
