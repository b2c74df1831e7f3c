/*
 * Asks how many fingers are raised, with the answer drawn by the inherited GenerateAnswer.
 * RenderIn instantiates hand prefabs from GameManager's list by answer. It places one hand when
 * maxNumber is below 6, and two hands when maxNumber is below 19.
 */
using UnityEngine;

public class FingerQuestion : QuestionBuilder {
	
	public FingerQuestion()
	{
	}

	override public string ToString()
	{
		return ("Combien y a-t-il de doigts levés ? ");
	}
	
	override public void RenderIn(GameObject go)
	{
		// The layout is chosen by maxNumber, not by answer. With one hand, the prefab index is
		// answer - 1.
		if(maxNumber < 6)
		{
			GameObject finger = Object.Instantiate(GameManager.instance.fingers[answer -1]) as GameObject;
			finger.transform.parent = go.transform;
            finger.transform.localScale = new Vector3(220.0f, 220.0f, 1.0f);
			finger.transform.localPosition = new Vector3(-545.0f , -37.0f , -420.0f);
		}
		else
		if(maxNumber < 19)
		{
			GameObject finger = Object.Instantiate(GameManager.instance.fingers[4]) as GameObject;
			finger.transform.parent = go.transform;
			// The negative x scale mirrors the first hand (prefab index 4) on the left. The second
			// hand shows answer - 5; for example, answer 7 uses index 1.
			finger.transform.localScale = new Vector3(-220.0f, 220.0f, 1.0f);
			finger.transform.localPosition = new Vector3( -636.0f, -37.0f , -420.0f);
			finger = Object.Instantiate(GameManager.instance.fingers[answer - 5 - 1]) as GameObject;
			finger.transform.parent = go.transform;
            finger.transform.localScale = new Vector3(220.0f, 220.0f, 1.0f);
			finger.transform.localPosition = new Vector3(-408.0f , -37.0f , -420.0f);
		}
	}

    override public void GenerateSound()                               
    { 
        sounds.Add(Resources.Load("Sounds/" + "doigt", typeof(AudioClip)) as AudioClip);
    }
}
