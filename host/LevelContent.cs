/*
 * Holds the question mix of every level in a static table indexed by class (CP, CE1, CE2) and
 * level 0 to 5, and turns it into components. Content builds one ClassPackages per class under a
 * holder object, each with six QuestionPackage children, and gives each package its own list
 * copied from the table. SelectClass calls it once for each mode's holder.
 */
using System.Collections.Generic;
using UnityEngine;

// The level content of the SelectClass scene: for CP, CE1 and CE2, six packages of ten questions, the same for both
// modes. Each level asks the types whose names fit it; every question type is used; each operand range gives a
// package enough different questions to draw ten without repeats.
public static partial class Screens
{
	// Bounds left out are 0..1: the generators that draw from their own ranges ignore them, and the repeat check
	// compares an operand only when its min and max differ.
	static QuestionInfo Q(QuestionType type, int occurrences, int minA = 0, int maxA = 1, int minB = 0, int maxB = 1)
	{
		// For example, Q(QuestionType.Dice, 4, 1, 6) asks four dice questions with A from 1 to 6
		// and leaves B at 0..1. Entries with A at 0..0 set only B's range.
		return new QuestionInfo { type = type, occurrences = occurrences, minNumberA = minA, maxNumberA = maxA, minNumberB = minB, maxNumberB = maxB };
	}

