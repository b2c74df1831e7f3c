/*
 * Welcome screen that, on Start, replaces the SoundManager queue with its own clip, plays it and
 * hides the sound button. GotoSelectMode plays the menu sound and replaces this screen with
 * SelectMode. ReadText replays the current queue as it stands.
 */
using UnityEngine;

public class WelcomeRoot : BaseRoot {
	public AudioClip sound;
	public UIImageButton sound_button;
	// Use this for initialization
	void Start () 
	{
		base.Start();
		
		SoundManager.instance.StopSounds();
		// Clearing first leaves this screen's clip as the only queued sample.
		SoundManager.instance.samples.Clear();
		SoundManager.instance.samples.Add(sound);
		SoundManager.instance.PlaySounds();
		sound_button.gameObject.SetActive(false);
	}
	
	public void GotoSelectMode ()
	{
		SoundManager.instance.StopSounds();
		SoundManager.instance.samples.Clear();
		
		if (SoundManager.instance.select_menu_sound != null)
			SoundManager.instance.samples.Add(SoundManager.instance.select_menu_sound);
		
		SoundManager.instance.PlaySounds();
		ScreenManager.instance.ReplaceScreen("SelectMode", true);
	}
	
	public void ReadText()
	{
		SoundManager.instance.PlaySounds();
	}
}
