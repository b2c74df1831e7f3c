/*
 * Drives the mode selection menu. On Start it re-enables the colliders of the background screen's
 * information button and logo. It hides the purchase buttons once the game is bought. It adds a
 * gold badge to a mode's button only when all eighteen stored levels of that mode are at HARD
 * difficulty with a score of 10. Navigation handlers replace the menu sound queue, play it and
 * replace the screen. Purchase and restore go through a parental lock screen and then Shop
 * callbacks. Each step toggles canBack on the first active screen's MenuBackgroundRoot, blocking
 * back navigation while a store operation runs and restoring it on failure or cancel.
 */
using UnityEngine;

public class SelectModeRoot : BaseRoot
{
	public MenuBackgroundRoot mbs;
	public GameObject GoldChest;
	public GameObject GoldHouglass;
	public GameObject buttonCM;
	public GameObject buttonSM;
	public GameObject buyButton;
	public GameObject restoreButton;
	public Transform panel;
	private GameObject badge;
	/// <summary>
	/// Starts true and is cleared by any level that fails the check; it is reset to true before the
	/// second mode is checked.
	/// </summary>
	private bool success = true;
	
	// Use this for initialization
	public void Start()
	{
		base.Start();
		
		// Assumes the first active screen is the menu background and carries a MenuBackgroundRoot.
		mbs = ScreenManager.instance.GetActiveScreens()[0].GetComponent<MenuBackgroundRoot>();
		mbs.informationButton.GetComponent<BoxCollider>().enabled = true;
		mbs.alnotroLogo.GetComponent<BoxCollider>().enabled = true;
		
		if (GameManager.instance.purchased)
		{
			buyButton.SetActive(false);
			restoreButton.SetActive(false);
		}
		
		// The restore button is hidden here in every case, so only the buy button depends on the
		// purchased flag.
		restoreButton.SetActive(false);
		
		for (int i = 1; i < 7; i++)
		{
			// Keys have the form "<prefix> <mode name> <i> difficulty" and "... score", for
			// example "CP CALCULATING_ACE 3 score". A level passes only with difficulty exactly
			// "HARD" and score exactly 10, so a level that was never saved fails.
			if (PlayerPrefs.GetString("CP " + GameLoop.modeEnum.CALCULATING_ACE.ToString() + " " + i.ToString() + " difficulty") != "HARD" || 
			    PlayerPrefs.GetInt("CP " + GameLoop.modeEnum.CALCULATING_ACE.ToString() + " " + i.ToString() + " score") != 10)
				success = false;
		}
		// The same six-level check runs for the CE1 and CE2 prefixes, so one failure in any of the
		// eighteen levels withholds the badge.
		for (int i = 1; i < 7; i++)
		{
			if (PlayerPrefs.GetString("CE1 " + GameLoop.modeEnum.CALCULATING_ACE.ToString() + " " + i.ToString() + " difficulty") != "HARD" || 
			    PlayerPrefs.GetInt("CE1 " + GameLoop.modeEnum.CALCULATING_ACE.ToString() + " " + i.ToString() + " score") != 10)
				success = false;
		}
		for (int i = 1; i < 7; i++)
		{
			if (PlayerPrefs.GetString("CE2 " + GameLoop.modeEnum.CALCULATING_ACE.ToString() + " " + i.ToString() + " difficulty") != "HARD" || 
			    PlayerPrefs.GetInt("CE2 " + GameLoop.modeEnum.CALCULATING_ACE.ToString() + " " + i.ToString() + " score") != 10)
				success = false;
		}
		
		if (success)
		{
			badge = (GameObject)GameObject.Instantiate(GoldChest);
			badge.layer = this.gameObject.layer;
			badge.GetComponent<UISprite>().depth = 38;
			// The badge is parented before its local position and scale are set, so those values
			// are relative to buttonCM. The two-argument Vector3 leaves the z scale at 0.
			badge.transform.parent = buttonCM.transform;
			badge.transform.localPosition = new Vector3(258, -172, -10);
			badge.transform.localScale = new Vector3(218, 231);
		}
		
		// Reset so the LIGHT_SPEED check is not affected by the CALCULATING_ACE result.
		success = true;
		for (int i = 1; i < 7; i++)
		{
			if (PlayerPrefs.GetString("CP " + GameLoop.modeEnum.LIGHT_SPEED.ToString() + " " + i.ToString() + " difficulty") != "HARD" || 
			    PlayerPrefs.GetInt("CP " + GameLoop.modeEnum.LIGHT_SPEED.ToString() + " " + i.ToString() + " score") != 10)
				success = false;
		}
		for (int i = 1; i < 7; i++)
		{
			if (PlayerPrefs.GetString("CE1 " + GameLoop.modeEnum.LIGHT_SPEED.ToString() + " " + i.ToString() + " difficulty") != "HARD" || 
			    PlayerPrefs.GetInt("CE1 " + GameLoop.modeEnum.LIGHT_SPEED.ToString() + " " + i.ToString() + " score") != 10)
				success = false;
		}
		for (int i = 1; i < 7; i++)
		{
			if (PlayerPrefs.GetString("CE2 " + GameLoop.modeEnum.LIGHT_SPEED.ToString() + " " + i.ToString() + " difficulty") != "HARD" || 
			    PlayerPrefs.GetInt("CE2 " + GameLoop.modeEnum.LIGHT_SPEED.ToString() + " " + i.ToString() + " score") != 10)
				success = false;
		}
		
		if (success)
		{
			// Unlike the chest badge, no sprite depth is set here, and the scale is fractional
			// rather than in pixels.
			badge = (GameObject)GameObject.Instantiate(GoldHouglass);
			badge.layer = this.gameObject.layer;
			badge.transform.parent = buttonSM.transform;
			badge.transform.localPosition = new Vector3(218, -176, -10);
			badge.transform.localScale = new Vector3(0.37f, 0.37f);
		}
	}
	
