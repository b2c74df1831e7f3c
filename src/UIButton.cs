using UnityEngine;

/// <summary>
/// Similar to UIButtonColor, but also has an isEnabled property with accompanying functionality.
/// Using this script you can make sure that the collider only gets enabled when all conditions are met.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	/// <summary>
	/// Color applied when the button is disabled.
	/// </summary>

	public Color disabledColor = Color.grey;

	/// <summary>
	/// Sets the initial state.
	/// </summary>

	protected override void OnEnable ()
	{
		// A disabled button shows the disabled color straight away instead of tweening to it.
		if (isEnabled)
		{
			base.OnEnable();
		}
		else
		{
			UpdateColor(false, true);
		}
	}

	/// <summary>
	/// Hover and press are ignored while disabled, so no color feedback runs.
	/// </summary>
	public override void OnHover (bool isOver) { if (isEnabled) base.OnHover(isOver); }
	public override void OnPress (bool isPressed) { if (isEnabled) base.OnPress(isPressed);  }

	/// <summary>
	/// Whether the button should be enabled.
	/// </summary>

	public bool isEnabled
	{
		get
		{
			// Enabled state is the collider's enabled flag; with no collider the button reads as
			// disabled and the setter does nothing.
			Collider col = collider;
			return col && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (!col) return;

			// Only a real change retints, so setting the same value twice starts no tween.
			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateColor(value, false);
			}
		}
	}
	
	/// <summary>
	/// Apply the new color.
	/// </summary>
	
	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			// Save the starting color
			if (!mStarted)
			{
				mStarted = true;
				Init();
			}

			Color c = shouldBeEnabled ? defaultColor : disabledColor;
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);
			// Immediate mode jumps to the final color and stops the 0.15 s tween.
			if (immediate) { tc.color = c; tc.enabled = false; }
		}
	}
}
