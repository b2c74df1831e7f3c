/*
 * Builds "how many from a to b" questions whose answer is b - a. GenerateAnswer usually draws b
 * first, from the stored range or a fixed one, then draws a below it according to the variant, and
 * finally queues audio. ToString gives a localized sentence, and RenderIn gives a "De a … b ?"
 * label; both read a and b, so GenerateAnswer runs first. Every draw uses the int form of
 * Random.Range, with an exclusive upper bound.
 */
using UnityEngine;

/// <summary>
/// Selects the branch of GenerateAnswer that draws the pair.
/// </summary>
public enum TypeComplement
{
    DeAaB,
    Ecart1_2,
    AInfEgalB,
    AInfB_Ecart5,
    AInfB_Ecart9,
    DizaineEntiere_Bmoins10InfA,
    DizaineEntiere,
    Ecart9,
    MemeUnite,
    DizaineCentaineSuperieure,
    Ecart10_Multiple10,
    CentaineEntiere_BMoins100InfA,
    AvecRetenue,
    CE1J4
}

public class ComplementQuestion : QuestionBuilder {
	
	private int minB;          
	private int maxB;
	private int pas;
    private TypeComplement ctype;

	/// <summary>
	/// min and max bound b. The limits for a come from the inherited minNumber and maxNumber.
	/// </summary>
	public ComplementQuestion(int min, int max, TypeComplement t)
	{
		minB = min;
		maxB = max;
        ctype = t;
	}

    override public string ToString()
	{
        // Both connecting words come from the localization table, so the wording follows the
        // current language while the numbers are inserted as they are.
        return Localization.instance.Get("HOW_MANY") + " " + a.ToString() + " " + Localization.instance.Get("TO_GO") + " " + b.ToString() + " ?";
	}

