/*
 * Builds multiplication, double, half and "how many times" questions. GenerateAnswer draws a, b
 * and answer for the variant and stores two strings: text for the on-screen label and s_toString
 * for ToString. It then queues clips whose order depends on the question family. RenderIn and
 * ToString only read these strings, so they reflect the last GenerateAnswer call.
 */
using UnityEngine;

public enum TypeMultiplication
{
    DoubleSimple,
    DoubleDizaineEntiere,
    DoubleSansRetenue,
    DoubleListe,
    AxB,
    CombiendeAenB,
    MoitieDeA,
    CombiendeAenB10,
    AxB_Liste,
    MoitieListe,
    CombiendeAenB_Liste,
    AxB_CE2_J4,
    CombiendeAenB_CE2_J4,
    CombiendeAenB_CE2_J6,
    AB10_100_Inf1000,
    CE2J5,
    Combien_CE2J5
}

public class MultiplicationQuestion : QuestionBuilder {

	private TypeMultiplication mtype;
    private int minB;          
	private int maxB;
    /// <summary>
    /// Label text used by RenderIn. Double and half questions use a shorter wording here than in
    /// s_toString.
    /// </summary>
    private string text; 
    /// <summary>
    /// Full sentence returned by ToString.
    /// </summary>
    private string s_toString; 

	/// <summary>
	/// Leaves minB and maxB at 0. Variants that read them, such as AxB and CombiendeAenB, need the
	/// other constructor.
	/// </summary>
	public MultiplicationQuestion(TypeMultiplication t)
	{
		mtype = t;
	}

    /// <summary>
    /// The strings built here use the current a and b. GenerateAnswer replaces them in every
    /// branch.
    /// </summary>
    public MultiplicationQuestion(int min, int max, TypeMultiplication t)
	{
        minB = min;
        maxB = max;
        mtype = t;
        text = a.ToString() + " x " + b.ToString();
        s_toString = a.ToString() + " x " + b.ToString() + " = ?";
	}

	override public string ToString()
	{
		return (s_toString);
	}

