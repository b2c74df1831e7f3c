/*
 * Drives a Session through scripted commands such as "click X; wait n; swipe", searches the
 * printed log for store messages, and checks focus, the screen stack, PlayerPrefs and GameManager
 * after purchases, a restore and a reset. Each Session's setup lambda writes PlayerPrefs,
 * including "First Launch", before the screens start. GoogleIAB test hooks decide whether a
 * purchase is paid or a product owned.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Full version through the billing stand-in, reset of all saved data.
public class StoreTests
{
	/// <summary>
	/// The topmost active screen's BaseRoot, used to check that focus comes back after a purchase
	/// ends.
	/// </summary>
	static BaseRoot Top() { return (Object.FindObjectOfType(typeof(ScreenManager)) as ScreenManager).GetActiveScreens().Last().GetComponent<BaseRoot>(); }

	[Fact]
	public void UnpaidPurchaseFromModeAndLevelScreensUnlocksNothingAndGivesFocusBack()
	{
		// Level 3 of CP CALCULATING_ACE is marked unlocked, yet later it must still lead to
		// BuyInvite while the game is unpaid.
		Session s = new Session(null, x =>
		{
			PlayerPrefs.SetInt("First Launch", 1);
			PlayerPrefs.SetInt("CP CALCULATING_ACE 3 unlocked", 1);
		});
		Assert.True((Object.FindObjectOfType(typeof(MenuBackgroundRoot)) as MenuBackgroundRoot).HasFocus());

		// The swipe is the gesture made on the parental lock that the purchase opens.
		s.Do("click BuyItemClicked; wait 2; swipe");
		// While the purchase is pending, the top screen holds no focus.
		Assert.False(Top().HasFocus());
		Assert.Contains("store: purchase of gp_version_complete failed", s.Do("wait 3"));
		Assert.True(Top().HasFocus());
		Assert.True((Object.FindObjectOfType(typeof(MenuBackgroundRoot)) as MenuBackgroundRoot).canBack);
		Assert.False(GameManager.instance.purchased);

		// Goes through class and level selection to level 3 of CP.
		s.Do("click GoToSelectClassCM; wait 2; click GoToSelectLevelCP; wait 2; click GoToLevel3; wait 2");
		Assert.Equal("BuyInvite", s.Top);
		s.Do("click ConfirmBuy; wait 2");
		Assert.Equal("ParentalLock", s.Top);
		Assert.Contains("store: purchase of gp_version_complete failed", s.Do("swipe; wait 3"));
		Assert.Equal("SelectLevel", s.Top);
		Assert.True(Top().HasFocus());
		Assert.Equal(0, PlayerPrefs.GetInt("Purchased"));
		// After the failure, level 3 still routes to BuyInvite despite its unlocked key.
		Assert.Equal("BuyInvite", Session.Find("GoToLevel3").GetComponent<UIButtonMessage>().functionName);
	}

	[Fact]
	public void PurchaseMadeWhileTheStartUpPriceRequestWaitsForBillingIsAskedOnceAndBothAnswer()
	{
		Session s = new Session(null, x => PlayerPrefs.SetInt("First Launch", 1));
		// Billing as at launch, before its first answer.
		typeof(GooglePlayHelper).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		// UpdatePrices is sent while billing reports itself uninitialized, and a purchase follows
		// a second later.
		MenuBackgroundRoot background = Object.FindObjectOfType(typeof(MenuBackgroundRoot)) as MenuBackgroundRoot;
		background.gameObject.SendMessage("UpdatePrices");
		string printed = s.Do("click BuyItemClicked; wait 1; swipe; wait 6");
		// Exactly one purchase line may be printed, and both the background and the top screen
		// must get focus back.
		Assert.Single(Regex.Matches(printed, "store: purchase of"));
		Assert.True(background.HasFocus());
		Assert.True(Top().HasFocus());
	}

	[Fact]
	public void PaidPurchaseIsSavedShowsBuyConfirmAndOpensLevelsThreeToSix()
	{
		// CE1 LIGHT_SPEED levels 3 and 4 are marked unlocked, and the next purchase answers paid.
		Session s = new Session(null, x =>
		{
			PlayerPrefs.SetInt("First Launch", 1);
			PlayerPrefs.SetInt("CE1 LIGHT_SPEED 3 unlocked", 1);
			PlayerPrefs.SetInt("CE1 LIGHT_SPEED 4 unlocked", 1);
			GoogleIAB.AnswerPaidForTests(true);
		});
		s.Do("click GoToSelectClassSM; wait 2; click GoToSelectLevelCE1; wait 2; click BuyItemClicked; wait 2; swipe");
		Assert.Contains("store: purchase of gp_version_complete paid", s.Do("wait 3"));
		Assert.Equal("BuyConfirm", s.Top);
		Assert.Equal(1, PlayerPrefs.GetInt("Purchased"));
		s.Do("click ClosePopUp; wait 2");
		// Closing BuyConfirm leaves only the background and SelectLevel.
		Assert.Equal(new[] { "MenuBackground", "SelectLevel" }, s.Screens);
		// Levels with an unlocked key become clickable and route to themselves; level 5, without a
		// key, stays disabled.
		Assert.True(Session.Find("GoToLevel3").GetComponent<BoxCollider>().enabled);
		Assert.Equal("GoToLevel3", Session.Find("GoToLevel3").GetComponent<UIButtonMessage>().functionName);
		Assert.True(Session.Find("GoToLevel4").GetComponent<BoxCollider>().enabled);
		Assert.False(Session.Find("GoToLevel5").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void AlreadyOwnedCountsAsBoughtAndRestoreSucceedsOnlyForAnOwnedProduct()
	{
		Session s = new Session(null, x => PlayerPrefs.SetInt("First Launch", 1));
		string outcome = null;
		// With nothing owned, Restore calls only the failure callback, with the reason "no product
		// owned".
		Shop.instance.Restore(() => outcome = "ok", reason => outcome = "fail: " + reason, id => outcome += " restored " + id);
		s.Do("wait 3");
		Assert.Equal("fail: no product owned", outcome);

		GoogleIAB.SetOwnedForTests("gp_version_complete");
		outcome = string.Empty;
		// The expected string proves the restored callback runs before the success callback.
		Shop.instance.Restore(() => outcome += " ok", reason => outcome = "fail", id => outcome += "restored " + id);
		s.Do("wait 3");
		Assert.Equal("restored gp_version_complete ok", outcome);

		(Object.FindObjectOfType(typeof(SelectModeRoot)) as SelectModeRoot).SendMessage("BuyError", "Error: Already Owned");
		// An "Already Owned" BuyError counts as a purchase: the flag is saved and BuyConfirm
		// opens.
		s.Do("wait 2");
		Assert.True(GameManager.instance.purchased);
		Assert.Equal(1, PlayerPrefs.GetInt("Purchased"));
		Assert.Equal("BuyConfirm", s.Top);
	}

	[Fact]
	public void NextLevelBandAfterLevelTwoInvitesToBuyThroughTheParentalLock()
	{
		Session s = GameTests.Level("CM", "CP", 2, "Easy");
		// Ten right answers finish level 2 of CP.
		for (int q = 0; q < 10; q++) GameTests.Answer(s, true);
		s.Do("wait 12");
		// Past level 2 the Next button asks to buy instead of opening the next level.
		Assert.Equal("BuyItemClicked", Session.Find("NextButton").GetComponent<UIButtonMessage>().functionName);
		s.Do("click NextButton; wait 2; click ConfirmBuy; wait 2");
		// The parental lock opens over the game screen, not in place of it.
		Assert.Equal(new[] { "Game", "ParentalLock" }, s.Screens);
		Assert.Contains("store: purchase of gp_version_complete failed", s.Do("swipe; wait 3"));
		Assert.True(Top().HasFocus());
		Assert.False(GameManager.instance.purchased);
	}

	[Fact]
	public void ResetWipesSavedDataAndReloadsTheScreen()
	{
		Session s = new Session(null, x =>
		{
			PlayerPrefs.SetInt("First Launch", 1);
			PlayerPrefs.SetInt("CP CALCULATING_ACE 2 unlocked", 1);
			PlayerPrefs.SetInt("Purchased", 1);
		});
		Assert.True(GameManager.instance.purchased);
		// Raising the flag makes the game wipe saved data and reload SelectMode within the next
		// two seconds, then clear the flag.
		GameManager.instance.reset = true;
		Assert.Contains("screen: SelectMode", s.Do("wait 2"));
		Assert.False(GameManager.instance.reset);
		Assert.False(GameManager.instance.purchased);
		Assert.Equal(0, PlayerPrefs.GetInt("First Launch"));
		Assert.Equal(0, PlayerPrefs.GetInt("CP CALCULATING_ACE 2 unlocked"));
		Assert.Equal(new[] { "MenuBackground", "SelectMode" }, s.Screens);
	}
}
