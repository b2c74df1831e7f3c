// Stand-in for NGUI's UIAtlas: a named list of sprite rectangles that sprites look up by name.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name;
		public Rect inner;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	/// <summary>
	/// The first sprite with that name, or null.
	/// </summary>
	public Sprite GetSprite (string name)
	{
		if (spriteList == null || name == null) return null;

		for (int i = 0; i < spriteList.Count; ++i)
		{
			Sprite s = spriteList[i];
			if (s != null && s.name == name) return s;
		}
		return null;
	}
}
