using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Stacks additively loaded scenes as screens. The last list entry is the top screen, and each new
/// screen's camera depth is one above the previous top.
/// </summary>
public class ScreenManager : MonoBehaviour {

	public delegate void OnScreenLoad(GameObject screen);
	
	private static ScreenManager _screenManagerInstance;
	
	public string							mainScreen;
	public GameObject						iPhone5;
	public GameObject						iPad;

	protected List<GameObject>  			screens					= new List<GameObject>();
	public 	float							fadeInDuration			= 1.0f;
	public  float							fadeOutDuration			= 0.1f;

	/// <summary>
	/// Renvoie une Instance de classe si elle existe déjà, ou une nouvelle créée sur un nouvel objet.
	/// </summary>
	public static ScreenManager instance
	{
		get
		{
			if ( _screenManagerInstance == null )
			{
				_screenManagerInstance = FindObjectOfType ( typeof ( ScreenManager ) ) as ScreenManager;
				
				if ( _screenManagerInstance == null )
				{
					GameObject screenManager = new GameObject( "_ScreenManager" );
					DontDestroyOnLoad ( screenManager );
					
					_screenManagerInstance = screenManager.AddComponent<ScreenManager>();
				}
			}
			
			return _screenManagerInstance;
		}
	}

	// Awake
	// 
	// Initialisation
	void Awake()
	{
		// Height over width, e.g. 1136x640 gives 1.775 (tall phone) and 1024x768 gives 1.333
		// (tablet). A ratio of exactly 1.5 activates neither object.
		float screenRatio = Screen.height / (float)Screen.width;
		//iPhone
		if (screenRatio > 1.5f)
		{
			if (iPhone5)
				iPhone5.SetActive(true);
		}

		else if (screenRatio < 1.5)
		{
			if (iPad)
				iPad.SetActive(true);
		}
	}
	void IsExpired()
	{
		mainScreen = null;
	}
	// Start
	// 
	// Initialisation
	void Start ()
	{
		if ( mainScreen != null )
			StartCoroutine ( PushScreenSync ( mainScreen ) );
	}
		
	// GetCompleteSceneName
	//
	// Returns the scene name to load for the given screen name
	public static string GetCompleteSceneName ( string scene )
	{
		return scene;
	}
	
	public List<GameObject> GetActiveScreens () 
	{
		return screens;
	}
	
	private string RandomString()
	{
		string res = string.Empty;
		
		//for each add between [a;z]
		int num = 8;
		for( int i = 0; i < num; i++ )
		{
			// 97 is 'a'; Range(0, 26) excludes 26, so each character is a lowercase letter a to z.
			res += (char) ( 97 + UnityEngine.Random.Range ( 0, 26 ) );
		}
		
		return res;
	}
	
	private void DestroyTweener(UITweener tweener)
	{
		Destroy(tweener);
	}
	
	// FadeOut
	// 
	// Fades out the new screen before removing it
	protected void FadeOut ( GameObject screen)
	{
		if ( fadeOutDuration > 0.0f)
		{
			UIPanel[] panels = screen.GetComponentsInChildren<UIPanel>();
			foreach (UIPanel panel in panels)			
			{
				panel.alpha = 1.0f;
				
				// The fade out is a tween
				var alpha = panel.gameObject.AddComponent<TweenAlpha>();
				alpha.from = 1.0f;
				alpha.to = 0.0f;
				alpha.duration = fadeOutDuration;
				alpha.onFinished += DestroyTweener;
			}
		}
	}
	
	protected IEnumerator FadeIn ( GameObject screen, OnScreenLoad loadDelegate = null, bool shouldFadeIn = true)
	{
		// With no fade, focus still arrives after a short 0.1 s delay instead of in the same
		// frame.
		if((fadeInDuration > 0.0f && shouldFadeIn))
		{
			UIPanel[] panels = screen.GetComponentsInChildren<UIPanel>();
			foreach (UIPanel panel in panels)			
			{
				panel.alpha = 0.0f;
				
				// The fade is a tween
				var alpha = panel.gameObject.AddComponent<TweenAlpha>();
				alpha.from = 0.0f;
				alpha.to = 1.0f;
				alpha.duration = fadeInDuration;
				alpha.onFinished += DestroyTweener;
			}
			
			yield return new WaitForSeconds (fadeInDuration);
		}		
		else{
			yield return new WaitForSeconds (0.1f);	
		}
		
		//tell the screens that it's got the focus
		screen.GetComponent<BaseRoot>().GainFocus();
			
		// Tell delegate
		if (loadDelegate != null)
		{
			loadDelegate(screen);
		}
	}
		
	protected BaseRoot LastScreen () 
	{
		if (screens.Count > 0)
			return screens[screens.Count - 1].GetComponent<BaseRoot>();
		
		return null;
	}

