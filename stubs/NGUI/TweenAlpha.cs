// Stand-in for NGUI's TweenAlpha: tweens the alpha of the object's UIPanel, or of its UIWidget when it has no panel.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get
		{
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null) return panel.alpha;
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) return widget.alpha;
			return 1f;
		}
		set
		{
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null)
			{
				panel.alpha = value;
				return;
			}
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) widget.alpha = value;
		}
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		alpha = from * (1f - factor) + to * factor;
	}
}
