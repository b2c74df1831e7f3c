/*
 * Builds division questions "a : b = ?" where a is always a multiple of b, so answer is a whole
 * quotient. ToString and RenderIn put a space after the first digit of four-digit numbers. No
 * sound clips are queued for divisions.
 */
using UnityEngine;

public enum TypeDivision
{
    DivisionSimpleAdivB,
    Division_2chiffres_par_1chiffre,
    Division_PairPair,
    Division_PairImpair,
    Division_ImparPair,
    Division_ImparImpair,
    Division_CE2_J4,
    Division_CE2_J6,
    CE2J5
}

public class DivisionQuestion : QuestionBuilder {
	
	private int minB;          
	private int maxB;
    private TypeDivision dtype;

	public DivisionQuestion(int min, int max, TypeDivision t)
	{
		minB = min;
		maxB = max;
        dtype = t;
	}

	override public string ToString()
	{
		// For example, 4500 becomes "4 500"; numbers of other lengths are left as they are.
		string as_ = a.ToString().Length == 4 ? a.ToString().Insert(1, " ") : a.ToString();
		string bs_ = b.ToString().Length == 4 ? b.ToString().Insert(1, " ") : b.ToString();
        return ( as_ + " : " + bs_ + " = ?");
	}

    override public void GenerateAnswer()                               
    {
	    if (dtype == TypeDivision.DivisionSimpleAdivB)
	    {
		    // DivisionSimpleAdivB --------------------------------------------------------
		    b = Random.Range(1, 9);
		    // b and the factor are each 1 to 8, so a is a product such as 6 × 7 = 42, and a / b
		    // leaves no remainder.
		    a = b * Random.Range(1, 9);
		    answer = a / b;
	    }
	    else
	    if (dtype == TypeDivision.Division_CE2_J4)
	    {
		    // CE2J4 --------------------------------------------------------
		    
		    do 
			    b = Random.Range(1, 9);
		    while (b != 2 && b != 4 && b != 5 && b!= 8);

		    // The loop above keeps b to 2, 4, 5 or 8. The quotient (2 to 8) is drawn first and a
		    // is built from it.
		    answer = Random.Range(2, 9);
		    a = b * answer;
	    }
	    else
	    if (dtype == TypeDivision.Division_CE2_J6)
	    {
		    // CE2J6 --------------------------------------------------------
		    var pick = Random.Range (1, 6);
		    // pick is 1 to 5, so even values (two in five) choose the tens case. There a is 10 to
		    // 980 and b is 10 or a/10, so the answer is a/10 or exactly 10.
		    if (pick % 2 == 0) {
			    a = Random.Range (1, 99) * 10;
			    pick = Random.Range (1, 6);
			    if (pick % 2 == 0) {
				    b =  10;
			    } else
				    b = a/10;
		    } else {
			    // Hundreds case: a is 100 to 9800. pick 1 or 2 gives b = 10, 3 or 4 gives b = 100,
			    // and 5 gives b = a/100. For example, a = 3400 gives answers 340, 34 or 100.
			    a = Random.Range (1, 99) * 100;
			    pick = Random.Range (1, 6);
			    if (pick < 3) {
				    b =  10;
			    } else if (pick < 5)
				    b = 100;
			    else b = a/100;
		    }
		    answer = a/b;
	    }
        else
        if (dtype == TypeDivision.CE2J5)
        {
            // b is limited to 1, 3, 6 or 7, the values the CE2_J4 case leaves out. answer (2 to 8)
            // is drawn first and a = b × answer.
            do
                b = UnityEngine.Random.Range(1, 9);
            while (b == 2 || b == 4 || b == 5 || b == 8);

            answer = UnityEngine.Random.Range(2, 9);
            a = b * answer;

        }

    }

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
		string as_ = a.ToString().Length == 4 ? a.ToString().Insert(1, " ") : a.ToString();
		string bs_ = b.ToString().Length == 4 ? b.ToString().Insert(1, " ") : b.ToString();
		label.text = as_ + " : " + bs_;
		label.color = Color.black;
		label.depth = 13;	
	}

    override public void GenerateSound()                               
    {
    } 
}
