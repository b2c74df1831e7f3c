/*
 * Registers a builder for each scene name with Engine and gives the builders shared helpers for
 * roots, children, buttons, labels, sprites, fonts, clips and prefabs. Boot must be built before
 * any scene that makes sprites, because it fills the static atlas they all read; it also makes the
 * top-level managers that live outside any screen root. Each screen builder makes its root through
 * Root, hangs its objects under the Panel child and stores them in the root script's fields.
 * Objects passed to Engine.MarkPrefab leave the scene and serve only as sources to clone.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes the game loads by name, made as their scene files would hold them: a root named after the screen
/// with its root script, a camera, a panel, and the objects and prefabs its scripts read. Art is blank: sprites
/// are named placeholders of an atlas, sounds are placeholder clips.
/// </summary>
public static partial class Screens
{
	/// <summary>
	/// Engine runs the builder named here when that scene is loaded. The two rules pop-ups share
	/// Rules and differ only in root name and narration clip.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Boot", Boot);
		Engine.RegisterScene("MenuBackground", MenuBackground);
		Engine.RegisterScene("Welcome", Welcome);
		Engine.RegisterScene("SelectMode", SelectMode);
		Engine.RegisterScene("SelectClass", SelectClass);
		Engine.RegisterScene("SelectLevel", SelectLevel);
		Engine.RegisterScene("SelectLevelPopup", SelectLevelPopup);
		Engine.RegisterScene("RulesCaculeModePopup", () => Rules("RulesCaculeModePopup", "regles_as_du_calcul"));
		Engine.RegisterScene("RulesSpeedModePopup", () => Rules("RulesSpeedModePopup", "regles_vitesse_lumiere"));
		Engine.RegisterScene("Informations", Informations);
		Engine.RegisterScene("Concerning", Concerning);
		Engine.RegisterScene("Rules", RulesScreen);
		Engine.RegisterScene("ParentalLock", ParentalLock);
		Engine.RegisterScene("BuyInvite", BuyInvite);
		Engine.RegisterScene("BuyConfirm", BuyConfirm);
		Engine.RegisterScene("Game", Game);
	}

	#region Helpers

	/// <summary>
	/// The script goes on the same object as the UIRoot. The camera child carries Camera and
	/// UICamera, and the child named Panel is the one Panel looks up later.
	/// </summary>
	static T Root<T>(string name) where T : Component
	{
		GameObject root = new GameObject(name);
		root.AddComponent<UIRoot>();
		T script = root.AddComponent<T>();
		GameObject camera = Child(root.transform, "Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		Child(root.transform, "Panel").AddComponent<UIPanel>();
		return script;
	}

	/// <summary>
	/// Looks the panel up by name on every call instead of keeping it, so it finds only a child
	/// named exactly Panel.
	/// </summary>
	static Transform Panel(Component root) { return root.transform.FindChild("Panel"); }

	/// <summary>
	/// With a null parent, the object stays at the top level; prefabs and managers are made that
	/// way.
	/// </summary>
	static GameObject Child(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>An object with a collider that sends its own name to target when tapped.</summary>
	static GameObject Button(Transform parent, GameObject target, string functionName)
	{
		GameObject go = Child(parent, functionName);
		go.AddComponent<BoxCollider>();
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		return go;
	}

	/// <summary>
	/// Puts the button under the root's panel and sends its message to the root object, where the
	/// screen's root script is.
	/// </summary>
	static GameObject Button(Component root, string functionName) { return Button(Panel(root), root.gameObject, functionName); }

	static UILabel Label(Transform parent, string name, string text)
	{
		UILabel label = Child(parent, name).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Reads the static atlas, which is null until Boot has run. The sprite takes the object's
	/// name, so a GoldChest object shows the sprite GoldChest unless a caller changes spriteName.
	/// </summary>
	static UISprite Sprite(Transform parent, string name)
	{
		UISprite sprite = Child(parent, name).AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = name;
		return sprite;
	}

	/// <summary>
	/// A top-level sprite marked as a prefab, with the object and its sprite both called name.
	/// </summary>
	static GameObject Prefab(string name) { return Engine.MarkPrefab(Sprite(null, name).gameObject); }

	/// <summary>
	/// The object is marked as a prefab before UIFont is added, so Engine.AddComponent finds it
	/// outside the scene and the font gets no Awake or OnEnable.
	/// </summary>
	static UIFont Font(string name) { return Engine.MarkPrefab(new GameObject(name)).AddComponent<UIFont>(); }

	/// <summary>
	/// Loads from Resources/Sounds; a missing asset, or one that is not a clip, gives null through
	/// the as cast.
	/// </summary>
	static AudioClip Clip(string name) { return Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip; }

	/// <summary>
	/// Set only by Boot; every later Sprite call reads it.
	/// </summary>
	static UIAtlas atlas;

	// The placeholder atlas: named sprites with their inner size.
	static UIAtlas Atlas()
	{
		// Made as a prefab first, like Font, so the UIAtlas never wakes. The copper, silver and
		// closed chests are 190 by 200, the gold chest 130 by 140 and the red card 200 by 260; the
		// other sprite names the screens use have no entry.
		UIAtlas made = Engine.MarkPrefab(new GameObject("Atlas")).AddComponent<UIAtlas>();
		foreach (string name in new[] { "Chest_copper", "Chest_silver", "Chest_closed" })
			made.spriteList.Add(new UIAtlas.Sprite { name = name, inner = new Rect(0f, 0f, 190f, 200f) });
		made.spriteList.Add(new UIAtlas.Sprite { name = "Chest_gold", inner = new Rect(0f, 0f, 130f, 140f) });
		made.spriteList.Add(new UIAtlas.Sprite { name = "Red_card", inner = new Rect(0f, 0f, 200f, 260f) });
		return made;
	}

	/// <summary>
	/// The same 0.01-to-1 grow over 0.3 s as GameScreen's Grow, always enabled; the quit pop-up
	/// uses it.
	/// </summary>
	static void Pop(GameObject popUp)
	{
		TweenScale grow = popUp.AddComponent<TweenScale>();
		grow.from = new Vector3(0.01f, 0.01f, 0.01f);
		grow.to = Vector3.one;
		grow.duration = 0.3f;
	}

	#endregion

	static void Boot()
	{
		// Must run before anything else here: Prefab below and every later screen's sprites read
		// this atlas.
		atlas = Atlas();

		GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
		gm.font = Font("Font");
		gm.dices = new GameObject[6];
		// Dice1 to Dice6 go to indexes 0 to 5, and Finger1 to Finger5 to 0 to 4.
		for (int i = 0; i < 6; i++) gm.dices[i] = Prefab("Dice" + (i + 1));
		gm.fingers = new GameObject[5];
		for (int i = 0; i < 5; i++) gm.fingers[i] = Prefab("Finger" + (i + 1));
		gm.triangle = Prefab("Triangle");
		gm.point = Prefab("Point");

		GameObject soundObject = new GameObject("SoundManager");
		soundObject.AddComponent<AudioSource>();
		SoundManager sound = soundObject.AddComponent<SoundManager>();
		sound.chest_sound = Clip("coffre");
		sound.good_answer_sound = Clip("bonne_reponse");
		sound.bad_answer_sound = Clip("mauvaise_reponse");
		sound.score_sound = Clip("score");
		sound.victory_sound = Clip("victoire");
		sound.unlocked_level_sound = Clip("partie_debloquee");
		sound.select_menu_sound = Clip("menu");
		sound.pop_up_appear = Clip("popup_apparait");
		sound.pop_up_disapear = Clip("popup_disparait");
		sound.tic_sound = Clip("tic");
		sound.tac_sound = Clip("tac");
		sound.lose_sound = Clip("perdu");
		sound.buttonNextLevelSound = Clip("partie_suivante");
		sound.begin_of_tic_tac = 5f;

		ScreenManager screens = new GameObject("ScreenManager").AddComponent<ScreenManager>();
		// The screen manager starts from MenuBackground; its iPhone5 and iPad roots are made
		// inactive.
		screens.mainScreen = "MenuBackground";
		screens.iPhone5 = Child(screens.transform, "iPhone5");
		screens.iPhone5.AddComponent<UIRoot>();
		screens.iPhone5.SetActive(false);
		screens.iPad = Child(screens.transform, "iPad");
		screens.iPad.AddComponent<UIRoot>();
		screens.iPad.SetActive(false);

		new GameObject("DisplayWelcomeOrMode").AddComponent<DisplayWelcomeOrMode>().sm = screens;

		SoundTest soundTest = new GameObject("SoundTest").AddComponent<SoundTest>();
		soundTest.sm = sound;
		soundTest.scourt = new List<AudioClip> { Clip("court") };
		soundTest.slong = new List<AudioClip> { Clip("long_1"), Clip("long_2"), Clip("long_3") };

		Localization localization = new GameObject("Localization").AddComponent<Localization>();
		// The French text asset is the only language; Resources.Load gives null if it is missing.
		localization.languages = new[] { Resources.Load("French") as TextAsset };
	}

	static void MenuBackground()
	{
		MenuBackgroundRoot root = Root<MenuBackgroundRoot>("MenuBackground");
		root.parentPanel = Panel(root);
		root.alnotroLogo = Button(root, "OpenWebSite");
		root.informationButton = Button(root, "GoToInformations");
		root.capMathLogo = Sprite(Panel(root), "CapMathLogo").gameObject;
		// The buy and restore badges are plain children without a collider, unlike the buttons
		// above them.
		root.buyButton = Child(Panel(root), "BuyBadge");
		root.restoreButton = Child(Panel(root), "RestoreBadge");

		GameObject quit = new GameObject("QuitPopUp");
		quit.AddComponent<QuitPopUp>();
		Pop(quit);
		Label(quit.transform, "Txt_popup", "Veux-tu quitter l'application ?");
		// Both buttons send to the quit pop-up itself, where QuitPopUp sits; once marked, the
		// pop-up exists only as a prefab.
		Button(quit.transform, quit, "QuitAppli");
		Button(quit.transform, quit, "CancelQuit");
		root.quitPrefab = Engine.MarkPrefab(quit);
	}

	static void Welcome()
	{
		WelcomeRoot root = Root<WelcomeRoot>("Welcome");
		root.sound = Clip("bienvenue");
		root.sound_button = Child(Panel(root), "SoundButton").AddComponent<UIImageButton>();
		Label(Panel(root), "Text", "Bienvenue ! Entraîne-toi au calcul mental.");
		Button(root, "GotoSelectMode");
		Button(root, "ReadText");
	}

	static void SelectMode()
	{
		SelectModeRoot root = Root<SelectModeRoot>("SelectMode");
		root.panel = Panel(root);
		root.GoldChest = Prefab("GoldChest");
		root.GoldHouglass = Prefab("GoldHourglass");
		root.buttonCM = Button(root, "GoToSelectClassCM");
		root.buttonSM = Button(root, "GoToSelectClassSM");
		root.buyButton = Button(root, "BuyItemClicked");
		root.restoreButton = Button(root, "RestoreClicked");
		Button(root, "OpenWebSite");
	}

	static void SelectClass()
	{
		SelectClassRoot root = Root<SelectClassRoot>("SelectClass");
		root.GoldChest = Prefab("GoldChest");
		root.GoldHouglass = Prefab("GoldHourglass");
		root.button_CP = Button(root, "GoToSelectLevelCP");
		root.button_CE1 = Button(root, "GoToSelectLevelCE1");
		root.button_CE2 = Button(root, "GoToSelectLevelCE2");
		Button(root, "GoToSelectMode");
		// Two separate content trees, one under each mode's holder, built from the same table.
		root.classPacks_CalculatingAce = Content(Child(root.transform, "CalculatingAce"));
		root.classPacks_LightSpeed = Content(Child(root.transform, "LightSpeed"));
	}

	static void SelectLevel()
	{
		SelectLevelRoot root = Root<SelectLevelRoot>("SelectLevel");
		root.panel = Panel(root);
		root.label = Label(Panel(root), "Title", string.Empty);
		root.font = Font("Font");
		root.font_gold = Font("FontGold");
		root.cooper_chest = Prefab("CopperChest");
		root.silver_chest = Prefab("SilverChest");
		root.gold_chest = Prefab("GoldChest");
		root.bronze_hourglass = HourglassBadge("BronzeHourglass");
		root.silver_hourglass = HourglassBadge("SilverHourglass");
		root.gold_hourglass = HourglassBadge("GoldHourglass");
		root.buttons = new UIImageButton[6];
		root.lockets = new UISprite[6];
		for (int i = 0; i < 6; i++)
		{
			// Buttons GoToLevel1 to GoToLevel6 each send their name to the root; a level's button
			// and its lock sprite share the index i.
			GameObject button = Button(root, "GoToLevel" + (i + 1));
			root.buttons[i] = button.AddComponent<UIImageButton>();
			Label(button.transform, "Number", (i + 1).ToString());
			UISlicedSprite background = Child(button.transform, "Background").AddComponent<UISlicedSprite>();
			root.lockets[i] = Sprite(Panel(root), "Lock" + (i + 1));
			// Level 1 is open; the others wait for their unlock.
			if (i > 0)
			{
				// Locked levels lose their collider, so taps do nothing, and their background
				// turns gray; for level 1 the lock sprite is hidden instead.
				button.GetComponent<BoxCollider>().enabled = false;
				background.color = Color.gray;
			}
			else
				root.lockets[i].gameObject.SetActive(false);
		}
		root.b_init = Button(root, "GoToSelectLevelPopup");
		root.b_init.AddComponent<UIAnchor>();
		root.buyButton = Button(root, "BuyItemClicked");
		// Buy and restore start inactive on this screen.
		root.buyButton.SetActive(false);
		root.restoreButton = Button(root, "RestoreClicked");
		root.restoreButton.SetActive(false);
		Button(root, "GoToSelectClass");
	}

	/// <summary>
	/// Uses the same names as Game's hourglass prefabs but builds a different object: a sprite with
	/// a Time label reading 00:00 and no Hourglass script.
	/// </summary>
	static GameObject HourglassBadge(string name)
	{
		GameObject badge = Sprite(null, name).gameObject;
		Label(badge.transform, "Time", "00:00");
		return Engine.MarkPrefab(badge);
	}

	static void SelectLevelPopup()
	{
		SelectLevelPopupRoot root = Root<SelectLevelPopupRoot>("SelectLevelPopup");
		root.label = Label(Panel(root), "Title", string.Empty);
		root.b_init = Child(Panel(root), "Anchor");
		root.b_init.AddComponent<UIAnchor>();
		Label(Panel(root), "Question", "Effacer les résultats de cette classe ?");
		Button(root, "ConfirmReinit");
		Button(root, "GoToSelectLevel");
	}

	static void Rules(string name, string narration)
	{
		DifficultyScreenRoot root = Root<DifficultyScreenRoot>(name);
		root.label = Label(Panel(root), "Title", string.Empty);
		root.sounds = new List<AudioClip> { Clip(narration) };
		root.sound_button = Child(Panel(root), "SoundButton").AddComponent<UIImageButton>();
		root.return_button = Button(root, "GoToSelectLevel");
		root.close_button = Button(root, "ClosePopUp");
		// The close button starts inactive, while the return button stays shown.
		root.close_button.SetActive(false);
		Button(root, "GoToGameEasy");
		Button(root, "GoToGameMedium");
		Button(root, "GoToGameHard");
		Button(root, "ReadText");
	}

	static void Informations()
	{
		InformationsRoot root = Root<InformationsRoot>("Informations");
		Button(root, "GoToPrevious");
		Button(root, "GoToConcerning");
		Button(root, "GoToRules");
		Button(root, "OpenMail");
	}

	static void Concerning()
	{
		ConcerningRoot root = Root<ConcerningRoot>("Concerning");
		// The link label sits on the button object itself.
		root.link = Button(root, "OpenWebSite").AddComponent<UILabel>();
		root.link.text = "www.math-method.example";
		Button(root, "GoToInformations");
	}

	static void RulesScreen()
	{
		RulesRoot root = Root<RulesRoot>("Rules");
		Label(Panel(root), "Text", "Réponds à dix questions par partie.");
		Button(root, "GoToInformations");
	}

	static void ParentalLock()
	{
		ParentalLockRoot root = Root<ParentalLockRoot>("ParentalLock");
		SwipeGesture swipe = root.gameObject.AddComponent<SwipeGesture>();
		// A swipe of length 200 with variance 50, within 1 s and at most 0.5 s between single
		// swipes. The result goes to the root's own object under the names in onValidate and
		// onCancel.
		swipe.swipeLength = 200;
		swipe.swipeVariance = 50;
		swipe.timeToSwipe = 1f;
		swipe.maxTimeBetweenIndividualSwipe = 0.5f;
		swipe.target = root.gameObject;
		swipe.onValidate = "AccessGranted";
		swipe.onCancel = "AccessDenied";
		Label(Panel(root), "Text", "Demande à un adulte : glisser deux doigts vers la droite.");
	}

	static void BuyInvite()
	{
		BuyInviteRoot root = Root<BuyInviteRoot>("BuyInvite");
		Label(Panel(root), "Text", "Les parties 3 à 6 sont dans la version complète.");
		Button(root, "ConfirmBuy");
		Button(root, "CancelBuy");
	}

	static void BuyConfirm()
	{
		BuyConfirmRoot root = Root<BuyConfirmRoot>("BuyConfirm");
		Label(Panel(root), "Text", "Merci ! Toutes les parties sont débloquées.");
		Button(root, "ClosePopUp");
	}
}
