using System.Collections.Generic;
using UnityEngine;

// The objects the question code reads, made as scenes make them: the GameManager with its dice, finger and triangle
// prefabs, Localization, and question packages whose infos are set before they wake.
public class QuestionWorld
{
	int packages;

	public static QuestionWorld Boot(GameManager.classEnum classLevel, int level)
	{
		Engine.Reset();
		Engine.RegisterScene("Boot", () =>
		{
			GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
			gm.classLevel = classLevel;
			gm.level = level;
			gm.dices = new GameObject[6];
			for (int i = 0; i < 6; i++) gm.dices[i] = Engine.MarkPrefab(new GameObject("Dice" + (i + 1)));
			gm.fingers = new GameObject[5];
			for (int i = 0; i < 5; i++) gm.fingers[i] = Engine.MarkPrefab(new GameObject("Finger" + (i + 1)));
			gm.triangle = Engine.MarkPrefab(new GameObject("Triangle"));
			new GameObject("Localization").AddComponent<Localization>();
		});
		Application.LoadLevelAdditive("Boot");
		return new QuestionWorld();
	}

	public List<QuestionBuilder> Package(QuestionType type, int minA, int maxA, int minB, int maxB, int occurrences)
	{
		QuestionInfo info = new QuestionInfo { type = type, occurrences = occurrences, minNumberA = minA, maxNumberA = maxA, minNumberB = minB, maxNumberB = maxB };
		return Package(new List<QuestionInfo> { info });
	}

	// The package wakes with the scene and generates its questions, which are then drawn as GameLoop draws them.
	public List<QuestionBuilder> Package(List<QuestionInfo> infos)
	{
		string scene = "Package" + (++packages);
		QuestionPackage package = null;
		Engine.RegisterScene(scene, () =>
		{
			package = new GameObject(scene).AddComponent<QuestionPackage>();
			package.questionInfos = infos;
		});
		Application.LoadLevelAdditive(scene);
		List<QuestionBuilder> questions = new List<QuestionBuilder>();
		foreach (QuestionInfo info in infos)
			for (int i = 0; i < info.occurrences; i++) questions.Add(package.NextQuestion());
		return questions;
	}

	public GameObject RenderCard(QuestionBuilder question)
	{
		GameObject card = new GameObject("Card");
		card.AddComponent<CardItemPosition>();
		question.RenderIn(card);
		return card;
	}
}
