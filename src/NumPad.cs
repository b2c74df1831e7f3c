/*
 * Handles one key of the answer pad. A press moves the key's label down 15 units and darkens it,
 * and the release restores it and appends the key's text to the shared answer label. A space is
 * inserted once four digits are entered.
 */
using UnityEngine;

public class NumPad : MonoBehaviour {

	public UILabel answerLabel;

	// Use this for initialization
	void Start () {
		this.gameObject.transform.parent.gameObject.GetComponent<AudioSource> ().clip = SoundManager.instance.select_menu_sound;
	}

	void OnPress (bool isDown)
	{
		Vector3 before;

		if (isDown) {
			//Play only if button already pushed or value pressed
			if(this.GetComponentInChildren<UILabel>().text!="Valider" || (this.GetComponentInChildren<UILabel>().text=="Valider" && answerLabel.text==string.Empty && !this.gameObject.transform.parent.gameObject.GetComponent<AudioSource>().isPlaying))
			{
				// Digit keys always click, while the Valider key clicks only when the answer is
				// empty and the shared parent AudioSource is idle.
				this.gameObject.transform.parent.gameObject.GetComponent<AudioSource>().Play();
			}
			before = GetComponentInChildren<UILabel>().transform.localPosition;
			//Decay it by 15px on Y axis
			GetComponentInChildren<UILabel>().transform.localPosition = new Vector2(before.x, before.y-15);
			//Change text to darker color
			GetComponentInChildren<UILabel>().color = new Color(0.8f,0.8f,0.8f);
		} else {
			before = GetComponentInChildren<UILabel>().transform.localPosition;
			//Decay it by 15px on Y axis
			GetComponentInChildren<UILabel>().transform.localPosition = new Vector2(before.x, before.y+15);
			//normalizing text color
			GetComponentInChildren<UILabel>().color = Color.white;
			//modify answerLabel only if the pad is enable, the key is not Valider and if the label don't contain two numbers
			if (answerLabel != null && GameManager.instance.isPadActive && answerLabel.text.Length<4 && GetComponentInChildren<UILabel>().text!="Valider") {
				// At most four characters are accepted, and none while the pad is inactive or from
				// the Valider key.
				answerLabel.text += GetComponentInChildren<UILabel>().text;
			}
		}

		//Insert espace if there is more than one number
		if (answerLabel != null && answerLabel.text.Length == 4) {
			// Entering "1234" gives "1 234", and the new length of 5 blocks further input and a
			// second insert.
			answerLabel.text = answerLabel.text.Insert(1, " ");
		}
	}


}
