/*
 * Drives the band shown at the end of a level. moveLabel picks a localized message, records the
 * next level as unlocked in PlayerPrefs, adapts the buttons on the last level and then plays the
 * band's position tween. The file also hosts the full-version purchase flow: BuyItemClicked opens
 * the parental screen, which later sends Buy here, and Shop reports back through ItemBought,
 * BuyError or ItemCancelled.
 */
using UnityEngine;

public class NextLevelBand : MonoBehaviour {

	//Link to label
	public UILabel label;

	//Buttons

	public GameObject go;
	public UIImageButton nb;
	public UIImageButton retry_b;
	public UIImageButton level_b;
	public UIImageButton sound_b;

	private GameObject loadInstance;

	// Use this for initialization
	void Start () {

		//Check if user has already purchaise and if location is right
		if(GameManager.instance.level==2 && !GameManager.instance.purchased)
		{
			if(nb != null)
			{
				//Set to retru button another name for function to call
				nb.gameObject.SetActive(true);
				nb.gameObject.GetComponent<UIButtonMessage>().functionName="BuyItemClicked";
				nb.gameObject.GetComponent<UIButtonMessage>().target = this.gameObject;
				nb.gameObject.SetActive(false);
			}
		}
	}

	//Function to display next button
	private void DisplayButton(){
		go.SetActive(true);
		go.GetComponent<TweenScale>().Play(true);
	}
	//Function to move Y position of label
	public void moveLabel(){
		
		label.enabled=true;
		//Normal case
		if (GameManager.instance.level < 6) {
			//Check if we unlock a new level or not
			if (PlayerPrefs.GetInt ((GameManager.instance.classLevel).ToString () + " " + GameManager.instance.mode.ToString () + " " + (GameManager.instance.level + 1).ToString () + " unlocked") != 1) {
				SoundManager.instance.gameObject.GetComponent<AudioSource> ().loop = false;
				if (SoundManager.instance.unlocked_level_sound != null) {
					this.gameObject.GetComponent<AudioSource> ().clip = SoundManager.instance.unlocked_level_sound;
				}
				this.gameObject.GetComponent<AudioSource> ().Play ();

				// Writing the flag right away means a later visit takes the else branch and shows
				// a plain well-done or missed message.
				string buf = (GameManager.instance.classLevel).ToString () + " " + GameManager.instance.mode.ToString () + " " + (GameManager.instance.level + 1).ToString ();
				PlayerPrefs.SetInt (buf + " unlocked", 1);
				PlayerPrefs.Save ();

				
				// The score picks the message: below 9 gives the generic next-level text, and
				// exactly 9 and anything above each have their own key.
				if(GameManager.instance.score < 9)
				{
					label.text = Localization.instance.Get("NEXT_LEVEL")+" "+Localization.instance.Get("GO_TO_NEXT");
				}else if(GameManager.instance.score == 9)
				{
					label.text = Localization.instance.Get("NEXT_LEVEL_9");
				}else{
					label.text = Localization.instance.Get("NEXT_LEVEL_10");
				}
			} else {
				if(GameManager.instance.level_succed)
				{
					label.text = Localization.instance.Get("WELL_DONE");
				} else {
					label.text = Localization.instance.Get("MISS_LEVEL_TITLE");
				}
			}
		}else{//Special case level 6 is the last level
			if(GameManager.instance.level_succed)
			{
				label.text = Localization.instance.Get("BRAVO_TITLE");
			} else {
				label.text = Localization.instance.Get("MISS_LEVEL_TITLE");
			}
			//Remove next button
			if(nb!=null)
			{
				nb.gameObject.SetActive(true);
				//Disable Collider
				nb.gameObject.GetComponent<BoxCollider>().enabled = false;
				//Change color of ICON
				nb.GetComponentInChildren<UISprite>().color = Color.gray;
				//set inactive
				nb.gameObject.SetActive(false);
			}
			level_b.gameObject.SetActive(true);
			//Change destination of Level Buttons
			level_b.gameObject.transform.localPosition = new Vector3(-125,level_b.gameObject.transform.localPosition.y,0);
			level_b.gameObject.SetActive(false);
			retry_b.gameObject.SetActive(false);
			retry_b.gameObject.transform.localPosition = new Vector3(125,retry_b.gameObject.transform.localPosition.y,0);
			//Remove them from the next scale reference
			retry_b.gameObject.GetComponent<TweenScale>().callWhenFinished = "";
			retry_b.gameObject.SetActive(false);
		}

		//Start tween
		this.gameObject.GetComponent<TweenPosition>().Play(true);
		//Play sound
		Invoke ("PlaySound", this.gameObject.GetComponent<TweenPosition>().delay);
	}

	private void PlaySound()
	{
		SoundManager.instance.PlaySoundAt(1);
	}

	//Play sound next button
	private void PlayButtonSound(){
		if (SoundManager.instance.buttonNextLevelSound != null) {
			this.go.transform.parent.gameObject.GetComponent<AudioSource> ().clip = SoundManager.instance.buttonNextLevelSound;
		}
		this.go.transform.parent.gameObject.GetComponent<AudioSource> ().Play ();
	}

	/// <summary>
	/// Runs when Shop reports success, or from BuyError when the item is already owned. It stores
	/// the purchase, then points the next button at NextButton on the object named
	/// NextLevelBand(Clone), so an object with that exact name must exist.
	/// </summary>
	protected virtual void ItemBought(string item)
	{
		GameManager.instance.purchased = true;
		PlayerPrefs.SetInt("Purchased", 1);
		PlayerPrefs.Save();
		
		//Replace call to buy function by call to next level
		nb.gameObject.GetComponent<UIButtonMessage>().functionName="NextButton";
		nb.gameObject.GetComponent<UIButtonMessage>().target = GameObject.Find("NextLevelBand(Clone)");
		
		//Display popup for thanking for buying
		ScreenManager.instance.PushScreen("BuyConfirm", null);
	}

	protected void BuyError(string reason)
	{
        if (reason.Contains("Already Owned"))
        {
            ItemBought(null);
        }
		transform.root.GetComponent<GameRoot>().GainFocus();
	}
	
	protected void ItemCancelled(string reason)
	{
		transform.root.GetComponent<GameRoot>().GainFocus();
	}
	
	/// <summary>
	/// ParentalLockRoot calls this through SendMessage after access is granted. BuyError and
	/// ItemCancelled give focus back, and ItemBought does not restore it here.
	/// </summary>
	protected void Buy()
	{
		transform.root.GetComponent<GameRoot>().LoseFocus();
		if(!GameManager.instance.purchased)
		{
			Shop.instance.Purchase(Shop.fullProductIdentifier("gp_version_complete"), ItemBought, BuyError, ItemCancelled);
		}
	}
	
	//Change the function call by next button
	protected void BuyItemClicked()
	{
		//By parental
		ScreenManager.instance.PushScreen("BuyInvite", null);
		// Storing this object lets ParentalLockRoot send Buy back to it once the parental check
		// succeeds.
		GameManager.instance.parentalTarget = this.gameObject;
	}
	
	
}
