/*
 * Drives the player program through xUnit facts built on Play: each test starts the game with a
 * fresh or reused data folder, runs frames until screen lines appear, taps by sprite name or by
 * coordinates, and checks the screen, the log, the requests the server received and the game's
 * static state. The private helpers layer on Play. Home makes a new player and waits for its quest
 * sync. Steady waits until a sprite stops moving. Open retries taps and closes tutorial overlays
 * on the way. Tests that change the shared server (its notice URL, stopping it) put it back in
 * finally blocks, because the same server serves every later test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Launch, agreement, notice, the home screen and what runs behind it, as the player program does them.
public class HomeTests
{
	static string Start(string language = "English", string data = null)
	{
		// Market and account stay null, so only the language and the data folder vary between
		// tests.
		return Play.Start(language, data: data);
	}

	/// <summary>
	/// Fails if the main app is still waiting for data after Until's default 20 seconds.
	/// </summary>
	static void Idle() { Assert.True(Play.Until(() => !Ctrl.theMainApp.isWaitingData())); }

	static string Home(string name)
	{
		string data = Play.NewPlayer(name);
		// Play.Sent only counts requests since the last fresh start, so this waits for this
		// player's own quest request and for the reply to be handled.
		Assert.True(Play.Until(() => Play.Sent("Quest.asp?type=22") && !Ctrl.theMainApp.isWaitingData()));
		return data;
	}

	/// <summary>
	/// Matches a full 64x64 image at the origin, e.g. "img en/P/tuto_1 0 0 64 64" or "img en_3 0 0
	/// 64 64".
	/// </summary>
	static bool Tutorial() { return Play.Screen().Any(l => Regex.IsMatch(l, @"^img (en_\d+|en/P/tuto_\d+) 0 0 64 64$")); }

	// Lets `name` come to rest (buttons slide in).
	static void Steady(string name)
	{
		string last = null;
		// Rest means two checks in a row saw the same first line for the sprite. Until's result is
		// ignored, so a sprite still moving after 3 seconds does not fail the test.
		Play.Until(() => { string l = Play.Screen().FirstOrDefault(x => x.StartsWith("img " + name + " ")); bool rest = l != null && l == last; last = l; return rest; }, 3);
	}

	static void TapSteady(string name)
	{
		Steady(name);
		Play.Tap(name);
	}

	// Taps `name` (a sub-menu's button: Play.TapItem) until `shown` is on the screen; a tutorial
	// overlay that shows first is closed with a tap.
	static void Open(string name, string shown)
	{
		// Six tries at most, and none once `shown` is already on the screen.
		for (int i = 0; i < 6 && !Play.Shown(shown); i++) {
			// Sub-menu buttons appear on the screen as "img c …", not under their own name, so
			// they must be tapped through Play.TapItem.
			bool item = name.StartsWith("en_sm_");
			if (!Tutorial() && !item)
				Steady(name);
			// Kept so the wait below also ends when the overlay appears or goes away. The next
			// pass then taps the overlay or the button under it.
			bool tutorial = Tutorial();
			if (tutorial)
				Play.Tap(480, 290);
			else if (item)
				Play.TapItem(name);
			else
				Play.Tap(name);
			Play.Until(() => Play.Shown(shown) || Tutorial() != tutorial, 1.5);
		}
		// The whole screen goes into the message, so a failure shows what was there instead.
		Assert.True(Play.Shown(shown), shown + " is not on the screen:\n" + string.Join("\n", Play.Screen()));
	}

	static void See(string part, double seconds = 2)
	{
		// The current screen is checked first. With seconds 0, Until runs no frame and returns
		// false, so See(part, 0) asserts that part is already shown.
		Assert.True(Play.Shown(part) || Play.Until(part, seconds), part + " is not on the screen:\n" + string.Join("\n", Play.Screen()));
	}

	/// <summary>
	/// Gives the screen-line prefix of a text: trailing newlines are dropped and inner ones become
	/// a literal backslash-n, e.g. "a\nb\n" gives txt "a\nb" with a backslash.
	/// </summary>
	static string Txt(string text) { return "txt \"" + text.TrimEnd('\n').Replace("\n", "\\n") + "\""; }

	/// <summary>
	/// Returns null for an unknown name, and the caller's SetValue then throws.
	/// </summary>
	static FieldInfo Field(Type t, string name) { return t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance); }

	[Fact]
	public void LogosThenTheAgreementNeedsBothBoxesAndIsAskedOnce()
	{
		// The folder is kept so the second start reads the stored agreement.
		string data = Start("Korean");
		Assert.True(Play.Until("btnNext", 10));
		Assert.True(Play.Logged("Shell: checkPermission"));
		Play.Tap("btnNext");
		Play.Tap("sign_box");
		Play.Tap("btnNext");
		// One box was ticked, so the second Next left the agreement up.
		Assert.True(Play.Shown("ko/P/agree"));
		// of the two text boxes (both ID 0), removing the second removes that one
		Ctrl agree = Ctrl.theMainApp.focusedCtrl;
		Ctrl[] boxes = agree.child.OfType<CtrlGUITextBox>().ToArray();
		agree.removeChild(boxes[1]);
		Assert.Equal(new[] { boxes[0] }, agree.child.OfType<CtrlGUITextBox>());
		// The middle of the second check box, whose corner is at (515, 468).
		Play.Tap(515 + 15, 468 + 15);
		Assert.Equal(2, Play.Screen().Count(l => l.StartsWith("img sign ")));
		Play.Tap("btnNext");
		Assert.True(Play.Until(() => !Play.Shown("ko/P/agree"), 1));

		// Same data folder: the agreement must not be asked again.
		Start("Korean", data: data);
		See("ko/BG/2", 10);
		Assert.False(Play.Shown("ko/P/agree"));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void NoticeFromLoginOpensAndDontShowTodaySkipsItOnTheNextStart()
	{
		string data = Home("Nia");
		// Cleared in finally so later starts get no notice.
		Play.Server.NoticeURL = "http://notice.example/today";
		try {
			Start(data: data);
			Assert.True(Play.Until("btnWebClose", 40));
			Assert.True(Play.Logged("WebView: http://notice.example/today"));
			Assert.True(Play.Shown(Txt("Don't show today.")));
			Play.Tap("sign_box");
			Assert.True(Play.Shown("img en/P/check"));
			Play.Tap("btnWebClose");
			Assert.True(Play.Until("mBtn4", 5));
			// Ticking the box stores tomorrow as yyyyMMdd, e.g. a tick on the 10th stores the
			// 11th. A start before that day skips the notice.
			Assert.Equal(DateTime.Today.AddDays(1).ToString("yyyyMMdd"), MainApp.noticeDate);

			Start(data: data);
			Assert.True(Play.Until("mBtn4", 40));
			Assert.False(Play.Shown("btnWebClose"));
		} finally {
			Play.Server.NoticeURL = null;
		}
	}

	[Fact]
	public void HomeShowsTheRecordBadgesShieldAndFocusQuest()
	{
		Home("Hal");
		// A new player's turns, resources, rank and name. Seconds 0 means each must already be
		// shown.
		foreach (string t in new[] { "30", "10,000", "1,000", "50", "Squire(0%)", "Hal", "RP:0(0th)" })
			See(Txt(t), 0);
		// the new player's quests and mail have badges, the war log none
		See("img en/P/main_infoNoti 871 170 ");
		See("img en/P/main_infoNoti 871 260 ");
		Assert.False(Play.Shown("img en/P/main_infoNoti 871 80 "));

		// a focus quest chosen in the quest list shows as the banner
		Open("iconJob", "qt_4");
		TapSteady("qt_4");
		See(Txt("First attack") + " 155 435", 5);

		// a bought shield runs down on the home screen; tapping it asks for the protection time
		Assert.False(Play.Shown("bgProtection"));
		// mBtn3 opens the shop sub-menu, then the shop button opens the screen with tab_2. The
		// tab_2 item is bought and confirmed.
		Open("mBtn3", Play.Item("en_sm_shop"));
		Open("en_sm_shop", "tab_2");
		Play.Tap("tab_2");
		Play.Tap("en/P/shop/btn2_0");
		Play.Tap("cr_btnOK");
		Open("mBtn0", "iconWarLog");
		// A prefix without the closing quote: the countdown has begun just under an hour.
		See("txt \"00:59:5", 5);
		See("bgProtection", 0);
		See(Txt("First attack") + " 155 435", 0);
		// No request may still be pending when the shield is tapped.
		Idle();
		Play.Tap("iconProtection");
		See(Txt("Check your protection time you want."));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void CommandBarOpensAndClosesEachSubMenuAndEachButtonOpensItsScreen()
	{
		Home("Cid");
		// sent to the background and back (Unity's OnApplicationPause, true then false), the game
		// answers taps again
		GameObject.Find("_SceneManager").SendMessage("OnApplicationPause", true);
		GameObject.Find("_SceneManager").SendMessage("OnApplicationPause", false);
		// Row m belongs to mBtn(m+1). Each button name is followed by a part of the screen it
		// opens.
		string[][] menus = {
			new[] { "en_sm_heroManage", "en/P/hm0", "en_sm_troop", "en/P/tm0", "en_sm_training", "en/P/tr0" },
			new[] { "en_sm_single", "3star_1", "en_sm_multi", "en/P/mb0", "en_sm_ranking", "en/P/rank " },
			new[] { "en_sm_cardShop", "title_buyCard", "en_sm_shop", "tab_0", "en_sm_manaShop", "title_ms" },
			new[] { "en_sm_dictionary", "txtDic", "en_sm_option", "op_icon0" } };
		for (int m = 0; m < menus.Length; m++) {
			// First tap opens the sub-menu; the next tap on the same button closes it back to the
			// home screen.
			Open("mBtn" + (m + 1), Play.Item(menus[m][0]));
			Open("mBtn" + (m + 1), "iconWarLog");
			// Every sub-menu button line from Play.Item ends in " 280 400".
			Assert.False(Play.Shown(" 280 400"));	// no sub-menu button
			for (int b = 0; b < menus[m].Length; b += 2) {
				Open("mBtn" + (m + 1), Play.Item(menus[m][b]));
				Open(menus[m][b], menus[m][b + 1]);
				// mBtn0 goes back home before the next button.
				Open("mBtn0", "iconWarLog");
			}
		}
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void TutorialShowsTheFirstTimeAScreenOpensAndATapClosesIt()
	{
		Home("Tia");
		Play.Tap("mBtn1");
		// The first opening of the sub-menu puts tuto_1 over it.
		Assert.True(Play.Until("img en/P/tuto_1 0 0 ", 5));
		Play.Tap(480, 290);
		Assert.True(Play.Until(() => !Play.Shown("img en/P/tuto_1 0 0 "), 2));
		Assert.True(Play.Shown(Play.Item("en_sm_heroManage")));
		Open("mBtn1", "iconWarLog");
		Open("mBtn1", Play.Item("en_sm_heroManage"));
		// The result is ignored: this only gives the overlay a second to come back before
		// asserting that it did not.
		Play.Until(() => Play.Shown("img en/P/tuto_1 0 0 "), 1);
		Assert.False(Play.Shown("img en/P/tuto_1 0 0 "));
	}

	[Fact]
	public void PollingTurnsNewsAttackAndServerDownRunBehindTheHomeScreen()
	{
		Home("Bea");
		// Baseline, so only refreshes caused by the attack are counted.
		int refresh = Play.Server.Received.Count(r => r.Contains("UpdateUserAccount.asp?type=2"));

		// another player's attack: the banner, the war-log badge and a refresh
		Play.Server.PushTalk(1, 1, "Dan attacked you!");
		Assert.True(Play.Until("popAtk", 5));
		Assert.True(Play.Until("img en/P/main_infoNoti 871 80 ", 2));
		Assert.True(Play.Until(() => Play.Server.Received.Count(r => r.Contains("UpdateUserAccount.asp?type=2")) > refresh, 2));

		// the 30 s poll (its time made due) brings the server's counts: no battle news
		Field(typeof(MainApp), "tPolling").SetValue(Ctrl.theMainApp, 1L);
		// With tPolling set to 1 the poll is overdue, and the next frame sends it.
		Assert.True(Play.Until(() => Play.Sent("NotiData.asp?type=0"), 2));
		Assert.True(Play.Until(() => !Play.Shown("img en/P/main_infoNoti 871 80 "), 2));

		// the news ticker
		Play.Server.PushTalkAll(1, "0\n1\nDan");
		Assert.True(Play.Until(() => Play.Shown(Txt("Dan")) && Play.Shown(Txt(" completed ")), 2));

		// the maintenance warning
		Play.Server.PushServerDown(600, 3600);
		// The pushed 600 s and 3600 s show as 10 and 60 minutes.
		Assert.True(Play.Until(Txt("After 10 minutes, server maintenance will begin.\n(About 60minutes)"), 2));

		// a turn short with a second to go: the countdown adds the turn and asks for a refresh
		Idle();
		refresh = Play.Server.Received.Count(r => r.Contains("UpdateUserAccount.asp?type=2"));
		MainApp.my.nLeftTurn = 29;
		// 29 turns with the next one due a second after now show as 29(00:01). When it runs out, a
		// refresh is sent and 30 is shown.
		MainApp.my.nTimeNextTurn = 1;
		MainApp.my.tmLastTime = def.getSystemTime();
		Assert.True(Play.Until(Txt("29(00:01)"), 1));
		Assert.True(Play.Until(() => Play.Server.Received.Count(r => r.Contains("UpdateUserAccount.asp?type=2")) > refresh, 4));
		Assert.True(Play.Until(Txt("30"), 2));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void ServerErrorsShowTheirPopupsAndALostConnectionReturnsToTheTitle()
	{
		string data = Home("Eve");
		// {0} takes the message text shown in the popup with its OK button.
		string popup = "<10+11+0+12+1\n<11+480+210\n{0}\n<12+408+350+2\ncr_btnOK\n";
		// Each case gives the reply pushed, the text it must show, and the log line that tapping
		// OK must produce.
		var cases = new[] {
			("<0+0\n<1+998\n", def.getString(defText.Type.SERVER_ERROR), "Application.Quit"),
			("<0+0\n<1+117\n<10\nA duplicated connection was found.\n", def.getString(defText.Type.DUPLICATED_CONN), "Application.Quit"),
			("<0+0\n<1+900\n" + string.Format(popup, "A new version is out."), "A new version is out.", "Shell: downloadNewVersion"),
			("<0+0\n<1+901\n" + string.Format(popup, "The server is being checked."), "The server is being checked.", "Application.Quit") };
		foreach (var c in cases) {
			// Each case ends in a quit or a download, so each gets a new start from the same
			// folder.
			Start(data: data);
			Assert.True(Play.Until("mBtn4", 40));
			Idle();
			Play.Server.PushReply(c.Item1);
			Assert.True(Play.Until(Txt(c.Item2), 2), c.Item2);
			Play.Tap("cr_btnOK");
			Assert.True(Play.Until(() => Play.Logged(c.Item3), 2), c.Item3);
		}

		Start(data: data);
		Assert.True(Play.Until("mBtn4", 40));
		Idle();
		// Restarted in finally so the next tests find a server.
		Play.Server.Stop();
		try {
			TapSteady("iconMail");
			// The failed request shows CONNECT_FAILED over the title background en/BG/2.
			Assert.True(Play.Until(() => Play.Shown(Txt(def.getString(defText.Type.CONNECT_FAILED))) && Play.Shown("en/BG/2"), 2));
		} finally {
			Play.Server.Start();
		}
	}

	[Fact]
	public void SettingsSurviveARestartAndAFreshDataFolderStartsFromTheDefaults()
	{
		string data = Home("Cy");
		MainApp app = Ctrl.theMainApp;
		// A new player's defaults: both volumes at 50, all three flags on, English.
		Assert.Equal((50, 50, true, true, true, Locale.EN), (Ctrl.theSoundMgr.volBGM, Ctrl.theSoundMgr.volFX, app.bPushNotify, app.bDisplayTuto, app.bBlockAds, Locale.getLocale()));
		// Baseline of resource-list downloads for the check after the restart.
		int downloads = Play.Server.Received.Count(r => r.Contains("GameRes.txt"));

		// the option screen: music off, push off, no tutorials, ads not blocked
		Open("mBtn4", Play.Item("en_sm_option"));
		Open("en_sm_option", "op_icon0");
		Steady("op_bar2");
		// Knobs at x 145 and 607 are dragged 150 left at y 238, with a frame after each event so
		// the slider sees the drag.
		foreach (int x in new[] { 85 + 60, 487 + 120 }) {	// the music and push sliders' knobs, dragged left
			Host.Down(x, 238);
			Host.Frame();
			Host.Move(x - 150, 238);
			Host.Frame();
			Host.Up(x - 150, 238);
			Host.Frame();
		}
		Play.Tap(75, 305);	// the tutorial and ads check boxes
		Play.Tap(75, 345);
		Open("mBtn0", "iconWarLog");

		// Asked for Korean, yet the saved English locale wins.
		Start("Korean", data: data);
		Assert.True(Play.Until("mBtn4", 40));
		app = Ctrl.theMainApp;
		// The effect volume stays 50, because only the music and push sliders moved.
		Assert.Equal((0, 50, false, false, false, Locale.EN), (Ctrl.theSoundMgr.volBGM, Ctrl.theSoundMgr.volFX, app.bPushNotify, app.bDisplayTuto, app.bBlockAds, Locale.getLocale()));
		Assert.True(Play.Shown(Txt("Squire(0%)")));
		// cbm.dat: the resources were checked today
		Assert.Equal(downloads, Play.Server.Received.Count(r => r.Contains("GameRes.txt")));
	}

	// cbm.cfg through MainApp's own save and load; RMS's checksum (def.crc) turns away a changed file.
	[Fact]
	public void ConfigurationSavesAndLoadsAndAChangedFileFallsBackToTheDefaults()
	{
		// Held so the wait below sees the new start's MainApp.
		MainApp old = Ctrl.theMainApp;
		string cfg = Path.Combine(Start(), "cbm.cfg");
		Assert.True(Play.Until(() => Ctrl.theMainApp != old && File.Exists(cfg), 5));
		MainApp app = Ctrl.theMainApp;
		string udid = app.UDID;
		Ctrl.theSoundMgr.volBGM = 10;
		Ctrl.theSoundMgr.volFX = 20;
		app.bBlockAds = false;
		app.saveConfiguration();
		// Scrambled in memory so only loadConfiguration can bring the saved values back.
		Ctrl.theSoundMgr.volBGM = Ctrl.theSoundMgr.volFX = 99;
		app.bBlockAds = true;
		app.UDID = string.Empty;

		Assert.True(app.loadConfiguration());
		Assert.Equal((10, 20, false, udid), (Ctrl.theSoundMgr.volBGM, Ctrl.theSoundMgr.volFX, app.bBlockAds, app.UDID));

		byte[] b = File.ReadAllBytes(cfg);
		// Flips the lowest bit of the last byte, so the stored check no longer matches.
		b[b.Length - 1] ^= 1;
		File.WriteAllBytes(cfg, b);
		Assert.False(app.loadConfiguration());
		Assert.Equal((50, 50, true), (Ctrl.theSoundMgr.volBGM, Ctrl.theSoundMgr.volFX, app.bBlockAds));
		// The UDID no longer equals the saved one.
		Assert.NotEqual(udid, app.UDID);

		// a string of multi-byte characters (RMS.writeVarString, as cbm.dat's dates) reads back whole
		RMS r = new RMS();
		// true opens for writing; the read below reopens with false.
		Assert.True(r.open("var.dat", true));
		r.writeVarString("기사 Squire");
		r.writeVarString("20141211");
		r.close();
		r = new RMS();
		Assert.True(r.open("var.dat", false));
		Assert.Equal(("기사 Squire", "20141211"), (r.readVarString(), r.readVarString()));
		r.close();
	}
}
