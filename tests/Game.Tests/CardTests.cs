using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

// The card jobs (shared/JOBS.md 7-12) as the player does them, against the server stand-in.
public class CardTests
{
	// The seed's cards (stubs/GameServer/data/Start.txt; the ruler card named after the default
	// ruler type), UIDs 1 to 5: name, then the keys of the sort choices 1 to 7 (grade, S, I, C,
	// power, training level, creation order).
	static readonly (string name, int[] key)[] seed = {
		("Lord of the Coast", new[] { 0, 5, 60, 60, 60, 10000, 0, 0 }), ("Iron Guard", new[] { 0, 2, 40, 35, 30, 3000, 0, 1 }),
		("River Scholar", new[] { 0, 2, 30, 45, 35, 3000, 0, 2 }), ("Hill Scout", new[] { 0, 1, 35, 30, 40, 2000, 0, 3 }),
		("Village Spear", new[] { 0, 1, 32, 28, 30, 2000, 0, 4 }) };


	// A new player on the home screen, once the requests of the first entry are answered.
	static string Home(string name)
	{
		string data = Play.NewPlayer(name);
		Play.Wait(1.5);
		return data;
	}

	// The next start with the data folder: the login, then the day's attendance bonus closed and
	// the roulette spun (job 28) as a player does.
	static void Relogin(string data)
	{
		int spins = Play.Server.Received.Count;
		Play.Start(data: data);
		See("txt \"Attendance Bonus\"", 40);
		Play.Tap(5, 5);
		Play.Tap(480, 290);
		Play.Tap(480, 290);
		Assert.True(Play.Until(() => Play.Server.Received.Skip(spins).Any(r => r.Contains("RewardDailyRoulette")) && !Ctrl.theMainApp.isWaitingData()));
		Play.Tap(480, 290);
	}

	// Waits until no request is outstanding (the game takes no input meanwhile).
	static void Idle()
	{
		Assert.True(Play.Until(() => !Ctrl.theMainApp.isWaitingData()));
		Play.Wait(0.2);
	}

	// Waits for `part` on the screen; the screen is the failure's message.
	static void See(string part, double seconds = 5)
	{
		Assert.True(Play.Until(part, seconds), "no " + part + ":\n" + string.Join("\n", Play.Screen()));
	}

	// The tutorial page n, shown the first time its screen opens, taken away with a tap (pages 1
	// and 2 are the Google build's own pictures for a player who has not paid).
	static void Tutorial(int n)
	{
		string pic = n < 3 ? "img en/P/tuto_" + n : "img en_" + n;
		Assert.True(Play.Until(pic + " 0 0 64 64", 5), "no tutorial " + n + ":\n" + string.Join("\n", Play.Screen()));
		Play.Tap(480, 300);
	}

