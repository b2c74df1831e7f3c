/*
 * Builds addition questions a + b. The constructor stores the range for b and a variant.
 * GenerateAnswer draws a from the inherited minNumber/maxNumber range and b from the stored range,
 * following the variant's rules, then sets answer to the sum and queues audio clips. ToString and
 * RenderIn only read a and b, so GenerateAnswer has to run before them. Every draw uses the int
 * form of Random.Range, whose upper bound is exclusive.
 */
using UnityEngine;

/// <summary>
/// Selects the rules GenerateAnswer uses to draw the two operands.
/// </summary>
public enum TypeAddition
{
    
    
    Addition2chiffres1chiffres,
	BDizaineEntiere_A2chiffre_TotalInf100,
	BCentaineEntiere_A2chiffre_TotalInf1000,
    Addition_J1,
    Addition_J2,
    DizaineEntiere,
    DizaineEntiereTotalInf100,
    BonRetenu,
    AplusB,
    TotalInf10,
    TotalInf100,
    Dizaine_CentaineEntiere_TotalInf1000,
    ProblemesAddition_CE1_J3,
    ProblemesAddition_CE1_J5,
    DizaineCentaineSuperieure,
    AvecRetenue

}

public class AdditionQuestion : QuestionBuilder {
	
	/// <summary>
	/// Range for b, with the lower bound included and the upper one excluded. Some variants divide
	/// these by 10 or 100 to draw whole tens or hundreds.
	/// </summary>
	private int minB;          
	private int maxB;
    private TypeAddition atype;

	/// <summary>
	/// min and max bound b only. The bounds for a come from the inherited minNumber and maxNumber,
	/// which must be set before GenerateAnswer runs.
	/// </summary>
	public AdditionQuestion(int min, int max, TypeAddition t)
	{
		minB = min;
		maxB = max;
        atype = t;
	}

	override public string ToString()
	{
		return (a.ToString() + " + " + b.ToString() + " = ?");
	}

