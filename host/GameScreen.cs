/*
 * Builds the Game scene's objects and the prefabs its scripts clone. Slide and Grow add position
 * and scale tweens, and Finish chains them: when a tween ends, it calls the named method on a
 * receiver, and that method starts the next step. Game makes the root with GameLoop and
 * GameVariables, builds every part under the root's panel and hands each object to fields of
 * GameLoop, GameVariables, MenuButton, BGBandTween and SkipTween. Objects passed to
 * Engine.MarkPrefab stay out of the scene until cloned. The sprites read the atlas that Boot sets,
 * so Boot must be built first.
 */
using UnityEngine;

// The Game scene: the level band, the question board and card, the num pad, the coins, the slide-down menu with its
// pop-ups, and the prefabs of chests, hourglasses, red card, bands and pop-ups. Its tweens are wired so that the
// game flows by itself, as the scripts expect.
public static partial class Screens
{
	/// <summary>
	/// Adds a position tween and puts the object at from at once. An object whose tween starts
	/// disabled (playing false) therefore waits at its start point until a script enables the
	/// tween.
	/// </summary>
	static TweenPosition Slide(GameObject go, Vector3 from, Vector3 to, float duration, bool playing)
	{
		TweenPosition tween = go.AddComponent<TweenPosition>();
		tween.from = from;
		tween.to = to;
		tween.duration = duration;
		tween.enabled = playing;
		go.transform.localPosition = from;
		return tween;
	}

	/// <summary>
	/// Adds a scale tween from 0.01 to full size. Unlike Slide, it leaves localScale as it is.
	/// </summary>
	static TweenScale Grow(GameObject go, float duration, bool playing)
	{
		TweenScale tween = go.AddComponent<TweenScale>();
		tween.from = new Vector3(0.01f, 0.01f, 0.01f);
		tween.to = Vector3.one;
		tween.duration = duration;
		tween.enabled = playing;
		return tween;
	}

	/// <summary>
	/// NGUI's UITweener sends callWhenFinished to eventReceiver when the tween ends; every chained
	/// step below hangs on this.
	/// </summary>
	static void Finish(UITweener tween, GameObject receiver, string call)
	{
		tween.eventReceiver = receiver;
		tween.callWhenFinished = call;
	}

	/// <summary>
	/// Puts an AudioSource beside the MenuButton and links the script to the panel given; the
	/// pop-ups and bands built here all pass the game's parent panel.
	/// </summary>
	static MenuButton MenuScript(GameObject go, UIPanel parent)
	{
		go.AddComponent<AudioSource>();
		MenuButton menu = go.AddComponent<MenuButton>();
		menu.parent = parent;
		return menu;
	}

	static GameObject Chest(string name, string spriteName)
	{
		// Sprite names the sprite after the object, and that name is then replaced by an atlas
		// entry. For example, CopperChest shows Chest_copper, which the atlas lists as 190 by 200.
		UISprite chest = Sprite(null, name);
		chest.spriteName = spriteName;
		return Engine.MarkPrefab(chest.gameObject);
	}

