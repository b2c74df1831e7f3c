using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameManager est un singleton donnant un accès statique aux données de la partie en cours.
/// </summary>
public class GameManager : MonoBehaviour
{
	private static GameManager		_gameManagerInstance;
	public GameLoop.difficultyEnum  difficulty;
	public GameLoop.modeEnum		mode;
	public classEnum				classLevel;
	public QuestionPackage			questions;
	public ClassPackages			questions_packages;
	public GameObject[]				dices;
	public GameObject[]				fingers;
	public GameObject				triangle;
	public GameObject				point;
	public int						level;
	public int						score;
	public bool						isPadActive;
	public bool						level_succed;
	public bool						level_finished;
	public bool						end_question;
	public UIFont					font;
	public string					infoScreen_origin;
	public bool						purchased;
	public bool						allUnlocked;
	public bool						reset;
	public GameVariables			var;



	public enum classEnum
	{
		CP,
		CE1,
		CE2
	}

	public enum ParentalAccess
	{
		BUY,
		RESTORE,
		CONTACT,
		WEBSITE
	}
	public ParentalAccess parentalAcces;
	public GameObject		parentalTarget;
	public GameObject loadingSprite;
	/// <summary>
	/// Renvoie une Instance de classe si elle existe déjà, ou une nouvelle créée sur un nouvel objet.
	/// </summary>
	public static GameManager instance 
	{
		get 
		{
			// An instance already in the scene is reused as is and is not marked DontDestroyOnLoad
			// here; only the object created below survives scene loads.
			if ( _gameManagerInstance == null )
			{
				//si elle existe déjà
				_gameManagerInstance =  FindObjectOfType( typeof ( GameManager ) ) as GameManager;
				//SINON, Instanciation
				if ( _gameManagerInstance == null)
				{
					GameObject gameManager = new GameObject( "_GameManager" );
					//juste au cas où, préserver le singleton lors des chargements de scène
					DontDestroyOnLoad ( gameManager );
					//set le membre statique
					_gameManagerInstance = gameManager.AddComponent<GameManager>();
				}
			}
			//renvoyer l'instance déjà existante
			return _gameManagerInstance;
		}
	}

	public void Start()
	{
		FlurryWrapper.InitSDK();
		// A missing key reads as 0, so a fresh install starts not purchased.
		if (PlayerPrefs.GetInt ("Purchased") == 1)
			purchased = true;
	}
	public void Update()
	{
		// Runs once per request because the flag is cleared afterwards. DeleteAll wipes every
		// saved preference, not only the purchase flag.
		if (reset)
		{
			purchased = false;
			PlayerPrefs.DeleteAll ();
			// Reloads the second stacked screen under its scene name by cutting off the '_' suffix
			// added when it was pushed. Needs at least two screens on the stack.
			ScreenManager.instance.ReplaceScreen(ScreenManager.instance.GetActiveScreens()[1].name.Remove(ScreenManager.instance.GetActiveScreens()[1].name.IndexOf('_')), false);
			reset = false;
		}
	}
}