    override public void GenerateAnswer()                               
    {
	    if (mtype == TypeMultiplication.DoubleSimple) 
	    { 
		    // DoubleSimple --------------------------------------------------------
		    answer = Random.Range(minNumber, maxNumber) * 2; 
		    // answer is drawn as an even number first and a is taken as its half, so a runs from
		    // minNumber to maxNumber - 1.
		    a = answer / 2; 
		    text = "Double de " + (answer/2).ToString() + " ?";
            s_toString = "Quel est le double de " + (answer / 2).ToString() + " ?";
        }     
	    else
	    if (mtype == TypeMultiplication.DoubleDizaineEntiere) 
	    { 
		    // DoubleDizaineEntiere --------------------------------------------------------
		    a = Random.Range(minNumber/10, maxNumber / 10) * 10;
		    // a is a whole ten from the tens of its range. For example, a range of 20 to 60 gives
		    // a from 20 to 50.
		    answer = a * 2; 
		    text = "Double de " + (answer/2).ToString() + " ?";
            s_toString = "Quel est le double de " + (answer / 2).ToString() + " ?";
        }     
	    else
	    if (mtype == TypeMultiplication.DoubleSansRetenue) 
	    { 
		    // DoubleSansRetenue --------------------------------------------------------
		    answer = Random.Range(1, 4) * 10 + Random.Range(1,4);
		    answer *= 2; 
		    a = answer / 2; 
		    text = "Double de " + (answer/2).ToString() + " ?";
            s_toString = "Quel est le double de " + (answer / 2).ToString() + " ?";
        }   
        else 
	    if (mtype == TypeMultiplication.AxB) 
	    { 
		    // AxB --------------------------------------------------------
		    a = Random.Range(minNumber, maxNumber);
		    b = Random.Range(minB, maxB);
		    answer = a * b; 
		    text = a.ToString() + " x " + b.ToString();
            s_toString = a.ToString() + " x " + b.ToString() + " = ?";
        }    
    	else
	    if (mtype == TypeMultiplication.CombiendeAenB) 
	    { 
		    // CombiendeAenB --------------------------------------------------------
		    a = Random.Range(minNumber, maxNumber);
		    // b is a times a factor from minB to maxB - 1, so answer = b / a is exactly that
		    // factor. a must not be 0.
		    b = Random.Range(minB, maxB) * a;
		    answer = b / a; 
		    text = "Combien de fois " + a.ToString() + " dans " + b.ToString() + " ?";
            s_toString = "Combien de fois " + a.ToString() + " dans " + b.ToString() + " ?";
        }   
    	else
	    if (mtype == TypeMultiplication.MoitieDeA) 
	    { 
		    // MoitieDeA --------------------------------------------------------
		    do {
			    // a is redrawn until it is even, so its half is whole.
			    a = Random.Range(minNumber, maxNumber);
		    } while(a % 2  != 0);
		    answer = a/2; 
		    text = "Moitié de " + a + " ?";
            s_toString = "Quelle est la moitié de " + a.ToString() + " ?";
        }    
    	else
	    if (mtype == TypeMultiplication.CombiendeAenB10) 
	    { 
		    // CombiendeAenB10 --------------------------------------------------------
		    a = Random.Range(minNumber, maxNumber);
		    // The factor is 0 to 9, so b and answer can both be 0.
		    b = Random.Range(0, 10) * a;
		    answer = b / a; 
		    text = "Combien de fois " + a.ToString() + " dans " + b.ToString() + " ?";
            s_toString = "Combien de fois " + a.ToString() + " dans " + b.ToString() + " ?";
        }   
    	else
	    if (mtype == TypeMultiplication.AxB_Liste) 
	    { 
		    // AxB_Liste --------------------------------------------------------
		    int[] list = {10, 20, 50, 100};
		    // a is 0 to 19 and decides which operand comes from the list, which
		    // gives any of its four values.
		    a = Random.Range(0, 20);
		    // For a < 10, the drawn a stays as the other factor and b comes from the list.
		    // Otherwise b is 0 to 8 and a is replaced by a list value.
		    if (a < 10)
			    b = list[Random.Range(0, list.Length)];
		    else {
			    b = Random.Range(0, 9);
			    a = list[Random.Range(0, list.Length)];
		    }
		    answer = a * b; 
		    text = a.ToString() + " x " + b.ToString();
            s_toString = a.ToString() + " x " + b.ToString()+ " = ?";
        }    
    	else
	    if (mtype == TypeMultiplication.CombiendeAenB_Liste) 
	    { 
		    // CombiendeAenB_Liste --------------------------------------------------------
		    int[] list = {10, 20, 50, 100};
		    // The divisor comes from the list and the quotient (1 to 8) is drawn first. For
		    // example, 50 and 6 give b = 300.
		    a = list[Random.Range(0, list.Length)];
		    answer = Random.Range(1, 9);
		    b = answer * a;
		    text = "Combien de fois " + a.ToString() + " dans " + b.ToString() + " ?";
            s_toString = "Combien de fois " + a.ToString() + " dans " + b.ToString() + " ?";
        }    
    	else
	    if (mtype == TypeMultiplication.DoubleListe) 
	    { 
		    // DoubleListe --------------------------------------------------------
		    a = Random.Range(1, 22);
		    // a is 1 to 21, and values 16 to 21 map to 20, 25, …, 45. Doubles cover 1 to 15 and
		    // multiples of 5 up to 45.
		    if (a > 15) 
                a = (a - 15) * 5 + 15;
		    answer = a * 2; 
		    text = "Double de " + (answer/2).ToString() + " ?";
            s_toString = "Quel est le double de " + (answer / 2).ToString() + " ?";
        }   
    	else
	    if (mtype == TypeMultiplication.MoitieListe) 
	    { 
		    // MoitieListe --------------------------------------------------------
		    answer = Random.Range(1, 22);
		    // The same mapping applies to the half, so a is an even number 2 to 30, or 40 to 90 in
		    // steps of 10.
		    if (answer > 15) 
                answer = (answer - 15) * 5 + 15;
		    a = answer * 2; 
		    text = "Moitié de " + a + " ?";
            s_toString = "Quelle est la moitié de " + a.ToString() + " ?";
        }    
	    else
	    if (mtype == TypeMultiplication.AxB_CE2_J4) 
	    { 
		    // AxB_CE2_J4 --------------------------------------------------------	
		    a = Random.Range(2, 9);
            // When a is 2, 4, 5 or 8, b is any value from 2 to 8. Otherwise b is forced into that
            // set, so at least one factor is always 2, 4, 5 or 8.
            if(a == 2 || a == 4 || a == 5 || a == 8)
                b = Random.Range(2, 9);
            else
            {
                do
                {
                    b = UnityEngine.Random.Range(1, 9);
                }
                while (b != 2 && b != 4 && b != 5 && b != 8);

            }
		    answer = a * b;
		    text = a.ToString() + " x " + b.ToString();
            s_toString = a.ToString() + " x " + b.ToString() + " = ?";
        }     
    	else
	    if (mtype == TypeMultiplication.CombiendeAenB_CE2_J4) 
	    { 
		    // CombiendeAenB_CE2_J4 --------------------------------------------------------
		    
		    do 
			    a = Random.Range(1, 9);
		    while (a != 2 && a != 4 && a != 5 && a!= 8);

		    // The loop above picks the divisor a from 2, 4, 5 or 8. The quotient (2 to 8) is drawn
		    // first and b is their product.
		    answer = Random.Range(2, 9);
		    b = a * answer;
		    text = "Combien de fois " + a.ToString() + " dans " + b.ToString() + " ?";
            s_toString = "Combien de fois " + a.ToString() + " dans " + b.ToString() + " ?";
        }     
    	else
	    if (mtype == TypeMultiplication.AB10_100_Inf1000)
	    {
		    // AB10_100_Inf1000 --------------------------------------------------------

		    a = Random.Range(1, 100);
		    // a = 10 takes b from 1 to 98. Any other a is multiplied by 10 or 100; for example, 37
		    // × 100 = 3700.
		    if(a == 100 || a == 10)
			    b = Random.Range(1, 99);
		    else
		    {
			    // Range(1, 3) gives 1 or 2, so b is 10 or 100 on this path.
			    b = UnityEngine.Random.Range(1, 3);
			    if (b == 1)
				    b = 10;
			    else
				    b = 100;
		    }
		    answer = a * b;
		    string as_ = a.ToString().Length == 4 ? a.ToString().Insert(1, " ") : a.ToString();
		    string bs_ = b.ToString().Length == 4 ? b.ToString().Insert(1, " ") : b.ToString();
		    text = as_ + " x " + bs_;
		    s_toString = as_ + " x " + bs_ + " = ?";
	    } 
        else
        if (mtype == TypeMultiplication.CombiendeAenB_CE2_J6)
        {
	        // CombiendeAenB_CE2_J6 --------------------------------------------------------
	        var pick = Random.Range (1, 6);
	        // This is the division CE2_J6 draw with the roles swapped: b is the dividend and a the
	        // divisor. For example, b = 3400 gives a = 10, 100 or 34.
	        if (pick % 2 == 0) {
		        b = Random.Range (1, 99) * 10;
		        pick = Random.Range (1, 6);
		        if (pick % 2 == 0) {
			        a =  10;
		        } else
			        a = b/10;
	        } else {
		        b = Random.Range (1, 99) * 100;
		        pick = Random.Range (1, 6);
		        if (pick < 3) {
			        a =  10;
		        } else if (pick < 5)
			        a = 100;
		        else a = b/100;
	        }
	        answer = b/a;
	        string as_ = a.ToString().Length == 4 ? a.ToString().Insert(1, " ") : a.ToString();
	        string bs_ = b.ToString().Length == 4 ? b.ToString().Insert(1, " ") : b.ToString();
	        text = "Combien de fois " + as_ + " dans " + bs_ + " ?";
	        s_toString = "Combien de fois " + as_ + " dans " + bs_ + " ?";
        }
        else
        if (mtype == TypeMultiplication.CE2J5)
        {
            // Both factors are limited to 1, 3, 6 or 7, e.g. 6 × 7 = 42.
            do
                a = UnityEngine.Random.Range(1, 9);
            while (a == 2 || a == 4 || a == 5 || a == 8);

            do
                b = UnityEngine.Random.Range(1, 9);
            while (b == 2 || b == 4 || b == 5 || b == 8);


            answer = a*b;
            text = a.ToString() +" x "+b.ToString();
            s_toString =a.ToString() +" x "+b.ToString(); 
        }
        else
        if (mtype == TypeMultiplication.Combien_CE2J5)
        {
            // The divisor comes from 1, 3, 6 or 7. The quotient (2 to 8) is drawn first and b = a
            // × answer.
            do
                a = UnityEngine.Random.Range(1,9);
            while (a == 2 || a == 4 || a == 5 || a == 8);
            
            answer = UnityEngine.Random.Range(2,9);
            b = a * answer;
            text = "Combien de fois " + a.ToString() +" dans " + b.ToString() +" ?";
            s_toString ="Combien de fois " + a.ToString() +" dans " + b.ToString() +" ?";


        }

        // Clips are queued after the branch so they use the final a and b.
        GenerateSound(); 
    }

