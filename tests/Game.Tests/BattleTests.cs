using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Jobs 13-17: the single-player campaign, PvP, the battle log, the battle played out and its
// result, the ranking; from the start as the player program does it.
public class BattleTests
{
	// A first visit shows a tutorial picture over the screen (MainApp.LoadTutorial); a tap closes it.
	static void PastTutorial()
	{
		Play.Until(() => !Ctrl.theMainApp.isWaitingData(), 5);
		for (int i = 0; i < 10; i++) UnityEngine.StandIn.Host.Frame();
		string pic = Play.Screen().FirstOrDefault(l => Regex.IsMatch(l, @"^img (en_\d+|en/P/tuto_\d+) 0 0 64 64$"));
		if (pic != null) Play.Tap(pic.Split(' ')[1]);
	}

	// Home, the battle button of the command bar, then `item` of its sub-menu until `shown` is seen.
	static void Battles(string item, string shown)
	{
		Play.Wait(1.5);
		Play.Tap("mBtn2");
		Assert.True(Play.Until(Play.Item(item), 5));
		Play.Wait(1.5);	// the buttons slide in, then a first visit shows the tutorial picture
		PastTutorial();
		Play.TapItem(item);
		Assert.True(Play.Until(shown, 5), shown + " not shown:\n" + string.Join("\n", Play.Screen()));
		PastTutorial();
	}

	// The stage map, the first stage's info (SingleStage.txt places stage 1 at 120,130), start.
	static void StartFirstStage()
	{
		Battles("en_sm_single", "sbt_clear");
		Play.Tap(120, 130);
		Assert.True(Play.Until("sbt_btnInfo1", 5));
		Play.Tap("sbt_btnInfo1");
		Assert.True(Play.Until("bt_btn20", 5));
		PastTutorial();
	}

	// The battle's result request (Battle.asp type 2, 3, 4) waits for its reply; input resumes after it.
	static void SkipToResult(string result)
	{
		Play.Until(() => !Ctrl.theMainApp.isWaitingData(), 5);
		Play.Tap("bt_btn20");
		Assert.True(Play.Until("bt_btnResult3", 5), string.Join("\n", Play.Screen()));
		Assert.True(Play.Shown(result), string.Join("\n", Play.Screen()));
	}