	/// <summary>
	/// levels[class][level] lists one package's question types. In every package the occurrences
	/// add up to ten; for example, the third CE2 package gives 3 + 2 + 2 + 2 + 1 = 10, matching the
	/// ten coins of the Game scene.
	/// </summary>
	public static readonly QuestionInfo[][][] levels =
	{
		new[]
		{
			new[] { Q(QuestionType.Dice, 4, 1, 6), Q(QuestionType.Finger, 3, 1, 5), Q(QuestionType.Triangle, 3, 1, 12) },
			new[] { Q(QuestionType.Dice5, 3, 6, 10), Q(QuestionType.Finger, 3, 6, 10), Q(QuestionType.AdditionSimple, 4, 1, 6, 1, 6) },
			new[] { Q(QuestionType.AdditionTotalInf10, 5, 1, 6, 1, 5), Q(QuestionType.ComplementAaB, 5, 1, 10, 5, 15) },
			new[] { Q(QuestionType.SoustractionSimple_BmoinsA, 4, 1, 10, 2, 20), Q(QuestionType.ComplementEcart1_2, 3, 0, 0, 3, 20), Q(QuestionType.ComplementAinfegalB, 3, 1, 10, 5, 15) },
			new[] { Q(QuestionType.AdditionDizaineEntiere, 3, 10, 90, 1, 10), Q(QuestionType.DoubleSimple, 4, 1, 20), Q(QuestionType.SoustractionTotalInf10, 3, 1, 20, 5, 19) },
			new[] { Q(QuestionType.AdditionTotalInf100, 3, 10, 60, 1, 40), Q(QuestionType.SoustractionAinfB, 3, 1, 10, 2, 20), Q(QuestionType.ComplementAinfB_Ecart5, 2, 1, 10, 6, 15), Q(QuestionType.MoitieSimple, 2, 2, 40) },
		},
		new[]
		{
			new[] { Q(QuestionType.AdditionDizaineEntiereInf100, 3, 10, 50, 10, 50), Q(QuestionType.SoustractionDizaineEntiere, 3, 10, 50, 20, 90), Q(QuestionType.ComplementAinfB_Ecart9, 2, 1, 10, 11, 19), Q(QuestionType.DoubleDizaineEntiere, 2, 10, 200) },
			new[] { Q(QuestionType.AdditionBDizaineEntiereInf100, 3, 10, 90, 10, 50), Q(QuestionType.SoustractionBDizaineEntiere_Ainf10, 3, 1, 9, 20, 90), Q(QuestionType.ComplementDizaineEntiere_Bmoins10InfA, 2, 0, 0, 20, 90), Q(QuestionType.DoubleSansRetenue, 2) },
			new[] { Q(QuestionType.MultiplicationAxB, 4, 2, 10, 2, 10), Q(QuestionType.MultiplicationCombiendefois, 3, 2, 10, 2, 10), Q(QuestionType.SoustractionTotalInf20, 3, 1, 20, 12, 20) },
			new[] { Q(QuestionType.Soustraction_CE1J4, 5), Q(QuestionType.Complement_CE1J4, 5) },
			new[] { Q(QuestionType.ComplementDizaineEntiere, 3, 10, 90, 30, 100), Q(QuestionType.ComplementEcart9, 3, 0, 0, 20, 90), Q(QuestionType.SoustractionBDizaineEntiere_AInf100, 2, 10, 90, 20, 99), Q(QuestionType.MultiplicationCombiendefois10, 2, 1, 10) },
			new[] { Q(QuestionType.AdditionDizaineCentaineEntiere, 3), Q(QuestionType.ComplementMemeUnite, 3, 10, 90, 30, 90), Q(QuestionType.DoubleListe, 2), Q(QuestionType.MoitieListe, 2) },
		},
		new[]
		{
			new[] { Q(QuestionType.AdditionDizaineCentaineSuperieure, 3), Q(QuestionType.SoustractionDizaineCentaineInferieure, 3), Q(QuestionType.ComplementDizaineCentaine, 2), Q(QuestionType.MultiplicationAxB_liste, 2) },
			new[] { Q(QuestionType.AdditionBCentaineEntiereTotalInf1000, 3, 100, 900, 100, 500), Q(QuestionType.SoustractionCentaineEntiere_BMoins100InfA, 3, 0, 0, 200, 900), Q(QuestionType.ComplementCentaineEntiere_BMoins100InfA, 2, 0, 0, 200, 900), Q(QuestionType.MultiplicationCombiendefois_liste, 2) },
			new[] { Q(QuestionType.AdditionAvecRetenue, 3), Q(QuestionType.SoustractionAvecRetenue, 2), Q(QuestionType.SoustractionUniteORDizaineEntiere, 2, 0, 0, 90, 100), Q(QuestionType.ComplementAvecRetenue, 2), Q(QuestionType.ComplementEcart10_Multiple10, 1, 0, 0, 100, 200) },
			new[] { Q(QuestionType.MultiplicationAxB_CE2_J4, 4), Q(QuestionType.MultiplicationCombiendefois_CE2_J4, 3), Q(QuestionType.Division_CE2_J4, 3) },
			new[] { Q(QuestionType.Multiplication_CE2J5, 4), Q(QuestionType.Combien_CE2J5, 3), Q(QuestionType.Division_CE2J5, 3) },
			new[] { Q(QuestionType.MultiplicationAB10_100_Inf1000, 3), Q(QuestionType.MultiplicationCombiendefois_CE2_J6, 3), Q(QuestionType.Division_CE2_J6, 2), Q(QuestionType.DivisionSimpleAdivB, 2) },
		},
	};

	/// <summary>
	/// The counts 3 and 6 are fixed here and must match the table's sizes. A row added to levels
	/// without changing them is never read, and a table with fewer rows throws an index error.
	/// </summary>
	static ClassPackages[] Content(GameObject holder)
	{
		string[] classes = { "CP", "CE1", "CE2" };
		ClassPackages[] packs = new ClassPackages[3];
		for (int c = 0; c < 3; c++)
		{
			// Class objects are named CP, CE1 and CE2, in the table's order.
			packs[c] = Child(holder.transform, classes[c]).AddComponent<ClassPackages>();
			packs[c].packages = new List<QuestionPackage>();
			for (int level = 0; level < 6; level++)
			{
				// Package objects are named Partie1 to Partie6. Each gets a new List built from
				// the table row, so adding to or removing from one package's list leaves the table
				// and the other mode's package as they were.
				QuestionPackage package = Child(packs[c].transform, "Partie" + (level + 1)).AddComponent<QuestionPackage>();
				package.questionInfos = new List<QuestionInfo>(levels[c][level]);
				packs[c].packages.Add(package);
			}
		}
		return packs;
	}
}
