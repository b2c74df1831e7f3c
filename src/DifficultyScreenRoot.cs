/*
 * Runs the difficulty choice screen. On start it labels the current class and part, hands its own
 * clips to the shared SoundManager and plays them. When it is reached from a finished level
 * through the next-level or retry path, it hides the label and return button and shows a close
 * button instead. Each difficulty handler stores a GameManager.difficulty value, swaps the sound
 * queue for the menu-select clip and replaces every screen with Game. ClosePopUp instead removes
 * the top screen and refocuses the bottom one.
 */
using UnityEngine;
using System.Collections.Generic;

public class DifficultyScreenRoot : BaseRoot {

	public UILabel label;
	public List<AudioClip> sounds;
	public UIImageButton sound_button;
	public GameObject return_button;
	public GameObject close_button;
	/// <summary>
	/// Read by ClosePopUp to decide whether GameManager.level is stepped back by one on close.
	/// </summary>
	public bool origin_next_level;

	void Start () {
        base.Start();

		label.text = GameManager.instance.classLevel + " - Partie " + GameManager.instance.level;
		// The inspector list is copied, so later Clear calls on SoundManager.samples leave the
		// sounds field intact.
		SoundManager.instance.samples = new List<AudioClip>(sounds);
		SoundManager.instance.PlaySounds();

		// MenuButton sets infoScreen_origin to Game_next_level or Game_retry before pushing this
		// screen, so in both cases it acts as a pop-up over the finished game.
		if(GameManager.instance.infoScreen_origin == "Game_next_level" && GameManager.instance.level_finished == true)
		{
			label.gameObject.SetActive (false);
			return_button.SetActive (false);
			close_button.SetActive (true);
			origin_next_level = true;
		}
		else if(GameManager.instance.infoScreen_origin == "Game_retry" && GameManager.instance.level_finished == true)
		{
			label.gameObject.SetActive (false);
			return_button.SetActive (false);
			close_button.SetActive (true);
			origin_next_level = false;
		}
	}
	
	public void GoToGameEasy()
	{
		GameManager.instance.difficulty = GameLoop.difficultyEnum.EASY;
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		if(SoundManager.instance.select_menu_sound != null) {
			SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds();
		ScreenManager.instance.ReplaceAllScreens("Game");
	}

	public void GoToGameMedium()
	{
		GameManager.instance.difficulty = GameLoop.difficultyEnum.MEDIUM;
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		if(SoundManager.instance.select_menu_sound != null) {
			SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds();
		ScreenManager.instance.ReplaceAllScreens("Game");
	}

	public void GoToGameHard()
	{
		GameManager.instance.difficulty = GameLoop.difficultyEnum.HARD;
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		if(SoundManager.instance.select_menu_sound != null) {
			SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds();
		ScreenManager.instance.ReplaceAllScreens("Game");
	}

	public void GoToSelectLevel()
	{
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		if(SoundManager.instance.select_menu_sound != null) {
			SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds();
		ScreenManager.instance.ReplaceScreen("SelectLevel");
	}

	public void ReadText()
	{
		// A tap during playback does nothing, so the clips are not stacked or restarted by
		// repeated taps.
		if(!SoundManager.instance.playing)
		{
			SoundManager.instance.PlaySounds();
		}
	}

	public void ClosePopUp()
	{
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		SoundManager.instance.PlaySounds();
		if(origin_next_level == true)
		{
			// NextButton raised the level before opening this pop-up, so closing it brings the
			// level back by one.
			GameManager.instance.level--;
		}
		// Drops the last active screen and gives focus back to the screen at index 0.
		ScreenManager.instance.RemoveScreenAtIndex(ScreenManager.instance.GetActiveScreens().Count-1);
		ScreenManager.instance.GetActiveScreens()[0].GetComponent<BaseRoot>().GainFocus();
	}
}
