using System.Linq;
using UnityEngine.StandIn;
using Xunit;

// Shops, purchases, ads, rename and yell, roulette and attendance bonus, as the player does them.
public class ShopTests
{
	// A new player on the home screen once its first requests are answered.
	static string Home(string name)
	{
		string data = Play.NewPlayer(name);
		Assert.True(Play.Until(() => Play.Sent("Quest.asp?type=22") && !Ctrl.theMainApp.isWaitingData()));
		return data;
	}

	// Opens a sub-menu from the command bar and taps its item once the items have slid in.
	static void Menu(string bar, string item)
	{
		Play.Tap(bar);
		Play.TapItem(item);
	}

	// A player of the given title (set on the server stand-in) back on the home screen after a new
	// start.
	static void Titled(string name, int title)
	{
		string data = Home(name);
		Play.Server.SetRuler(13, title);	// ruler arg 13: nSirTitle
		Restart(data);
	}

	// The next start with the data folder; its attendance and roulette popups (job 28) are closed
	// and spun as a player does.
	static void Restart(string data)
	{
		Play.Start(data: data);
		Sees("Attendance Bonus", 40);
		Play.Tap(5, 5);
		Play.Tap(480, 290);
		Play.Tap(480, 290);
		Sees(" gold.\"");
		Play.Tap(480, 290);
	}

	// Runs frames until the screen holds `part`; the screen is the failure's message.
	static void Sees(string part, double seconds = 20)
	{
		Assert.True(Play.Until(part, seconds), part + " is not shown:\n" + string.Join("\n", Play.Screen()));
	}

	// Taps an item, checks the confirm text, confirms and waits for the reply's text.
	static void Buy(string item, string question, string ok, string reply)
	{
		Play.Tap(item);
		Sees("txt \"" + question + "\"");
		Play.Tap(ok);
		Sees("txt \"" + reply + "\"");
	}

	[Fact]
	public void CardPackIsConfirmedSearchedAndEachNewCardShownAndKept()
	{
		Home("Cara");
		Menu("mBtn3", "en_sm_cardShop");
		Play.Tap("shop_c5");
		Sees("txt \"Buy card pack 5?\"");
		Play.Tap("cr_btnOK");
		Sees("img finding");
		Assert.True(Play.Sent("UpdateCard.asp?type=1&param=4"));
		foreach (string card in new[] { "Hill Scout", "Court Adviser", "Bronze Axe" }) {
			Sees("txt \"" + card + "\"");
			Play.Tap(480, 300);
		}
		Sees("txt \"20\" 856");
		// Pack 6 costs 50 elroro, more than the 20 left: refused, nothing taken, no card given.
		Buy("shop_c6", "Buy card pack 6?", "cr_btnOK", "Not enough elroro.");
		Assert.True(Play.Sent("UpdateCard.asp?type=1&param=5"));
		Assert.True(Play.Shown("txt \"20\" 856"));
		Play.Tap("mBtn1");
		Sees("img en/P/tuto_1 ");	// the sub-menu's tutorial, closed with a tap
		Play.Tap(480, 290);
		Play.TapItem("en_sm_heroManage");
		Sees("txt \"8/40\"");
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void ItemShopTabsBuyWithElroroAndTheStatusBarShowsTheReply()
	{
		Home("Ivo");
		Menu("mBtn3", "en_sm_shop");
		Buy("shop_1", "Buy gold pack 1?", "cr_btnOK", "Gold purchased.");
		Sees("txt \"11,000\" 550");
		Assert.True(Play.Shown("txt \"40\" 856"));
		Play.Tap("tab_1");
		Buy("en/P/shop/btn1_1n", "Buy turns, option 2?", "cr_btnOK", "Turns purchased.");
		Sees("txt \"30+10\" 415");
		Assert.True(Play.Shown("txt \"30\" 856"));
		Play.Tap("tab_2");
		Buy("en/P/shop/btn2_0", "Buy protection, option 1?", "cr_btnOK", "Protection purchased.");
		Sees("txt \"20\" 856");
		Play.Tap("tab_3");
		Buy("en/P/shop/btn3_1", "Reset your war record?", "en/P/shop/btn25OK", "War record reset.");
		Sees("txt \"0\" 856");
		Play.Tap("tab_2");
		Buy("en/P/shop/btn2_3", "Buy protection, option 4?", "cr_btnOK", "Not enough elroro.");
		foreach (string sent in new[] { "type=3&nParam=0", "type=7&nParam=1", "type=5&nParam=0", "type=12&nParam=0", "type=5&nParam=3" })
			Assert.True(Play.Sent("UpdateUserAccount.asp?" + sent), sent);
		Play.Wait(0.5);
		Assert.True(Play.Shown("txt \"0\" 856"));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	// A player who has not paid gets the interstitial at home and the banner in a sub-menu (Google
	// build); once a purchase is paid, the next start has neither.
	[Fact]
	public void ManaPurchaseIsCancelledUnpaidPaysOnlyThroughTheTestsOwnCallAndThePayerSeesNoAds()
	{
		string data = Home("Mia");
		Assert.True(Play.Logged("Shell: nextInterstitial") && Play.Logged("Shell: displayInterstitial"));
		Play.Tap("mBtn3");
		Assert.True(Play.Until(() => Play.Logged("Shell: ShowBanner True"), 5));
		Play.TapItem("en_sm_manaShop");
		Sees("title_ms");
		Assert.True(Play.Logged("Shell: ShowBanner False"));
		Play.Tap("shop_btnBuy");
		Assert.True(Play.Logged("Shell: doPurchase 0"));
		Assert.True(Play.Until(() => !Ctrl.theMainApp.isWaitingData()));
		Assert.False(Play.Sent("Google_Purchase.asp"));
		Shell.PayNextPurchase = true;
		Play.Tap("shop_btnBuy");
		Sees("txt \"Purchase complete.\"");
		Assert.True(Play.Sent("Google_Purchase.asp?Type=0&JSON=eyJvcmRlcklkIjoic3RhbmRpbi4xIiwicHJvZHVjdElkIjoiaXRlbTAifQ==&SIG=c2lnbmF0dXJl&MARKET=4"));
		Sees("txt \"60\" 856");
		Assert.False(Shell.PayNextPurchase);
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));

		Restart(data);
		Play.Tap("mBtn3");
		Sees("img en_sm_manaShop 655 85 ");	// a payer's buttons
		Play.Tap("en_sm_manaShop");
		Sees("title_ms");
		Assert.DoesNotContain(Play.Log, l => l.Contains("Interstitial") || l.StartsWith("Shell: ShowBanner"));
	}

