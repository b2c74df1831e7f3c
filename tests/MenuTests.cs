/*
 * Checks the menus by typing host commands into a Session and reading back the screen stack
 * (Screens, Top), the printed sound, url and text lines, GameManager state and PlayerPrefs. A
 * Session can reuse an earlier prefsFile and take a callback that seeds PlayerPrefs before launch.
 * Setting First Launch skips Welcome, and Session.Perfect seeds results for whole classes of a
 * mode. Several tests run a chain of commands in which each step starts from the screen the
 * previous step left.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The menu jobs through the host's screens, as a user types them: launch, Welcome, mode, class, level selection,
// rules and difficulty, Informations, parental lock, back key and quit.
public class MenuTests
{
	[Fact]
	public void FirstLaunchShowsWelcomeOverTheMenuBackgroundAndLaterLaunchesGoToModeSelection()
	{
		// With no prefs file, First Launch is unset, so Welcome opens over the background and its
		// sound plays.
		Session first = new Session();
		Assert.Equal(new[] { "MenuBackground", "Welcome" }, first.Screens);
		Assert.Contains("sound: Sounds/bienvenue", first.Printed());

		// Reusing the first session's prefs file carries over what it saved, so launch goes
		// straight to mode selection.
		Session later = new Session(first.prefsFile);
		Assert.Equal(new[] { "MenuBackground", "SelectMode" }, later.Screens);
	}

	[Fact]
	public void WelcomeReadsAgainAndGoesOnToModeSelection()
	{
		Session s = new Session();
		// Drains the launch output, so the sound asserted next can only come from ReadText.
		s.Printed();
		Assert.Contains("sound: Sounds/bienvenue", s.Do("wait 2; click ReadText"));
		s.Do("click GotoSelectMode; wait 2");
		Assert.Equal("SelectMode", s.Top);
	}

	[Fact]
	public void ModeSelectionPicksTheModeAndOpensTheWebsite()
	{
		Session s = new Session(null, x => PlayerPrefs.SetInt("First Launch", 1));
		// Opening the website prints a url line and leaves the screen unchanged.
		Assert.Contains("url: http://www.publisher.example/", s.Do("click OpenWebSite"));
		s.Do("click GoToSelectClassSM; wait 2");
		Assert.Equal("SelectClass", s.Top);
		Assert.Equal(GameLoop.modeEnum.LIGHT_SPEED, GameManager.instance.mode);
		// Going back to mode selection and picking CM switches the mode again.
		s.Do("click GoToSelectMode; wait 2; click GoToSelectClassCM; wait 2");
		Assert.Equal(GameLoop.modeEnum.CALCULATING_ACE, GameManager.instance.mode);
	}

	[Fact]
	public void ModeBadgesNeedAllEighteenLevelsAtHardWithTen()
	{
		// Calculating Ace is perfected in all three classes. Light Speed is perfected in only two,
		// and one CE2 result is then marked Medium.
		Session s = new Session(null, x =>
		{
			PlayerPrefs.SetInt("First Launch", 1);
			Session.Perfect("CALCULATING_ACE", "CP", "CE1", "CE2");
			Session.Perfect("LIGHT_SPEED", "CP", "CE1");
			PlayerPrefs.SetString("CE2 LIGHT_SPEED 6 difficulty", "MEDIUM");
		});
		// The gold chest badge sits on the Calculating Ace button.
		Assert.NotNull(Session.Find("GoldChest(Clone)"));
		Assert.Equal("GoToSelectClassCM", Session.Find("GoldChest(Clone)").transform.parent.name);
		// No gold hourglass appears, since Light Speed lacks a full set at Hard with 10.
		Assert.Null(Session.Find("GoldHourglass(Clone)"));
	}

	[Fact]
	public void ClassSelectionHandsOnTheClassPackagesAndShowsClassBadges()
	{
		Session s = new Session(null, x =>
		{
			PlayerPrefs.SetInt("First Launch", 1);
			Session.Perfect("LIGHT_SPEED", "CE1");
			// A score of 9 on a single CP level is not enough for a class badge.
			PlayerPrefs.SetInt("CP LIGHT_SPEED 3 score", 9);
			Session.Perfect("CALCULATING_ACE", "CE2");
		});
		s.Do("click GoToSelectClassSM; wait 2");
		// In Light Speed, only CE1 gets a gold hourglass, and no gold chest shows even though CE2
		// is perfect in the other mode.
		Assert.Equal(new[] { "GoToSelectLevelCE1" }, Engine.SceneObjects.Where(go => go.name == "GoldHourglass(Clone)").Select(go => go.transform.parent.name));
		Assert.Null(Session.Find("GoldChest(Clone)"));

		s.Do("click GoToSelectLevelCE1; wait 2");
		Assert.Equal("SelectLevel", s.Top);
		// Picking a class sets classLevel and loads that class's question packages.
		Assert.Equal(GameManager.classEnum.CE1, GameManager.instance.classLevel);
		// Package index 5 holds question types whose occurrences add up to ten.
		Assert.Equal(10, GameManager.instance.questions_packages.packages[5].questionInfos.Sum(i => i.occurrences));
		Assert.Contains(GameManager.instance.questions_packages.packages[3].questionInfos, i => i.type == QuestionType.Soustraction_CE1J4);
		s.Do("click GoToSelectClass; wait 2; click GoToSelectMode; wait 2");
		Assert.Equal("SelectMode", s.Top);
	}

	static GameObject LevelButton(int level) { return Session.Find("GoToLevel" + level); }

	/// <summary>
	/// A level counts as open only when its button takes clicks and no Lock&lt;n&gt; object exists
	/// for it.
	/// </summary>
	static bool Open(int level) { return LevelButton(level).GetComponent<BoxCollider>().enabled && !Session.Find("Lock" + level); }

	[Fact]
	public void LevelSelectionShowsScoresAndMedalsAndResetsTheClass()
	{
		Session s = new Session(null, x =>
		{
			PlayerPrefs.SetInt("First Launch", 1);
			PlayerPrefs.SetString("CP CALCULATING_ACE 1 difficulty", "HARD");
			PlayerPrefs.SetInt("CP CALCULATING_ACE 1 score", 10);
			PlayerPrefs.SetString("CP CALCULATING_ACE 2 difficulty", "EASY");
			PlayerPrefs.SetInt("CP CALCULATING_ACE 2 score", 6);
			PlayerPrefs.SetInt("CP CALCULATING_ACE 2 unlocked", 1);
			PlayerPrefs.SetInt("CE1 CALCULATING_ACE 2 unlocked", 1);
		});
		s.Do("click GoToSelectClassCM; wait 2; click GoToSelectLevelCP; wait 2");
		// The show command prints the screen's texts, including the class and mode title.
		Assert.Contains("texts: CP - As du calcul |", s.Do("show"));
		// The last label of each button shows the score padded to two digits, so 6 reads "06/10".
		Assert.Equal(new[] { "10/10", "06/10" }, new[] { 1, 2 }.Select(l => LevelButton(l).GetComponentsInChildren<UILabel>().Last().text));
		// A Hard 10 result gets the gold font and a gold chest; an Easy result gets a copper
		// chest.
		Assert.Equal("FontGold", LevelButton(1).GetComponentInChildren<UILabel>().font.name);
		Assert.NotNull(LevelButton(1).transform.FindChild("GoldChest(Clone)"));
		Assert.NotNull(LevelButton(2).transform.FindChild("CopperChest(Clone)"));
		Assert.True(Open(2));

		// Resetting through the popup clears this class's keys only: CP's difficulty and unlock
		// are gone while CE1's unlock stays.
		s.Do("click GoToSelectLevelPopup; wait 2; click ConfirmReinit; wait 2");
		Assert.Equal("SelectLevel", s.Top);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("CP CALCULATING_ACE 1 difficulty"));
		Assert.Equal(0, PlayerPrefs.GetInt("CP CALCULATING_ACE 2 unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("CE1 CALCULATING_ACE 2 unlocked"));
		Assert.False(Open(2));
		// After the reset, level 1's button keeps a single label and shows no score.
		Assert.Single(LevelButton(1).GetComponentsInChildren<UILabel>());
	}

	[Fact]
	public void LevelsThreeToSixOpenOnlyWhenBoughtAndUnlockedAndLevelThreeUnlockedAsksToBuy()
	{
		Session s = new Session(null, x =>
		{
			PlayerPrefs.SetInt("First Launch", 1);
			PlayerPrefs.SetInt("CP LIGHT_SPEED 3 unlocked", 1);
			PlayerPrefs.SetInt("CP LIGHT_SPEED 4 unlocked", 1);
		});
		s.Do("click GoToSelectClassSM; wait 2; click GoToSelectLevelCP; wait 2");
		Assert.True(Open(1));
		// Level 2 has no unlocked key and stays closed.
		Assert.False(Open(2));
		// Level 4 has its unlocked key but stays closed without Purchased.
		Assert.False(Open(4));
		// Level 3, unlocked but not bought, sends BuyInvite, which opens the buy screen.
		Assert.Equal("BuyInvite", LevelButton(3).GetComponent<UIButtonMessage>().functionName);
		s.Do("click GoToLevel3; wait 2");
		Assert.Equal("BuyInvite", s.Top);
		s.Do("click CancelBuy; wait 1");
		Assert.Equal("SelectLevel", s.Top);

		// A new session on the same prefs, plus Purchased, opens 3 and 4 but not 5, which has no
		// key.
		Session bought = new Session(s.prefsFile, x => PlayerPrefs.SetInt("Purchased", 1));
		bought.Do("click GoToSelectClassSM; wait 2; click GoToSelectLevelCP; wait 2");
		Assert.True(Open(3));
		Assert.True(Open(4));
		Assert.False(Open(5));
		Assert.False(Session.Find("BuyItemClicked"));
	}

	[Fact]
	public void RulesPopUpsTellTheLevelAndSetTheDifficulty()
	{
		Session s = new Session(null, x => PlayerPrefs.SetInt("First Launch", 1));
		s.Do("click GoToSelectClassCM; wait 2; click GoToSelectLevelCE2; wait 2");
		// Opening a level shows its rules popup and plays the rules sound.
		Assert.Contains("sound: Sounds/regles_as_du_calcul", s.Do("click GoToLevel1; wait 3"));
		Assert.Equal("RulesCaculeModePopup", s.Top);
		Assert.Contains("texts: CE2 - Partie 1", s.Do("show"));
		Assert.Contains("sound: Sounds/regles_as_du_calcul", s.Do("click ReadText"));
		s.Do("click GoToSelectLevel; wait 2");
		Assert.Equal("SelectLevel", s.Top);
		s.Do("click GoToLevel1; wait 2; click GoToGameMedium; wait 2");
		// The difficulty button sets both difficulty and level before the game starts.
		Assert.Equal(GameLoop.difficultyEnum.MEDIUM, GameManager.instance.difficulty);
		Assert.Equal(1, GameManager.instance.level);
	}

	[Fact]
	public void InformationsOpenFromAMenuAndGoBackWhereTheyCameFrom()
	{
		Session s = new Session(null, x => PlayerPrefs.SetInt("First Launch", 1));
		s.Do("click GoToSelectClassCM; wait 2; click GoToInformations; wait 2");
		Assert.Equal(new[] { "MenuBackground", "Informations" }, s.Screens);
		// The Informations button is hidden while Informations is showing.
		Assert.False(Session.Find("GoToInformations"));
		s.Do("click GoToRules; wait 2");
		Assert.Equal("Rules", s.Top);
		// GoToPrevious returns to the screen Informations was opened from, even after visits to
		// Rules and Concerning.
		s.Do("click GoToInformations; wait 2; click GoToConcerning; wait 2; click GoToInformations; wait 2; click GoToPrevious; wait 2");
		Assert.Equal(new[] { "MenuBackground", "SelectClass" }, s.Screens);
		// Back on class selection, the Informations button shows again.
		Assert.True(Session.Find("GoToInformations"));
	}

	[Fact]
	public void ParentalLockGrantsMailAndWebsiteToATwoFingerSwipeOnly()
	{
		Session s = new Session(null, x =>
		{
			PlayerPrefs.SetInt("First Launch", 1);
			// Level 3 is unlocked without Purchased, so it later leads to the buy screen.
			PlayerPrefs.SetInt("CP CALCULATING_ACE 3 unlocked", 1);
		});
		s.Do("click GoToInformations; wait 2; click OpenMail; wait 2");
		Assert.Equal("ParentalLock", s.Top);
		// A plain swipe passes the lock, prints the mail url and returns to Informations.
		Assert.Contains("url: mailto:webcontact@publisher.example?subject=", s.Do("swipe; wait 1"));
		Assert.Equal("Informations", s.Top);

		s.Do("click GoToConcerning; wait 2; click OpenWebSite; wait 2");
		// A swipe with argument 1 is refused: it prints no url and stays on the screen behind.
		string denied = s.Do("swipe 1; wait 1");
		Assert.DoesNotContain("url:", denied);
		Assert.Equal("Concerning", s.Top);

		// Escape on the lock returns to the screen it was opened from.
		s.Do("click OpenWebSite; wait 2; key Escape; wait 1");
		Assert.Equal("Concerning", s.Top);
		Assert.Contains("url: http://www.math-method.example/", s.Do("click OpenWebSite; wait 2; swipe; wait 1"));

		// The lock is then reopened from class selection, and Escape must return there.
		s.Do("key Escape; wait 2; key Escape; wait 2; click GoToSelectClassCM; wait 2; click OpenWebSite; wait 1; key Escape; wait 2");
		Assert.Equal(new[] { "MenuBackground", "SelectClass" }, s.Screens);
		// Confirming a purchase on level 3 also goes through the lock, and Escape returns to level
		// selection.
		s.Do("click GoToSelectLevelCP; wait 2; click GoToLevel3; wait 2; click ConfirmBuy; wait 2; key Escape; wait 2");
		Assert.Equal(new[] { "MenuBackground", "SelectLevel" }, s.Screens);
	}

	[Fact]
	public void BackKeyGoesBackThroughTheMenus()
	{
		Session s = new Session(null, x => PlayerPrefs.SetInt("First Launch", 1));
		// Each row gives commands, the expected top screen, then the screen expected under the
		// background after Escape. Rows run in sequence, so each starts where the previous Escape
		// left: row 2 starts from class selection, and row 6 from mode selection.
		string[][] steps =
		{
			new[] { "click GoToSelectClassCM; wait 2; click GoToSelectLevelCP; wait 2", "SelectLevel", "SelectClass" },
			new[] { "click GoToSelectLevelCP; wait 2; click GoToSelectLevelPopup; wait 2", "SelectLevelPopup", "SelectLevel" },
			new[] { "click GoToLevel1; wait 2", "RulesCaculeModePopup", "SelectLevel" },
			new[] { "click GoToSelectClass; wait 2", "SelectClass", "SelectMode" },
			new[] { "click GoToInformations; wait 2", "Informations", "SelectMode" },
			new[] { "click GoToInformations; wait 2; click GoToRules; wait 2", "Rules", "Informations" },
			new[] { "click GoToConcerning; wait 2", "Concerning", "Informations" },
		};
		foreach (string[] step in steps)
		{
			s.Do(step[0]);
			Assert.Equal(step[1], s.Top);
			s.Do("key Escape; wait 2");
			Assert.Equal(new[] { "MenuBackground", step[2] }, s.Screens);
		}
	}

	[Fact]
	public void BackOnModeSelectionAsksToQuitCancelStaysAndQuitEndsTheHost()
	{
		Session s = new Session(null, x => PlayerPrefs.SetInt("First Launch", 1));
		s.Do("key Escape; wait 1");
		Assert.True(Session.Find("QuitPopUp(Clone)"));
		// A second Escape does not stack another quit popup.
		s.Do("key Escape; wait 1");
		Assert.Single(Engine.SceneObjects, go => go.name == "QuitPopUp(Clone)");
		s.Do("click CancelQuit; wait 1");
		Assert.False(Session.Find("QuitPopUp(Clone)"));
		Assert.Equal("SelectMode", s.Top);
		s.Do("key Escape; wait 1");
		// Execute returns false once QuitAppli ends the host, and the quit line is printed.
		Assert.False(s.host.Execute("click QuitAppli"));
		Assert.Contains("application: quit", s.Printed());
	}
}
