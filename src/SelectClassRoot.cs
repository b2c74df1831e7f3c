/*
 * Builds the class choice screen (CP, CE1, CE2) for the current game mode and sends taps on to the
 * next screens. On start it reads each level's saved result from PlayerPrefs. For every class
 * whose six levels are all stored as HARD with a score of 10, it parents a gold badge under that
 * class's button. The GoTo methods store the chosen question pack and class on GameManager, reset
 * the menu sound queue, then replace the screen. The first active screen is assumed to be the menu
 * background.
 */
using UnityEngine;

public class SelectClassRoot : BaseRoot
{
	/// <summary>
	/// Indexed by class (0 CP, 1 CE1, 2 CE2), so each array needs at least three entries; read by
	/// the GoToSelectLevel methods.
	/// </summary>
	public ClassPackages[] classPacks_CalculatingAce;
	public ClassPackages[] classPacks_LightSpeed;

	public GameObject GoldChest;
	public GameObject GoldHouglass;
	public GameObject button_CP;
	public GameObject button_CE1;
	public GameObject button_CE2;

	public MenuBackgroundRoot mbs;

	/// <summary>
	/// Shared by the three badge checks, so it is set back to true before the CE1 and CE2 checks.
	/// </summary>
	bool success = true; // To know if the class is completed

