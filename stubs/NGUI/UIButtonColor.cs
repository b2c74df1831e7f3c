// Stand-in for NGUI's UIButtonColor: tints the target widget on hover and press, tweening back to its starting color.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	/// <summary>
	/// The object whose UIWidget is tinted; this object when left empty.
	/// </summary>
	public GameObject tweenTarget;

	public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
	public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);

	protected bool mStarted = false;
	protected Color mColor = Color.white;

	/// <summary>
	/// The color the target returns to; read from the target the first time it is needed.
	/// </summary>
	public Color defaultColor
	{
		get
		{
			if (!mStarted)
			{
				mStarted = true;
				Init();
			}
			return mColor;
		}
		set
		{
			mColor = value;
		}
	}

	void Start ()
	{
		if (!mStarted)
		{
			mStarted = true;
			Init();
		}
	}

	protected void Init ()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		mColor = (widget != null) ? widget.color : Color.white;
	}

	/// <summary>
	/// Puts the default color back at once.
	/// </summary>
	protected virtual void OnEnable ()
	{
		if (mStarted && tweenTarget != null)
		{
			TweenColor.Begin(tweenTarget, 0f, mColor);
		}
	}

	public virtual void OnHover (bool isOver)
	{
		if (!enabled) return;
		Color c = defaultColor;
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, 0.15f, isOver ? hover : c);
	}

	public virtual void OnPress (bool isPressed)
	{
		if (!enabled) return;
		Color c = defaultColor;
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, 0.15f, isPressed ? pressed : c);
	}
}
