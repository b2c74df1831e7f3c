/*
 * Returns to Informations after swapping the sound queue for the menu-select clip, if one is set.
 */
using UnityEngine;

public class RulesRoot : BaseRoot {

	public void GoToInformations()
	{
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		if(SoundManager.instance.select_menu_sound != null) {
			SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds();
		ScreenManager.instance.ReplaceScreen("Informations");
	}
}
