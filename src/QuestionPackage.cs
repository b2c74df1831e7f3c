/*
 * Builds the list of questions that a level asks. On Awake, each QuestionInfo entry becomes its
 * number of occurrences of question builders through CreateQuestion. Each builder is drawn with
 * GenerateAnswer and redrawn while it repeats an earlier question. Every kept question gets a
 * random float key, and sorting by those keys shuffles the list unless the game is at CE2 level 6.
 * NextQuestion then hands the questions out in list order, one per call.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestionPackage : MonoBehaviour
{
	public int numberOfQuestions = 10;
	public int required_points = 5;
	
	/// <summary>
	/// Entries set in the inspector; each one yields info.occurrences questions, so the list length
	/// is the sum of all occurrences.
	/// </summary>
	public List<QuestionInfo> questionInfos;
	
	/// <summary>
	/// Cursor for NextQuestion, counting the questions already handed out; CreateQuestion resets it
	/// to 0, so regenerating starts again from the first question.
	/// </summary>
	protected int questionIndex;
	protected List<QuestionBuilder> questions;
	/// <summary>
	/// Random sort key for each question, keyed by the builder object; CompareQuestions reads it,
	/// so every question in the list needs an entry.
	/// </summary>
	protected Dictionary<QuestionBuilder, float> sortKeys;
	
	private void Awake()
	{
		// GameManager.instance must already be set when this Awake runs, since GenerateQuestions
		// reads it.
		GenerateQuestions();
	}
	
	/// <summary>
	/// Maps an entry's type to a builder. Most kinds take info.minNumberB/maxNumberB in their
	/// constructor, and the A range is copied into minNumber/maxNumber afterwards. Dice, Dice5,
	/// Finger, Triangle and the Double types other than DoubleListe take no B range.
	/// </summary>
	protected QuestionBuilder CreateQuestion(QuestionInfo info)
	{
		// Each call resets the cursor, so after GenerateQuestions it points at the first question.
		questionIndex = 0;
		
		QuestionBuilder question = null;
		
		switch (info.type)
		{
			case QuestionType.Dice:
			{
				// Dice and Dice5 share DiceQuestion and differ only by this bool.
				question = new DiceQuestion(false);
				break;
			}
			case QuestionType.Finger:
			{
				question = new FingerQuestion();
				break;
			}
			case QuestionType.Triangle:
			{
				question = new TriangleQuestion();
				break;
			}
			case QuestionType.Dice5:
			{
				question = new DiceQuestion(true);
				break;
			}
			case QuestionType.AdditionSimple:
			{
				question = new AdditionQuestion(info.minNumberB, info.maxNumberB, TypeAddition.AplusB);
				break;
			}
			case QuestionType.AdditionTotalInf10:
			{
				question = new AdditionQuestion(info.minNumberB, info.maxNumberB, TypeAddition.TotalInf10);
				break;
			}
			case QuestionType.AdditionTotalInf100:
			{
				question = new AdditionQuestion(info.minNumberB, info.maxNumberB, TypeAddition.TotalInf100);
				break;
			}
			case QuestionType.AdditionDizaineEntiere:
			{
				question = new AdditionQuestion(info.minNumberB, info.maxNumberB, TypeAddition.DizaineEntiere);
				break;
			}
			case QuestionType.AdditionDizaineEntiereInf100:
			{
				question = new AdditionQuestion(info.minNumberB, info.maxNumberB, TypeAddition.DizaineEntiereTotalInf100);
				break;
			}
			case QuestionType.AdditionDizaineCentaineEntiere:
			{
				question = new AdditionQuestion(info.minNumberB, info.maxNumberB, TypeAddition.Dizaine_CentaineEntiere_TotalInf1000);
				break;
			}
			case QuestionType.AdditionBCentaineEntiereTotalInf1000:
			{
				question = new AdditionQuestion(info.minNumberB, info.maxNumberB, TypeAddition.BCentaineEntiere_A2chiffre_TotalInf1000);
				break;
			}
			case QuestionType.AdditionBDizaineEntiereInf100:
			{
				question = new AdditionQuestion(info.minNumberB, info.maxNumberB, TypeAddition.BDizaineEntiere_A2chiffre_TotalInf100);
				break;
			}
			case QuestionType.AdditionDizaineCentaineSuperieure:
			{
				question = new AdditionQuestion(info.minNumberB, info.maxNumberB, TypeAddition.DizaineCentaineSuperieure);
				break;
			}
			case QuestionType.AdditionAvecRetenue:
			{
				question = new AdditionQuestion(info.minNumberB, info.maxNumberB, TypeAddition.AvecRetenue);
				break;
			}
			case QuestionType.SoustractionSimple_BmoinsA:
			{
				question = new SoustractionQuestion(info.minNumberB, info.maxNumberB, TypeSoustraction.BmoinsA);
				break;
			}
			case QuestionType.SoustractionAinfB:
			{
				question = new SoustractionQuestion(info.minNumberB, info.maxNumberB, TypeSoustraction.AinfB);
				break;
			}
			case QuestionType.SoustractionDizaineEntiere:
			{
				question = new SoustractionQuestion(info.minNumberB, info.maxNumberB, TypeSoustraction.DizaineEntiere);
				break;
			}
			case QuestionType.SoustractionBDizaineEntiere_Ainf10:
			{
				question = new SoustractionQuestion(info.minNumberB, info.maxNumberB, TypeSoustraction.BDizaineEntiere_AInf10);
				break;
			}
			case QuestionType.SoustractionBDizaineEntiere_AInf100:
			{
				question = new SoustractionQuestion(info.minNumberB, info.maxNumberB, TypeSoustraction.BDizaineEntiere_AInf100);
				break;
			}
			case QuestionType.SoustractionTotalInf10:
			{
				question = new SoustractionQuestion(info.minNumberB, info.maxNumberB, TypeSoustraction.TotalInf10);
				break;
			}
			case QuestionType.SoustractionTotalInf20:
			{
				question = new SoustractionQuestion(info.minNumberB, info.maxNumberB, TypeSoustraction.TotalInf20);
				break;
			}
			case QuestionType.SoustractionDizaineCentaineInferieure:
			{
				question = new SoustractionQuestion(info.minNumberB, info.maxNumberB, TypeSoustraction.DizaineCentaineInferieure);
				break;
			}
			case QuestionType.SoustractionAvecRetenue:
			{
				question = new SoustractionQuestion(info.minNumberB, info.maxNumberB, TypeSoustraction.AvecRetenue);
				break;
			}
			case QuestionType.SoustractionUniteORDizaineEntiere:
			{
				question = new SoustractionQuestion(info.minNumberB, info.maxNumberB, TypeSoustraction.UniteORDizaineEntiere);
				break;
			}
			case QuestionType.SoustractionCentaineEntiere_BMoins100InfA:
			{
				question = new SoustractionQuestion(info.minNumberB, info.maxNumberB, TypeSoustraction.CentaineEntiere_BMoins100InfA);
				break;
			}
			case QuestionType.Soustraction_CE1J4:
			{
				question = new SoustractionQuestion(info.minNumberB, info.maxNumberB, TypeSoustraction.CE1J4);
				break;
			}
			case QuestionType.ComplementAaB:
			{
				question = new ComplementQuestion(info.minNumberB, info.maxNumberB, TypeComplement.DeAaB);
				break;
			}
			case QuestionType.ComplementEcart1_2:
			{
				question = new ComplementQuestion(info.minNumberB, info.maxNumberB, TypeComplement.Ecart1_2);
				break;
			}
			case QuestionType.ComplementAinfegalB:
			{
				question = new ComplementQuestion(info.minNumberB, info.maxNumberB, TypeComplement.AInfEgalB);
				break;
			}
			case QuestionType.ComplementAinfB_Ecart5:
			{
				question = new ComplementQuestion(info.minNumberB, info.maxNumberB, TypeComplement.AInfB_Ecart5);
				break;
			}
			case QuestionType.ComplementAinfB_Ecart9:
			{
				question = new ComplementQuestion(info.minNumberB, info.maxNumberB, TypeComplement.AInfB_Ecart9);
				break;
			}
			case QuestionType.ComplementDizaineEntiere_Bmoins10InfA:
			{
				question = new ComplementQuestion(info.minNumberB, info.maxNumberB, TypeComplement.DizaineEntiere_Bmoins10InfA);
				break;
			}
			case QuestionType.ComplementDizaineEntiere:
			{
				question = new ComplementQuestion(info.minNumberB, info.maxNumberB, TypeComplement.DizaineEntiere);
				break;
			}
			case QuestionType.ComplementEcart9:
			{
				question = new ComplementQuestion(info.minNumberB, info.maxNumberB, TypeComplement.Ecart9);
				break;
			}
			case QuestionType.ComplementMemeUnite:
			{
				question = new ComplementQuestion(info.minNumberB, info.maxNumberB, TypeComplement.MemeUnite);
				break;
			}
			case QuestionType.ComplementDizaineCentaine:
			{
				question = new ComplementQuestion(info.minNumberB, info.maxNumberB, TypeComplement.DizaineCentaineSuperieure);
				break;
			}
			case QuestionType.ComplementAvecRetenue:
			{
				question = new ComplementQuestion(info.minNumberB, info.maxNumberB, TypeComplement.AvecRetenue);
				break;
			}
			case QuestionType.ComplementEcart10_Multiple10:
			{
				question = new ComplementQuestion(info.minNumberB, info.maxNumberB, TypeComplement.Ecart10_Multiple10);
				break;
			}
			case QuestionType.ComplementCentaineEntiere_BMoins100InfA:
			{
				question = new ComplementQuestion(info.minNumberB, info.maxNumberB, TypeComplement.CentaineEntiere_BMoins100InfA);
				break;
			}
			case QuestionType.Complement_CE1J4:
			{
				question = new ComplementQuestion(info.minNumberB, info.maxNumberB, TypeComplement.CE1J4);
				break;
			}
			case QuestionType.DoubleSimple:
			{
				question = new MultiplicationQuestion(TypeMultiplication.DoubleSimple);
				break;
			}
			case QuestionType.DoubleDizaineEntiere:
			{
				question = new MultiplicationQuestion(TypeMultiplication.DoubleDizaineEntiere);
				break;
			}
			case QuestionType.DoubleSansRetenue:
			{
				question = new MultiplicationQuestion(TypeMultiplication.DoubleSansRetenue);
				break;
			}
			case QuestionType.MultiplicationAxB:
			{
				question = new MultiplicationQuestion(info.minNumberB, info.maxNumberB, TypeMultiplication.AxB);
				break;
			}
			case QuestionType.MultiplicationCombiendefois:
			{
				question = new MultiplicationQuestion(info.minNumberB, info.maxNumberB, TypeMultiplication.CombiendeAenB);
				break;
			}
			case QuestionType.MoitieSimple:
			{
				question = new MultiplicationQuestion(info.minNumberB, info.maxNumberB, TypeMultiplication.MoitieDeA);
				break;
			}
			case QuestionType.MultiplicationCombiendefois10:
			{
				question = new MultiplicationQuestion(info.minNumberB, info.maxNumberB, TypeMultiplication.CombiendeAenB10);
				break;
			}
			case QuestionType.MultiplicationAxB_liste:
			{
				question = new MultiplicationQuestion(info.minNumberB, info.maxNumberB, TypeMultiplication.AxB_Liste);
				break;
			}
			case QuestionType.MultiplicationCombiendefois_liste:
			{
				question = new MultiplicationQuestion(info.minNumberB, info.maxNumberB, TypeMultiplication.CombiendeAenB_Liste);
				break;
			}
			case QuestionType.DoubleListe:
			{
				question = new MultiplicationQuestion(info.minNumberB, info.maxNumberB, TypeMultiplication.DoubleListe);
				break;
			}
			case QuestionType.MoitieListe:
			{
				question = new MultiplicationQuestion(info.minNumberB, info.maxNumberB, TypeMultiplication.MoitieListe);
				break;
			}
			case QuestionType.MultiplicationAxB_CE2_J4:
			{
				question = new MultiplicationQuestion(info.minNumberB, info.maxNumberB, TypeMultiplication.AxB_CE2_J4);
				break;
			}
			case QuestionType.MultiplicationCombiendefois_CE2_J4:
			{
				question = new MultiplicationQuestion(info.minNumberB, info.maxNumberB, TypeMultiplication.CombiendeAenB_CE2_J4);
				break;
			}
			case QuestionType.MultiplicationAB10_100_Inf1000:
			{
				question = new MultiplicationQuestion(info.minNumberB, info.maxNumberB, TypeMultiplication.AB10_100_Inf1000);
				break;
			}
			case QuestionType.MultiplicationCombiendefois_CE2_J6:
			{
				question = new MultiplicationQuestion(info.minNumberB, info.maxNumberB, TypeMultiplication.CombiendeAenB_CE2_J6);
				break;
			}
			case QuestionType.Multiplication_CE2J5:
			{
				question = new MultiplicationQuestion(info.minNumberB, info.maxNumberB, TypeMultiplication.CE2J5);
				break;
			}
			case QuestionType.Combien_CE2J5:
			{
				question = new MultiplicationQuestion(info.minNumberB, info.maxNumberB, TypeMultiplication.Combien_CE2J5);
				break;
			}
			case QuestionType.DivisionSimpleAdivB:
			{
				question = new DivisionQuestion(info.minNumberB, info.maxNumberB, TypeDivision.DivisionSimpleAdivB);
				break;
			}
			case QuestionType.Division_CE2_J4:
			{
				question = new DivisionQuestion(info.minNumberB, info.maxNumberB, TypeDivision.Division_CE2_J4);
				break;
			}
			case QuestionType.Division_CE2_J6:
			{
				question = new DivisionQuestion(info.minNumberB, info.maxNumberB, TypeDivision.Division_CE2_J6);
				break;
			}
			case QuestionType.Division_CE2J5:
			{
				question = new DivisionQuestion(info.minNumberB, info.maxNumberB, TypeDivision.CE2J5);
				break;
			}
		}
		
		// A type with no case above leaves question null, and this assignment then throws
		// NullReferenceException.
		question.occurrences	= info.occurrences;
		question.minNumber 		= info.minNumberA;
		question.maxNumber 		= info.maxNumberA;
		
		return question;
	}
	
	public void GenerateQuestions()
	{
		// Both collections are rebuilt on each call, so calling again drops the earlier questions
		// and their keys.
		questions = new List<QuestionBuilder>();
		sortKeys = new Dictionary<QuestionBuilder, float>();
		
		bool sameQuestion;
		foreach (QuestionInfo info in questionInfos)
		{
			// Dice, Dice5, Finger and Triangle questions are not compared by a and b; they are
			// checked only by answer and runtime type further down.
			sameQuestion = ((info.type == QuestionType.Dice) 		|| 
							(info.type == QuestionType.Dice5) 		||
							(info.type == QuestionType.Finger) 		||
							(info.type == QuestionType.Triangle));
			
			// A count of zero or less adds no question for this entry.
			for (int i = 0; i < info.occurrences; i++)
			{
				QuestionBuilder question = CreateQuestion(info);
				question.GenerateAnswer();
				// A draw is rerolled at most 100 times, so an entry that asks for more questions than
				// its range holds keeps a repeat instead of looping forever.
				int rerolls = 0;
				
				// The fresh draw is compared with every question already kept, including those
				// from earlier entries and other types.
				for (int j = 0; j < questions.Count && rerolls < 100; j++)
				{
					Debug.Log(question.GetType());
					// Full repeat: same a, same b and same answer. An operand counts only when its
					// range is not a single value, since a fixed operand would always match and no
					// redraw could get rid of it.
					if (	(question.a == questions[j].a)		&& 
							(info.minNumberA != info.maxNumberA)	&& 
							(question.b == questions[j].b)		&& 
							(info.minNumberB != info.maxNumberB)	&& 
							(question.answer == questions[j].answer) &&
							!sameQuestion)//test pour savoir si les questions se repètent
					{
						// GenerateAnswer can append clips (SoustractionQuestion's version ends in
						// GenerateSound, which adds to sounds), so sounds is cleared first;
						// otherwise a redrawn question would keep the rejected draw's clips as
						// well.
						question.sounds.Clear();
						question.GenerateAnswer();
						// Restarts the scan after a reroll: the j++ brings it back to index 0,
						// so the new draw is checked again against the whole list.
						j = -1;
						rerolls++;
						
					}
					else if (question.answer == questions[j].answer)
					{
						// Partial repeat with the same answer. && binds tighter than ||, so a draw
						// is redone when a matches on a varying A range or b matches on a varying
						// B range. Example with both ranges varying and 7 - 3 already kept: a new
						// 7 - 3 is caught above, and 9 - 5 (also 4) is kept because neither
						// operand matches.
						if(question.a == questions[j].a && info.minNumberA != info.maxNumberA
							|| (question.b == questions[j].b && info.minNumberB != info.maxNumberB))
						{
							if(!sameQuestion)
							{
								question.sounds.Clear();
								question.GenerateAnswer();
								// The scan restarts, as after the reroll above.
								j = -1;
								rerolls++;
							}
							
						}
					}
					// The sameQuestion test comes first: after a reroll above j is -1, and only
					// questions without sameQuestion reach that reroll, so questions[-1] is never
					// read here. For Dice, Dice5, Finger and Triangle, any earlier question of the
					// same class with the same answer forces a redraw.
					if(sameQuestion && (question.answer == questions[j].answer) && question.GetType().Equals(questions[j].GetType()))//Si l'utilisateur fais une question répététive un fois elle se change 
					{
						question.sounds.Clear();
						question.GenerateAnswer();
						j=-1;
						rerolls++;
					}
				}
				
				questions.Add(question);
				// The key comes from Random.value in [0, 1] and is drawn once per question, so
				// sorting by it is a single random shuffle.
				sortKeys.Add(question, Random.value);
			}
		}
		// At CE2 level 6 the sort is skipped, and questions stay in generation order: entries in
		// questionInfos order, with each entry's occurrences together.
		if(GameManager.instance.classLevel != GameManager.classEnum.CE2 || GameManager.instance.level != 6)
		{
			questions.Sort(CompareQuestions);
		}
	}
	
	/// <summary>
	/// Returns questions in list order, and the first call gives index 0. Calling it more than
	/// questions.Count times throws ArgumentOutOfRangeException.
	/// </summary>
	public QuestionBuilder NextQuestion()
	{
		questionIndex++;
		return questions[questionIndex - 1];
	}
	
	/// <summary>
	/// Orders by random key, ascending; every question has a key because each one gets it right
	/// after being added.
	/// </summary>
	protected int CompareQuestions(QuestionBuilder q1, QuestionBuilder q2)
	{
		return sortKeys[q1].CompareTo(sortKeys[q2]);
	}
}
