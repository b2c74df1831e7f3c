/*
 * Handles the in-game menu bar and the level and retry pop-ups, whose prefab instances reuse this
 * component. The bar slides down and up by playing its own TweenPosition and the level band's,
 * with callbacks that set down and clear playing when the tween ends. Opening a pop-up pauses the
 * hourglass in light-speed mode and disables the pad's child colliders; the cancel handlers undo
 * both and destroy the pop-up. Validating reloads the menu, restarts Game, or after a finished
 * level pushes a rules pop-up with an origin DifficultyScreenRoot reads.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

	public UISprite buttonDown;
	public UISprite buttonUp;
	public GameObject retryPopUp;
	public GameObject levelBand;
	public GameObject levelPopUp;
	public UIPanel parent;
	/// <summary>
	/// True once the slide-down tween has finished; in this class only CanGoUp and CanGoDown change
	/// it.
	/// </summary>
	public bool down;
	/// <summary>
	/// True while a slide tween is running.
	/// </summary>
	public bool playing;
	public GameObject button_level;
	public GameObject pad;
	public GameObject sound_cbx;
	/// <summary>
	/// Copied to pop-up instances so their handlers can reach the hourglass.
	/// </summary>
	public GameLoop gl;
	public UILabel title;
	public UIImageButton sound_button;
	public bool canBeDown = true;
	private bool popUpOpen;

	// Use this for initialization
	void Start () {
		if(button_level != null)
		{
			// Shows the next level number, one above GameManager.level.
			button_level.GetComponentInChildren<UILabel>().text = (GameManager.instance.level+1).ToString();
		}
		// A checked sound box means muted, matching SoundButton.
		if(AudioListener.volume == 0f && sound_cbx != null)
		{
			sound_cbx.GetComponent<UICheckbox>().isChecked = true;
		}
		if(title != null) {
			if (GameManager.instance.mode == GameLoop.modeEnum.CALCULATING_ACE)
			{
				title.text = Localization.instance.Get ("ACE_RESULT");
			}
			else
			{
				title.text = Localization.instance.Get ("SPEED_RESULT");
			}
		}
		if (sound_cbx != null) {
			// The sound box takes taps only while the menu is down; the slide methods toggle this
			// collider.
			sound_cbx.GetComponent<BoxCollider>().enabled = false;
		}
		if (SoundManager.instance.select_menu_sound != null) {
			this.gameObject.GetComponent<AudioSource>().clip = SoundManager.instance.select_menu_sound;
		}
	}

	private void SlideMenuDown()
	{
		// Blocked while a question is ending, after the level is finished, when canBeDown is off,
		// or when the bar is already down.
		if(!GameManager.instance.end_question && !GameManager.instance.level_finished && canBeDown && down == false)
		{
			this.playing = true;
			this.gameObject.GetComponent<TweenPosition>().duration = levelBand.GetComponent<TweenPosition>().duration;
			// CanGoUp is named as the end callback, so down becomes true only once the slide
			// finishes.
			this.gameObject.GetComponent<TweenPosition>().callWhenFinished = "CanGoUp";
			this.gameObject.GetComponent<TweenPosition>().Play(true);
			buttonDown.gameObject.SetActive(false);
			buttonUp.gameObject.SetActive(true);
			// The band's callback is cleared on the way down and set to Disable on the way up.
			levelBand.GetComponent<TweenPosition>().callWhenFinished = string.Empty;
			levelBand.GetComponent<TweenPosition>().Play(true);
			sound_cbx.GetComponent<BoxCollider>().enabled = true;
			this.gameObject.GetComponent<AudioSource>().Play();
		}
	}

	public void SlideMenuUp()
	{
		// Refuses to slide up while either pop-up exists or the bar is not fully down.
		if(GameObject.Find("LevelPopUp(Clone)") == null && GameObject.Find("RetryPopUp(Clone)") == null && down == true)
		{
			this.playing = true;
			this.gameObject.GetComponent<TweenPosition>().duration = levelBand.GetComponent<TweenPosition>().duration;
			this.gameObject.GetComponent<TweenPosition>().callWhenFinished = "CanGoDown";
			this.gameObject.GetComponent<TweenPosition>().Play(false);
			buttonDown.gameObject.SetActive(true);
			buttonUp.gameObject.SetActive(false);
			levelBand.GetComponent<TweenPosition>().callWhenFinished = "Disable";
			levelBand.GetComponent<TweenPosition>().Play(false);
			sound_cbx.GetComponent<BoxCollider>().enabled = false;
			this.gameObject.GetComponent<AudioSource>().Play();
		}
	}

	private void CanGoDown()
	{
		this.down = false;
		this.playing = false;
	}

	private void CanGoUp()
	{
		this.down = true;
		this.playing = false;
	}

	private void NextButton()
	{
		this.gameObject.GetComponent<AudioSource>().Play();

		// Advances the level up to 6 and loads its questions; packages is zero-based, so level 3
		// reads packages[2].
		if(GameManager.instance.level < 6)
		{
			GameManager.instance.level = GameManager.instance.level+1;
			GameManager.instance.questions = GameManager.instance.questions_packages.packages[GameManager.instance.level-1];
		}
		// After a finished level the rules pop-up opens with origin Game_next_level.
		// DifficultyScreenRoot reads that origin to show its close button and to step the level
		// back on close.
		if(GameManager.instance.level_finished == true)
		{
			GameManager.instance.infoScreen_origin = "Game_next_level";
			if(GameManager.instance.mode == GameLoop.modeEnum.CALCULATING_ACE)
			{
				ScreenManager.instance.PushScreen("RulesCaculeModePopup");
			}
			else
			{
				ScreenManager.instance.PushScreen("RulesSpeedModePopup");
			}
		}
	}

    void Update()
    {
        // Two screens means a pop-up sits above the game; back closes it, as its close button
        // does for the rules pop-up.
        if (Input.GetKeyDown(KeyCode.Escape) && ScreenManager.instance.GetActiveScreens().Count == 2)
        {
            // The difficulty screen's own close path also lowers the level when needed and
            // refocuses the game, so it runs instead of a plain pop.
            if (ScreenManager.instance.GetActiveScreens()[1].GetComponent<DifficultyScreenRoot>())
            {
                ScreenManager.instance.GetActiveScreens()[1].GetComponent<DifficultyScreenRoot>().ClosePopUp();
                return;
            }
            ScreenManager.instance.PopScreen();
        }
    }

	private void LevelSelectionButton()
	{
		this.gameObject.GetComponent<AudioSource>().Play();
		// Only one pop-up at a time: an open retry pop-up is destroyed before a level pop-up is
		// created.
		if(GameObject.Find("RetryPopUp(Clone)") != null)
		{
			Destroy(GameObject.Find("RetryPopUp(Clone)"));
		}
		if(GameObject.Find("LevelPopUp(Clone)") == null)
		{
			GameObject levelPopUpInstance = Instantiate(levelPopUp) as GameObject;
			levelPopUpInstance.transform.parent = parent.transform;
			levelPopUpInstance.transform.localPosition = new Vector3(0f, 0f, - 780f);
			levelPopUpInstance.transform.localScale = new Vector3(1f, 1f, 1f);
			levelPopUpInstance.GetComponent<MenuButton>().gl = this.gl;
			levelPopUpInstance.GetComponent<MenuButton>().pad = this.pad;
		}
		if(GameManager.instance.mode == GameLoop.modeEnum.LIGHT_SPEED && gl != null)
		{
			gl.hourglass.GetComponent<Hourglass>().PauseTimer(true);
		}
		if(pad != null)
		{
			// Disabling each pad child's collider stops taps on the pad while the pop-up is open;
			// CancelLevel and CancelRetry turn them back on.
			for(int i = 0; i < pad.transform.childCount; i++)
			{
				pad.transform.GetChild(i).gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		}
	}

	private void SoundButton()
	{
		// Checked means muted: global volume drops to 0, and unchecking restores it to 1.
		if(sound_cbx.GetComponent<UICheckbox>().isChecked) {
			AudioListener.volume = 0;
		}
		else {
			AudioListener.volume = 1;
		}
	}

	private void RetryButton()
	{		
		this.gameObject.GetComponent<AudioSource>().Play();
		if(GameObject.Find("LevelPopUp(Clone)") != null)
		{
			Destroy(GameObject.Find("LevelPopUp(Clone)"));
		}
		if(GameObject.Find("RetryPopUp(Clone)") == null)
		{
			GameObject retryPopUpInstance = Instantiate(retryPopUp) as GameObject;
			retryPopUpInstance.transform.parent = parent.transform;
			retryPopUpInstance.transform.localPosition = new Vector3(0f, 0f, - 780f);
			retryPopUpInstance.transform.localScale = new Vector3(1f, 1f, 1f);
			retryPopUpInstance.GetComponent<MenuButton>().gl = this.gl;
			retryPopUpInstance.GetComponent<MenuButton>().pad = this.pad;
			SoundManager.instance.StopSounds();
			SoundManager.instance.samples.Clear();
			// The retry prompt replaces the sound queue with a clip loaded from Resources at
			// Sounds/Recommencer.
			SoundManager.instance.samples.Add(Resources.Load("Sounds/Recommencer", typeof(AudioClip)) as AudioClip);
			SoundManager.instance.PlaySounds();
		}
		if(GameManager.instance.mode == GameLoop.modeEnum.LIGHT_SPEED)
		{
			gl.hourglass.GetComponent<Hourglass>().PauseTimer(true);
		}
		if(pad != null)
		{
			for(int i = 0; i < pad.transform.childCount; i++)
			{
				pad.transform.GetChild(i).gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		}
	}

	private void ValidateRetry()
	{
		SoundManager.instance.StopSounds();
		this.gameObject.GetComponent<AudioSource>().Play();
		// After a finished level, retry goes through the rules pop-up with origin Game_retry
		// unless a level pop-up is open. Otherwise Game is reloaded directly.
		if(GameManager.instance.level_finished == true)
		{
			if(GameObject.Find("LevelPopUp(Clone)") == null)
			{
				GameManager.instance.infoScreen_origin = "Game_retry";
				if(GameManager.instance.mode == GameLoop.modeEnum.CALCULATING_ACE)
				{
					ScreenManager.instance.PushScreen("RulesCaculeModePopup");
				}
				else
				{
					ScreenManager.instance.PushScreen("RulesSpeedModePopup");
				}
			}
		}
		else
		{
			ScreenManager.instance.ReplaceAllScreens("Game");
		}
	}

	private void CancelRetry()
	{
		SoundManager.instance.StopSounds();
		this.gameObject.GetComponent<AudioSource>().Play();
		if(GameManager.instance.mode == GameLoop.modeEnum.LIGHT_SPEED)
		{
			gl.hourglass.GetComponent<Hourglass>().PauseTimer(false);
		}
		if(pad != null)
		{
			for(int i = 0; i < pad.transform.childCount; i++)
			{
				pad.transform.GetChild(i).gameObject.GetComponent<BoxCollider>().enabled = true;
			}
		}
		// Destroys this component's own object, the pop-up instance it was copied onto.
		Destroy(this.gameObject);
	}

	private void ValidateLevel()
	{
		// Origin Game makes MenuBackgroundRoot hide its logo and push SelectLevel on start, so the
		// player lands on level choice.
		GameManager.instance.infoScreen_origin = "Game";
		GameManager.instance.level_finished = false;
		SoundManager.instance.StopSounds();
		this.gameObject.GetComponent<AudioSource>().Play();
		ScreenManager.instance.ReplaceAllScreens("MenuBackground");
	}
	
	private void CancelLevel()
	{
		SoundManager.instance.StopSounds();
		this.gameObject.GetComponent<AudioSource>().Play();
		if(GameManager.instance.mode == GameLoop.modeEnum.LIGHT_SPEED && gl != null)
		{
			gl.hourglass.GetComponent<Hourglass>().PauseTimer(false);
		}
		if(pad != null)
		{
			for(int i = 0; i < pad.transform.childCount; i++)
			{
				pad.transform.GetChild(i).gameObject.GetComponent<BoxCollider>().enabled = true;
			}
		}
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Replays the current queue with no check for sound already playing.
	/// </summary>
	private void ReadText()
	{
		SoundManager.instance.PlaySounds();
	}
}
