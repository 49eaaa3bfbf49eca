using System.Globalization;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

// Ruler profile and promotion, quests, mailbox, protection time, dictionary and options, from the
// start as the player program does them, against the server stand-in.
public class ProfileTests
{
	// Ruler block fields (scene 100) the server stand-in keeps: stand-in for battles fought meanwhile.
	const int ATK = 2, ATK_WIN = 3, DEF = 4, DEF_WIN = 5, EXP = 11, FAME = 12, TITLE = 13, FOCUS = 34;

	[Fact]
	public void RulerProfileShowsTheRecordAndPromotionLeadsToTheLevelUpScreen()
	{
		NewPlayer();
		int from = Play.Server.Received.Count;
		Play.Server.SetRuler(ATK, 10);
		Play.Server.SetRuler(ATK_WIN, 7);
		Play.Server.SetRuler(DEF, 4);
		Play.Server.SetRuler(DEF_WIN, 1);
		Play.Server.SetRuler(EXP, 300);
		Play.Server.SetRuler(FAME, 500);
		Play.Server.PushTalk(0, 1, "Bandit attacked you");	// the attack banner refreshes the record
		Assert.True(Play.Until("You can promote to Knight.\\nNeeded Fame for promotion: 1000", 5));

		Play.Tap("btnMyInfo");
		Assert.True(Play.Until("txt \"7Win\"", 5));
		Assert.True(Play.Shown("txt \"10R\"") && Play.Shown("txt \"3Lose\"") && Play.Shown("txt \"4R\"") && Play.Shown("txt \"1Win\""));
		Play.Tap("qt_back");
		Assert.True(Play.Until(() => !Play.Shown("RulerInfo"), 5));

		Play.Tap("bt_promotion");
		Assert.True(Play.Until("txt \"Not enough fame for the promotion.\"", 5));
		Play.Server.SetRuler(FAME, 1000);
		Idle();
		Play.Tap("bt_promotion");
		Assert.True(Play.Until("en_massage0", 5));
		Assert.Equal(2, Play.Server.Received.Skip(from).Count(r => r.Contains("UpdateUserAccount.asp?type=16&nParam=0")));
		Play.Tap(480, 290);
		Assert.True(Play.Until("txt \"Knight(0%)\"", 5));
		Assert.False(Play.Shown("bt_promotion"));
	}

	[Fact]
	public void QuestListsGiveTheirRewardsAndTheFocusQuestShowsOnHome()
	{
		NewPlayer();
		Play.Server.SetRuler(TITLE, 1);	// a Knight: the daily quests are open to him
		Play.Tap("iconJob");
		Assert.True(Play.Until("txt \"5/10\"", 5));
		Assert.True(Play.Shown("txt \"First line-up\"") && Play.Shown("img qt_2 "));
		Play.Tap("qt_2");
		Assert.True(Play.Until("txt \"You received 1000 gold.\"", 5));
		Assert.True(Play.Until(() => !Play.Shown("txt \"First line-up\""), 5));	// a taken reward leaves the list

		Play.Tap("qt_4");	// the goal of "First attack": the focus quest
		Assert.True(Play.Until(() => !Play.Shown("P/cr1") && Play.Shown("txt \"First attack\""), 5));
		Assert.True(Play.Sent("Quest.asp?type=22&param=1"));

		// The home screen built again (the refresh after the reward brought the title) has the daily quests.
		Idle();
		Play.Tap("mBtn4");
		Assert.True(Play.Until(Play.Item("en_sm_option"), 5));
		Play.Tap("mBtn4");
		Assert.True(Play.Until("tactics_14", 5));
		Assert.True(Play.Shown("txt \"First attack\""));
		Play.Tap("en/P/tactics_14");
		Assert.True(Play.Until("txt \"Log in today 1 time\"", 5));
		Assert.True(Play.Shown("txt \"Win 3 online battles\"") && Play.Shown("txt \"0/3\""));
		Play.Tap("qt_2");
		Assert.True(Play.Until("txt \"You received 500 gold.\"", 5));
		Assert.True(Play.Until("img qt_3 ", 5));	// the row shows as done
		Assert.True(Play.Sent("QuestDaily.asp?type=2&param=1"));
	}