    override public void GenerateAnswer()                               
    {
        if (ctype == TypeComplement.DeAaB)
        {
            //DeAaB --------------------------------------------------------
            b = Random.Range(minB, maxB);
            // The exclusive bound for a is the smaller of b and maxNumber, so a < b. For example,
            // b = 12, minNumber 5 and maxNumber 20 give a from 5 to 11.
            a = Random.Range(minNumber, (b < maxNumber ? b : maxNumber));
            answer = b - a;

        }
        else
        if (ctype == TypeComplement.Ecart1_2)
        {
            // Ecart1_2 --------------------------------------------------------
            b = Random.Range(minB, maxB);
            a = Random.Range((b - 2) < 0 ? 0 : (b - 2), (b - 1));
            answer = b - a;
        }
        else
        if (ctype == TypeComplement.AInfEgalB)
        {
            // AInfEgalB --------------------------------------------------------
            b = Random.Range(minB, maxB);
            // If b is too close to minNumber, a is drawn below maxB - 3 and b becomes maxB. On
            // both paths the gap b - a is at least 4.
            if (b - 3 > minNumber)
                a = Random.Range(minNumber, b - 3);
            else
            {
                a = Random.Range(minNumber, maxB - 3);
                b = maxB;
            }
            answer = b - a;
        }
        else
        if (ctype == TypeComplement.AInfB_Ecart5)
        {
            //AInfB_Ecart5 --------------------------------------------------------
            b = Random.Range(minB, maxB);
            // a lies in b - 5 to b - 2, so the gap is 2 to 5. When b < 5, the lower bound falls
            // back to minNumber.
            a = Random.Range((b - 5) < 0 ? (minNumber) : (b - 5), (b - 1));
            answer = b - a;
        }
        else
        if (ctype == TypeComplement.AInfB_Ecart9)
        {
            // AInfB_Ecart9 --------------------------------------------------------
            b = Random.Range(minB, maxB);
            // The upper bound is b - 2, capped at 9. For example, b = 15 gives Range(6, 9), so a
            // is 6 to 8 and the gap is 7 to 9.
            a = Random.Range((b - 9) < 0 ? (minNumber) : (b - 9), (b - 2) >= 9 ? 9 : (b - 2));
            answer = b - a;
        }
        else
        if (ctype == TypeComplement.DizaineEntiere_Bmoins10InfA)
        {
            // DizaineEntiere_Bmoins10InfA --------------------------------------------------------
            b = Random.Range(minB/10, maxB/10) * 10;
            // b is a whole ten and a lies just below it, from b - 9 to b - 2. For example, b = 40
            // gives a from 31 to 38.
            a = Random.Range((b - 9) < 0 ? 0 : (b - 9), (b - 1));
            answer = b - a;
        }

        else
        if (ctype == TypeComplement.DizaineEntiere)
        {
            // DizaineEntiere --------------------------------------------------------
            b = Random.Range(minB/10, maxB/10) * 10;
            // a is a whole ten at least two tens below b. For example, b = 60 gives tens up to 4,
            // so a ≤ 40.
            a = Random.Range(minNumber/10, (b/10) - 1) * 10;
            answer = b - a;
        }
        else
        if (ctype == TypeComplement.Ecart9)
        {
            // Ecart9 --------------------------------------------------------
            b = Random.Range(minB/10, maxB/10) * 10;
            // For example, b = 40 gives a from 31 to 39, so the gap is 1 to 9.
            a = Random.Range((b - 9) < 0 ? (0) : (b - 9), b);
            answer = b - a;
        }
        else
        if (ctype == TypeComplement.MemeUnite)
        {
            // MemeUnite --------------------------------------------------------
            b = Random.Range (minB / 10, maxB / 10) * 10;
            // The tens are chosen as in DizaineEntiere, then the same units digit (0 to 8) is
            // added to both. The difference stays a whole ten: 50 and 20 with 7 become 57 and 27,
            // answer 30.
            a = Random.Range(minNumber/10, (b / 10) - 1) * 10;
            int units = Random.Range(0,9);
            b += units;
            a += units;
            answer = b - a;    
        }
        else
        if (ctype == TypeComplement.DizaineCentaineSuperieure)
        {
	        // DizaineCentaineSuperieure --------------------------------------------------------
	        b = Random.Range (3, 9);                  // ex. 4
	        // b is 3 to 8 and a one less. The tens case is taken two draws in five. For example, b
	        // = 6 gives a from 50 to 58 with answer 10 down to 2, or a from 500 to 580 in tens
	        // with answer 100 down to 20.
	        a = b - 1;
	        if (Random.Range (1, 6) % 2 == 0) {
		        b    *=  10;
		        a    *=  10;
		        a += Random.Range (0, 9);
		        answer = (b - a);
	        } else {
		        b    *=  100;
		        a    *=  100;
		        a += Random.Range (0, 9) * 10;
		        answer = (b - a);
	        }
	    }
        else
        if (ctype == TypeComplement.AvecRetenue)
        {
            // b is 10 to 998. A two-digit b gets a of 1 to 8, and a larger b gets a whole ten from
            // 10 to 80.
            b = Random.Range(10, 999);
            if(b < 100)
                a = Random.Range(1, 9);
            else
                a = Random.Range(1, 9)*10;

            answer = b - a;
        }
        else
        if (ctype == TypeComplement.Ecart10_Multiple10)
        {
            // a first serves as a draw from 0 to 19. Above 11 (8 values in 20) it becomes a ten
            // from 10 to 70; otherwise it becomes 90 to 98. b is then drawn on its own from the
            // stored range.
            a = Random.Range(0, 20);
            if (a > 11)
                a = Random.Range(1, 8) * 10;
            else
                a = 90 + Random.Range(0, 9);

            b = Random.Range(minB, maxB);
            answer = b - a;
        }
        else
        if (ctype == TypeComplement.CentaineEntiere_BMoins100InfA)
        {
            //CentaineEntiere_BMoins100InfA --------------------------------------------------------
            b = Random.Range(minB/100, maxB/100) * 100;
            // a is a digit 1 to 8, then becomes b - 100 + 10·digit, so answer = 100 - 10·digit.
            // For example, b = 500 and digit 3 give a = 430 and answer 70.
            a = Random.Range (1, 9);
            a = b - 100 + a * 10;
            answer = b - a;
        }
        else
        if (ctype == TypeComplement.CE1J4)
        {
            // CE1J4 --------------------------------------------------------
            var pick = Random.Range (1, 10);
            // pick is 1 to 9: values 1 to 4 give tens, and 5 to 9 give hundreds.
            if (pick < 5) {
                // b is 20 to 170. The exclusive bound for a is b/10, capped at 9, so a is at least
                // one ten below b. For example, b = 50 gives a from 10 to 40.
                b =  Random.Range (2, 18) * 10;
                a = Random.Range (1, (b/10 < 9 ? b/10 : 9)) * 10;
                answer = b - a;
            } else {
                b = Random.Range (2, 9) * 100;
                // For example, b = 300 gives Range(1, 3), so a is 100 or 200.
                a = Random.Range (1, (b/100 < 9 ? b/100 : 9)) * 100;
                answer = b - a;
            }
        }
        // Clips are queued after the branch so they use the final a and b.
        GenerateSound(); 
}

	/// <summary>
	/// The label starts with the fixed word "De", while the word between the numbers is localized.
	/// Its scale is smaller than the addition label's.
	/// </summary>
	override public void RenderIn(GameObject go)
	{
		GameObject go_label = new GameObject();
		go_label.transform.parent = go.transform;
		go_label.transform.localScale = new Vector3(140.0f, 140.0f, 1.0f);
		go_label.transform.localPosition = new Vector3(-527.0f, 61.0f, -720.0f);	
		UILabel label = go_label.AddComponent("UILabel") as UILabel;
		label.font = GameManager.instance.font;
		label.maxLineCount = 1;
		label.lineWidth = 450;
		label.shrinkToFit = true;
        label.text = "De " + a.ToString() + " " + Localization.instance.Get("TO") + " " + b.ToString() + " ?";
		label.color = Color.black;
		label.depth = 13;
	}

    override public void GenerateSound()                               
    {
        // On ne fait pas de vocale en CE2
        if (GameManager.instance.classLevel != GameManager.classEnum.CE2)
        {
            // Clip order is "combien_pour", a, "a", b. A name with no matching clip gives null
            // from Resources.Load.
            sounds.Add(Resources.Load("Sounds/" + "combien_pour", typeof(AudioClip)) as AudioClip);
            sounds.Add(Resources.Load("Sounds/" + a.ToString(), typeof(AudioClip)) as AudioClip);
            sounds.Add(Resources.Load("Sounds/" + "a", typeof(AudioClip)) as AudioClip);
            sounds.Add(Resources.Load("Sounds/" + b.ToString(), typeof(AudioClip)) as AudioClip);
        }
    }
	
}
