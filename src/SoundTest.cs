using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keyboard test harness: A or Z replaces the SoundManager's samples with a copy of scourt or slong
/// and plays them.
/// </summary>
public class SoundTest : MonoBehaviour {
	public SoundManager sm;
	public List<AudioClip> scourt;
	public List<AudioClip> slong;

	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.A))
		{
			sm.samples = new List<AudioClip>(scourt);
			sm.PlaySounds();
		}
		if(Input.GetKeyDown(KeyCode.Z))
		{
			sm.samples = new List<AudioClip>(slong);
			sm.PlaySounds();
		}
	}
}