	public void GoToInformations()
	{
		// Unlike the other navigation handlers, this one clears the sample list without calling
		// StopSounds first.
		SoundManager.instance.samples.Clear();
		
		if (SoundManager.instance.select_menu_sound != null)
			SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		
		SoundManager.instance.PlaySounds();
		
		GameManager.instance.infoScreen_origin="SelectMode";
		ScreenManager.instance.ReplaceScreen("Informations", true);
	}
	
	public void GoToSelectClassCM()
	{
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		
		if (SoundManager.instance.select_menu_sound != null)
			SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		
		SoundManager.instance.PlaySounds();
		
		// The mode is stored before the screen swap, so it is already in GameManager when
		// SelectClass is created. GoToSelectClassSM differs only by storing LIGHT_SPEED.
		GameManager.instance.mode = GameLoop.modeEnum.CALCULATING_ACE;
		ScreenManager.instance.ReplaceScreen("SelectClass", true);
	}
	
	public void GoToSelectClassSM()
	{
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		
		if (SoundManager.instance.select_menu_sound != null)
			SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		
		SoundManager.instance.PlaySounds();
		
		GameManager.instance.mode = GameLoop.modeEnum.LIGHT_SPEED;
		ScreenManager.instance.ReplaceScreen("SelectClass", true);
	}
	
	public void OpenWebSite()
	{
		Application.OpenURL("http://www.publisher.example/");
	}
	
	#region market
	/// <summary>
	/// The item id is ignored. The purchased state is persisted as "Purchased" = 1 and saved at
	/// once, then back navigation is locked while the BuyConfirm screen is pushed.
	/// </summary>
	protected virtual void ItemBought(string item)
	{
		buyButton.SetActive(false);
		restoreButton.SetActive(false);
		
		GameManager.instance.purchased = true;
		
		PlayerPrefs.SetInt("Purchased", 1);
		PlayerPrefs.Save();
	
		GainFocus();
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack=false;
		ScreenManager.instance.PushScreen("BuyConfirm", null);
		
	}
	
	protected void BuyError(string reason)
	{	
		// An "Already Owned" failure is treated as a purchase. ItemBought runs first, but canBack
		// still ends true because it is set last.
		if (reason.Contains("Already Owned"))
		{
			this.ItemBought(null);
		}
		GainFocus();
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack=true;
	}
	
	protected void ItemCancelled(string reason)
	{
		GainFocus();
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack=true;
	}
	
	public void Buy()
	{
		// Does nothing once purchased. LoseFocus here is paired with GainFocus in each of the
		// three store callbacks.
		if(!GameManager.instance.purchased)
		{
			LoseFocus();
			ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack=false;
			Shop.instance.Purchase(Shop.fullProductIdentifier("gp_version_complete"),
				ItemBought,
				BuyError,
				ItemCancelled);
		}
	}
	
	/// <summary>
	/// Does not buy directly. It records BUY as the parental access kind and this object as the
	/// parental target, and the ParentalLock screen is pushed over the menu.
	/// </summary>
	public void BuyItemClicked()
	{
		GameManager.instance.parentalAcces = GameManager.ParentalAccess.BUY;
		ScreenManager.instance.PushScreen("ParentalLock", null);
		
		GameManager.instance.parentalTarget = this.gameObject;
		
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack=false;
	}
	
	
	/// <summary>
	/// Same effect as ItemBought, but driven by a restore with no item argument.
	/// </summary>
	protected void RestoreOK()
	{
		buyButton.SetActive(false);
		restoreButton.SetActive(false);
		
		PlayerPrefs.SetInt("Purchased", 1);
		PlayerPrefs.Save();
		
		GameManager.instance.purchased = true;
		
		GainFocus();
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack=false;
		ScreenManager.instance.PushScreen("BuyConfirm", null);
	}
	
	protected void RestoreFail(string reason)
	{	
		// As in BuyError, "Already Owned" is handled as a purchase. Otherwise GainFocus is not
		// called on this path.
		if (reason.Contains("Already Owned"))
		{
			this.ItemBought(null);
		}
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack=true;
	}
	
	protected void ItemRestored(string item)
	{
		GainFocus();
		// The flag is taken from PlayerPrefs rather than from the restored item id, so it becomes
		// true only if a purchase was saved earlier.
		if(PlayerPrefs.GetInt("Purchased") == 1)
		{
			GameManager.instance.purchased = true;
		}
	}
	
	public void Restore()
	{
		LoseFocus();
		Shop.instance.Restore(RestoreOK, RestoreFail, ItemRestored);
		// Back navigation is locked after the restore has been started.
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack=false;
	}
	
	public void RestoreClicked()
	{
		GameManager.instance.parentalAcces = GameManager.ParentalAccess.RESTORE;
		ScreenManager.instance.PushScreen("ParentalLock", null);
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack=false;
		GameManager.instance.parentalTarget = this.gameObject;
	}
	
	#endregion
}