	new void Start()
	{
		base.Start();
		// Takes MenuBackgroundRoot from index 0 of the active screens.
		mbs = ScreenManager.instance.GetActiveScreens()[0].GetComponent<MenuBackgroundRoot>();
		mbs.informationButton.GetComponent<BoxCollider>().enabled = true;
		mbs.alnotroLogo.GetComponent<BoxCollider>().enabled = true;
		// CP
		for(int i = 1;i < 7;i++)
			if (PlayerPrefs.GetString("CP "+GameManager.instance.mode.ToString()+" "+i.ToString()+" difficulty") != "HARD" || PlayerPrefs.GetInt("CP "+GameManager.instance.mode.ToString()+" "+i.ToString()+" score") != 10)
				success = false;
		// After the loop, success is still true only if levels 1 to 6 all have keys like "CP
		// CALCULATING_ACE 3 difficulty" equal to "HARD" and "... score" equal to 10. An unplayed
		// level reads "" and 0 and fails, as does a MEDIUM level scored 10.
		if (success) // Display the badge
		{
			GameObject badge;
			// Calculating Ace uses the chest sprite, which gets its own scale and depth 40. The
			// other mode uses the hourglass, copied onto this screen's layer at a much smaller
			// scale.
			if (GameManager.instance.mode == GameLoop.modeEnum.CALCULATING_ACE)
			{
				badge = Instantiate(GoldChest) as GameObject;
				badge.transform.parent = button_CP.transform;
				badge.transform.localPosition = new Vector3(281f,-47f,0f);
				badge.transform.localScale = new Vector3(132f,136f);
				badge.GetComponent<UISprite>().depth = 40;
			}
			else
			{
				badge = Instantiate(GoldHouglass) as GameObject;
				badge.layer = gameObject.layer;
				badge.transform.parent = button_CP.transform;
				badge.transform.localPosition = new Vector3(290f,-47f,-10f);
				badge.transform.localScale = new Vector3(0.22f,0.22f);
			}
		}
		// CE1
		success = true;
		// Same check for the CE1 keys; the badge code below differs only in its parent button.
		for(int i = 1;i < 7;i++)
			if (PlayerPrefs.GetString("CE1 "+GameManager.instance.mode.ToString()+" "+i.ToString()+" difficulty") != "HARD" || PlayerPrefs.GetInt("CE1 "+GameManager.instance.mode.ToString()+" "+i.ToString()+" score") != 10)
				success = false;
		if (success) // Display the badge
		{
			GameObject badge;
			if (GameManager.instance.mode == GameLoop.modeEnum.CALCULATING_ACE)
			{
				badge = Instantiate(GoldChest) as GameObject;
				badge.transform.parent = button_CE1.transform;
				badge.transform.localPosition = new Vector3(281f,-47f,0f);
				badge.transform.localScale = new Vector3(132f,136f);
				badge.GetComponent<UISprite>().depth = 40;
			}
			else
			{
				badge = Instantiate(GoldHouglass) as GameObject;
				badge.layer = gameObject.layer;
				badge.transform.parent = button_CE1.transform;
				badge.transform.localPosition = new Vector3(290f,-47f,-10f);
				badge.transform.localScale = new Vector3(0.22f,0.22f);
			}
		}
		// CE2
		success = true;
		// Same check for CE2.
		for(int i = 1;i < 7;i++)
			if (PlayerPrefs.GetString("CE2 "+GameManager.instance.mode.ToString()+" "+i.ToString()+" difficulty") != "HARD" || PlayerPrefs.GetInt("CE2 "+GameManager.instance.mode.ToString()+" "+i.ToString()+" score") != 10)
				success = false;
		if (success) // Display the badge
		{
			GameObject badge;
			if (GameManager.instance.mode == GameLoop.modeEnum.CALCULATING_ACE)
			{
				badge = Instantiate(GoldChest) as GameObject;
				badge.transform.parent = button_CE2.transform;
				badge.transform.localPosition = new Vector3(281f,-47f,0f);
				badge.transform.localScale = new Vector3(132f,136f);
				badge.GetComponent<UISprite>().depth = 40;
			}
			else
			{
				badge = Instantiate(GoldHouglass) as GameObject;
				badge.layer = gameObject.layer;
				badge.transform.parent = button_CE2.transform;
				badge.transform.localPosition = new Vector3(290f,-47f,-10f);
				badge.transform.localScale = new Vector3(0.22f,0.22f);
			}
		}
		// Shows the logo and information button again and re-enables their colliders, because
		// SelectLevelRoot hides them.
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().alnotroLogo.SetActive(true);
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().alnotroLogo.GetComponent<BoxCollider>().enabled = true;
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().informationButton.SetActive(true);
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().informationButton.GetComponent<BoxCollider>().enabled = true;

		// Only appends the select sound to the queue; nothing here starts playback.
		if (SoundManager.instance.select_menu_sound != null) SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
	}
	/// <summary>
	/// Picks pack index 0 for the current mode and sets the class to CP. It then stops any sound,
	/// leaves only the select sound queued, plays it and replaces this screen with the level list.
	/// The CE1 and CE2 handlers do the same with indexes 1 and 2.
	/// </summary>
	public void GoToSelectLevelCP()
	{
		// Unity names an instantiated prefab with a "(Clone)" suffix, so the tap is ignored while
		// a quit popup instance exists.
		if (GameObject.Find("QuitPopUp(Clone)") == null)
		{
			if (GameManager.instance.mode == GameLoop.modeEnum.CALCULATING_ACE) GameManager.instance.questions_packages = classPacks_CalculatingAce[0];
			else GameManager.instance.questions_packages = classPacks_LightSpeed[0];
			GameManager.instance.classLevel = GameManager.classEnum.CP;
			SoundManager.instance.StopSounds();
			SoundManager.instance.samples.Clear();
			if (SoundManager.instance.select_menu_sound != null) SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
			SoundManager.instance.PlaySounds();
			ScreenManager.instance.ReplaceScreen("SelectLevel", true);
		}
	}
	public void GoToSelectLevelCE1()
	{
		if (GameObject.Find("QuitPopUp(Clone)") == null)
		{
			if (GameManager.instance.mode == GameLoop.modeEnum.CALCULATING_ACE) GameManager.instance.questions_packages = classPacks_CalculatingAce[1];
			else GameManager.instance.questions_packages = classPacks_LightSpeed[1];
			GameManager.instance.classLevel = GameManager.classEnum.CE1;
			SoundManager.instance.StopSounds();
			SoundManager.instance.samples.Clear();
			if (SoundManager.instance.select_menu_sound != null) SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
			SoundManager.instance.PlaySounds();
			ScreenManager.instance.ReplaceScreen("SelectLevel", true);
		}
	}
	public void GoToSelectLevelCE2()
	{
		if (GameObject.Find("QuitPopUp(Clone)") == null)
		{
			if (GameManager.instance.mode == GameLoop.modeEnum.CALCULATING_ACE) GameManager.instance.questions_packages = classPacks_CalculatingAce[2];
			else GameManager.instance.questions_packages = classPacks_LightSpeed[2];
			GameManager.instance.classLevel = GameManager.classEnum.CE2;
			SoundManager.instance.StopSounds();
			SoundManager.instance.samples.Clear();
			if (SoundManager.instance.select_menu_sound != null) SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
			SoundManager.instance.PlaySounds();
			ScreenManager.instance.ReplaceScreen("SelectLevel", true);
		}
	}
	
	public void GoToInformations()
	{
		// Records this screen as the one the information screen was opened from.
		GameManager.instance.infoScreen_origin = "SelectClass";
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		if (SoundManager.instance.select_menu_sound != null) SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		SoundManager.instance.PlaySounds();
		ScreenManager.instance.ReplaceScreen("Informations", true);
	}
	
	public void GoToSelectMode()
	{
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		if (SoundManager.instance.select_menu_sound != null) SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		SoundManager.instance.PlaySounds();
		ScreenManager.instance.ReplaceScreen("SelectMode", true);
	}
}
