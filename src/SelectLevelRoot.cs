/*
 * Shows the six levels of the chosen class and mode, and handles buying and restoring the full
 * version. Start decorates each level button from saved PlayerPrefs results with a score label, a
 * gold font at 10/10 and a chest or hourglass medal by difficulty. It then unlocks buttons whose
 * "unlocked" key is 1, or all of them when GameManager allows it. A level tap picks a question set
 * from the pack SelectClassRoot stored and opens the rules popup. Purchase and restore go through
 * Shop callbacks that persist "Purchased" and push a confirmation screen.
 */
using System;
using UnityEngine;

public class SelectLevelRoot : BaseRoot
{
	/// <summary>
	/// Parallel to buttons: index i is the lock icon of level i+1.
	/// </summary>
	public UISprite[] lockets;

	public GameObject cooper_chest;
	public GameObject silver_chest;
	public GameObject gold_chest;

	public GameObject bronze_hourglass;
	public GameObject silver_hourglass;
	public GameObject gold_hourglass;

	public UIImageButton[] buttons;

	public UILabel label;
	public UIFont font;
	public UIFont font_gold;

	public GameObject b_init;

	public GameObject buyButton;
	public GameObject restoreButton;
	public Transform panel;

	GameObject loadInstance;

	new void Start()
	{
		base.Start();

		// Chargement des donnée et déblocage

		for (int i = 0;i < 6;i++)
		{
			// Missing keys read as 0 and an empty string, so an unplayed level has score 0 and no
			// difficulty.
			int score = PlayerPrefs.GetInt(GameManager.instance.classLevel.ToString()+" "+GameManager.instance.mode.ToString()+" "+(i+1).ToString()+" score");
			string difficulty = PlayerPrefs.GetString(GameManager.instance.classLevel.ToString()+" "+GameManager.instance.mode.ToString()+" "+(i+1).ToString()+" difficulty");

			if (score == 10) // Police dorée si score=10
				buttons[i].GetComponentInChildren<UILabel>().font = font_gold;
			
			// The label is added only once a difficulty is stored. A single digit is padded: score
			// 7 shows "07/10", score 10 shows "10/10".
			if (score >= 0 && difficulty != string.Empty) // Score et difficulté
			{
				GameObject obj = new GameObject();
				obj.transform.parent = buttons[i].gameObject.transform;
				obj.layer = 16;
				UILabel scoreLabel = obj.AddComponent("UILabel") as UILabel;
				scoreLabel.font = score==10?font_gold:font;
				obj.transform.localPosition = new Vector3(0f, -90f, -1f);
				obj.transform.localScale = new Vector3(75f, 75f);
				scoreLabel.text = ((score<10)?"0"+score:"10")+"/10";
				scoreLabel.depth = 11;
			}
			// The medal follows the stored difficulty: EASY, MEDIUM and HARD pick the
			// cooper/bronze, silver or gold prefab, and any other value adds none.
			if (GameManager.instance.mode == GameLoop.modeEnum.CALCULATING_ACE)
			{
				GameObject chest = null;
				if (difficulty == "EASY") chest = Instantiate(cooper_chest) as GameObject;
				else if (difficulty == "MEDIUM") chest = Instantiate(silver_chest) as GameObject;
				else if (difficulty == "HARD") chest = Instantiate(gold_chest) as GameObject;
				if (chest != null)
				{
					chest.transform.parent = buttons[i].gameObject.transform;
					chest.transform.localPosition = new Vector3(166.97f,-111.0082f,-1f);
					chest.transform.localScale = new Vector3(192f,204f,-1f);
					chest.GetComponent<UISprite>().depth = 23;
					chest.layer = 16;
				}
			}
			else
			{
				difficulty = PlayerPrefs.GetString(GameManager.instance.classLevel.ToString()+" "+GameManager.instance.mode.ToString()+" "+(i+1).ToString()+" difficulty");
				GameObject hourglass = null;
				if (difficulty == "EASY") hourglass = Instantiate(bronze_hourglass) as GameObject;
				else if (difficulty == "MEDIUM") hourglass = Instantiate(silver_hourglass) as GameObject;
				else if (difficulty == "HARD") hourglass = Instantiate(gold_hourglass) as GameObject;
				if (hourglass != null)
				{
					hourglass.transform.parent = buttons[i].gameObject.transform;
					hourglass.transform.localPosition = new Vector3(155f,-110f,-10f);
					hourglass.transform.localScale = new Vector3(0.32f,0.34f,1f);
					hourglass.GetComponentInChildren<UILabel>().enabled = false;
					hourglass.layer = 16;
				}
			}
		}
		
		// Gérer et grand cadenas
		
		for (int i = 1; i < (GameManager.instance.purchased?6:2); i++)
		{
			// Index 0 (level 1) is never changed here. Without the purchase the loop reaches only
			// index 1 (level 2), so a stored unlock for level 4 has no effect. Unlocking enables
			// the collider, hides the lock icon and turns the sprite and labels white.
			if (PlayerPrefs.GetInt(GameManager.instance.classLevel.ToString()+" "+GameManager.instance.mode.ToString()+" "+(i+1).ToString()+" unlocked") == 1 || GameManager.instance.allUnlocked)
			{
				// Déblocage
				buttons[i].gameObject.GetComponent<BoxCollider>().enabled = true;
				lockets[i].gameObject.SetActive(false);
				buttons[i].gameObject.GetComponentInChildren<UISlicedSprite>().color = Color.white;
				UILabel[] labels = buttons[i].gameObject.GetComponentsInChildren<UILabel>();
				foreach(UILabel l in labels)
					l.color = Color.white;
			}
		}
		// Cas spécial
		if (!GameManager.instance.purchased && PlayerPrefs.GetInt(GameManager.instance.classLevel.ToString()+" "+GameManager.instance.mode.ToString()+" 3 unlocked") == 1)
		{
			// Free version with level 3 unlocked: the button becomes clickable while its lock
			// stays shown, and its message goes to BuyInvite, so the tap offers the purchase
			// instead of the level.
			buttons[2].gameObject.GetComponent<BoxCollider>().enabled = true;
			buttons[2].gameObject.GetComponent<UIButtonMessage>().functionName = "BuyInvite";
		}

		// Tete de niveau (CP/CE1/CE2 - Calcul/lumiere)
		if (GameManager.instance.mode == GameLoop.modeEnum.CALCULATING_ACE) label.text = GameManager.instance.classLevel.ToString() + " - " + Localization.instance.Get("CALCUL_ACE_TITLE");
		else label.text = GameManager.instance.classLevel.ToString() + " - " + Localization.instance.Get("LIGHT_SPEED_TITLE");

		// Hides the background's logo and information button; GoToSelectClass and SelectClassRoot
		// show them again.
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().alnotroLogo.SetActive(false);
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().informationButton.SetActive(false);
		
		b_init.GetComponent<UIAnchor>().widgetContainer = ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().capMathLogo.GetComponent<UISprite>();

		// Bouton d'achat
		if (!GameManager.instance.purchased)
		{
			// Shown only in the free version; ItemBought and RestoreOK hide it.
			buyButton.SetActive(true);
			buyButton.GetComponent<BoxCollider>().enabled = true;
		}
	}