	void AdaptScreenToResolution(GameObject screen)
	{
		float screenRatio = Screen.height / (float)Screen.width;
		screen.GetComponent<UIRoot>().scalingStyle = UIRoot.Scaling.FixedSize;

		//iPhone
		if (screenRatio > 1.5f)
		{
			// Scales the 960 reference height by how much taller the screen is than 1.5, e.g.
			// 1.775 / 1.5 * 960 = 1136.
			float manualHeight = screenRatio / 1.5f * 960.0f;
			screen.GetComponent<UIRoot>().manualHeight = (int)manualHeight;
			
			if (iPhone5)
				iPhone5.GetComponent<UIRoot>().manualHeight = (int)manualHeight;
		}
		//iPad
		else if (screenRatio < 1.5)
		{
			screen.GetComponent<UIRoot>().manualHeight = 1024;
		}
	}

	private IEnumerator PushScreenSync ( string screenName, OnScreenLoad loadDelegate = null )
	{
		screenName = GetCompleteSceneName( screenName );
		
		Application.LoadLevelAdditive( screenName );
		
		//en synchrone
		GameObject screen = null;
		do
		{
			screen = GameObject.Find( screenName );
			yield return new WaitForEndOfFrame();
		}
		while( screen == null );
		
		//rename pour ne pas avoir deux noms exactements identiques (problemes lors de retrieval)
		screen.name = screen.name + '_' + RandomString();
		
		//put its  priority
		screen.GetComponentInChildren<Camera>().depth = screens.Count == 0 ? 0 : screens[screens.Count - 1].GetComponentInChildren<Camera>().depth + 1;
		screens.Add( screen );
		//trigger 
		screen.GetComponent<BaseRoot>().GainFocus();
	}

	/// <summary>
	/// The scene's root object must carry its name; it is looked up once, right after loading
	/// completes.
	/// </summary>
	private IEnumerator PushScreenAsync ( string screenName, OnScreenLoad loadDelegate = null, bool shouldFadeIn = true)
	{
		screenName = GetCompleteSceneName( screenName );

		//async
		AsyncOperation async = Application.LoadLevelAdditiveAsync ( screenName );

		// Yields once per frame until the additive load has finished.
		while ( !async.isDone )
			yield return string.Empty;

		GameObject screen = GameObject.Find( screenName );

		//rename pour ne pas avoir deux noms exactements identiques (problemes lors de retrieval)
		screen.name = screen.name + '_' + RandomString();
		
		//activate the screen
		screen.GetComponentInChildren<Camera>().depth = screens.Count == 0 ? 0 : screens[screens.Count - 1].GetComponentInChildren<Camera>().depth + 1;
		screens.Add( screen );

		StartCoroutine( FadeIn( screen, loadDelegate, shouldFadeIn) );		
	}
	
	public void PushScreen ( string screenName, OnScreenLoad loadDelegate = null )
	{
		// The screen below keeps existing but loses focus while the new one is on top.
		if (LastScreen())
			LastScreen().LoseFocus();

		StartCoroutine ( PushScreenAsync( screenName, loadDelegate) );
	}
	
	public void RemoveScreenAtIndex( int index )
	{
		Destroy( screens[ index ] );
		screens.RemoveAt ( index );
	}
	
	/// <summary>
	/// Runs after the new screen has faded in, so the old one stays visible beneath it until then;
	/// it removes the screen just under the new top.
	/// </summary>
	private void LoadedReplaceScreen( GameObject screen )
	{
		if( screens.Count > 1)
			RemoveScreenAtIndex( screens.Count - 2 );
	}
	
	public void ReplaceScreen ( string screenName, bool shouldFadeOut = false )
	{
		if ( LastScreen() )
		{
			if(shouldFadeOut)
				FadeOut( LastScreen().gameObject );
			
			//tell its leaving
			LastScreen().WillBeDismissed();
			LastScreen().LoseFocus();
		}
		
		//then load the new screen
		StartCoroutine( PushScreenAsync ( screenName,
		                                  new OnScreenLoad( LoadedReplaceScreen ) ) );
	}
	
	/// <summary>
	/// Keeps only the newly loaded top screen.
	/// </summary>
	private void LoadedReplaceAllScreens ( GameObject screen )
	{
		while( screens.Count > 1)
			RemoveScreenAtIndex( screens.Count - 2 );
	}
	
	//used when there is a change of language
	public void ReplaceAllScreens ( string screenName )
	{
		//notify all system its leaving
		foreach (GameObject go in screens)
		{
			go.GetComponent<BaseRoot>().WillBeDismissed();
		}
		
		//notify and fade main screen
		if ( LastScreen() )
		{
			FadeOut(LastScreen().gameObject);
			LastScreen().LoseFocus();
		}
		
		//then load the new screen
		StartCoroutine( PushScreenAsync ( screenName, new OnScreenLoad( LoadedReplaceAllScreens), false) );
	}
	
	public void PopScreen ()
	{
		// Nothing is removed when the stack is empty; the screen that becomes the top then gets
		// focus back.
		if ( screens.Count > 0 )
			RemoveScreenAtIndex ( screens.Count - 1 );
			
		//restore current screen
		if ( LastScreen() )
			LastScreen().GainFocus();
	}

	public void Update()
	{
		// On Android the back button arrives as KeyCode.Escape; only the top screen handles it.
		if (Input.GetKeyDown(KeyCode.Escape) && screens.Count > 0)
		{
			screens[screens.Count - 1].GetComponent<BaseRoot>().Back();
		}
	}
}