	override public void RenderIn(GameObject go)
	{
		GameObject go_label = new GameObject();
		go_label.transform.parent = go.transform;
		go_label.transform.localScale = new Vector3(104.0f, 104.0f, 1.0f);
		go_label.transform.localPosition = new Vector3(-527.0f, 61.0f, -720.0f);	
		UILabel label = go_label.AddComponent("UILabel") as UILabel;
		label.font = GameManager.instance.font;
		label.maxLineCount = 1;
		label.lineWidth = 450;
		label.shrinkToFit = true;
		// The label shows text, not the longer s_toString.
		label.text = text;
		label.color = Color.black;
		label.depth = 13;	
	}

    override public void GenerateSound()                               
    {
	    // Clip order depends on the family. Doubles play "double", a. "How many times" plays
	    // "combien_fois", a, "dans", b. Halves play "moitie", a, where a is the whole being
	    // halved. All other variants play a, "fois", b.
	    if (mtype == TypeMultiplication.DoubleSimple || mtype == TypeMultiplication.DoubleDizaineEntiere || mtype == TypeMultiplication.DoubleSansRetenue || mtype == TypeMultiplication.DoubleListe)
	    {
		    sounds.Add(Resources.Load("Sounds/" + "double", typeof(AudioClip)) as AudioClip);
		    sounds.Add(Resources.Load("Sounds/" + a.ToString(), typeof(AudioClip)) as AudioClip);
	    } else if(mtype == TypeMultiplication.CombiendeAenB || mtype == TypeMultiplication.CombiendeAenB10 || mtype == TypeMultiplication.CombiendeAenB_Liste || mtype == TypeMultiplication.CombiendeAenB_CE2_J4 || mtype == TypeMultiplication.CombiendeAenB_CE2_J6 || mtype == TypeMultiplication.Combien_CE2J5)
	    {
		    sounds.Add(Resources.Load("Sounds/" + "combien_fois", typeof(AudioClip)) as AudioClip);
		    sounds.Add(Resources.Load("Sounds/" + a.ToString(), typeof(AudioClip)) as AudioClip);
		    sounds.Add(Resources.Load("Sounds/" + "dans", typeof(AudioClip)) as AudioClip);
		    sounds.Add(Resources.Load("Sounds/" + b.ToString(), typeof(AudioClip)) as AudioClip);
	    } else if(mtype == TypeMultiplication.MoitieListe || mtype == TypeMultiplication.MoitieDeA)
	    {
		    sounds.Add(Resources.Load("Sounds/" + "moitie", typeof(AudioClip)) as AudioClip);
		    sounds.Add(Resources.Load("Sounds/" + a.ToString(), typeof(AudioClip)) as AudioClip);
	    }
	    else
	    {
		    sounds.Add(Resources.Load("Sounds/" + a.ToString(), typeof(AudioClip)) as AudioClip);
		    sounds.Add(Resources.Load("Sounds/" + "fois", typeof(AudioClip)) as AudioClip);
		    sounds.Add(Resources.Load("Sounds/" + b.ToString(), typeof(AudioClip)) as AudioClip);
	    }
    }
}