	/// <summary>
	/// Replaces this screen with the rules popup for the current mode, after a GoToLevel method has
	/// set level and questions.
	/// </summary>
	private void LoadScreen()
	{
		if (GameManager.instance.mode == GameLoop.modeEnum.CALCULATING_ACE) ScreenManager.instance.ReplaceScreen("RulesCaculeModePopup", true);
		else ScreenManager.instance.ReplaceScreen("RulesSpeedModePopup", true);
	}

	// Chaque niveau charge un questions_package plus spécifique
	
	public void GoToLevel1()
	{
		// Level n takes packages[n-1] of the pack chosen on the class screen, so that pack needs
		// six entries. The other GoToLevel methods follow this pattern.
		GameManager.instance.level = 1;
		GameManager.instance.questions = GameManager.instance.questions_packages.packages[0];
		LoadScreen();
	}
	public void GoToLevel2()
	{
		GameManager.instance.level = 2;
		GameManager.instance.questions = GameManager.instance.questions_packages.packages[1];
		LoadScreen();
	}
	public void GoToLevel3()
	{
		GameManager.instance.level = 3;
		GameManager.instance.questions = GameManager.instance.questions_packages.packages[2];
		LoadScreen();
	}
	public void GoToLevel4()
	{
		GameManager.instance.level = 4;
		GameManager.instance.questions = GameManager.instance.questions_packages.packages[3];
		LoadScreen();
	}
	public void GoToLevel5()
	{
		GameManager.instance.level = 5;
		GameManager.instance.questions = GameManager.instance.questions_packages.packages[4];
		LoadScreen();
	}
	public void GoToLevel6()
	{
		GameManager.instance.level = 6;
		GameManager.instance.questions = GameManager.instance.questions_packages.packages[5];
		LoadScreen();
	}