	[Fact]
	public void RewardVideoAsksOnceToAllowAdsThenPlaysAndShowsTheReward()
	{
		Titled("Ada", 1);
		Play.Tap("iconBox");
		Sees("txt \"You received 5 elroro.\"");
		Assert.True(Play.Logged("Shell: createAdsReleasePopup"));
		Assert.True(Play.Sent("RewardAds.asp?T=1"));
		Play.Tap("cr_btnOK");
		Sees("txt \"55\" 864");
		Play.Tap("iconBox");
		Assert.True(Play.Until(() => Play.Server.Received.Count(r => r.Contains("RewardAds.asp")) == 2));
		Sees("txt \"You received 5 elroro.\"");
		Play.Tap("cr_btnOK");
		Sees("txt \"60\" 864");
		Assert.Single(Play.Log, l => l == "Shell: createAdsReleasePopup");
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void YellSendsTheTypedTextAndRenameRefusesAnEmptyName()
	{
		Titled("Ned", 2);
		Play.Tap("en/P/tactics_18");
		Play.Tap("en/P/shop/name_box");
		Assert.True(Play.Type("Hello all"));
		Play.Tap("en/p/shop/btn5OK");
		Assert.True(Play.Until(() => Play.Sent("UpdateUserAccount.asp?type=777&strName=SGVsbG8gYWxs")));
		Sees("txt \"40\" 864");

		Menu("mBtn3", "en_sm_shop");
		Play.Tap("tab_3");
		Play.Tap("en/P/shop/btn3_0");
		Play.Tap("en/p/shop/btn5OK");
		Sees("txt \"Please enter the name.\"");
		Assert.False(Play.Sent("UpdateUserAccount.asp?type=13"));
		Play.Tap("en/P/shop/name_box");
		Assert.True(Play.Type("Newton"));
		Play.Tap("en/p/shop/btn5OK");
		Sees("txt \"Name changed.\"");
		Assert.True(Play.Sent("UpdateUserAccount.asp?type=13&strName=TmV3dG9u"));
		Play.Tap("mBtn0");
		Sees("txt \"Newton\" 67");
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void FirstStartOfTheDayShowsAttendanceBonusThenTheRouletteSpinsToItsReward()
	{
		string data = Home("Rui");
		Assert.False(Play.Shown("Attendance Bonus"));
		Play.Start(data: data);
		Sees("txt \"Attendance Bonus\"", 40);
		Assert.True(Play.Shown("txt \"You received the 100 gold for the attendance!\""));
		Assert.True(Play.Shown("txt \"10,100\" 512"));
		Play.Tap(5, 5);	// a tap outside closes it; the roulette is under it
		Assert.False(Play.Shown("Attendance Bonus"));
		Play.Tap(480, 290);	// spin
		Play.Tap(480, 290);	// stop
		Sees("txt \"You received 200 gold.\"");
		Assert.True(Play.Sent("RewardDailyRoulette.asp?n=1&n2=1"));
		Play.Tap(480, 290);
		Sees("txt \"10,300\" 512");
		Play.Tap("mBtn3");
		Sees(Play.Item("en_sm_cardShop"));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}
}
