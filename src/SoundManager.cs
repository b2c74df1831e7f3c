using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
	private static SoundManager		_soundManagerInstance;
	public List<AudioClip>			samples = new List<AudioClip>();
	public float					pause = 0.5f;
	public bool						playing;
	public bool						Mute;
	public AudioClip				chest_sound;
	public AudioClip				good_answer_sound;
	public AudioClip				bad_answer_sound;
	public AudioClip				score_sound;
	public AudioClip				victory_sound;
	public AudioClip				unlocked_level_sound;
	public AudioClip				select_menu_sound;
	public AudioClip				pop_up_appear;
	public AudioClip				pop_up_disapear;
	public AudioClip				tic_sound;
	public AudioClip				tac_sound;
	public AudioClip				lose_sound;
	public AudioClip				buttonNextLevelSound;
	public float					begin_of_tic_tac;
	
	public static SoundManager instance
	{
		get
		{
			if ( _soundManagerInstance == null )
			{
				//if there is already an instance
				_soundManagerInstance = FindObjectOfType ( typeof( SoundManager ) ) as SoundManager;
				
				//if there's no instance yet, we create one
				if ( _soundManagerInstance == null )
				{
					GameObject soundManager = new GameObject( "_SoundManager" );
					
					//if there is a change of scene, we preserve the object
					DontDestroyOnLoad ( soundManager );
					_soundManagerInstance = soundManager.AddComponent<SoundManager>();
				}
			}
			
			//return the instance the we accessed
			return _soundManagerInstance;
		}
	}
	/// <summary>
	/// Play the rythm.
	/// </summary>
	public void PlaySounds()
	{
		// Calls are ignored while a sequence is already playing or when muted.
		if(Mute == false && playing == false)
			StartCoroutine("Playing");
	}
	/// <summary>
	/// Coroutine playing the serie of samples.
	/// </summary>
	public IEnumerator Playing()
	{
		playing = true;

		foreach(AudioClip ac in samples)
		{
			// Needs an AudioSource on this object; each sample replaces the previous clip.
			gameObject.GetComponent<AudioSource>().clip = ac;
			gameObject.GetComponent<AudioSource>().Play();
			// Next sample starts after the clip plus the pause, e.g. a 1.2 s clip with pause 0.5
			// gives 1.7 s.
			yield return new WaitForSeconds(ac.length + pause);
		}

		playing = false;
	}
	/// <summary>
	/// Play sound at index.
	/// </summary>
	public void PlaySoundAt(int i)
	{
		// Indexes at or beyond the list length are ignored.
		if(i < samples.Count && Mute == false)
		{
			Debug.Log ("Playing " + i + " son " + samples[i]);
			gameObject.GetComponent<AudioSource>().clip = samples[i];
			gameObject.GetComponent<AudioSource>().Play();
		}
	}
	/// <summary>
	/// Stop the rythm immediatly.
	/// </summary>
	public void StopSounds()
	{
		gameObject.GetComponent<AudioSource>().Stop();
		// Stopping the coroutine skips its own reset of playing, so it is cleared here.
		StopAllCoroutines();
		playing = false;
	}
}
