/*
 * Drives the host Session through the menus into a level's Game screen, then plays it by reading
 * the current question's answer out of GameLoop and typing it on the pad. Level seeds PlayerPrefs
 * before launch so the requested level is reachable, and Answer always waits for the pad before
 * typing. Tests then check three things: sounds and analytics lines in the printed output, results
 * saved in PlayerPrefs, and objects left in the scene. Loop and Question look the live objects up
 * on every access, so they follow a restarted level.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Playing a level on the host's Game screen: Calculating Ace, Light Speed, level end, in-game menu, analytics and
// layout; then the rules they rest on.
public class GameTests
{
	/// <summary>
	/// Reaches the Game screen of a level. "CM" maps to CALCULATING_ACE keys and any other mode to
	/// LIGHT_SPEED. The seed marks First Launch so launch skips Welcome, and unlocks levels 2
	/// through level. Level 4, for example, writes the unlocked keys for 2, 3 and 4 plus Purchased.
	/// The before callback runs after these writes, so it can override them.
	/// </summary>
	public static Session Level(string mode, string classButton, int level, string difficulty, System.Action<Session> before = null)
	{
		Session s = new Session(null, x =>
		{
			PlayerPrefs.SetInt("First Launch", 1);
			// Level 1 needs no key, so the loop starts at 2; for level 1 it writes nothing.
			for (int l = 2; l <= level; l++) PlayerPrefs.SetInt(classButton + " " + (mode == "CM" ? "CALCULATING_ACE" : "LIGHT_SPEED") + " " + l + " unlocked", 1);
			// Levels three and up also need Purchased to open.
			if (level > 2) PlayerPrefs.SetInt("Purchased", 1);
			if (before != null) before(x);
		});
		// The waits let each screen transition finish before the next click.
		s.Do("click GoToSelectClass" + mode + "; wait 2; click GoToSelectLevel" + classButton + "; wait 2; click GoToLevel" + level + "; wait 2; click GoToGame" + difficulty + "; wait 1");
		Assert.Equal(new[] { "Game" }, s.Screens);
		return s;
	}

	/// <summary>
	/// Searched anew on every access, so a retried level or a second Level call yields the current
	/// GameLoop.
	/// </summary>
	static GameLoop Loop { get { return Object.FindObjectOfType(typeof(GameLoop)) as GameLoop; } }

	/// <summary>
	/// Reads GameLoop's private question field by reflection; renaming that field breaks every
	/// helper built on it.
	/// </summary>
	static QuestionBuilder Question { get { return (QuestionBuilder)typeof(GameLoop).GetField("question", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Loop); } }

	static string WaitForPad(Session s)
	{
		string printed = "";
		// Polls in 0.2 s steps, at most 100 times (20 s of game time). It keeps whatever was
		// printed meanwhile, so sounds played while waiting still reach the caller.
		for (int i = 0; i < 100 && !GameManager.instance.isPadActive; i++) printed += s.Do("wait 0.2");
		Assert.True(GameManager.instance.isPadActive);
		return printed;
	}

	// Types the answer (or a wrong one) on the pad and validates it.
	public static string Answer(Session s, bool right)
	{
		string printed = WaitForPad(s);
		// A wrong answer is the right one plus one: for an answer of 12 it types "13".
		string typed = (Question.answer + (right ? 0 : 1)).ToString();
		// Each character is its own click, so "13" becomes "click 1 3 SubmitAnswer".
		return printed + s.Do("click " + string.Join(" ", typed.ToCharArray()) + " SubmitAnswer");
	}

	/// <summary>
	/// Counts chest prefab instances by their clone name.
	/// </summary>
	static int Chests(string name) { return Engine.SceneObjects.Count(go => go.name == name + "(Clone)"); }

	[Fact]
	public void CalculatingAceLevelAnsweredRightToTheEndPassesAndUnlocksTheNextLevel()
	{
		Session s = Level("CM", "CP", 1, "Easy");
		string printed = "";
		for (int q = 0; q < 10; q++)
		{
			printed += Answer(s, true);
			Assert.True(Loop.goldCoin[q].isChecked);
		}
		// The wait covers the end-of-level sequence before score and message are read.
		printed += s.Do("wait 12");
		// One right-answer sound per question, ten in all.
		Assert.Equal(10, printed.Split('\n').Count(l => l == "sound: Sounds/bonne_reponse"));
		// QUESTION_REACHED lines carry question=2 through question=10 in order; the first question
		// adds no such line.
		Assert.Equal(Enumerable.Range(2, 9).Select(q => "question=" + q), printed.Split('\n').Where(l => l.StartsWith("analytics: QUESTION_REACHED")).Select(l => l.Split(' ').Last()).Take(9));
		Assert.Equal("10/10", Session.Find("Score").GetComponent<UILabel>().text);
		Assert.Equal("Parfait, tu as débloqué la partie suivante !", Session.Find("Message").GetComponent<UILabel>().text);
		// Results are saved under "<class> <mode> <level> ..." keys, with the difficulty in upper
		// case.
		Assert.Equal("EASY", PlayerPrefs.GetString("CP CALCULATING_ACE 1 difficulty"));
		Assert.Equal(10, PlayerPrefs.GetInt("CP CALCULATING_ACE 1 score"));
		Assert.Equal(1, PlayerPrefs.GetInt("CP CALCULATING_ACE 2 unlocked"));

		s.Do("click ValidateLevel; wait 3");
		Assert.Equal(new[] { "MenuBackground", "SelectLevel" }, s.Screens);
		// Back on level selection, level 2's button takes clicks once its unlocked key is set.
		Assert.True(Session.Find("GoToLevel2").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void CalculatingAceLevelAnsweredWrongToTheEndFailsAndTellsWhatWasMissing()
	{
		Session s = Level("CM", "CE1", 1, "Medium");
		string printed = "";
		for (int q = 0; q < 10; q++)
		{
			// Medium allows two tries per question, matching its two chests, so two wrong answers
			// use them all.
			for (int t = 0; t < 2; t++) printed += Answer(s, false);
			Assert.Equal(Color.red, Loop.goldCoin[q].GetComponentInChildren<UISlicedSprite>().color);
			// The lose band's second label shows the right answer.
			Assert.Equal(Question.answer.ToString(), Session.Find("LoseBand(Clone)").GetComponentsInChildren<UILabel>()[1].text);
		}
		printed += s.Do("wait 8");
		Assert.Contains("sound: Sounds/miss_5", printed);
		// With no right answer at all, the miss_5 sound plays and the popup names 5 missing right
		// answers.
		Assert.Contains("Il te manque 5 bonnes\nréponses", Session.Find("Txt_popup").GetComponent<UILabel>().text);
		Assert.Equal("MEDIUM", PlayerPrefs.GetString("CE1 CALCULATING_ACE 1 difficulty"));
		// The difficulty is still recorded, but a failed level unlocks nothing.
		Assert.Equal(0, PlayerPrefs.GetInt("CE1 CALCULATING_ACE 2 unlocked"));
	}

	[Fact]
	public void TriesFollowTheDifficultyAndWrongAnswersCloseTheChestsLeftToRight()
	{
		Session s = Level("CM", "CP", 1, "Easy");
		Assert.Equal(3, Chests("CopperChest"));
		// Sorted by x, so index 0 is the leftmost chest.
		UISprite[] chests = Engine.SceneObjects.Where(go => go.name == "CopperChest(Clone)").Select(go => go.GetComponent<UISprite>()).OrderBy(c => c.transform.localPosition.x).ToArray();
		Answer(s, false);
		s.Do("wait 2");
		Assert.Equal(new[] { "Chest_closed", "Chest_copper", "Chest_copper" }, chests.Select(c => c.spriteName));
		// A miss with tries left keeps the pad on for another attempt.
		Assert.True(GameManager.instance.isPadActive);
		Answer(s, false);
		s.Do("wait 2");
		Assert.Equal(new[] { "Chest_closed", "Chest_closed", "Chest_copper" }, chests.Select(c => c.spriteName));
		// The third miss on Easy uses the last chest. It plays the wrong-answer sound, shows the
		// lose band and turns the pad off.
		Assert.Contains("sound: Sounds/mauvaise_reponse", Answer(s, false));
		s.Do("wait 1");
		Assert.True(Session.Find("LoseBand(Clone)"));
		Assert.False(GameManager.instance.isPadActive);
		s.Do("wait 6");
		// After the lose band, the next question reopens all three chests.
		Assert.Equal(new[] { "Chest_copper", "Chest_copper", "Chest_copper" }, chests.Select(c => c.spriteName));

		// The number of chests follows the difficulty: Easy three copper, Medium two silver, Hard
		// one gold.
		Level("CM", "CP", 1, "Medium");
		Assert.Equal(2, Chests("SilverChest"));
		Level("CM", "CP", 1, "Hard");
		Assert.Equal(1, Chests("GoldChest"));
	}

	[Fact]
	public void LightSpeedHourglassTicksRunsOutShowsTheAnswerAndStartsAgain()
	{
		Session s = Level("SM", "CP", 1, "Hard");
		WaitForPad(s);
		Hourglass hourglass = Loop.hourglass.GetComponent<Hourglass>();
		// On Hard the hourglass starts at 15 s.
		Assert.Equal(15f, hourglass.timer);
		string printed = s.Do("wait 15");
		Assert.Contains("sound: Sounds/tic", printed);
		Assert.Contains("sound: Sounds/tac", printed);
		// When time runs out, the times-up band shows the answer and the question's coin turns
		// red.
		Assert.Equal(Question.answer.ToString(), Session.Find("TimesUpBand(Clone)").GetComponentsInChildren<UILabel>()[1].text);
		Assert.Equal(Color.red, Loop.goldCoin[0].GetComponentInChildren<UISlicedSprite>().color);
		s.Do("wait 6");
		WaitForPad(s);
		s.Do("wait 1");
		// One second into the next question, the remaining time is back near 15 s, so the timer
		// restarts per question.
		Assert.InRange(hourglass.leftTime, 12f, 15f);
	}

	[Fact]
	public void LightSpeedWrongAnswersFillARowOfThreeRedCardsThatScrollsFromTheFourth()
	{
		Session s = Level("SM", "CP", 1, "Easy");
		// Four misses on Easy are submitted, each followed by a pause for the card animation.
		for (int i = 0; i < 4; i++) { Answer(s, false); s.Do("wait 2"); }
		Transform row = Session.Find("RedCards").transform;
		// Only three cards remain after the fourth miss, spaced 110 apart at 0, 110 and 220.
		Assert.Equal(new[] { 0f, 110f, 220f }, Enumerable.Range(0, row.childCount).Select(i => row.GetChild(i).localPosition.x).OrderBy(x => x));
		Assert.True(GameManager.instance.isPadActive);
	}

	[Fact]
	public void AnswerEntryTakesFourCharactersGroupsThousandsAndIgnoresLeadingZeros()
	{
		Session s = Level("CM", "CP", 1, "Easy");
		WaitForPad(s);
		// Five digits are clicked, but only four characters are kept. The label then shows "1
		// 000", with a space before the last three digits.
		s.Do("click 1 0 0 0 5");
		Assert.Equal("1 000", Loop.answerLabel.text);
		s.Do("click EraseAnswer");
		Assert.Equal(string.Empty, Loop.answerLabel.text);
		// Prefixing two zeros still counts as right, and the label drops the zeros.
		string right = "00" + Question.answer;
		Assert.Contains("sound: Sounds/bonne_reponse", s.Do("click " + string.Join(" ", right.ToCharArray()) + " SubmitAnswer"));
		Assert.Equal(Question.answer.ToString(), Loop.answerLabel.text);
	}

	[Fact]
	public void BestResultIsKeptByDifficulty()
	{
		// Starts from a stored best of Easy with 9.
		Session s = Level("CM", "CP", 1, "Medium", x =>
		{
			PlayerPrefs.SetString("CP CALCULATING_ACE 1 difficulty", "EASY");
			PlayerPrefs.SetInt("CP CALCULATING_ACE 1 score", 9);
		});
		// Each row is: difficulty played, points, then expected stored difficulty and score. Rows
		// apply in order, each against what the previous row left. Medium 2 replaces Easy 9
		// because a harder difficulty wins whatever the score. Easy 10 does not replace Medium 2.
		// Medium 1 loses to Medium 2, and an equal Medium 2 leaves it unchanged. Hard 0 replaces
		// Medium, and Hard 7 then beats Hard 0.
		object[][] results =
		{
			new object[] { GameLoop.difficultyEnum.MEDIUM, 2, "MEDIUM", 2 },
			new object[] { GameLoop.difficultyEnum.EASY, 10, "MEDIUM", 2 },
			new object[] { GameLoop.difficultyEnum.MEDIUM, 1, "MEDIUM", 2 },
			new object[] { GameLoop.difficultyEnum.MEDIUM, 2, "MEDIUM", 2 },
			new object[] { GameLoop.difficultyEnum.HARD, 0, "HARD", 0 },
			new object[] { GameLoop.difficultyEnum.HARD, 7, "HARD", 7 },
		};
		foreach (object[] r in results)
		{
			GameManager.instance.difficulty = (GameLoop.difficultyEnum)r[0];
			Loop.points = (int)r[1];
			// RegisterScore is sent directly, so the rule is exercised without playing the level.
			Loop.gameObject.SendMessage("RegisterScore");
			Assert.Equal(r[2], PlayerPrefs.GetString("CP CALCULATING_ACE 1 difficulty"));
			Assert.Equal(r[3], PlayerPrefs.GetInt("CP CALCULATING_ACE 1 score"));
		}
	}

	[Fact]
	public void LevelSixEndsWithBravoAndNoNextLevel()
	{
		// Level 6 makes Level seed Purchased and unlock levels 2 through 6.
		Session s = Level("SM", "CE2", 6, "Easy");
		string printed = "";
		for (int q = 0; q < 10; q++) printed += Answer(s, true);
		printed += s.Do("wait 12");
		Assert.Contains("sound: Sounds/bravo2", printed);
		Assert.Equal("Bravo, tu as fini toutes les parties !", Session.Find("Message").GetComponent<UILabel>().text);
		// The last level ends without a next button; only validate and retry remain.
		Assert.False(Session.Find("NextButton"));
		Assert.True(Session.Find("ValidateLevel"));
		Assert.True(Session.Find("ValidateRetry"));
	}

	[Fact]
	public void InGameMenuSlidesMutesRetriesAndGoesToLevelSelection()
	{
		Session s = Level("SM", "CP", 2, "Easy");
		WaitForPad(s);
		MenuButton menu = Session.Find("SlideMenu").GetComponent<MenuButton>();
		s.Do("click SlideMenuDown; wait 1");
		Assert.True(menu.down);
		s.Do("click SoundButton");
		// Muting works through the global listener volume, so reading the question prints no
		// sound.
		Assert.Equal(0f, AudioListener.volume);
		Assert.DoesNotContain("sound:", s.Do("click ReadQuestion; wait 1"));
		s.Do("click SoundButton");
		// The wait lets earlier audio finish before reading again after unmuting.
		Assert.Contains("sound: Sounds/", s.Do("wait 5; click ReadQuestion"));

		s.Do("click RetryButton; wait 1");
		Assert.True(Session.Find("RetryPopUp(Clone)"));
		// The retry popup pauses the hourglass and disables the pad's keys; cancelling restores
		// both.
		Assert.True(Loop.hourglass.GetComponent<Hourglass>().paused);
		Assert.False(Session.Find("7").GetComponent<BoxCollider>().enabled);
		s.Do("click CancelRetry; wait 1");
		Assert.False(Session.Find("RetryPopUp(Clone)"));
		Assert.False(Loop.hourglass.GetComponent<Hourglass>().paused);
		Assert.True(Session.Find("7").GetComponent<BoxCollider>().enabled);
		s.Do("click SlideMenuUp; wait 1");
		Assert.False(menu.down);

		s.Do("click SlideMenuDown; wait 1; click RetryButton; wait 1; click ValidateRetry; wait 1");
		Assert.Equal(new[] { "Game" }, s.Screens);
		// Validating a retry reloads the Game screen, so the slide menu is a new object or absent.
		Assert.NotSame(menu, Session.Find("SlideMenu") ? Session.Find("SlideMenu").GetComponent<MenuButton>() : null);

		s.Do("wait 5; click SlideMenuDown; wait 1; click LevelSelectionButton; wait 1; click ValidateLevel; wait 3");
		Assert.Equal(new[] { "MenuBackground", "SelectLevel" }, s.Screens);
	}

	[Fact]
	public void TappingTheBackgroundSkipsTheLevelBandAndTurnsThePadOn()
	{
		Session s = Level("CM", "CP", 1, "Easy");
		Assert.False(GameManager.instance.isPadActive);
		// Clicking the background object ends the level band early and turns the pad on.
		s.Do("click clicked");
		Assert.True(GameManager.instance.isPadActive);
		Assert.True(Session.Find("QuestionBoard"));
	}

	[Fact]
	public void NextLevelButtonOpensTheRulesOfTheNextLevelAndClosingStepsBack()
	{
		Session s = Level("CM", "CP", 1, "Easy");
		for (int q = 0; q < 10; q++) Answer(s, true);
		s.Do("wait 12; click NextButton; wait 2");
		Assert.Equal(new[] { "Game", "RulesCaculeModePopup" }, s.Screens);
		// The next-level button raises the level to 2 before showing that level's rules over the
		// Game screen.
		Assert.Equal(2, GameManager.instance.level);
		s.Do("click ClosePopUp; wait 1");
		Assert.Equal(new[] { "Game" }, s.Screens);
		// Closing the rules, or pressing Escape, returns the level to 1 while staying on Game.
		Assert.Equal(1, GameManager.instance.level);
		s.Do("click NextButton; wait 2; key Escape; wait 1");
		Assert.Equal(new[] { "Game" }, s.Screens);
		Assert.Equal(1, GameManager.instance.level);
	}

	[Fact]
	public void DenseScreensGetTheLargerLayout()
	{
		float dpi = Screen.dpi;
		// Screen.dpi is shared by every test, so the finally block restores it.
		Screen.dpi = 326;
		try
		{
			Level("CM", "CP", 1, "Easy");
			GameRoot root = Object.FindObjectOfType(typeof(GameRoot)) as GameRoot;
			// At 326 dpi the root uses the larger band stretch, pad scale and question board
			// offset.
			Assert.Equal(0.0009f, root.bandStretch);
			Assert.Equal(new Vector3(1.16f, 1.16f, 1.16f), root.pad.transform.localScale);
			Assert.Equal(0.38f, root.questionBoard.relativeOffset.x);
		}
		finally { Screen.dpi = dpi; }
	}
}