	// The record's focus quest has reached its goal meanwhile: at the next start it is the banner;
	// its reward taken through the banner, the banner goes and the home screen answers taps.
	[Fact]
	public void FocusQuestRewardTakenFromTheBannerLeavesNoBanner()
	{
		string data = NewPlayer();
		Play.Server.SetRuler(FOCUS, 0);	// "First line-up", its reward ready
		Play.Start(data: data);
		Assert.True(Play.Until("Attendance Bonus", 40));
		Play.Tap(5, 5);	// the day's attendance bonus closed, the roulette spun and closed
		Play.Tap(480, 290);
		Play.Tap(480, 290);
		Assert.True(Play.Until(" gold.\"", 5));
		Play.Tap(480, 290);
		Assert.True(Play.Until("txt \"First line-up\" 155 435", 5));
		Idle();
		Play.Tap(200, 462);	// the banner (690x75 from 135,425), away from its middle
		Assert.True(Play.Until("img qt_2 ", 5));
		Play.Tap("qt_2");
		Assert.True(Play.Until("txt \"You received 1000 gold.\"", 5));
		Assert.True(Play.Sent("Quest.asp?type=2&param=0"));
		Idle();
		Play.Tap(20, 560);	// outside the list: it closes
		Assert.True(Play.Until(() => !Play.Shown("First line-up"), 5), string.Join("\n", Play.Screen()));
		Idle();
		Play.Tap(480, 468);
		Play.Tap("mBtn4");
		Assert.True(Play.Until(Play.Item("en_sm_option"), 5));
	}

	[Fact]
	public void MailboxTakesOneMailThenAll()
	{
		NewPlayer();
		Play.Tap("iconMail");
		Assert.True(Play.Until("txt \"A small gift of elroro.\"", 5));
		Assert.True(Play.Shown("txt \"Welcome! Here is some gold to start with.\""));
		Play.Tap("mail_recv");
		Assert.True(Play.Until("txt \"You received 2000 gold.\"", 5));
		Assert.True(Play.Until(() => !Play.Shown("Welcome! Here") && Play.Shown("A small gift"), 5));
		Assert.True(Play.Sent("Mail.asp?type=2&param=1"));

		// A full mailbox (45 more mails, ids 5000 on): a drag that starts on a mail's receive button
		// scrolls the list and takes nothing; nor does a tap above the list on a mail scrolled away.
		Assert.True(Play.Until(() => !Play.Shown("You received 2000 gold."), 10));
		Idle();
		Play.Server.PushReply("<0+11+1+0\n" + string.Concat(Enumerable.Range(0, 45).Select(i => "<" + (1000 + i) + "+" + (5000 + i) + "+1+10+0+0\nGame Master\nMail " + i + "\n")));
		Assert.True(Play.Until("txt \"Mail 44\"", 5));
		float Top() => Play.Screen().Where(l => l.StartsWith("img mail_recv 131 ")).Min(l => Play.F(l.Split(' ')[3]));
		float top = Top();
		Host.Down(163, top + 32);
		Host.Frame();
		Host.Move(163, top - 8);
		Host.Frame();
		Host.Frame();
		Host.Up(163, top - 8);
		Host.Frame();
		Play.Wait(1);
		Assert.False(Play.Sent("Mail.asp?type=2&param=1001"), "the drag took a mail");
		Assert.True(Top() < top - 30, "the list did not scroll");
		float hidden = Play.Screen().Where(l => l.StartsWith("img mail_recv 131 ")).Select(l => Play.F(l.Split(' ')[3])).First(y => y > 10 && y < 132);
		Play.Tap(163, System.Math.Max(hidden + 5, 70));
		Play.Wait(0.5);
		Assert.False(Play.Sent("Mail.asp?type=2&param=50"));

		Idle();
		Play.Tap("mail_recvAll");
		Assert.True(Play.Until("txt \"You received 20 elroro.\"", 5));
		Assert.True(Play.Until(() => !Play.Shown("A small gift"), 5));
		Play.Tap("qt_back");
		Assert.True(Play.Until(() => Play.Shown("txt \"12,000\"") && Play.Shown("txt \"70\""), 5));	// the refresh after them
	}

