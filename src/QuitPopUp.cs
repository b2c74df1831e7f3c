/*
 * Quit-confirmation popup. Its Start and both buttons play the menu-select sound the same way:
 * they stop playback, leave only that clip (if assigned) in SoundManager's samples and play it.
 * Quitting calls Application.Quit, and cancelling destroys the popup object.
 */
using UnityEngine;

public class QuitPopUp : MonoBehaviour 
{
		public void Start ()
		{
		SoundManager.instance.StopSounds ();
		SoundManager.instance.samples.Clear ();
		if (SoundManager.instance.select_menu_sound != null) {
				SoundManager.instance.samples.Add (SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds ();
		}

		public void QuitAppli ()
		{
		SoundManager.instance.StopSounds ();
		SoundManager.instance.samples.Clear ();
		if (SoundManager.instance.select_menu_sound != null) {
				SoundManager.instance.samples.Add (SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds ();
				// Application.Quit does nothing when running in the Unity editor.
				Application.Quit ();	
		}

		public void CancelQuit ()
		{
		SoundManager.instance.StopSounds ();
		SoundManager.instance.samples.Clear ();
		if (SoundManager.instance.select_menu_sound != null) {
				SoundManager.instance.samples.Add (SoundManager.instance.select_menu_sound);
		}
		SoundManager.instance.PlaySounds ();
				Destroy (this.gameObject);
		}

}
