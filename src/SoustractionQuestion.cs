/*
 * Subtraction question b - a. The constructor takes the range for b and a variant. GenerateAnswer
 * draws b and a for that variant, sets answer to b - a and queues the spoken clips, and RenderIn
 * writes the operation on a card label. The range for a comes from minNumber/maxNumber, which the
 * caller sets.
 */
using UnityEngine;

public class SoustractionQuestion : QuestionBuilder
{
	private int			minB;
	private int			maxB;
	private TypeSoustraction    stype;
	public SoustractionQuestion(int min, int max, TypeSoustraction t)
	{
		minB	= min;
		maxB	= max;
		stype   = t;
	}
	
	public override string ToString()
	{
		return (b + " - " + a + " = ?");
	}
	
	public override void GenerateAnswer()
	{
		int pick;
		switch (stype)
		{
			case TypeSoustraction.BmoinsA:
				// Unity's int Random.Range excludes its upper bound, so a stays below both b and
				// maxNumber. Example: b = 7 and maxNumber 10 give a in [minNumber, 6].
				b = Random.Range(minB, maxB);
				a = Random.Range(minNumber, b >= maxNumber ? maxNumber : b);
				answer = b - a;
				break;
			case TypeSoustraction.AinfB:
				b = Random.Range(minB, maxB);
				a = Random.Range(minNumber, b >= maxNumber ? maxNumber : b);
				answer = b - a;
				break;
			case TypeSoustraction.DizaineEntiere:
				// Whole tens only: minB 20 and maxB 90 give b in 20..80, and a is a multiple of
				// ten below both b and maxNumber.
				b = Random.Range((minB / 10), (maxB / 10))* 10;
				a = Random.Range((minNumber / 10), (b / 10 >= maxNumber / 10 ? maxNumber / 10 : b / 10))* 10;
				answer = b - a;
				break;
			case TypeSoustraction.BDizaineEntiere_AInf10:
				b = Random.Range((minB / 10), (maxB / 10)) * 10;
				a = Random.Range(1,9);
				answer = b - a;
				break;
			case TypeSoustraction.BDizaineEntiere_AInf100:
				b = Random.Range(minB, maxB);
				//X0-AX
				if(b<100)
				{
					a = Random.Range((minNumber / 10), (b / 10)) * 10;
				}
				else
				{
					// For b of 100 or more, a is drawn as a count of tens. Above 10 it becomes
					// whole hundreds (23 gives 200), otherwise tens (7 gives 70).
					a = Random.Range((minNumber / 10),( b / 10));
					if(a>10)
						a = (a/10)*100;
					else 
						a = a*10;
				}	
				answer = b - a;
				break;
			case TypeSoustraction.TotalInf10:
				b = Random.Range(minB, maxB);
                // a lies in [max(1, b - 9), min(b - 2, maxNumber) - 1]. With b = 15 and a large
                // maxNumber, a is 6..12 and the answer 3..9.
                a = Random.Range(b - 9 < 1 ? 1 : b - 9, b - 2 > maxNumber ? maxNumber : b - 2);
				answer = b - a;
				break;
			case TypeSoustraction.TotalInf20:
				b = Random.Range(minB, maxB);
                a = Random.Range(b - 19 < 1 ? 1 : b - 19, b - 9);
				answer = b - a;
				break;
			case TypeSoustraction.DizaineCentaineInferieure:
                b = Random.Range(3, 9);
                a = b - 1;
				if(Random.Range(1,6)%2 == 0)
				{
					b *= 10;
					a *= 10;
					a += Random.Range(0,9);
					answer = b - a;
				}
				else
				{
					b *= 100;
					a *= 100;	
					a += Random.Range(0,9)*10;
					answer = b - a;
				}
				break;
			case TypeSoustraction.AvecRetenue:
				b = Random.Range(10,999);
				if(b<100)
					a = Random.Range(1,9);
				else
					a = Random.Range(1,9)*10;
				
					answer = b - a;
				break;
			case TypeSoustraction.UniteORDizaineEntiere:
				a = Random.Range(1,20);
				if(a >10)
				{
					a = Random.Range(2,9)*10;
				}
				
				b = Random.Range(minB,maxB);
				answer = b-a;
				break;
			case TypeSoustraction.CentaineEntiere_BMoins100InfA:
				b = Random.Range(minB/100, maxB/100)*100;
				a = Random.Range(1,9);
				// a is b minus 100 plus 10..80, so b = 300 gives a in 210..280 and an answer of
				// 20..90.
				a= b-100+a*10;
				answer = b-a;
				break;
			case TypeSoustraction.CE1J4:
				pick = Random.Range(1,10);
				if(pick<5)
				{
					b = Random.Range(2,18)*10;
					a= Random.Range(1,(b/10<9?b/10:9))*10;
					answer = b-a;
				}
				else
				{
					b = Random.Range(2,9)*100;
					a= Random.Range(1,(b/100<9?b/100:9))*100;
					answer = b-a;
				}
				break;
		}
		
		GenerateSound();
	}
	
	public override void RenderIn(GameObject go)
	{
		GameObject go_label = new GameObject();
		go_label.transform.parent = go.transform;
		go_label.transform.localScale = new Vector3(187, 187, 1);
		go_label.transform.localPosition = new Vector3(-527, 61, -720);
		
		UILabel label = go_label.AddComponent("UILabel") as UILabel;
		label.font = GameManager.instance.font;
		label.maxLineCount = 1;
		label.lineWidth = 450;
		label.shrinkToFit = true;
		label.text = b.ToString() + " - " + a.ToString();
		label.color = Color.black;
		label.depth = 13;
	}
	
	public override void GenerateSound()
	{
        // CE2 questions get no clips, so their sounds list stays empty.
        if (GameManager.instance.classLevel != GameManager.classEnum.CE2)
        {
            sounds.Add(Resources.Load("Sounds/" + b.ToString(), typeof(AudioClip)) as AudioClip);
            sounds.Add(Resources.Load("Sounds/moins", typeof(AudioClip)) as AudioClip);
            sounds.Add(Resources.Load("Sounds/" + a.ToString(), typeof(AudioClip)) as AudioClip);
        }
	}
}
