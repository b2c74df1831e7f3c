/*
 * Picks the first screen: Welcome on first launch, saving a PlayerPrefs flag, otherwise
 * SelectMode, pushed just after the fade-in duration.
 */
using UnityEngine;

public class DisplayWelcomeOrMode : MonoBehaviour {

	public ScreenManager sm;
	private string screen;

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("First Launch") == 1)
		{
			screen = "SelectMode";
		}
		else
		{
			screen = "Welcome";
			PlayerPrefs.SetInt("First Launch", 1);
			PlayerPrefs.Save();
		}
		Invoke("LoadFirstScreen", (ScreenManager.instance.fadeInDuration+0.01f));
	}

	private void LoadFirstScreen()
	{
		ScreenManager.instance.PushScreen(screen);
	}
}