	[Fact]
	public void SinglePlayShowsTheStageMapAStagesInfoAndStartsTheBattle()
	{
		Play.NewPlayer("Sol");
		Battles("en_sm_single", "sbt_clear");
		Assert.True(Play.Sent("GetInfo.asp?type=6&param=0"));
		Assert.Equal(50, Play.Screen().Count(l => l.StartsWith("img 3star_1 ")));

		Play.Tap(120, 130);
		Assert.True(Play.Until("txt \"Stage 1: Bandit Camp\"", 5));
		Assert.True(Play.Sent("GetInfo.asp?type=7&param=100"));
		Assert.True(Play.Shown("txt \"Village Spear\""));
		Assert.True(Play.Shown("txt \"Total power of enemy: 6000\""));

		Play.Tap("sbt_btnInfo1");
		Assert.True(Play.Until("bt_btn20", 5));
		Assert.True(Play.Sent("GetInfo.asp?type=1&param=100"));
		Assert.True(Play.Shown("txt \"Bandit Camp\""));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void PvpSearchesRevealsAndAttacksIntoTheBattle()
	{
		string data = Play.NewPlayer("Pax");
		// The line-up's third hero (Bronze Axe) missing from the downloaded hero file.
		string heroes = System.IO.Path.Combine(data, "DN_DicHero0_en");
		System.IO.File.WriteAllText(heroes, System.IO.File.ReadAllText(heroes).Replace("<1004+", "<9004+"));
		Battles("en_sm_multi", "mb_Retry");
		Play.Tap("mb_Retry");
		Assert.True(Play.Until("txt \"Red Banner(Yuan Shao)\"", 5));
		Assert.True(Play.Sent("GetInfo.asp?type=102&param=0"));
		Assert.True(Play.Shown("txt \"9,900\"") && Play.Shown("txt \"29("));
		Assert.Equal(4, Play.Screen().Count(l => l.StartsWith("img en/P/unknown ")));

		Play.Tap("en/P/myButton");
		Assert.True(Play.Until("txt \"Hill Scout\"", 5));
		Assert.True(Play.Sent("UpdateUserAccount.asp?type=20&nParam=2000"));
		Assert.True(Play.Shown("txt \"7,900\"") && Play.Shown("img en_504 ") && !Play.Shown("txt \"Bronze Axe\""));

		Play.Tap("btnBattle");
		Assert.True(Play.Until("bt_btn20", 5));
		Assert.True(Play.Sent("Battle.asp?type=1&param=2001"));
		Assert.True(Play.Shown("txt \"Pax\"") && Play.Shown("txt \"Red Banner\""));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void PvpSearchWithoutEnoughGoldAsksToGoToTheShop()
	{
		Play.NewPlayer("Ned");
		Play.Server.SetRuler(6, 50);	// gold (Ruler.setInfo arg 6) under the search price
		Battles("en_sm_multi", "mb_Retry");
		Play.Tap("mb_Retry");
		Assert.True(Play.Until("txt \"Not enough gold or turns. Go to the shop?\"", 5));
		Assert.True(Play.Shown("cr_btnNO"));
		Play.Tap("cr_btnOK");
		Assert.True(Play.Until("img en/P/shop/img1_0 ", 5), string.Join("\n", Play.Screen()));	// the shop, on its tab 1 (nGoShop)
	}

	[Fact]
	public void BattleLogRowsReplayRevengeAndPlayerInfo()
	{
		Play.NewPlayer("Lia");
		Battles("en_sm_multi", "mb_Retry");
		Play.Tap(300, 55);	// the log half of the tab strip
		Assert.True(Play.Until("txt \"Defense\"", 5));
		Assert.True(Play.Sent("GetInfo.asp?type=3&param=0"));
		Assert.True(Play.Shown("txt \"Lose\"") && Play.Shown("txt \"Red Banner\""));

		Play.Tap("mb_sel1");
		Assert.True(Play.Until("bt_btn20", 5));
		Assert.True(Play.Sent("GetInfo.asp?type=4&param=501"));
		PastTutorial();
		SkipToResult("txt \"Fame achieved\"");
		Play.Tap("bt_btnResult3");
		Assert.True(Play.Until("mb_sel0", 5));

		Play.Tap("mb_sel0");
		Assert.True(Play.Until("bt_btn20", 5));
		Assert.True(Play.Sent("Battle.asp?type=1&param=2001"));
		Assert.True(Play.Until(() => Play.Sent("UpdateBtLog.asp?nUID=501"), 5));
		SkipToResult("txt \"Fame achieved\"");
		Play.Tap("bt_btnResult3");
		Assert.True(Play.Until("txt \"Attack\"", 5));
		Assert.True(Play.Shown("txt \"Win\"") && !Play.Shown("mb_sel0"));

		Play.Tap("mb_1");
		Assert.True(Play.Until("txt \"Red Banner(Yuan Shao)\"", 5));
		Assert.True(Play.Sent("GetInfo.asp?type=11&param=2001"));
		Play.Tap(480, 540);
		Assert.True(Play.Until(() => !Play.Shown("txt \"Red Banner(Yuan Shao)\""), 5));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void SingleBattleIsPlayedOutWithSpeedAndSkipThenTheResultAndTheMapWithStars()
	{
		Play.NewPlayer("Ray");
		StartFirstStage();
		int maps = Play.Server.Received.Count(r => r.Contains("GetInfo.asp?type=6&param=0"));
		// The device computes the battle at its start and sends the win with its stars ("3").
		Assert.True(Play.Until(() => Play.Sent("Battle.asp?type=3&param=0&strParam1=Mw=="), 5));
		Play.Tap("bt_btn10");
		Assert.True(Play.Until("bt_btn11", 5));
		Assert.True(Play.Until(() => Play.Screen().Count(l => Regex.IsMatch(l, @"^img \d ")) > 0, 20), "no damage shown:\n" + string.Join("\n", Play.Screen()));

		SkipToResult("txt \"200\" 480 150");	// gold and exp of the reply (Prices.txt scene 22), the new card
		Assert.True(Play.Shown("txt \"Gold achieved\"") && Play.Shown("txt \"30\" 480 230") && Play.Shown("txt \"Bronze Axe\""));
		Play.Tap("bt_btnResult3");
		Assert.True(Play.Until("sbt_clear", 5));
		Assert.True(Play.Shown("img 3star_4 86 113 "));
		Assert.True(Play.Shown("txt \"10,200\""));
		Assert.Equal(maps + 1, Play.Server.Received.Count(r => r.Contains("GetInfo.asp?type=6&param=0")));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	// The device computes the outcome from the two line-ups: a line-up of no strength loses, the loss
	// (type 4) gives the smaller rewards and no stars, and the stage keeps none.
	[Fact]
	public void SingleBattleWithAPowerlessLineUpIsLostAndSentAsALoss()
	{
		Play.NewPlayer("Lou");
		for (int uid = 1; uid <= 3; uid++)
			Play.Server.SetCard(uid, 12, 1);	// combat power (attribute 10) of the three cards in the line-up
		StartFirstStage();
		Assert.True(Play.Until(() => Play.Sent("Battle.asp?type=4&param=0"), 5));
		Assert.False(Play.Sent("Battle.asp?type=3"));
		SkipToResult("txt \"---\" 480 310");	// no card; gold and exp of Prices.txt scene 23
		Assert.True(Play.Shown("txt \"20\" 480 150") && Play.Shown("txt \"5\" 480 230"));
		Play.Tap("bt_btnResult3");
		Assert.True(Play.Until("sbt_clear", 5));
		Assert.Equal(50, Play.Screen().Count(l => l.StartsWith("img 3star_1 ")));
		Assert.True(Play.Shown("txt \"10,020\""));
	}

	[Fact]
	public void OnlineResultShowsTheRewardsAndTheReviewPromptSendsReviewBonus()
	{
		Play.NewPlayer("Vic");
		Play.Server.SetRuler(26, 0);	// the review bonus not yet taken (arg 26)
		Battles("en_sm_multi", "mb_Retry");
		Play.Tap("mb_Retry");
		Assert.True(Play.Until("btnBattle", 5));
		Play.Tap("btnBattle");
		Assert.True(Play.Until("bt_btn20", 5));
		PastTutorial();
		Assert.True(Play.Until(() => Play.Sent("Battle.asp?type=2&param=2001"), 5));
		SkipToResult("txt \"300\" 480 244");	// fame, gold, exp and RP of the reply (Prices.txt scene 20)
		Assert.True(Play.Shown("txt \"Fame achieved\"") && Play.Shown("txt \"20\" 480 150") && Play.Shown("txt \"50\" 480 338"));
		// The prompt's conditions: the bonus flag of the REFRESH that follows the result's reply, a
		// player past the ninth stage, and the game's coin toss (the engine stand-in draws from
		// System.Random) falling under 50.
		Assert.True(Play.Until(() => Play.Sent("UpdateUserAccount.asp?type=2"), 5));
		Play.Wait(1);
		Ctrl.theMainApp.nSingleStage = 9;
		UnityEngine.Random.seed = Enumerable.Range(0, 100).First(s => new System.Random(s).Next(0, 100) < 50);
		Play.Tap("bt_btnResult3");
		Assert.True(Play.Until("review2", 5), string.Join("\n", Play.Screen()));

		Play.Tap("review2");
		Assert.True(Play.Until(() => Play.Sent("ReviewBonus.asp?nType=1"), 5));
		// Back where the battle started, with the bonus elroro the prompt names (50 + Prices.txt scene 31).
		Assert.True(Play.Until("txt \"55\"", 5), string.Join("\n", Play.Screen()));
		Assert.True(Play.Shown("mb_Retry") && Play.Shown("txt \"1W/0L\"") && !Play.Shown("review2"));
	}

	[Fact]
	public void RankingListsALeagueAUsersInfoTheRewardHelpAndTheOwnRow()
	{
		Play.NewPlayer("Kim");
		Battles("en_sm_ranking", "rank_bar");
		Assert.True(Play.Sent("GetInfo.asp?type=5&param=1"));
		Assert.True(Play.Shown("txt \"Blue Harbor\"") && Play.Shown("txt \"260\""));
		Assert.True(Play.Shown("txt \"Kim\"") && Play.Shown("txt \"RP 0\"") && Play.Shown("txt \"Rank 0\""));

		Play.Tap("sel_list");
		Assert.True(Play.Until("txt \"Duke-Monarch\"", 5));
		Play.Tap("Duke-Monarch");
		Assert.True(Play.Until(() => Play.Sent("GetInfo.asp?type=5&param=3"), 5));
		Assert.True(Play.Until("rank_bar", 5));

		Play.Tap("rank_bar");
		Assert.True(Play.Until("txt \"Blue Harbor(", 5));
		Assert.True(Play.Sent("GetInfo.asp?type=11&param=2003"));
		Play.Tap(480, 540);
		// A hidden line-up with heroes only in the open fifth and sixth slots: both faces shown.
		Play.Tap(48 + 32, 275 + 32);	// the fourth row's bar
		Assert.True(Play.Until("txt \"Far Outpost(", 5));
		Assert.True(Play.Shown("img en_503 ") && Play.Shown("img en_504 "));
		Play.Tap(480, 540);

		Play.Tap("en/P/Rank_Help");
		Assert.True(Play.Until("txt \"Rewards are given at the end of each season by rank.\"", 5));
		Assert.True(Play.Sent("RankRewardText.asp?nType=0"));
		Play.Tap("Previous Ranking");
		Assert.True(Play.Until("txt \"1st : 500 elroro\"", 5));
		Assert.True(Play.Sent("RankRewardText.asp?nType=1"));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}
}
