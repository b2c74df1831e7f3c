/*
 * Buttons of an about screen. Each handler plays the menu-select sound first: it stops playback,
 * leaves only that clip (if set) in SoundManager's samples and plays it. The handlers open
 * Informations, route to the website through ParentalLock, or tint the link label.
 */
using System;
using UnityEngine;

public class ConcerningRoot : BaseRoot
{
	public UILabel link;
	
	public void GoToInformations()
	{
		SoundManager.instance.StopSounds ();
		SoundManager.instance.samples.Clear ();
		if (SoundManager.instance.select_menu_sound != null) {
			SoundManager.instance.samples.Add (SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds ();
	    ScreenManager.instance.ReplaceScreen("Informations", true);
		
	}
	
    public void OpenWebSite()
    {
		SoundManager.instance.StopSounds ();
		SoundManager.instance.samples.Clear ();
		if (SoundManager.instance.select_menu_sound != null) {
			SoundManager.instance.samples.Add (SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds ();
        GameManager.instance.parentalAcces = GameManager.ParentalAccess.WEBSITE;
        // With three or more active screens no lock is pushed, but the purpose and target below
        // are still set.
        if (ScreenManager.instance.GetActiveScreens().Count < 3)
        {
            ScreenManager.instance.PushScreen("ParentalLock", null);
        }
        // Index 0 must carry a MenuBackgroundRoot, because unlike the buy popups this line does
        // not check for null.
        ScreenManager.instance.GetActiveScreens()[0].GetComponent<MenuBackgroundRoot>().canBack = false;
        GameManager.instance.parentalTarget = ScreenManager.instance.GetActiveScreens()[0].gameObject;
    }
    
    public void ChangeColorOn()
    {
		SoundManager.instance.StopSounds ();
		SoundManager.instance.samples.Clear ();
		if (SoundManager.instance.select_menu_sound != null) {
			SoundManager.instance.samples.Add (SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds ();
        link.color = Color.gray;
    }
    
    public void ChangeColorOff()
    {
		SoundManager.instance.StopSounds ();
		SoundManager.instance.samples.Clear ();
		if (SoundManager.instance.select_menu_sound != null) {
			SoundManager.instance.samples.Add (SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds ();
        // Resets the link from the grey hover tint to its fixed colour.
        link.color = new Color(0.54901963f, 0.3882353f, 0.27058825f);
    }
}