    /// <summary>
    /// Branches on atype, and each branch ends with answer = a + b. Clips are queued once, after
    /// the branch, so they match the final operands.
    /// </summary>
    override public void GenerateAnswer()                               
    {
        if (atype == TypeAddition.AplusB) 
        {
            // AplusB --------------------------------------------------------
            a = Random.Range(minNumber, maxNumber);
            b = Random.Range(minB, maxB);
            answer = a + b; 
        }
        else
        if (atype == TypeAddition.TotalInf10) 
        {
            //TotalInf10 --------------------------------------------------------
            a = Random.Range(minNumber, maxNumber);
            // Only b is redrawn and a is kept, until a + b ≤ 10. For example, a = 7 accepts only b
            // ≤ 3.
            do 
                b = Random.Range(minB, maxB);
            while (a + b > 10);
            answer = a + b; 
        }
        else
        if (atype == TypeAddition.TotalInf100) 
        {
            // TotalInf100 --------------------------------------------------------
            a = Random.Range(minNumber, maxNumber);
            // Same loop with a limit of 100: a = 85 accepts only b ≤ 15.
            do 
                b = Random.Range(minB, maxB);
            while (a + b > 100);
            answer = a + b; 
        }
        else
        if (atype == TypeAddition.DizaineEntiere) 
        {
            // DizaineEntiere --------------------------------------------------------
            a = Random.Range(minNumber/10, maxNumber/10) * 10;
            // The a above is a whole ten. minNumber 20 and maxNumber 60 give tens 2 to 5, so a is
            // 20, 30, 40 or 50. b is any value in its range.
            b = Random.Range(minB, maxB);
            answer = a + b; 
        }
        else
        if (atype == TypeAddition.DizaineEntiereTotalInf100) 
        {
            // DizaineEntiereTotalInf100 --------------------------------------------------------
            a = Random.Range(minNumber/10, maxNumber/10) * 10;
            // Both operands are whole tens, and b is redrawn until the total is strictly under
            // 100. For example, a = 70 allows b up to 20.
            do 
                b = Random.Range(minB/10, maxB / 10) * 10;
            while (a + b >= 100);
            answer = a + b;   
        }
        else
        if (atype == TypeAddition.Dizaine_CentaineEntiere_TotalInf1000) 
        {
            // Dizaine_CentaineEntiere_TotalInf1000 --------------------------------------------------------
            int pick = Random.Range(1,10);
            // The int form of Random.Range leaves out the upper bound, so pick is 1 to 9: values 1
            // to 4 give tens, 5 to 9 give hundreds.
            if (pick < 5)
            {
                // Tens case: a and b are each 10 to 80, so the total is at most 160.
                a = Random.Range(1, 9) * 10;
                b = Random.Range(1, 9) * 10;
                answer = a + b;
            }
            else
            {
                // Hundreds case: a is 100 to 800. The exclusive bound (1000 - a) / 100 keeps the
                // total below 1000. For example, a = 300 gives bound 7, so b is 100 to 600.
                a = Random.Range(1, 9) * 100;
                b = Random.Range(1, (1000-a) / 100) * 100;
                answer = a + b;
            }
        }
        else
        if (atype == TypeAddition.BDizaineEntiere_A2chiffre_TotalInf100) 
        {
            a = Random.Range(minNumber, maxNumber);
            // b is a whole ten. When maxB + a reaches 100, the exclusive bound drops to (100 - a)
            // / 10. For example, a = 47 and maxB = 60 give bound 5, so b ≤ 40 and the total ≤ 87.
            b = Random.Range(minB / 10, (maxB + a < 100 ? maxB / 10 : (100-a) / 10)) * 10;
            answer = a + b; 
        }
        else
        if (atype == TypeAddition.BCentaineEntiere_A2chiffre_TotalInf1000) 
        {
            a = Random.Range(minNumber, maxNumber);
            // Same rule with hundreds. a = 450 and maxB = 800 give bound (1000 - 450) / 100 = 5,
            // so b ≤ 400 and the total ≤ 850.
            b = Random.Range(minB / 100, (maxB + a < 1000 ? maxB / 100 : (1000 - a) / 100)) * 100;
            answer = a + b; 
        }
        else
        if (atype == TypeAddition.DizaineCentaineSuperieure) 
        {
	        // DizaineCentaineSuperieure --------------------------------------------------------
	        var aTmp = Random.Range (3, 9);           // ex. 4
	        // aTmp is 3 to 8, and a starts one below it. After scaling, a sits in the ten or
	        // hundred just under aTmp, and b is what is needed to reach it.
	        a = aTmp - 1;
	        // Range(1, 6) yields 1 to 5, so the tens case is taken for 2 or 4, two draws in five.
	        if (Random.Range (1, 6) % 2 == 0) {
		        aTmp *=  10;
		        a    *=  10;
		        a += Random.Range (0, 9);
		        // With aTmp = 4: a is 30 to 38, b is 10 down to 2, and answer is always 40.
		        b = (aTmp - a);
		        answer = (a + b);
	        } else {
		        aTmp *=  100;
		        a    *=  100;
		        a += Random.Range (0, 9) * 10;
		        // With aTmp = 4: a is 300 to 380 in steps of 10, b is 100 down to 20, and answer
		        // is 400.
		        b = (aTmp - a);
		        answer = (a + b);
	        }
	    }
        else if(atype == TypeAddition.AvecRetenue)
        {
            // a is 10 to 998. A two-digit a gets a b of 1 to 8, and a larger a gets a whole ten
            // from 10 to 80.
            a = Random.Range(10,999);
            if(a < 100)
                b = Random.Range(1,9);
            else
                b = Random.Range(1, 9)*10;

            answer = a + b;
        }


        // Runs after the branch so the clips use the final a and b.
        GenerateSound(); 
	}

	/// <summary>
	/// Adds a child label under go at a fixed local scale and position. It shows "a + b" without "=
	/// ?" on one line that shrinks to fit 450 units.
	/// </summary>
	override public void RenderIn(GameObject go)
	{
		GameObject go_label = new GameObject();
		go_label.transform.parent = go.transform;
		go_label.transform.localScale = new Vector3(187.0f, 187.0f, 1.0f);
		go_label.transform.localPosition = new Vector3(-527.0f, 61.0f, -720.0f);	
		UILabel label = go_label.AddComponent("UILabel") as UILabel;
		label.font = GameManager.instance.font;
		label.maxLineCount = 1;
		label.lineWidth = 450;
		label.shrinkToFit = true;
 		label.text = a.ToString() + " + " + b.ToString();
		label.color = Color.black;
		label.depth = 13;	
	}

    override public void GenerateSound()                               
    {
        // On ne fait pas de vocale en CE2
        if (GameManager.instance.classLevel != GameManager.classEnum.CE2)
        {
            // Clips are looked up by the number's own name under Resources/Sounds, in the order a,
            // "plus", b. Resources.Load yields null when no clip has that name, and that null is
            // added as it is.
            sounds.Add(Resources.Load("Sounds/" + a.ToString(), typeof(AudioClip)) as AudioClip);
            sounds.Add(Resources.Load("Sounds/plus", typeof(AudioClip)) as AudioClip);
            sounds.Add(Resources.Load("Sounds/" + b.ToString(), typeof(AudioClip)) as AudioClip);
        }
    }
}
