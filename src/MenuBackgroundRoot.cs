/*
 * Drives the menu background that stays at index 0 beneath the current menu screen. Start hides
 * the logo and info button and schedules SelectLevel when returning from the game, hides the shop
 * buttons, then withholds focus until Shop reports prices. Update maps the back key to a parent
 * screen, chosen by the name of the screen at index 1, or opens a quit pop-up. canBack gates that
 * handling and is cleared during a parental lock or a delayed load.
 */
using UnityEngine;

public class MenuBackgroundRoot : BaseRoot
{
    public GameObject alnotroLogo;
    public GameObject informationButton;
    public GameObject capMathLogo;
    public GameObject buyButton;
    public GameObject restoreButton;
    public GameObject quitPrefab;
    public Transform parentPanel;
    /// <summary>
    /// When false, Update ignores the back key. It is cleared on return from the game and when a
    /// parental lock opens.
    /// </summary>
    public bool canBack = true;

    void Start()
    {
        base.Start();
        // MenuButton.ValidateLevel sets this origin before reloading the menu from the game.
        if (GameManager.instance.infoScreen_origin == "Game") {
            alnotroLogo.SetActive(false);
            informationButton.SetActive(false);
            canBack = false;
            // Back stays off until LoadSelectLevel pushes SelectLevel 0.3 seconds later.
            Invoke("LoadSelectLevel", 0.3f);
        }
        if(GameManager.instance.purchased) {
            buyButton.SetActive(false);
            restoreButton.SetActive(false);
        }
        restoreButton.SetActive(false);
        UpdatePrices();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && canBack)
        {
            // The screen name must contain an underscore: the part before the first one identifies
            // the screen, and IndexOf returning -1 would make Remove throw.
            string screen = ScreenManager.instance.GetActiveScreens()[1].name;
            screen = screen.Remove(screen.IndexOf('_'));

            if (screen == "Informations")
            {
                if (!GameManager.instance.purchased) {
                    buyButton.SetActive(true);
                }
                alnotroLogo.SetActive(true);
                informationButton.SetActive(true);
                ScreenManager.instance.ReplaceScreen(GameManager.instance.infoScreen_origin);
            }
            else if (screen == "SelectClass")
            {
                ScreenManager.instance.ReplaceScreen("SelectMode");
            }
            else if (screen == "SelectLevel")
            {
                ScreenManager.instance.ReplaceScreen("SelectClass");
            }
            else if (screen == "Concerning" || screen == "Rules")
            {
                ScreenManager.instance.ReplaceScreen("Informations");
            }
            else if (screen == "RulesCaculeModePopup" || screen == "RulesSpeedModePopup" || screen == "SelectLevelPopup")
            {
                ScreenManager.instance.ReplaceScreen("SelectLevel", false);
            }
            else if(GameObject.Find("QuitPopUp(Clone)") == null)
            {
                GameObject pop_up = Instantiate(quitPrefab) as GameObject;
                // The pop-up joins the top screen's panel and takes its layer so it renders with
                // it, scaled to 0.01 and at z -100.
                pop_up.transform.parent = ScreenManager.instance.GetActiveScreens()[1].GetComponentInChildren<UIPanel>().gameObject.transform;
                pop_up.layer = pop_up.transform.parent.gameObject.layer;
                pop_up.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                pop_up.transform.localPosition = new Vector3(0f, 0f, -100f);
            }
        }
    }
    
    public void GoToInformations()
    {
        SoundManager.instance.StopSounds();
        string screen = ScreenManager.instance.GetActiveScreens()[1].name;
		screen = screen.Remove(screen.IndexOf('_'));
        // Opening Informations from itself keeps the earlier origin. Opening it from Welcome
        // records SelectMode, so going back skips the welcome screen.
        if (screen != "Informations")
        {
            GameManager.instance.infoScreen_origin = screen;
        }
		if (screen == "Welcome")
		{
			GameManager.instance.infoScreen_origin = "SelectMode";
		}
        SoundManager.instance.StopSounds();
        SoundManager.instance.samples.Clear();
        if(SoundManager.instance.select_menu_sound != null) {
            SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
        }
        SoundManager.instance.PlaySounds();
		ScreenManager.instance.ReplaceScreen("Informations");
	}
	
	public void OpenWebSite()
    {
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		if(SoundManager.instance.select_menu_sound != null) {
			SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds();
		GameManager.instance.parentalAcces = GameManager.ParentalAccess.WEBSITE;
		// canBack is cleared only when the lock is actually pushed.
		if (ScreenManager.instance.GetActiveScreens().Count < 3) {
			ScreenManager.instance.PushScreen("ParentalLock");
			canBack = false;
		}
		GameManager.instance.parentalTarget = ScreenManager.instance.GetActiveScreens()[0].gameObject;
    }

    private void LoadSelectLevel()
    {
        // Runs 0.3 seconds after Start on return from the game. It turns back handling on again
        // and retakes focus.
        ScreenManager.instance.PushScreen("SelectLevel");
        canBack = true;
        GainFocus();
    }

    protected void PriceUpdateSuccess() {
        GainFocus();
    }
    protected void PriceUpdateFail(string reason) {
        GainFocus();
    }

    /// <summary>
    /// Focus is withheld until Shop answers. Both callbacks restore it, so a failed price fetch
    /// does not leave the menu frozen.
    /// </summary>
    protected void UpdatePrices() {
        LoseFocus();
        Shop.instance.GetPrices(
            PriceUpdateSuccess,
            PriceUpdateFail
        );
    }
}
