// Stand-in for NGUI's UISprite, UISlicedSprite and UIFilledSprite: a widget showing a named sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
	}

	UIAtlas mAtlas;
	string mSpriteName;

	public UIAtlas atlas
	{
		get
		{
			return mAtlas;
		}
		set
		{
			mAtlas = value;
		}
	}

	public string spriteName
	{
		get
		{
			return mSpriteName;
		}
		set
		{
			mSpriteName = value;
		}
	}

	public virtual Type type
	{
		get
		{
			return Type.Simple;
		}
	}

	/// <summary>
	/// The atlas's sprite named spriteName, or null when there is no atlas or no such sprite.
	/// </summary>
	public UIAtlas.Sprite GetAtlasSprite ()
	{
		if (mAtlas == null) return null;
		return mAtlas.GetSprite(mSpriteName);
	}

	/// <summary>
	/// Scales the object to the sprite's inner size, one unit per pixel; without a sprite nothing changes.
	/// </summary>
	public override void MakePixelPerfect ()
	{
		UIAtlas.Sprite sp = GetAtlasSprite();
		if (sp == null) return;
		transform.localScale = new Vector3(sp.inner.width, sp.inner.height, 1f);
	}
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
	/// <summary>
	/// How much of the sprite is shown, from 0 to 1.
	/// </summary>
	public float fillAmount = 1f;
}