	static GameObject GameHourglass(string name, float seconds)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<UISlider>();
		go.AddComponent<AudioSource>();
		Hourglass hourglass = go.AddComponent<Hourglass>();
		// Game makes three hourglasses with 40, 25 and 15 seconds in timer.
		hourglass.timer = seconds;
		hourglass.top = Child(go.transform, "Top").AddComponent<UIFilledSprite>();
		hourglass.bot = Child(go.transform, "Bottom").AddComponent<UIFilledSprite>();
		Label(go.transform, "Time", string.Empty);
		// Marking the root also marks the Top, Bottom and Time children, so none of them enters
		// the scene until the hourglass is cloned.
		return Engine.MarkPrefab(go);
	}

	// A band that comes down with the answer, waits and goes back up.
	static GameObject AnswerBand(string name, string title)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<UIStretch>();
		go.AddComponent<BGBandTween>();
		// Slides from y 1100 to 0 at z -780 in 1.5 s and then sends GoingUpWin to the band itself.
		// The tween is enabled on the prefab; prefabs never update, but a clone copies the enabled
		// flag, so each new band starts moving at once.
		Finish(Slide(go, new Vector3(0f, 1100f, -780f), new Vector3(0f, 0f, -780f), 1.5f, true), go, "GoingUpWin");
		Label(go.transform, "Title", title);
		Label(go.transform, "Answer", string.Empty);
		return Engine.MarkPrefab(go);
	}

	/// <summary>
	/// Both buttons send their names to the pop-up, where its MenuButton sits. The result is not
	/// marked as a prefab here; each caller marks it after adding its own parts.
	/// </summary>
	static GameObject PopUp(string name, UIPanel parent, string validate, string cancel)
	{
		GameObject go = new GameObject(name);
		MenuScript(go, parent);
		Button(go.transform, go, validate);
		Button(go.transform, go, cancel);
		return go;
	}

	// The end-of-level band: it comes down, counts the score, moves its message, then shows its buttons in turn.
	static GameObject NextLevelBandPrefab(UIPanel parent)
	{
		GameObject go = new GameObject("NextLevelBand");
		go.AddComponent<UIStretch>();
		go.AddComponent<BGBandTween>();
		MenuButton menu = MenuScript(go, parent);
		menu.title = Label(go.transform, "Title", string.Empty);
		// Coming down takes 0.8 s and ends with PlayScore on the band's object. After that, the
		// score count ends with moveLabel on the mover, the mover's slide ends with OnClick on the
		// mover, and the next and retry grows end with PlayButtonSound and DisplayButton there.
		TweenPosition down = Slide(go, new Vector3(0f, 1100f, -780f), new Vector3(0f, 0f, -780f), 0.8f, true);
		Finish(down, go, "PlayScore");

		GameObject mover = Child(go.transform, "LabelMover");
		mover.AddComponent<AudioSource>();
		NextLevelBand band = mover.AddComponent<NextLevelBand>();
		band.label = Label(mover.transform, "Message", string.Empty);
		// The message stays hidden until a script turns the label on.
		band.label.enabled = false;
		// Left disabled, so the mover waits at y -40 until its slide to -120 is enabled.
		Finish(Slide(mover, new Vector3(0f, -40f, 0f), new Vector3(0f, -120f, 0f), 0.5f, false), mover, "OnClick");

		// Starts at 0/10; every package in LevelContent holds exactly ten questions.
		UILabel score = Label(go.transform, "Score", "0/10");
		score.gameObject.AddComponent<AudioSource>().clip = Clip("score");
		TweenNumericLabel count = score.gameObject.AddComponent<TweenNumericLabel>();
		count.from = 0;
		// Waits disabled until a script starts it; its end goes to the mover, not to the score
		// object.
		count.enabled = false;
		Finish(count, mover, "moveLabel");

		GameObject next = Button(go.transform, go, "NextButton");
		band.nb = next.AddComponent<UIImageButton>();
		band.go = next;
		Sprite(next.transform, "Icon");
		Finish(Grow(next, 0.3f, true), mover, "PlayButtonSound");
		// All three buttons start inactive with their grow tweens enabled, so each one grows when
		// it is turned on. The level button's grow sends nothing when it ends.
		next.SetActive(false);

		GameObject retry = Button(go.transform, go, "ValidateRetry");
		band.retry_b = retry.AddComponent<UIImageButton>();
		Finish(Grow(retry, 0.3f, true), mover, "DisplayButton");
		retry.SetActive(false);

		GameObject level = Button(go.transform, go, "ValidateLevel");
		band.level_b = level.AddComponent<UIImageButton>();
		Grow(level, 0.3f, true);
		level.SetActive(false);

		// NGUI's UIButtonActivate turns its target on when its object gets OnClick. The OnClick
		// that ends the mover's slide therefore shows the level and retry buttons together; the
		// next button is left to the scripts.
		foreach (GameObject shown in new[] { level, retry })
		{
			UIButtonActivate show = mover.AddComponent<UIButtonActivate>();
			show.target = shown;
		}
		return Engine.MarkPrefab(go);
	}

	static GameObject LosePopUp(UIPanel parent)
	{
		GameObject go = PopUp("PopUpLose", parent, "ValidateRetry", "ValidateLevel");
		// The lose pop-up grows in over 0.3 s; its first two buttons send ValidateRetry and
		// ValidateLevel.
		Grow(go, 0.3f, true);
		Label(go.transform, "Txt_popup", string.Empty);
		GameObject big = Button(go.transform, go, "ValidateLevel");
		// Renaming changes only the object's name: its UIButtonMessage still sends ValidateLevel,
		// the same as the other level button.
		big.name = "ibtnslc_Bigbutton";
		Label(big.transform, "Number", string.Empty);
		return Engine.MarkPrefab(go);
	}

	static void Game()
	{
		GameRoot root = Root<GameRoot>("Game");
		GameObject game = root.gameObject;
		GameLoop gl = game.AddComponent<GameLoop>();
		GameVariables vars = game.AddComponent<GameVariables>();
		Transform panel = Panel(root);
		gl.parentPanel = panel.GetComponent<UIPanel>();

		// With a null target, NGUI's UIButtonMessage sends clicked to the background itself, where
		// SkipTween sits.
		GameObject bg = Button(panel, null, "clicked");
		SkipTween skip = bg.AddComponent<SkipTween>();
		gl.bg = bg;
		skip.gl = gl;
		// Eight slots, of which only 0 to 3 are filled below (level band, pad, answer board,
		// card); slots 4 to 7 stay null.
		skip.tweeners = new UITweener[8];

		// The question card, its frame and the board above it.
		GameObject card = Child(panel, "Card");
		gl.card = card;
		card.AddComponent<CardTween>().timeToRotate = 0.25f;
		// The card grows in 0.25 s, the same time CardTween is given to rotate.
		vars.tw_card = Grow(card, 0.25f, true);
		gl.cadre = Child(card.transform, "Cadre");
		gl.cadre.AddComponent<CardItemPosition>();
		GameObject board = Child(panel, "QuestionBoard");
		root.questionBoard = board.AddComponent<UIAnchor>();
		gl.questionBoard = board.AddComponent<QuestionBoard>();
		gl.questionBoard.label = Label(board.transform, "Question", string.Empty);
		// The board starts hidden; the level band's BGBandTween holds it through questionBoard.
		board.SetActive(false);

		GameObject answerBoard = Child(panel, "AnswerBoard");
		root.answerBoard = answerBoard;
		// Rises from y -1000 to -200 in 1 s as soon as the scene runs.
		vars.tw_answercard = Slide(answerBoard, new Vector3(0f, -1000f, 0f), new Vector3(0f, -200f, 0f), 1f, true);
		gl.answerLabel = Label(answerBoard.transform, "Answer", string.Empty);

		// The num pad: keys 0 to 9, validate and erase; every child takes taps.
		GameObject pad = Child(panel, "Pad");
		root.pad = pad;
		pad.AddComponent<AudioSource>();
		// Rises from y -1500 to -600 in 0.75 s, also from the start.
		vars.tw_pad = Slide(pad, new Vector3(0f, -1500f, 0f), new Vector3(0f, -600f, 0f), 0.75f, true);
		for (int i = 0; i <= 9; i++)
		{
			// Each key object is named by its digit, 0 to 9, and its NumPad writes to the same
			// answer label GameLoop holds.
			GameObject key = Child(pad.transform, i.ToString());
			key.AddComponent<BoxCollider>();
			key.AddComponent<NumPad>().answerLabel = gl.answerLabel;
			Label(key.transform, "Digit", i.ToString());
		}
		// Validate and erase send SubmitAnswer and EraseAnswer to the root object, where GameLoop
		// is.
		GameObject validate = Button(pad.transform, game, "SubmitAnswer");
		validate.AddComponent<NumPad>().answerLabel = gl.answerLabel;
		Label(validate.transform, "Text", "Valider");
		gl.validateButton = validate.AddComponent<UIImageButton>();
		Button(pad.transform, game, "EraseAnswer");

		// Coins and glows, one a question.
		gl.goldCoin = new UICheckbox[10];
		gl.glows = new GameObject[10];
		// Coin1 to Coin10 and Glow1 to Glow10 sit at indexes 0 to 9. Only the first glow starts
		// active, and every glow's alpha tween waits disabled.
		for (int i = 0; i < 10; i++)
		{
			gl.goldCoin[i] = Child(panel, "Coin" + (i + 1)).AddComponent<UICheckbox>();
			Child(gl.goldCoin[i].transform, "Face").AddComponent<UISlicedSprite>();
			gl.glows[i] = Child(panel, "Glow" + (i + 1));
			gl.glows[i].AddComponent<TweenAlpha>().enabled = false;
			gl.glows[i].SetActive(i == 0);
		}

		UIPanel asset = Child(panel, "GameAsset").AddComponent<UIPanel>();
		gl.questionAsset = asset;
		root.GameAsset = asset.gameObject.AddComponent<UIAnchor>();
		gl.redcardAnchor = Child(asset.transform, "RedCards");
		root.redCard = gl.redcardAnchor.AddComponent<UIAnchor>();

		gl.sound_button = Button(panel, game, "ReadQuestion").AddComponent<UIImageButton>();

		// The slide-down menu, shown when the level band goes up.
		GameObject menuObject = Child(panel, "SlideMenu");
		UIPanel menuPanel = menuObject.AddComponent<UIPanel>();
		gl.slideMenu = menuPanel;
		root.menuPanel = menuObject;
		MenuButton menu = MenuScript(menuObject, gl.parentPanel);
		// The menu waits at y 0 with its slide to -300 disabled, and sends CanGoUp to itself when
		// the slide ends; the whole menu starts inactive.
		Slide(menuObject, new Vector3(0f, 0f, 0f), new Vector3(0f, -300f, 0f), 0.5f, false);
		Finish(menuObject.GetComponent<TweenPosition>(), menuObject, "CanGoUp");
		menu.gl = gl;
		menu.pad = pad;
		menu.buttonDown = Button(menuObject.transform, menuObject, "SlideMenuDown").AddComponent<UISprite>();
		// The down button starts with its collider off, and the up button starts inactive.
		menu.buttonDown.GetComponent<BoxCollider>().enabled = false;
		menu.buttonUp = Button(menuObject.transform, menuObject, "SlideMenuUp").AddComponent<UISprite>();
		menu.buttonUp.gameObject.SetActive(false);
		Button(menuObject.transform, menuObject, "RetryButton");
		Button(menuObject.transform, menuObject, "LevelSelectionButton");
		GameObject mute = Child(menuObject.transform, "SoundButton");
		mute.AddComponent<BoxCollider>();
		// NGUI's UICheckbox calls functionName on eventReceiver when its state changes, so
		// toggling sends SoundButton to the menu.
		UICheckbox muteBox = mute.AddComponent<UICheckbox>();
		muteBox.eventReceiver = menuObject;
		muteBox.functionName = "SoundButton";
		menu.sound_cbx = mute;
		menu.levelBand = Child(panel, "MenuBand");
		// The menu band gets the same disabled 0 to -300 slide over 0.5 s as the menu.
		Slide(menu.levelBand, new Vector3(0f, 0f, 0f), new Vector3(0f, -300f, 0f), 0.5f, false);
		menu.retryPopUp = Engine.MarkPrefab(PopUp("RetryPopUp", gl.parentPanel, "ValidateRetry", "CancelRetry"));
		menu.levelPopUp = Engine.MarkPrefab(PopUp("LevelPopUp", gl.parentPanel, "ValidateLevel", "CancelLevel"));
		menuObject.SetActive(false);

		// The level band, "Partie N": it comes down, goes up, then the question shows and the pad turns on.
		GameObject levelBand = Child(panel, "LevelBand");
		BGBandTween bgBand = levelBand.AddComponent<BGBandTween>();
		bgBand.questionBoard = board;
		bgBand.slideMenu = menuObject;
		bgBand.gl = gl;
		bgBand.st = skip;
		bgBand.label = Label(levelBand.transform, "Title", string.Empty);
		// Comes down from y 1100 to 0 at z -780 in 0.9 s from the start and then sends GoingUp to
		// the band. The same tween is kept as gl.banner, vars.tw_levelband and skip slot 0.
		gl.banner = Slide(levelBand, new Vector3(0f, 1100f, -780f), new Vector3(0f, 0f, -780f), 0.9f, true);
		Finish(gl.banner, levelBand, "GoingUp");
		vars.tw_levelband = gl.banner;
		vars.delay_level_band = 0.5f;
		skip.BGBand = levelBand;
		skip.tweeners[0] = gl.banner;
		skip.tweeners[1] = vars.tw_pad;
		skip.tweeners[2] = vars.tw_answercard;
		skip.tweeners[3] = vars.tw_card;

		gl.copper_chest = Chest("CopperChest", "Chest_copper");
		gl.silver_chest = Chest("SilverChest", "Chest_silver");
		gl.gold_chest = Chest("GoldChest", "Chest_gold");
		gl.bronze_hourglass = GameHourglass("BronzeHourglass", 40f);
		gl.silver_hourglass = GameHourglass("SilverHourglass", 25f);
		gl.gold_hourglass = GameHourglass("GoldHourglass", 15f);

		GameObject red = new GameObject("RedCard");
		// Shrinks from full size to half over 0.6 s, after a 0.2 s delay.
		RedCardTween redTween = red.AddComponent<RedCardTween>();
		redTween.fromScale = Vector3.one;
		redTween.toScale = new Vector3(0.5f, 0.5f, 0.5f);
		redTween.delay = 0.2f;
		redTween.duration = 0.6f;
		// Red_card is one of the atlas entries, listed as 200 by 260.
		UISprite redSprite = Sprite(red.transform, "Red_card");
		redSprite.MakePixelPerfect();
		Label(red.transform, "Answer", string.Empty);
		gl.red_card = Engine.MarkPrefab(red);

		gl.loseBand = AnswerBand("LoseBand", "Perdu ! La bonne réponse était");
		gl.timesUpBand = AnswerBand("TimesUpBand", "Temps écoulé ! La bonne réponse était");
		gl.popUpLose = LosePopUp(gl.parentPanel);
		gl.nextLevelBand = NextLevelBandPrefab(gl.parentPanel);
	}
}
