// Stand-in for NGUI's Localization: loads "KEY = value" language files and looks keys up.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	/// <summary>
	/// The Localization of the scene: the last one awoken, else any found.
	/// </summary>
	static public Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(Localization)) as Localization;
			}
			return mInstance;
		}
	}

	public TextAsset[] languages;

	string mLanguage;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	/// <summary>
	/// Name of the loaded language. Setting it loads the asset of that name from languages, else
	/// from Resources; when neither exists nothing changes.
	/// </summary>
	public string currentLanguage
	{
		get
		{
			return mLanguage;
		}
		set
		{
			if (string.IsNullOrEmpty(value) || value == mLanguage) return;

			TextAsset asset = null;
			if (languages != null)
			{
				for (int i = 0; i < languages.Length; ++i)
				{
					if (languages[i] != null && languages[i].name == value)
					{
						asset = languages[i];
						break;
					}
				}
			}
			if (asset == null) asset = Resources.Load(value) as TextAsset;
			if (asset != null) Load(asset);
		}
	}

	void Awake ()
	{
		mInstance = this;

		if (string.IsNullOrEmpty(mLanguage) && languages != null && languages.Length > 0 && languages[0] != null)
		{
			Load(languages[0]);
		}
	}

	/// <summary>
	/// The value for key, or the key itself when it is missing.
	/// </summary>
	public string Get (string key)
	{
		string val;
		if (key != null && mDictionary.TryGetValue(key, out val)) return val;
		return key;
	}

	/// <summary>
	/// Reads "KEY = value" lines: split on the first '=', both sides trimmed; blank lines, lines
	/// starting with "//" and lines without '=' are skipped; a later key replaces an earlier one.
	/// </summary>
	void Load (TextAsset asset)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		string text = asset.text;

		if (text != null)
		{
			string[] lines = text.Split('\n');
			for (int i = 0; i < lines.Length; ++i)
			{
				string line = lines[i].Trim();
				if (line.Length == 0 || line.StartsWith("//")) continue;

				int eq = line.IndexOf('=');
				if (eq < 0) continue;

				string key = line.Substring(0, eq).Trim();
				string val = line.Substring(eq + 1).Trim();
				if (key.Length > 0) dict[key] = val;
			}
		}

		mDictionary = dict;
		mLanguage = asset.name;
	}
}
