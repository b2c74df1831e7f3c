/*
 * Runs the information screen shown above the menu background. On start it hides the background's
 * logo and information button, and also its buy button when nothing is purchased. GoToPrevious
 * shows them again before returning to the screen stored in infoScreen_origin. Each handler first
 * swaps the sound queue for the menu-select clip. OpenMail sends contact through the parental lock
 * screen, turns off back handling on the background and names the background as the lock's target.
 */
using UnityEngine;

public class InformationsRoot : BaseRoot {

    public InformationsRoot() {
    }

    // Use this for initialization
    void Start () {
        base.Start();
        if (!GameManager.instance.purchased) {
            // Index 0 of the active screens is the menu background, whose MenuBackgroundRoot owns
            // these buttons.
            ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().buyButton.SetActive(false);
        }
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().alnotroLogo.SetActive(false);
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().informationButton.SetActive(false);
	}
	
	public void GoToPrevious()
    {
		if (!GameManager.instance.purchased) {
			ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().buyButton.SetActive(true);
		}
        ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().alnotroLogo.SetActive(true);
        ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().informationButton.SetActive(true);
        SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		if(SoundManager.instance.select_menu_sound != null) {
			SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds();
        // MenuBackgroundRoot.GoToInformations writes this origin, so the player returns to the
        // screen that opened Informations.
        ScreenManager.instance.ReplaceScreen(GameManager.instance.infoScreen_origin);
	}
	
	public void GoToConcerning()
    {
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		if(SoundManager.instance.select_menu_sound != null) {
			SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds();
		ScreenManager.instance.ReplaceScreen("Concerning");
	}
	
	public void GoToRules()
    {
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		if(SoundManager.instance.select_menu_sound != null) {
			SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds();
		ScreenManager.instance.ReplaceScreen("Rules");
	}
	
	public void OpenMail()
    {
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		if(SoundManager.instance.select_menu_sound != null) {
			SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds();
		GameManager.instance.parentalAcces = GameManager.ParentalAccess.CONTACT;
		// The lock is pushed only while fewer than three screens are active, so repeated taps do
		// not stack locks.
		if(ScreenManager.instance.GetActiveScreens().Count < 3)
		{
			ScreenManager.instance.PushScreen("ParentalLock");
		}
		// With canBack off, the background's Update ignores the back key while the lock flow runs.
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack = false;
		GameManager.instance.parentalTarget = ScreenManager.instance.GetActiveScreens()[0].gameObject;
	}
}
