/*
 * Serializable record of one question setup: its type, occurrence count and the ranges for a and
 * b.
 */
using System;
using UnityEngine;

[System.Serializable]
public class QuestionInfo
{
	public 	QuestionType	type;
	public	int				occurrences;
	public 	int				minNumberA;
	public	int				maxNumberA;
    public int              minNumberB;
    public int              maxNumberB;
}
