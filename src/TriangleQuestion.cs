/*
 * Triangle-counting question: RenderIn places as many triangle prefabs on a card as the answer,
 * each on its own slot from the card's CardItemPosition, and GenerateSound queues one fixed clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriangleQuestion : QuestionBuilder
{
	public TriangleQuestion()
	{
		
	}
	
	public override string ToString()
	{
		return ("Combien y a-t-il de triangles ? ");
	}
	
	public override void RenderIn(GameObject go)
	{
		GameObject element;
		
		List<int> positionsAvailable = new List<int>();
		// Answers up to 4 use four slots from posInCard4, and larger answers use twelve from
		// posInCard10.
		for (int j = 0; j < (answer <= 4 ? 4 : 12); j++)
		{
			positionsAvailable.Add(j);
		}
		
		for (int i = 0; i < answer; i++)
		{
			int ID = Random.Range(0, positionsAvailable.Count - 1);
			int Position = positionsAvailable[ID];
			
			element = Object.Instantiate(GameManager.instance.triangle) as GameObject;
			element.transform.parent = go.transform;
			element.transform.localScale = new Vector3(135, 69, 1);
			if (answer <= 4)
			{
				element.transform.localPosition = new Vector3(go.GetComponent<CardItemPosition>().posInCard4[Position].x, go.GetComponent<CardItemPosition>().posInCard4[Position].y, -420);
			}
			else
			{
				element.transform.localPosition = new Vector3(go.GetComponent<CardItemPosition>().posInCard10[Position].x, go.GetComponent<CardItemPosition>().posInCard10[Position].y, -420);
			}
			// Removing the used slot keeps every triangle on a different position.
			positionsAvailable.RemoveAt(ID);
		}
	}
	
	public override void GenerateSound()
	{
		sounds.Add(Resources.Load("Sounds/triangle", typeof(AudioClip)) as AudioClip);
	}
}
