// Stand-in for NGUI's TweenColor: tweens the color of the object's UIWidget.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>
	/// The widget's color; white, and setting does nothing, when the object has no widget.
	/// </summary>
	public Color color
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return (widget != null) ? widget.color : Color.white;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) widget.color = value;
		}
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		color = Color.Lerp(from, to, factor);
	}

	/// <summary>
	/// Tweens from the current color to the given one; zero or less duration jumps there at once.
	/// </summary>
	static public TweenColor Begin (GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
