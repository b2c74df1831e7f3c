/*
 * Asks how many dots are shown, with the answer drawn by the inherited GenerateAnswer. RenderIn
 * instantiates dice prefabs from GameManager's list by answer. Normally it places one die; when
 * dice5 is set, it places the prefab at index 4 and a second die for answer - 5.
 */
using UnityEngine;

public class DiceQuestion : QuestionBuilder {

	public bool 	dice5;
	
	public DiceQuestion(bool isDice5)
	{
		dice5 = isDice5;
	}

	override public string ToString()
	{
		return ("Combien y a-t-il de points ? ");
	}
	
	override public void RenderIn(GameObject go)
	{
		if(dice5 == false)
		{
			// The prefab index is answer - 1, so answer must be between 1 and the length of the
			// dice list.
			GameObject dice = Object.Instantiate(GameManager.instance.dices[answer - 1]) as GameObject;
			dice.transform.parent = go.transform;
			dice.transform.localScale = new Vector3(1.0f, 1.0f,1.0f);
			dice.transform.localPosition = new Vector3(-516.0f , 70.0f , -420.0f);
		}
		else
		{
			GameObject dice = Object.Instantiate(GameManager.instance.dices[4]) as GameObject;
			dice.transform.parent = go.transform;
			dice.transform.localScale = new Vector3(1.0f, 1.0f,1.0f);
			dice.transform.localPosition = new Vector3( -653.0f, 70.0f , -420.0f);
			// For example, answer 8 picks index 2 for the second die.
			dice = Object.Instantiate(GameManager.instance.dices[answer - 5 - 1]) as GameObject;
			dice.transform.parent = go.transform;
			dice.transform.localScale = new Vector3(1.0f, 1.0f,1.0f);
			dice.transform.localPosition = new Vector3(-388.0f , 70.0f , -420.0f);
		}
	}

    override public void GenerateSound()                               
    {
        sounds.Add(Resources.Load("Sounds/" + "point", typeof(AudioClip)) as AudioClip);
    }
}