	[Fact]
	public void ProtectionTimeSendsEachChoiceAndTheShieldShowsIt()
	{
		NewPlayer();
		Play.Tap("iconProtection");
		Assert.True(Play.Until("txt \"4Hour\"", 5));
		Assert.True(Play.Shown("img sign 193 263 "));	// "None"
		TapBox("1Hour");
		Assert.True(Play.Until(() => Play.Sent("UpdateUserAccount.asp?type=19&nParam=1"), 5));
		Idle();
		TapBox("4Hour");
		Assert.True(Play.Until(() => Play.Sent("UpdateUserAccount.asp?type=19&nParam=4"), 5));
		Idle();
		Play.Tap(50, 50);
		Assert.True(Play.Until(() => !Play.Shown("4Hour"), 5));

		Play.Tap("iconProtection");
		Assert.True(Play.Until("txt \"4Hour\"", 5));
		Assert.True(Play.Shown("img sign 593 263 "));
		Assert.False(Play.Shown("img sign 193 263 ") || Play.Shown("img sign 293 263 "));
	}

	[Fact]
	public void DictionaryShowsEachCategoryAndAnEntrysDescription()
	{
		string data = NewPlayer();
		// Downloaded files that declare more than they hold: a hero total of 18 over 17 records, a
		// tactics count of 20 over 19 scenes.
		string heroes = System.IO.Path.Combine(data, "DN_DicHero0_en"), tactics = System.IO.Path.Combine(data, "DN_DicTactics_en");
		System.IO.File.WriteAllText(heroes, System.IO.File.ReadAllText(heroes).Replace("<0+6+1+1+17\n", "<0+6+1+1+18\n"));
		System.IO.File.WriteAllText(tactics, System.IO.File.ReadAllText(tactics).Replace("<1000+19+0\n", "<1000+20+0\n"));
		OpenSub("en_sm_dictionary");
		Assert.True(Play.Until("txt \"Collect hero cards and build a line-up of up to six.\"", 5));
		Play.Tap("dic_cat1");
		Assert.True(Play.Until("txt \"Knight: title 2 of 6.\"", 5));
		Play.Tap("dic_cat2");
		Assert.True(Play.Until("txt \"Roar\"", 5));
		Assert.True(Play.Shown("txt \"A tactic used in battle.\""));

		Play.Tap("dic_cat3");	// heroes by name: the first is chosen
		Assert.True(Play.Until("txt \"Name:Border Rider(3☆)\\nSTR:50", 5));
		Play.Tap("By strength");
		Assert.True(Play.Until("STR:60,", 5));
		Play.Tap("By name");
		Assert.True(Play.Until("txt \"Name:Border Rider", 5));
		string line = Play.Screen().First(l => l.StartsWith("txt \"Iron Guard\" "));
		string[] f = line.Split(' ');
		Play.Tap(float.Parse(f[f.Length - 2], CultureInfo.InvariantCulture), float.Parse(f[f.Length - 1], CultureInfo.InvariantCulture) - 40);
		Assert.True(Play.Until("txt \"Name:Iron Guard(2☆)\\nSTR:40,INT:35,CHA:30\\nA steady shield bearer.", 5));

		Play.Tap("dic_cat4");
		Assert.True(Play.Until("txt \"Tap a menu button to open it.\\nCards in the line-up fight in battles.", 5));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void OptionsAreSavedAndSentAndTheLanguageChoiceReconnects()
	{
		string data = NewPlayer();
		OpenSub("en_sm_option");
		Assert.True(Play.Until("txt \"Ver.1.02.02\"", 5));
		Assert.True(Play.Shown("txt \"Show the tutorials at startup.\"") && Play.Shown("txt \"Block to receive the video ads\""));
		Drag(145, 238, 115);	// BGM from 50 to 25
		Drag(607, 238, 500);	// push off
		Assert.True(Play.Until("img op_bar2 83 234 ", 5) && Play.Shown("img op_bar2 455 234 "));
		Play.Tap(75, 305);	// tutorials off
		Play.Tap(75, 345);	// ads off

		Play.Tap("btnOp0");
		Assert.True(Play.Logged("OpenURL mailto:help@elroro.example?subject=Issue%20Report"));
		Play.Tap("btnOp1");
		Assert.True(Play.Until("btnWebClose", 5));
		Assert.True(Play.Logged("WebView: http://www.elroro.example/game/cardsam/android/privacy_eng.html"));

		Play.Tap("btnWebClose");
		Assert.True(Play.Until(() => !Play.Shown("btnWebClose"), 5));

		// Leaving sends the push switch and saves cbm.cfg.
		Play.Tap("mBtn0");
		Assert.True(Play.Until(() => Play.Sent("UpdateUserAccount.asp?type=10&nParam=0"), 5));

		OpenSub("en_sm_option");
		Play.Tap("English");
		Assert.True(Play.Until("txt \"한국어\"", 5));
		// Five languages wrap to a second row; a tap on the popup's lower part leaves it open.
		string[] pop = Play.Screen().First(l => l.StartsWith("img ConfirmPopup ")).Split(' ');
		Play.Tap(int.Parse(pop[2]) + 20, int.Parse(pop[3]) + int.Parse(pop[5]) - 10);
		Play.Wait(0.3);
		Assert.True(Play.Shown("txt \"한국어\""));
		Play.Tap("한국어");
		Assert.True(Play.Until("txt \"언어를 변경하여 재실행합니다.\"", 5));
		Assert.True(Play.Until("txt \"RP:0(0등)\"", 20));
		Assert.True(Play.Until(() => Play.Sent("CardSam/ko/UpdateUserAccount.asp?type=10&nParam=0"), 5));

		// The next start reads them back from cbm.cfg.
		int logins = Play.Server.Received.Count(r => r.StartsWith("CardSam/ko/Login.asp"));
		Play.Start(data: data);
		Assert.True(Play.Until(() => Play.Server.Received.Count(r => r.StartsWith("CardSam/ko/Login.asp")) > logins, 20));
		Assert.Equal(25, Ctrl.theSoundMgr.volBGM);
		Assert.Equal(50, Ctrl.theSoundMgr.volFX);
		Assert.False(Ctrl.theMainApp.bPushNotify);
		Assert.False(Ctrl.theMainApp.bDisplayTuto);
		Assert.False(Ctrl.theMainApp.bBlockAds);
	}

	// A new player on the home screen once its buttons have slid in.
	static string NewPlayer()
	{
		string data = Play.NewPlayer("Zed");
		Play.Wait(1);
		Idle();
		return data;
	}

	// Waits for the reply the game waits for (its input is held meanwhile).
	static void Idle()
	{
		Assert.True(Play.Until(() => !Ctrl.theMainApp.isWaitingData(), 5));
	}

	// Opens the settings sub-menu and the given entry of it, once it has slid in.
	static void OpenSub(string entry)
	{
		Idle();
		Play.Tap("mBtn4");
		Play.TapItem(entry);
		Assert.True(Play.Until(() => !Play.Shown(Play.Item(entry)), 5));
	}

	// Taps the radio box left of a label.
	static void TapBox(string label)
	{
		Play.Wait(0.3);
		string[] f = Play.Screen().First(l => l.StartsWith("txt \"" + label + "\" ")).Split(' ');
		Play.Tap(float.Parse(f[f.Length - 2], CultureInfo.InvariantCulture) - 25, float.Parse(f[f.Length - 1], CultureInfo.InvariantCulture));
	}

	static void Drag(float x, float y, float x2)
	{
		Host.Down(x, y);
		Host.Frame();
		Host.Move(x2, y);
		Host.Frame();
		Host.Up(x2, y);
		Host.Frame();
		Host.Frame();
	}
}
