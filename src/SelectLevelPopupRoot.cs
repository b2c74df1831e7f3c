/*
 * Popup opened from the level list that resets one class's progress in the current mode.
 * Confirming deletes that class's saved results and returns to the level list.
 */
using UnityEngine;

public class SelectLevelPopupRoot : BaseRoot
{
	public GameObject b_init;

	public UILabel label;

	new void Start()
	{
		base.Start();
		// Anchors b_init to the logo sprite on the background screen, which is taken from the
		// first active screen.
		b_init.GetComponent<UIAnchor>().widgetContainer = ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().capMathLogo.GetComponent<UISprite>();

		if (GameManager.instance.mode == GameLoop.modeEnum.CALCULATING_ACE) label.text = GameManager.instance.classLevel.ToString() + " - " + Localization.instance.Get("CALCUL_ACE_TITLE");
		else label.text = GameManager.instance.classLevel.ToString() + " - " + Localization.instance.Get("LIGHT_SPEED_TITLE");
	}

	public void GoToSelectLevel()
	{
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		if (SoundManager.instance.select_menu_sound != null) SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		SoundManager.instance.PlaySounds();
		ScreenManager.instance.ReplaceScreen("SelectLevel", true);
	}

	public void ConfirmReinit()
	{
		// Deletes difficulty and score for levels 1 to 6. Unlocked keys are deleted only for
		// levels 2 to 6 (i > 0). For CE1 in CALCULATING_ACE, this runs from "CE1 CALCULATING_ACE 1
		// score" up to level 6.
		for (int i = 0; i < 6; i++)
		{
			PlayerPrefs.DeleteKey(GameManager.instance.classLevel.ToString()+" "+GameManager.instance.mode.ToString()+" "+(i+1).ToString()+" difficulty");
			PlayerPrefs.DeleteKey(GameManager.instance.classLevel.ToString()+" "+GameManager.instance.mode.ToString()+" "+(i+1).ToString()+" score");
			if (i > 0) PlayerPrefs.DeleteKey(GameManager.instance.classLevel.ToString()+" "+GameManager.instance.mode.ToString()+" "+(i+1).ToString()+" unlocked");
		}
		GoToSelectLevel();
	}

}