	public void GoToSelectClass()
	{
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		if (SoundManager.instance.select_menu_sound != null) SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		SoundManager.instance.PlaySounds();
		// Shows again the logo and information button that Start hid.
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().alnotroLogo.SetActive(true);
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().informationButton.SetActive(true);
		ScreenManager.instance.ReplaceScreen("SelectClass", true);
	}

	public void GoToSelectLevelPopup()
	{
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		if (SoundManager.instance.select_menu_sound != null) SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		SoundManager.instance.PlaySounds();
		ScreenManager.instance.ReplaceScreen("SelectLevelPopup", true);
	}

// Gestion des achats (bouton d'achat)
	public void BuyInvite()
	{
		// Pushes the invite over this screen instead of replacing it, with back disabled and this
		// object set as parentalTarget.
		GameManager.instance.parentalTarget = gameObject;
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack = false;
		ScreenManager.instance.PushScreen("BuyInvite", null);
	}
	public void BuyItemClicked()
	{
		// Records a purchase as the action the parental lock guards, then pushes the lock screen.
		// RestoreClicked does the same for a restore.
		GameManager.instance.parentalAcces = GameManager.ParentalAccess.BUY;
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack = false;
		ScreenManager.instance.PushScreen("ParentalLock", null);
		GameManager.instance.parentalTarget = gameObject;
	}
	
	/// <summary>
	/// Success callback of Shop.Purchase, also called when an error reports the item as already
	/// owned. It hides both store buttons and writes "Purchased" as 1, saving at once. It then
	/// restores focus, stops the activity indicator and pushes the confirmation screen.
	/// </summary>
	protected virtual void ItemBought(string item)
	{
		buyButton.SetActive(false);
		restoreButton.SetActive(false);
		
		GameManager.instance.purchased = true;
		PlayerPrefs.SetInt("Purchased", 1);
		PlayerPrefs.Save();
		
		GainFocus();
		
		Handheld.StopActivityIndicator();
		Destroy(loadInstance);
		
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack = false;
		ScreenManager.instance.PushScreen("BuyConfirm", null);
	}
	
	protected void BuyError(string reason)
	{
		// An "Already Owned" failure is treated as a purchase before back is enabled again.
		if (reason.Contains("Already Owned")) ItemBought(null);
		
		GainFocus();
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack = true;
	}
	
	protected void ItemCancelled(string reason)
	{
		GainFocus();
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack = true;
	}
	
	/// <summary>
	/// Does nothing once purchased. Each of the three purchase callbacks calls GainFocus, balancing
	/// the LoseFocus here.
	/// </summary>
	public void Buy()
	{
		if (!GameManager.instance.purchased)
		{
			LoseFocus();
			
			ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack = false;
			Shop.instance.Purchase(Shop.fullProductIdentifier("gp_version_complete"), ItemBought, BuyError, ItemCancelled);
		}
	}
	
	/// <summary>
	/// Restore success: same persistence and confirmation as ItemBought, without the activity
	/// indicator step.
	/// </summary>
	protected void RestoreOK()
	{
		buyButton.SetActive(false);
		restoreButton.SetActive(false);
		
		PlayerPrefs.SetInt("Purchased", 1);
		PlayerPrefs.Save();
		GameManager.instance.purchased = true;
		
		GainFocus();
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack = false;
		ScreenManager.instance.PushScreen("BuyConfirm", null);
	}
	
	protected void RestoreFail(string reason)
	{
		if (reason.Contains("Already Owned")) ItemBought(null);
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack = true;
	}
	
	/// <summary>
	/// Sets purchased only when "Purchased" is already stored as 1; it writes nothing.
	/// </summary>
	protected void ItemRestored(string item)
	{
		GainFocus();
		if (PlayerPrefs.GetInt("Purchased") == 1)
			GameManager.instance.purchased = true;
	}
	
	public void Restore()
	{
		LoseFocus();
		// RestoreOK, RestoreFail and ItemRestored receive the result; back is disabled once the
		// request is issued.
		Shop.instance.Restore(RestoreOK, RestoreFail, ItemRestored);
		
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack = false;
	}
	
	public void RestoreClicked()
	{
		GameManager.instance.parentalAcces = GameManager.ParentalAccess.RESTORE;
		ScreenManager.instance.GetActiveScreens()[0].gameObject.GetComponent<MenuBackgroundRoot>().canBack = false;
		ScreenManager.instance.PushScreen("ParentalLock", null);
		GameManager.instance.parentalTarget = gameObject;
	}
}
