using UnityEngine;

/// <summary>
/// This script can be used to select the language used by NGUI's Localization class. You can base your choice on anything
/// you want, such as a geographical location, language used by the OS, stored user's preference, etc.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		// The popup list is guaranteed by RequireComponent.
		mList = GetComponent<UIPopupList>();
		UpdateList();
		
		// We want to receive notifications
		mList.eventReceiver = gameObject;
		mList.functionName = "OnLanguageSelection";
	}

	void UpdateList ()
	{
		// Without a Localization instance or language list, the popup keeps its existing items.
		if (Localization.instance != null && Localization.instance.languages != null)
		{
			// Clear the popup list
			mList.items.Clear();

			// Add all resource names as choices
			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset asset = Localization.instance.languages[i];
				// Empty slots in the language array are skipped; each item is the asset's name.
				if (asset != null) mList.items.Add(asset.name);
			}

			// Update the selection
			mList.selection = Localization.instance.currentLanguage;
		}
	}

	void OnLanguageSelection (string language)
	{
		if (Localization.instance != null)
		{
			// The item text is an asset name, which is what currentLanguage expects.
			Localization.instance.currentLanguage = language;
		}
	}
}