	// Opens sub-menu 0 (card management) the first time (its tutorial shows) and one of its buttons.
	static void Menu(string button)
	{
		Play.Tap("mBtn1");
		Tutorial(1);
		Play.TapItem(button);
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// The middle of the card picture drawn just before the text `name` (60x70 in the lists).
	static (float x, float y) Card(string name, bool last = false)
	{
		List<string> s = Play.Screen();
		Predicate<string> at = l => l.StartsWith("txt \"" + name + "\" ");
		int k = last ? s.FindLastIndex(at) : s.FindIndex(at);
		Assert.True(k >= 0, name + " is not on the screen:\n" + string.Join("\n", s));
		while (!(s[k].StartsWith("img en_") && s[k].EndsWith(" 60 70")))
			k--;
		string[] f = s[k].Split(' ');
		return (F(f[2]) + 30, F(f[3]) + 35);
	}

	// The seed cards shown, in the order of the list (rows, then left to right).
	static List<string> Order()
	{
		return Play.Screen().Where(l => l.StartsWith("txt \"") && seed.Any(c => l.StartsWith("txt \"" + c.name + "\" ")))
			.Select(l => { string[] f = l.Split('"'); string[] xy = f[2].Trim().Split(' '); return (name: f[1], x: F(xy[0]), y: F(xy[1])); })
			.OrderBy(t => t.y).ThenBy(t => t.x).Select(t => t.name).ToList();
	}

	// MainApp.sortCard: type n<10 orders by key n from high to low (name Z to A, newest first),
	// type 10+n from low to high.
	static bool Sorted(List<string> names, int type)
	{
		var cards = names.Select(name => seed.First(c => c.name == name)).ToList();
		int n = type % 10;
		for (int k = 1; k < cards.Count; k++) {
			int c = n == 0 ? string.Compare(cards[k - 1].name, cards[k].name, StringComparison.CurrentCulture)
				: cards[k - 1].key[n].CompareTo(cards[k].key[n]);
			if (c * (type < 10 ? -1 : 1) > 0)
				return false;
		}
		return true;
	}

	[Fact]
	public void CardListExpandsAndSells()
	{
		Home("Ann");
		Menu("en_sm_heroManage");
		Tutorial(3);
		See("txt \"5/40\"");
		Assert.Equal(5, Order().Count);

		Play.Tap("btnExpansion");
		See("Do you want to add 5 card slots?");
		Play.Tap("cr_btnOK");
		See("txt \"5/45\"");
		Assert.True(Play.Shown("txt \"9,000\""));
		Assert.True(Play.Sent("UpdateUserAccount.asp?type=6&nParam=0"));

		// Selling: marking nothing is refused once; two cards marked show their price, and on the
		// confirm they leave the list with the gold added.
		Play.Tap("Sell_BtnSell");
		Play.Tap("Sell_BtnDo");
		Assert.Single(Play.Screen(), l => l.StartsWith("txt \"Choose a card to sell.\""));
		foreach (string name in new[] { "Hill Scout", "Village Spear" }) {
			var (x, y) = Card(name);
			Play.Tap(x, y);
		}
		See("txt \"Card: 2, Price: \"");
		Assert.True(Play.Shown("txt \"100\""));
		Play.Tap("Sell_BtnDo");
		See("txt \"Selling price: 100\"");
		Play.Tap("btnSell");
		See("txt \"3/45\"");
		Assert.True(Play.Shown("txt \"9,100\""));
		Assert.Equal(new[] { "Iron Guard", "Lord of the Coast", "River Scholar" }, Order().OrderBy(n => n));
		Assert.True(Play.Sent("UpdateCard.asp?type=4&param=0&strParam="));

		// After the sale the expand button is back and works.
		Play.Tap("btnExpansion");
		See("Do you want to add 5 card slots?");
		Play.Tap("cr_btnOK");
		See("txt \"3/50\"");
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	// The sort popup's eight choices: a choice tapped once orders the list by its key from high
	// to low (MainApp.sortCard 0..7), tapped again from low to high (10..17); the last is sent.
	[Fact]
	public void EverySortChoiceOrdersTheListBothWays()
	{
		Home("Bea");
		Menu("en_sm_heroManage");
		Tutorial(3);
		Play.Tap("btnListSort");
		See("pSort");
		Play.Wait(0.5);
		// The stored choice (0, name) starts selected, so its first tap gives the other way.
		foreach (int n in new[] { 1, 2, 3, 4, 5, 6, 7, 0 })
			foreach (int type in new[] { n, 10 + n }) {
				Play.Tap(804, 177 + 35 * n);
				Assert.True(Play.Until(() => Sorted(Order(), type), 1), type + ": " + string.Join(",", Order()));
			}
		Play.Tap(300, 450);
		Assert.True(Play.Until(() => Play.Sent("UpdateUserAccount.asp?type=9&nParam=10"), 5));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	static void TapCard(string name, bool last = false)
	{
		var (x, y) = Card(name, last);
		Play.Tap(x, y);
	}

	// Strengthen (tab 2) and fusion (tab 3) with materials picked from the popup list, their
	// animations, and the direct strengthen for elroro.
	[Fact]
	public void StrengthenAndFusionTakeTheirMaterials()
	{
		string data = Home("Cid");
		// Hill Scout and Iron Guard get UIDs past the 32-bit range (the game keeps card UIDs as long).
		Play.Server.SetCard(4, 0, 4294967300);
		Play.Server.SetCard(2, 0, 4294967298);
		Relogin(data);
		Menu("en_sm_heroManage");
		Tutorial(3);
		// The gold shown after the day's roulette, less the strengthen's 100.
		int left = int.Parse(Play.Screen().First(l => l.EndsWith("\" 550 22")).Split('"')[1], NumberStyles.AllowThousands, CultureInfo.InvariantCulture) - 100;
		string gold = "txt \"" + left.ToString("N0", CultureInfo.InvariantCulture) + "\"";
		Play.Tap(178, 36);
		Tutorial(4);
		TapCard("Village Spear");
		See("txt \"Exp.(0%)\"");
		Play.Tap("btnUpgrade0");
		Assert.Single(Play.Screen(), l => l.StartsWith("txt \"Select material & object card.\""));
		Play.Tap("mat_btn2");
		See("txt \"0/8\"");
		Play.Wait(0.3);
		TapCard("Hill Scout", true);
		See("txt \"1/8\"");
		Play.Tap("mat_btn1");
		See("txt \"Exp.(0%->10%)\"");
		Play.Tap("btnUpgrade0");
		Animation();
		See("txt \"Exp.(10%)\"");
		Assert.True(Play.Shown(gold));
		Assert.False(Play.Shown("txt \"Hill Scout\""));
		Assert.True(Play.Sent("UpdateCard.asp?type=2&param=0&strParam=5^4294967300^"));

		// Direct strengthen: the confirm asks the elroro it shows, and the card reaches the next level.
		Play.Tap("Promotion");
		See("txt \"Promote the card by using Elroro.\\nLv 1 -> Lv 2\"");
		Assert.True(Play.Shown("txt \"4\""));
		Play.Tap("cr_btnOK");
		Animation();
		See("txt \"Lv 2(2K)\"");
		Assert.True(Play.Shown("txt \"46\""));
		Assert.True(Play.Sent("UpdateCard.asp?type=17&param=5"));

		// Fusion: the three other cards go, and the new one comes.
		Play.Tap(285, 36);
		Tutorial(5);
		Play.Tap("mat_btn2");
		See("txt \"0/3\"");
		Play.Wait(0.3);
		foreach (string name in new[] { "Iron Guard", "River Scholar", "Village Spear" })
			TapCard(name, true);
		See("txt \"3/3\"");
		Play.Tap("mat_btn1");
		// The record short of the 2,500 gold: refused, the cards and the gold stay.
		Play.Server.SetRuler(6, 2000);
		Play.Tap("btnFusion0");
		See("txt \"Not enough gold.\"");
		Play.Tap(480, 290);
		Assert.True(Play.Shown("txt \"Iron Guard\"") && Play.Shown(gold));
		Play.Server.SetRuler(6, left);
		Play.Tap("btnFusion0");
		Animation();
		See("txt \"Bronze Axe\"");
		Assert.True(Play.Shown("txt \"Available Card: 1\""));
		Assert.False(Play.Shown("txt \"Iron Guard\""));
		Assert.True(Play.Sent("UpdateCard.asp?type=3&param=0&strParam=4294967298^3^5^"));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	// The upgrade or fusion animation: a tap skips it, the next leaves; once ended a tap leaves.
	static void Animation()
	{
		Assert.True(Play.Until("img en/BG/0 ", 5), "no animation");
		Play.Tap(480, 300);
		if (Play.Shown("img en/BG/0 "))
			Play.Tap(480, 300);
		Assert.False(Play.Shown("img en/BG/0 "));
	}

	// Press, hold a third of a second (PickMgr picks after 0.2 s of drag frames), drag, release.
	static void Drag(float x, float y, float tx, float ty)
	{
		Host.Down(x, y);
		for (int i = 0; i < 10; i++) {
			Host.Move(x + i, y);
			Host.Frame();
		}
		Host.Move(tx, ty);
		Host.Frame();
		Host.Frame();
		Host.Up(tx, ty);
		Host.Frame();
		Host.Frame();
	}

	// The cards shown in the six line-up slots (the right half of the troop screen).
	static List<string> LineUp()
	{
		return Play.Screen().Where(l => seed.Any(c => l.StartsWith("txt \"" + c.name + "\" ")))
			.Where(l => F(l.Split('"')[2].Trim().Split(' ')[0]) > 460).Select(l => l.Split('"')[1]).OrderBy(n => n).ToList();
	}

	// Line-up: auto-deploy, clear, cards dragged into the slots; leaving sends it, the next
	// login shows it again.
	[Fact]
	public void LineUpIsSentOnLeavingAndShownAtTheNextLogin()
	{
		string data = Home("Dee");
		Menu("en_sm_troop");
		Tutorial(6);
		Assert.Equal(new[] { "Iron Guard", "Lord of the Coast", "River Scholar" }, LineUp());
		Play.Tap("btn_TM0");
		Assert.True(Play.Until(() => LineUp().Count == 5, 2), string.Join(",", LineUp()));
		Play.Tap("btn_TM1");
		Assert.True(Play.Until(() => LineUp().Count == 0, 2), string.Join(",", LineUp()));
		foreach (string name in new[] { "Village Spear", "Hill Scout" }) {
			var (x, y) = Card(name);
			Drag(x, y, 580, 110);
		}
		Assert.Equal(new[] { "Hill Scout", "Village Spear" }, LineUp());
		Play.Tap("mBtn0");
		Assert.True(Play.Until(() => Play.Sent("UpdateHero.asp?type=3&strParam="), 5));
		string sent = Play.Server.Received.Last(r => r.Contains("UpdateHero.asp?type=3"));
		Assert.Equal(new[] { "4,1", "5,2" }, sent.Substring(sent.IndexOf("strParam=") + 9).Split('/', StringSplitOptions.RemoveEmptyEntries).OrderBy(e => e));

		// The tutorials seen before (1 and 6) do not show again.
		Relogin(data);
		Play.Tap("mBtn1");
		Play.Wait(1.5);
		Assert.False(Play.Shown("img en/P/tuto_1 "));
		Play.TapItem("en_sm_troop");
		Assert.True(Play.Until(() => LineUp().Count == 2, 5));
		Assert.False(Play.Shown("img en_6 "));
		Assert.Equal(new[] { "Hill Scout", "Village Spear" }, LineUp());
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	// Training room n (0-based): the trainee picked from the left list, the partner from the right.
	static void Train(int room, string trainee, string partner, int tutorial = 0)
	{
		See("img en/P/tr0 " + (25 + 185 * room) + " 22 ");
		Play.Wait(0.5);
		Play.Tap(57 + 185 * room, 54);
		See("img en/P/tr2 ");
		Play.Wait(1);
		TapCard(trainee);
		if (tutorial > 0)
			Tutorial(tutorial);
		TapCard(partner, true);
		See("img tr_btn2 795 438 ");
	}

	// Taps a room's button (tr_button0 cancel, 1 finish now, 2 collect), then the confirm's OK
	// when it asks, and waits for the reply's text.
	static void RoomButton(int button, bool confirm, string reply)
	{
		See("img tr_button" + button + " ");
		Play.Tap("tr_button" + button);
		if (confirm) {
			See("img cr_btnOK ");
			Play.Tap("cr_btnOK");
		}
		See("txt \"" + reply + "\"");
	}

	// Training: the five rooms from GetInfo type 8, a room bought, a training started with a
	// trainee and a partner (first out of the line-up), then cancelled, finished now, and one
	// whose time ran out collected.
	[Fact]
	public void TrainingRoomsStartCancelFinishAndCollect()
	{
		string data = Home("Eve");
		// Hill Scout and Village Spear of Iron Guard's grade: three partners for it.
		Play.Server.SetCard(4, 11, 2);
		Play.Server.SetCard(5, 11, 2);
		Relogin(data);
		Menu("en_sm_training");
		Tutorial(7);
		Assert.True(Play.Sent("GetInfo.asp?type=8&param=0"));
		Assert.Equal(2, Play.Screen().Count(l => l.StartsWith("img en/P/tr0 ")));
		Assert.Equal(3, Play.Screen().Count(l => l.StartsWith("img tr_add ")));

		Play.Tap("tr_add");
		See("txt \"Do you want to add a training field?\"");
		Play.Tap("cr_btnOK");
		See("txt \"Training room added.\"");
		Assert.True(Play.Until(() => Play.Screen().Count(l => l.StartsWith("img en/P/tr0 ")) == 3, 5));
		Assert.True(Play.Sent("UpdateUserAccount.asp?type=8&nParam=0"));

		// Cards of the line-up are refused once; released from it here, they train.
		Train(0, "Iron Guard", "River Scholar", 8);
		// Another trainee picked: its new material list has no card picked, so the material's
		// release button is off and a tap on it does nothing. Then the two cards again.
		TapCard("Hill Scout");
		Assert.True(Play.Until(() => !Play.Shown("img releaseDeploy "), 2), string.Join("\n", Play.Screen()));
		Play.Tap(592 + 20, 450 + 20);
		Play.Wait(0.5);
		TapCard("Iron Guard");
		TapCard("River Scholar", true);
		See("img releaseDeploy 592 450 ");
		Play.Tap("tr_btn0");
		Assert.Single(Play.Screen(), l => l.StartsWith("txt \"Please retry the Traning after\\ncancel the ready of card.\""));
		Play.Tap("releaseDeploy");
		Assert.True(Play.Until(() => Play.Sent("UpdateHero.asp?type=3&strParam=1,1/3,3/") && !Ctrl.theMainApp.isWaitingData(), 5));
		Play.Tap("releaseDeploy");
		Assert.True(Play.Until(() => Play.Server.Received.Last(r => r.Contains("UpdateHero.asp?type=3")).EndsWith("strParam=1,1/"), 5));
		Play.Tap("tr_btn0");
		See("txt \"Training started.\"");
		Assert.True(Play.Sent("UpdateCard.asp?type=5&param=0&strParam=1^2^3"));
		See("txt \"Iron Guard\"");

		RoomButton(0, true, "Training cancelled.");
		Assert.True(Play.Sent("UpdateCard.asp?type=7&param=1"));
		See("img tr_empty 29 92 ");

		Train(0, "Iron Guard", "Hill Scout");
		Play.Tap("tr_btn0");
		See("txt \"Training started.\"");
		RoomButton(1, true, "Training complete.");
		Assert.True(Play.Sent("UpdateCard.asp?type=8&param=1"));
		See("img tr_empty 29 92 ");

		Train(1, "Iron Guard+1", "Village Spear");
		Play.Tap("tr_btn0");
		See("txt \"Training started.\"");
		// Three hours on, the rooms shown again offer to collect.
		See("img tr_do 219 182 ");
		Idle();
		Play.Server.Pass(TimeSpan.FromHours(3));
		Play.Tap("mBtn0");
		See("img iconMail ");
		Idle();
		Play.Tap("mBtn1");
		Play.TapItem("en_sm_training");
		RoomButton(2, false, "Training complete.");
		Assert.True(Play.Sent("UpdateCard.asp?type=6&param=2"));
		See("img tr_empty 214 92 ");
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	// Gold mines (a ruler of title 2 or more): the five mines from GetInfo type 15; a guard set,
	// mining started, an upgrade started and collected, a mine bought, the next one refused.
	[Fact]
	public void GoldMinesGuardMineUpgradeAndBuy()
	{
		string data = Home("Fay");
		Play.Server.SetRuler(13, 2);
		Play.Server.Pass(TimeSpan.FromHours(2));
		Relogin(data);
		Mines();
		See("txt \"Level.1\"");
		Assert.True(Play.Sent("GetInfo.asp?type=15&param=0"));
		Assert.Equal(2, Play.Screen().Count(l => l.StartsWith("img en/P/mine ")));
		Assert.Equal(3, Play.Screen().Count(l => l.StartsWith("img tr_add ")));
		Assert.True(Play.Shown("txt \"+240\""));
		Play.Tap("en/P/mine");
		See("txt \"Select a card.\"");
		TapCard("Village Spear", true);
		See("txt \"Guard changed.\"");
		Assert.True(Play.Sent("GoldMine.asp?type=6&param=1&strParam=5^1"));
		See("txt \"Village Spear\"");
		Idle();
		Play.Tap("tr_button3");
		See("txt \"You mined 240 gold.\"");
		Assert.True(Play.Sent("GoldMine.asp?type=5&param=1&strParam="));
		See("txt \"+0\"");
		Idle();

		Play.Tap("tr_button4");
		See("txt \"Current gold mine is lv.1.\\nDo you want to upgrade?\"");
		Play.Tap("cr_btnOK");
		See("txt \"Upgrade started.\"");
		Assert.True(Play.Sent("GoldMine.asp?type=1&param=1&strParam="));
		See("img tr_button1 ");
		Idle();
		// An hour on, the mines shown again offer to collect the upgrade.
		Play.Server.Pass(TimeSpan.FromHours(1));
		Play.Tap("mBtn0");
		Mines();
		See("img tr_button2 ");
		Play.Tap("tr_button2");
		See("txt \"Upgrade complete.\"");
		Assert.True(Play.Sent("GoldMine.asp?type=2&param=1&strParam="));
		See("txt \"Level.2\"");
		Idle();

		Play.Tap("tr_add");
		See("txt \"10,000\"");
		Play.Tap("cr_btnOK");
		See("txt \"Gold mine added.\"");
		Assert.True(Play.Sent("UpdateUserAccount.asp?type=18&nParam=0"));
		Assert.True(Play.Until(() => Play.Screen().Count(l => l.StartsWith("img en/P/mine ")) == 3, 5));

		// The next mine costs 20,000, more than the 540 gold left: refused, no mine added, no gold taken.
		Idle();
		Play.Tap("tr_add");
		See("txt \"20,000\"");
		Play.Tap("cr_btnOK");
		See("txt \"Not enough gold.\"");
		Assert.True(Play.Sent("UpdateUserAccount.asp?type=18&nParam=1"));
		Assert.Equal(3, Play.Screen().Count(l => l.StartsWith("img en/P/mine ")));
		Play.Tap("mBtn0");
		See("txt \"540\" 512");
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}

	// The gold mine screen from the home screen.
	static void Mines()
	{
		See("img en/P/tactics_13 ");
		Idle();
		Play.Wait(1);
		Play.Tap("en/P/tactics_13");
		See("img tr_add ");
	}

	// Card detail from the collection: stats, a tactic chosen, the training reset, the type
	// change, and the over-level of a grade-5 card at the top level with a card of its hero.
	[Fact]
	public void CardDetailTacticResetTypeAndOverLevel()
	{
		string data = Home("Gus");
		// A ruler of title 5; Iron Guard of grade 5 at level 24, Village Spear of its hero; River
		// Scholar trained twice (+2 strength).
		Play.Server.SetRuler(13, 5);
		Play.Server.SetCard(2, 11, 5);
		Play.Server.SetCard(2, 4, 23);
		Play.Server.SetCard(5, 1, 1);
		Play.Server.SetCard(3, 19, 2);
		Play.Server.SetCard(3, 6, 2);
		Play.Server.SetTactics(4, "0,Raid,Sandstorm");	// Hill Scout with a tactic the game's table lacks
		Relogin(data);
		Menu("en_sm_heroManage");
		Tutorial(3);
		See("txt \"Hill Scout\"");
		TapCard("River Scholar+2");
		Tutorial(12);
		See("txt \"STR:30+2\\nINT:45\\nCHA:35\\nPower:3000\"");
		See("txt \"A hero of grade 2.\"");

		// The tactic Lure picked from the panel shows on the card; closing sends it.
		Play.Tap(697 + 22, 105 + 22);
		See("img en/P/tactics_4 505 286 ");
		Assert.True(Play.Shown("txt \"Lure\" 539 255"));
		// Its info with the tactics file gone from the device: the fallback text.
		System.IO.File.Delete(System.IO.Path.Combine(data, "DN_DicTactics_en"));
		Play.Tap("btnMyInfo");
		See("txt \"Not Found\"");
		Play.Tap("Not Found");
		Assert.True(Play.Until(() => !Play.Shown("txt \"Not Found\""), 5));
		Play.Tap(20, 560);
		Assert.True(Play.Until(() => Play.Sent("UpdateHero.asp?type=1&UID=3&nParam=4"), 5));
		Idle();

		// The CHA reset for 10,000 gold with 9,000: refused, the card keeps its training.
		Play.Server.SetRuler(6, 9000);
		TapCard("River Scholar+2");
		See("txt \"Traning Reset\"");
		Play.Wait(0.5);
		Play.Tap("Traning Reset");
		Play.Tap("Reset the CHA training. Cost: 10,000 Gold");
		See("txt \"10,000\" 460 261");
		Play.Tap("cr_btnOK");
		See("txt \"Not enough gold.\"");
		Assert.True(Play.Sent("UpdateCard.asp?type=14&param=3"));
		Play.Tap(480, 290);
		See("txt \"STR:30+2\\nINT:45\\nCHA:35\\nPower:3000\"");
		Play.Tap(20, 560);
		Idle();

		// Training reset (all, for nothing): the card is back to its own strength.
		TapCard("River Scholar+2");
		See("txt \"Traning Reset\"");
		Play.Wait(0.5);
		Play.Tap("Traning Reset");
		See("txt \"Reset all training. Cost: 0 Gold\"");
		foreach (string s in new[] { "STR", "INT", "CHA" })
			Assert.True(Play.Shown("txt \"Reset the " + s + " training. Cost: 10,000 Gold\""), s);
		Play.Tap("Reset all training. Cost: 0 Gold");	// the first option
		See("txt \"Are you sure want to initialize the Traning?\"");
		See("txt \"0\" 482 261");
		Play.Tap("cr_btnOK");
		See("txt \"Training reset.\"");
		See("txt \"STR:30\\nINT:45\\nCHA:35\\nPower:3000\"");
		Assert.True(Play.Sent("UpdateCard.asp?type=11&param=3"));
		Idle();

		// Type change, after its confirm: the card's type turns from 1 to 2.
		Assert.True(Play.Shown("img cardType4 350 57 "));
		Play.Tap("btnExtra0");
		See("txt \"Change military branch\"");
		Play.Tap("shop_btnBuy");
		See("txt \"Card type changed.\"");
		See("img cardType5 350 57 ");
		Assert.True(Play.Sent("UpdateCard.asp?type=10&param=3"));
		Play.Tap(20, 560);
		Idle();

		// Over-level of Iron Guard: the list offers Village Spear; it goes, the level comes.
		TapCard("Iron Guard");
		See("img en_icon_upgrade ");
		Play.Tap("Traning Reset");
		Assert.Single(Play.Screen(), l => l.StartsWith("txt \"He or She is not trained.\""));
		Play.Tap("en_icon_upgrade");
		See("txt \"Start the advance.");
		Assert.True(Play.Shown("txt \"Village Spear\" 250 217"));
		Play.Tap("cr_btnOK");
		Assert.True(Play.Until(() => Play.Sent("UpdateCard.asp?type=15&param=2&strParam=5"), 5));
		See("txt \"STR:40\\nINT:35\\nCHA:30\\nPower:33000\"");
		Assert.True(Play.Shown("txt \"Lv 1\" 435 255"));
		Play.Tap(20, 560);
		See("txt \"4/40\"");
		Assert.False(Play.Shown("txt \"Village Spear\""));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
	}
}
