/*
 * Runs a countdown shown as two filled sprites and an m:ss label, and tells GameLoop when time
 * runs out. PrepareToStart schedules StartTimer after startDelay, and Update then drains leftTime
 * on each unpaused frame. Below the tic-tac threshold, each drop of a whole second plays an
 * alternating tick sound until ResetTimer clears the flag.
 */
using UnityEngine;

public class Hourglass : MonoBehaviour {
	//Access to Gameloop
	public	GameObject gl;
	//Time remaining before restart (sec.)
	public	float timer;
	public	float leftTime;
	public	bool paused;

	private	bool started;
	private bool play_sound;
	//Access to both sprites
	public	UIFilledSprite top;
	public UIFilledSprite bot;
	//Delay before play
	public float startDelay;

	//Remember the last second
	private int previous_second;

	// Use this for initialization
	void Start () {
		//Filling of sprites
		top.fillAmount=1.0f;
		bot.fillAmount=0.0f;
		RefreshLabel();
		leftTime = timer;
	}
	//Function launch at Start or after a delay
	public	void StartTimer(){
		//At Start
		if  (!started) {
			leftTime = timer;
			started=true;
		}
	}

	//Function to stop the Timer
	public	void	StopTimer()
	{
		started=false;
	}

	public void	PauseTimer(bool p)
	{
		paused = p;
	}

	public void ResetTimer()
	{
		RefreshLabel();
		top.fillAmount=1.0f;
		bot.fillAmount=0.0f;
		play_sound = false;
	}

	//Function to refresh the label
	public	void RefreshLabel(){
		RefreshLabel(timer);
	}

	private void RefreshLabel(float t)
	{
		// Truncation means 59.9 seconds still shows as 59, and the sound plays only when this
		// whole second is below the last one shown.
		int sec = (int)t;
		
		if (play_sound && sec < previous_second && SoundManager.instance.tic_sound != null && SoundManager.instance.tac_sound != null)
		{
			if (sec%2 == 0)
			{
				gameObject.GetComponent<AudioSource>().clip = SoundManager.instance.tic_sound;
			}
			else
			{
				gameObject.GetComponent<AudioSource>().clip = SoundManager.instance.tac_sound;
			}
			gameObject.GetComponent<AudioSource>().Play();
		}

		// Minutes get a leading zero below ten minutes and seconds always have two digits, so 75
		// gives "01:15" and 605 gives "10:05".
		this.GetComponentInChildren<UILabel>().text = (sec>=600 ? "" : "0")+(sec/60).ToString()+":"+(sec%60>=10?(sec%60).ToString():"0"+(sec%60).ToString());
		previous_second = sec;
	}

	// Update is called once per frame
	void Update () {
		//While not started or uninitialize exit (stop) the update function
		if ((started == false) || paused == true)
		{
			return;
		}
		//Otherwise make a count down
		leftTime -=Time.deltaTime;
		//Add to the fill amount the time
		top.fillAmount = leftTime/timer;
		bot.fillAmount = 1.0f-top.fillAmount;
		//Refresh label with the number of second
		RefreshLabel(leftTime);
		
		if (leftTime <= SoundManager.instance.begin_of_tic_tac)
		{
			play_sound = true;
		}
		//If the value is up check ending
		if (leftTime <= 0.05f)
		{
			StopTimer();
			gl.GetComponent<GameLoop>().TimesUp();
		}
		
	}

	public void PrepareToStart ()
	{
		//Hourglass is not started (after a reset)
		if (!started)
		{
			top.fillAmount = 1.0f;
			bot.fillAmount = 0.0f;
			// StartTimer is called by name, so renaming it silently breaks the delayed start.
			Invoke("StartTimer", startDelay);
		}
    }
}
