/*
 * Base for every question type. It holds the operands, the answer, the range and a clip list. By
 * default, GenerateAnswer draws answer from minNumber to maxNumber inclusive, then queues sounds.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class QuestionBuilder 
{
	public int occurrences;
	public int answer;
	public int minNumber;
	public int maxNumber;
    public int a;
    public int b;
	public abstract void RenderIn(GameObject go);
    public abstract void GenerateSound();
    public List<AudioClip> sounds = new List<AudioClip>();

    virtual public void GenerateAnswer()
	{
		// The + 1 makes maxNumber reachable, since the int Random.Range excludes its upper bound.
		answer = Random.Range(minNumber, maxNumber + 1);		
		GenerateSound(); 
	}
}
