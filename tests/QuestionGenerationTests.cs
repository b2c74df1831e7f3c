/*
 * Boots a QuestionWorld for a class and level, asks it for packages of questions, and checks each
 * question against its type's arithmetic and its row rule, its board text (ToString), the label on
 * its rendered card and the names of its sound clips. Each table pairs a QuestionType with the a
 * and b ranges handed to Package and a predicate on the result. Check runs one table and sets the
 * static CurrentType before each type, so the multiplication text helpers know which wording to
 * expect. Test parallelization is disabled for the assembly because CurrentType and
 * UnityEngine.Random.seed are shared static state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every question type draws its operands and answer by its rule, shows them on the board and the card, and names
// them in its clips; a package makes its questions without repeats and shuffles them.
public class QuestionGenerationTests
{
	/// <summary>
	/// Predicate over one generated question; used both for a row's shape rule and for a whole
	/// table's operation.
	/// </summary>
	delegate bool Rule(QuestionBuilder q);

	/// <summary>
	/// One table row: a question type, the four bounds passed unchanged to world.Package, and the
	/// rule its questions must meet.
	/// </summary>
	class Case
	{
		public QuestionType type;
		/// <summary>
		/// Many rows give 0 for all four bounds, so their rule alone says which operands are
		/// allowed.
		/// </summary>
		public int minA, maxA, minB, maxB;
		public Rule rule;
	}

	/// <summary>
	/// Keeps each table to one row per type.
	/// </summary>
	static Case C(QuestionType type, int minA, int maxA, int minB, int maxB, Rule rule)
	{
		return new Case { type = type, minA = minA, maxA = maxA, minB = minB, maxB = maxB, rule = rule };
	}

	/// <summary>
	/// Used both ways: J4 types must use one of these factors or divisors, and J5 types must avoid
	/// all of them.
	/// </summary>
	static readonly int[] tables2458 = { 2, 4, 5, 8 };
	/// <summary>
	/// The _liste multiplication types must have one of these as a factor.
	/// </summary>
	static readonly int[] list10 = { 10, 20, 50, 100 };

	/// <summary>
	/// The test's operation already checks answer == a + b, so each rule checks only the shape.
	/// Example: AdditionDizaineEntiere with a=30, b=7 passes, since 30 % 10 == 0 and 7 &lt; 10.
	/// </summary>
	static readonly Case[] additions =
	{
		C(QuestionType.AdditionSimple, 1, 10, 1, 10, q => q.a >= 1 && q.a < 10 && q.b >= 1 && q.b < 10),
		C(QuestionType.AdditionTotalInf10, 1, 6, 1, 5, q => q.answer <= 10),
		C(QuestionType.AdditionTotalInf100, 10, 60, 1, 40, q => q.answer <= 100),
		C(QuestionType.AdditionDizaineEntiere, 10, 90, 1, 10, q => q.a % 10 == 0 && q.b < 10),
		C(QuestionType.AdditionDizaineEntiereInf100, 10, 50, 10, 50, q => q.a % 10 == 0 && q.b % 10 == 0 && q.answer < 100),
		C(QuestionType.AdditionDizaineCentaineEntiere, 0, 0, 0, 0, q => (q.a < 100 && q.b < 100 && q.a % 10 == 0 && q.b % 10 == 0) || (q.a % 100 == 0 && q.b % 100 == 0 && q.answer < 1000)),
		C(QuestionType.AdditionBDizaineEntiereInf100, 10, 90, 10, 50, q => q.b % 10 == 0 && q.answer < 100),
		C(QuestionType.AdditionBCentaineEntiereTotalInf1000, 100, 900, 100, 500, q => q.b % 100 == 0 && q.answer < 1000),
		C(QuestionType.AdditionDizaineCentaineSuperieure, 0, 0, 0, 0, q => q.b > 0 && q.answer % 10 == 0),
		C(QuestionType.AdditionAvecRetenue, 0, 0, 0, 0, q => q.a < 100 ? q.b < 9 : q.b % 10 == 0),
	};

	/// <summary>
	/// Subtraction reads b - a, so b is the larger operand. Example: SoustractionTotalInf10 with
	/// a=4, b=11 gives 7, which lies in 2..9.
	/// </summary>
	static readonly Case[] subtractions =
	{
		C(QuestionType.SoustractionSimple_BmoinsA, 1, 10, 2, 20, q => q.answer > 0),
		C(QuestionType.SoustractionAinfB, 1, 10, 2, 20, q => q.answer > 0),
		C(QuestionType.SoustractionDizaineEntiere, 10, 50, 20, 90, q => q.a % 10 == 0 && q.b % 10 == 0 && q.answer > 0),
		C(QuestionType.SoustractionBDizaineEntiere_Ainf10, 1, 9, 20, 90, q => q.b % 10 == 0 && q.a < 10),
		C(QuestionType.SoustractionBDizaineEntiere_AInf100, 10, 90, 20, 99, q => q.a % 10 == 0 && q.answer > 0),
		C(QuestionType.SoustractionTotalInf10, 1, 20, 5, 19, q => q.answer >= 2 && q.answer <= 9),
		C(QuestionType.SoustractionTotalInf20, 1, 20, 12, 20, q => q.answer >= 10 && q.answer < 20),
		C(QuestionType.SoustractionDizaineCentaineInferieure, 0, 0, 0, 0, q => q.b % 10 == 0 && q.answer > 0 && q.answer <= 100),
		C(QuestionType.SoustractionAvecRetenue, 0, 0, 0, 0, q => q.b < 100 ? q.a < 9 : q.a % 10 == 0),
		C(QuestionType.SoustractionUniteORDizaineEntiere, 0, 0, 90, 100, q => q.a <= 10 || q.a % 10 == 0),
		C(QuestionType.SoustractionCentaineEntiere_BMoins100InfA, 0, 0, 200, 900, q => q.b % 100 == 0 && q.answer % 10 == 0 && q.answer < 100),
		C(QuestionType.Soustraction_CE1J4, 0, 0, 0, 0, q => q.a % 10 == 0 && q.answer > 0),
	};

	/// <summary>
	/// Complements also check answer == b - a. Example: ComplementMemeUnite with a=23, b=53 shares
	/// the units digit 3 and gives 30 ≥ 20.
	/// </summary>
	static readonly Case[] complements =
	{
		C(QuestionType.ComplementAaB, 1, 10, 5, 15, q => q.answer > 0),
		C(QuestionType.ComplementEcart1_2, 0, 0, 3, 20, q => q.answer == 1 || q.answer == 2),
		C(QuestionType.ComplementAinfegalB, 1, 10, 5, 15, q => q.answer > 3),
		C(QuestionType.ComplementAinfB_Ecart5, 1, 10, 6, 15, q => q.answer >= 2 && q.answer <= 5),
		C(QuestionType.ComplementAinfB_Ecart9, 1, 10, 11, 19, q => q.a <= 9 && q.answer >= 2 && q.answer <= 9),
		C(QuestionType.ComplementDizaineEntiere_Bmoins10InfA, 0, 0, 20, 90, q => q.b % 10 == 0 && q.answer >= 2 && q.answer <= 9),
		C(QuestionType.ComplementDizaineEntiere, 10, 90, 30, 100, q => q.a % 10 == 0 && q.b % 10 == 0 && q.answer >= 20),
		C(QuestionType.ComplementEcart9, 0, 0, 20, 90, q => q.b % 10 == 0 && q.answer >= 1 && q.answer <= 9),
		C(QuestionType.ComplementMemeUnite, 10, 90, 30, 90, q => q.a % 10 == q.b % 10 && q.answer >= 20),
		C(QuestionType.ComplementDizaineCentaine, 0, 0, 0, 0, q => q.b % 10 == 0 && q.answer > 0),
		C(QuestionType.ComplementAvecRetenue, 0, 0, 0, 0, q => q.b < 100 ? q.a < 9 : q.a % 10 == 0),
		C(QuestionType.ComplementEcart10_Multiple10, 0, 0, 100, 200, q => q.a % 10 == 0 || q.a >= 90),
		C(QuestionType.ComplementCentaineEntiere_BMoins100InfA, 0, 0, 200, 900, q => q.b % 100 == 0 && q.answer % 10 == 0 && q.answer < 100),
		C(QuestionType.Complement_CE1J4, 0, 0, 0, 0, q => q.a % 10 == 0 && q.answer > 0),
	};

	// Doubles and halves read "double de a" and "moitié de a", counts "combien de fois a dans b", the rest "a x b".
	static readonly Case[] multiplications =
	{
		C(QuestionType.DoubleSimple, 1, 20, 0, 0, q => q.answer == 2 * q.a),
		C(QuestionType.DoubleDizaineEntiere, 10, 200, 0, 0, q => q.answer == 2 * q.a && q.a % 10 == 0),
		C(QuestionType.DoubleSansRetenue, 0, 0, 0, 0, q => q.answer == 2 * q.a && q.a % 10 >= 1 && q.a % 10 <= 3),
		C(QuestionType.DoubleListe, 0, 0, 0, 0, q => q.answer == 2 * q.a),
		C(QuestionType.MoitieSimple, 2, 40, 0, 0, q => 2 * q.answer == q.a),
		C(QuestionType.MoitieListe, 0, 0, 0, 0, q => 2 * q.answer == q.a),
		C(QuestionType.MultiplicationCombiendefois, 2, 10, 2, 10, q => q.answer * q.a == q.b),
		C(QuestionType.MultiplicationCombiendefois10, 1, 10, 0, 0, q => q.answer * q.a == q.b),
		C(QuestionType.MultiplicationCombiendefois_liste, 0, 0, 0, 0, q => q.answer * q.a == q.b && list10.Contains(q.a)),
		C(QuestionType.MultiplicationCombiendefois_CE2_J4, 0, 0, 0, 0, q => q.answer * q.a == q.b && tables2458.Contains(q.a)),
		C(QuestionType.MultiplicationCombiendefois_CE2_J6, 0, 0, 0, 0, q => q.answer * q.a == q.b),
		C(QuestionType.Combien_CE2J5, 0, 0, 0, 0, q => q.answer * q.a == q.b && !tables2458.Contains(q.a)),
		C(QuestionType.MultiplicationAxB, 2, 10, 2, 10, q => q.answer == q.a * q.b),
		C(QuestionType.MultiplicationAxB_liste, 0, 0, 0, 0, q => q.answer == q.a * q.b && (list10.Contains(q.a) || list10.Contains(q.b))),
		C(QuestionType.MultiplicationAxB_CE2_J4, 0, 0, 0, 0, q => q.answer == q.a * q.b && (tables2458.Contains(q.a) || tables2458.Contains(q.b))),
		C(QuestionType.MultiplicationAB10_100_Inf1000, 0, 0, 0, 0, q => q.answer == q.a * q.b && (q.a == 10 || q.b == 10 || q.b == 100)),
		C(QuestionType.Multiplication_CE2J5, 0, 0, 0, 0, q => q.answer == q.a * q.b && !tables2458.Contains(q.a) && !tables2458.Contains(q.b)),
	};

	/// <summary>
	/// Exactness is checked by the test's operation; the rules only constrain the divisor. Example:
	/// Division_CE2_J6 with a=300, b=30 passes because 300 / 10 == 30.
	/// </summary>
	static readonly Case[] divisions =
	{
		C(QuestionType.DivisionSimpleAdivB, 0, 0, 0, 0, q => q.b >= 1 && q.b <= 8),
		C(QuestionType.Division_CE2_J4, 0, 0, 0, 0, q => tables2458.Contains(q.b)),
		C(QuestionType.Division_CE2_J6, 0, 0, 0, 0, q => q.b == 10 || q.b == 100 || q.b == q.a / 10 || q.b == q.a / 100),
		C(QuestionType.Division_CE2J5, 0, 0, 0, 0, q => !tables2458.Contains(q.b)),
	};

	/// <summary>
	/// Counting types take the answer range from a; each rule only bounds the answer.
	/// </summary>
	static readonly Case[] counts =
	{
		C(QuestionType.Dice, 1, 6, 0, 0, q => q.answer >= 1 && q.answer <= 6),
		C(QuestionType.Dice5, 6, 10, 0, 0, q => q.answer >= 6 && q.answer <= 10),
		C(QuestionType.Finger, 1, 5, 0, 0, q => q.answer >= 1 && q.answer <= 5),
		C(QuestionType.Triangle, 1, 12, 0, 0, q => q.answer >= 1 && q.answer <= 12),
	};

	/// <summary>
	/// Puts a space after the first digit of a four-character number, so 1200 becomes "1 200" while
	/// 120 stays "120".
	/// </summary>
	static string Num(int n) { return n.ToString().Length == 4 ? n.ToString().Insert(1, " ") : n.ToString(); }

	/// <summary>
	/// Names of the AudioClips the question will play, in order, for comparison with Sounds.
	/// </summary>
	static string[] Clips(QuestionBuilder q) { return q.sounds.Select(c => c.name).ToArray(); }

	/// <summary>
	/// Numbers go through ToString, so Sounds(3, "plus", 4) gives "Sounds/3", "Sounds/plus",
	/// "Sounds/4".
	/// </summary>
	static string[] Sounds(params object[] names) { return names.Select(n => "Sounds/" + n).ToArray(); }

	[Fact]
	public void AdditionsAddAAndBAndReadThem()
	{
		// CP additions: card "a + b", board the same plus " = ?", and clips a, plus, b.
		Check(additions, GameManager.classEnum.CP, q => q.answer == q.a + q.b, q => q.a + " + " + q.b, q => q.a + " + " + q.b + " = ?", q => Sounds(q.a, "plus", q.b));
	}

	[Fact]
	public void SubtractionsTakeAFromBAndReadThem()
	{
		// Subtraction text and clips read b first, matching answer = b - a.
		Check(subtractions, GameManager.classEnum.CE1, q => q.answer == q.b - q.a, q => q.b + " - " + q.a, q => q.b + " - " + q.a + " = ?", q => Sounds(q.b, "moins", q.a));
	}

	[Fact]
	public void ComplementsGoFromAToBAndReadThem()
	{
		// The upper-case words are expected verbatim on both the card and the board.
		Check(complements, GameManager.classEnum.CE1, q => q.answer == q.b - q.a, q => "De " + q.a + " TO " + q.b + " ?", q => "HOW_MANY " + q.a + " TO_GO " + q.b + " ?", q => Sounds("combien_pour", q.a, "a", q.b));
	}

	[Fact]
	public void MultiplicationsDoublesHalvesAndCountsAreRightAndReadEvenInCE2()
	{
		// The operation is always true because each multiplication row's rule already holds its
		// arithmetic. This runs at CE2 to show these types keep their clips there, unlike the CE2
		// arithmetic checked below.
		Check(multiplications, GameManager.classEnum.CE2, q => true, MultiplicationCard, MultiplicationBoard, MultiplicationClips);

		// Products by 100 come as well as products by 10.
		QuestionWorld world = QuestionWorld.Boot(GameManager.classEnum.CE2, 6);
		// Fifty questions from five packages must include at least one with b == 100, not only the
		// a or b == 10 products the rule also allows.
		Assert.Contains(100, Enumerable.Range(0, 5).SelectMany(n => world.Package(QuestionType.MultiplicationAB10_100_Inf1000, 0, 0, 0, 0, 10)).Select(q => q.b));
	}

	[Fact]
	public void DivisionsAreExactAndSilent()
	{
		// b != 0 is tested before the modulo and the division, so a zero divisor fails the assert
		// instead of throwing. Clips must be empty.
		Check(divisions, GameManager.classEnum.CE2, q => q.b != 0 && q.a % q.b == 0 && q.answer == q.a / q.b, q => Num(q.a) + " : " + Num(q.b), q => Num(q.a) + " : " + Num(q.b) + " = ?", q => new string[0]);
	}

	[Fact]
	public void CE2AdditionsSubtractionsAndComplementsAreSilent()
	{
		// Uses the first row of each table at CE2 level 2; unlike the CP and CE1 checks, every
		// question must come without sounds.
		QuestionWorld world = QuestionWorld.Boot(GameManager.classEnum.CE2, 2);
		foreach (Case c in new[] { additions[0], subtractions[0], complements[0] })
			foreach (QuestionBuilder q in world.Package(c.type, c.minA, c.maxA, c.minB, c.maxB, 10))
				Assert.Empty(q.sounds);
	}

	[Fact]
	public void CountingCardsShowAsManyDiceFingersAndTrianglesAsTheAnswer()
	{
		QuestionWorld world = QuestionWorld.Boot(GameManager.classEnum.CP, 1);
		foreach (Case c in counts)
		{
			// Five questions per counting type.
			foreach (QuestionBuilder q in world.Package(c.type, c.minA, c.maxA, c.minB, c.maxB, 5))
			{
				Assert.True(c.rule(q), c.type + " answer " + q.answer);
				GameObject card = world.RenderCard(q);
				string[] shown = Enumerable.Range(0, card.transform.childCount).Select(i => card.transform.GetChild(i).name).ToArray();
				string[] expected;
				// Children are compared in order. Dice gives one face named after the answer;
				// Dice5 with answer 8 gives "Dice5(Clone)" then "Dice3(Clone)"; Finger one hand;
				// Triangle as many copies of one prefab as the answer.
				if (c.type == QuestionType.Dice) expected = new[] { "Dice" + q.answer + "(Clone)" };
				else if (c.type == QuestionType.Dice5) expected = new[] { "Dice5(Clone)", "Dice" + (q.answer - 5) + "(Clone)" };
				else if (c.type == QuestionType.Finger) expected = new[] { "Finger" + q.answer + "(Clone)" };
				else expected = Enumerable.Repeat("Triangle(Clone)", q.answer).ToArray();
				Assert.Equal(expected, shown);
				if (c.type == QuestionType.Triangle)
				{
					// No two triangles may share a local position, so none hide each other.
					List<Vector3> places = Enumerable.Range(0, card.transform.childCount).Select(i => card.transform.GetChild(i).localPosition).ToList();
					Assert.Equal(places.Count, places.Distinct().Count());
				}
				// One clip per counting type, the same whatever the answer: "doigt" for fingers,
				// "triangle" for triangles, "point" for both dice types.
				string clip = c.type == QuestionType.Finger ? "doigt" : (c.type == QuestionType.Triangle ? "triangle" : "point");
				Assert.Equal(Sounds(clip), Clips(q));
			}
		}

		// Six fingers from five answers: the package ends, with one repeat.
		System.Threading.Tasks.Task<List<QuestionBuilder>> six = System.Threading.Tasks.Task.Run(() => world.Package(QuestionType.Finger, 1, 5, 0, 0, 6));
		// Runs on a task with a ten-second wait, so a package that kept redrawing for unseen
		// answers fails instead of hanging the suite.
		Assert.True(six.Wait(10000), "six fingers never ended");
		Assert.Equal(5, six.Result.Select(q => q.answer).Distinct().Count());
	}

	[Fact]
	public void EveryLevelOfTheHostTableAsksTenDifferentQuestions()
	{
		GameManager.classEnum[] classes = { GameManager.classEnum.CP, GameManager.classEnum.CE1, GameManager.classEnum.CE2 };
		// Three classes × six levels × 100 fresh boots. Screens.levels is indexed from 0, but Boot
		// takes level + 1.
		for (int c = 0; c < 3; c++)
			for (int level = 0; level < 6; level++)
				for (int n = 0; n < 100; n++)
				{
					List<QuestionBuilder> questions = QuestionWorld.Boot(classes[c], level + 1).Package(Screens.levels[c][level].ToList());
					// Key built from the question class name, its board text and its answer; all
					// ten must differ.
					Assert.Equal(10, questions.Select(q => q.GetType().Name + q + q.answer).Distinct().Count());
				}
	}

	[Fact]
	public void APackageIsShuffledExceptInCE2Level6()
	{
		// Fixed seed, so the shuffle gives the same order on every run.
		UnityEngine.Random.seed = 7;
		QuestionWorld world = QuestionWorld.Boot(GameManager.classEnum.CP, 1);

		QuestionInfo dice = new QuestionInfo { type = QuestionType.Dice, occurrences = 5, minNumberA = 1, maxNumberA = 6 };
		QuestionInfo sums = new QuestionInfo { type = QuestionType.AdditionSimple, occurrences = 5, minNumberA = 1, maxNumberA = 50, minNumberB = 1, maxNumberB = 50 };
		// Five dice questions listed before five additions, mapped to a D/A string by question
		// class.
		string order = string.Concat(world.Package(new List<QuestionInfo> { dice, sums }).Select(q => q is DiceQuestion ? "D" : "A"));
		// Any order but the listed one counts as shuffled.
		Assert.NotEqual("DDDDDAAAAA", order);

		world = QuestionWorld.Boot(GameManager.classEnum.CE2, 6);
		order = string.Concat(world.Package(new List<QuestionInfo> { dice, sums }).Select(q => q is DiceQuestion ? "D" : "A"));
		// CE2 level 6 keeps the listed order.
		Assert.Equal("DDDDDAAAAA", order);
	}

	/// <summary>
	/// Doubles and halves show a raw; counts and products pass both operands through Num.
	/// </summary>
	static string MultiplicationCard(QuestionBuilder q)
	{
		MultiplicationKind kind = Kind(q);
		if (kind == MultiplicationKind.Double) return "Double de " + q.a + " ?";
		if (kind == MultiplicationKind.Half) return "Moitié de " + q.a + " ?";
		if (kind == MultiplicationKind.Count) return "Combien de fois " + Num(q.a) + " dans " + Num(q.b) + " ?";
		return Num(q.a) + " x " + Num(q.b);
	}

	static string MultiplicationBoard(QuestionBuilder q)
	{
		MultiplicationKind kind = Kind(q);
		if (kind == MultiplicationKind.Double) return "Quel est le double de " + q.a + " ?";
		if (kind == MultiplicationKind.Half) return "Quelle est la moitié de " + q.a + " ?";
		if (kind == MultiplicationKind.Count) return MultiplicationCard(q);
		// Only Multiplication_CE2J5 omits " = ?" on the board.
		return MultiplicationCard(q) + (CurrentType == QuestionType.Multiplication_CE2J5 ? "" : " = ?");
	}

	static string[] MultiplicationClips(QuestionBuilder q)
	{
		MultiplicationKind kind = Kind(q);
		if (kind == MultiplicationKind.Double) return Sounds("double", q.a);
		if (kind == MultiplicationKind.Half) return Sounds("moitie", q.a);
		if (kind == MultiplicationKind.Count) return Sounds("combien_fois", q.a, "dans", q.b);
		return Sounds(q.a, "fois", q.b);
	}

	enum MultiplicationKind { Double, Half, Count, Product }

	/// <summary>
	/// Set by Check before each type; Kind reads it instead of the question, so the multiplication
	/// helpers give the right text only inside Check's loop.
	/// </summary>
	static QuestionType CurrentType;

	/// <summary>
	/// The order of checks matters: "DoubleListe" is a Double, "MoitieSimple" a Half, and both
	/// "MultiplicationCombiendefois" and "Combien_CE2J5" fall to Count through Contains. Anything
	/// else is a Product.
	/// </summary>
	static MultiplicationKind Kind(QuestionBuilder q)
	{
		string name = CurrentType.ToString();
		if (name.StartsWith("Double")) return MultiplicationKind.Double;
		if (name.StartsWith("Moitie")) return MultiplicationKind.Half;
		if (name.Contains("Combien")) return MultiplicationKind.Count;
		return MultiplicationKind.Product;
	}

	/// <summary>
	/// Boots once at level 3, then for each row asks for ten questions and checks each one against
	/// the operation, the row rule, non-negative operands, the board text, the first UILabel on its
	/// rendered card and its clip names.
	/// </summary>
	static void Check(Case[] cases, GameManager.classEnum classLevel, Rule operation, Func<QuestionBuilder, string> card, Func<QuestionBuilder, string> board, Func<QuestionBuilder, string[]> clips)
	{
		QuestionWorld world = QuestionWorld.Boot(classLevel, 3);
		foreach (Case c in cases)
		{
			// Must be set before card, board or clips run.
			CurrentType = c.type;
			List<QuestionBuilder> questions = world.Package(c.type, c.minA, c.maxA, c.minB, c.maxB, 10);
			Assert.Equal(10, questions.Count);
			foreach (QuestionBuilder q in questions)
			{
				// Printed with any failing assert, so the offending operands are visible.
				string seen = c.type + " a=" + q.a + " b=" + q.b + " answer=" + q.answer;
				Assert.True(operation(q), seen);
				Assert.True(c.rule(q), seen);
				Assert.True(q.a >= 0 && q.b >= 0, seen);
				Assert.Equal(board(q), q.ToString());
				Assert.Equal(card(q), world.RenderCard(q).GetComponentInChildren<UILabel>().text);
				Assert.Equal(clips(q), Clips(q));
			}
		}
	}
}
