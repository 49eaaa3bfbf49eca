// Stand-in for the game server: the reply to each request the client sends, in the scenes and lines
// its parsers read (MainApp.parseMainText and the parse* functions; shared/PROTOCOL.md). Values
// come from the request, the player record and the seed data; no game rules beyond that.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using static GameServer.Player;

namespace GameServer
{
	public partial class Server
	{
		readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
		readonly Dictionary<string, string> files = new Dictionary<string, string>();
		readonly Dictionary<string, List<Scene>> seed = new Dictionary<string, List<Scene>>();
		long nextRid = 1001;
		/// <summary>The notice page the login reply names (scene 102), when set; Start reads it from data/Notice.txt.</summary>
		public string NoticeURL;

		/// <summary>A test's own call: sets arg `field` of the ruler block (scene 100) in every player record.</summary>
		public void SetRuler(int field, long value)
		{
			lock (players)
				foreach (Player p in players.Values)
					p.R[field] = value;
		}

		/// <summary>A test's own call: sets arg `field` of the card scene (Card: UID, hero number, the 22 attributes) of card `uid` in every player record.</summary>
		public void SetCard(long uid, int field, long value)
		{
			lock (players)
				foreach (Player p in players.Values)
					if (p.Find(uid) != null)
						p.Find(uid).A[field] = value;
		}

		/// <summary>A test's own call: sets the tactics line (a skipped field, then tactic names, comma-separated) of card `uid` in every player record.</summary>
		public void SetTactics(long uid, string tactics)
		{
			lock (players)
				foreach (Player p in players.Values)
					if (p.Find(uid) != null)
						p.Find(uid).Tactics = tactics;
		}

		/// <summary>A test's own call: the timers of every player record (training rooms, gold mines) run on by `t`.</summary>
		public void Pass(TimeSpan t)
		{
			Func<DateTime, DateTime> back = d => d == default ? d : d - t;
			lock (players)
				foreach (Player p in players.Values) {
					for (int i = 0; i < p.RoomEnd.Length; i++)
						p.RoomEnd[i] = back(p.RoomEnd[i]);
					foreach (Mine m in p.Mines) {
						m.Since = back(m.Since);
						m.UpEnd = back(m.UpEnd);
					}
				}
		}
		static readonly string[] dnFiles = { "DN_EXP", "DN_Tip", "DN_DicHero0", "DN_DicHero1", "DN_DicHero2",
			"DN_DicRuler", "DN_DicSirTitle", "DN_DicTactics", "DN_DicHelp", "DN_DicList" };

		void loadSeed(string dir)
		{
			foreach (string f in Directory.GetFiles(dir)) {
				string name = Path.GetFileName(f);
				string text = File.ReadAllText(f).Replace("\r\n", "\n");
				files[name] = text.Substring(text.IndexOf('<'));	// the first line says what the file is
				seed[name] = Scene.Parse(files[name]);
			}
		}

		public static string S(int no, params long[] a)
		{
			StringBuilder sb = new StringBuilder("<").Append(no);
			foreach (long x in a)
				sb.Append('+').Append(x);
			return sb.Append('\n').ToString();
		}

		// A question popup (scene 10 in the layout of MainApp.CreatePopupString): the text, No and Yes.
		static string question(string text)
		{
			return S(10, 11, 0, 12, 1, 13, 1) + S(11, 480, 220) + Esc(text) + "\n" + S(12, 300, 320, 2) + "cr_btnNO\n" +
				S(13, 540, 320, 2) + "cr_btnOK\n";
		}

		// Text the client filters (TextFile.load): ';' would split the line and '<' start a scene.
		public static string Esc(string s)
		{
			return s.Replace("\r", "").Replace("\n", " ").Replace("<", "").Replace(";", "&#59&");
		}

		Scene D(string file, long no)
		{
			return seed[file].Find(s => s.No == no);
		}

		List<Scene> range(string file, int from, int to)
		{
			return seed[file].FindAll(s => s.No >= from && s.No < to);
		}

		long price(int no, long i)
		{
			return D("Prices.txt", no).Arg((int)i);
		}

		long table(int no, long i)
		{
			return D("DN_EXP", no).Arg((int)i);
		}

		static long parse(string s)
		{
			long v;
			long.TryParse(s, out v);
			return v;
		}

		static List<long> uids(string s)
		{
			return s.Split('^', StringSplitOptions.RemoveEmptyEntries).Select(parse).ToList();
		}

		static string lines(IEnumerable<long> u)
		{
			return string.Concat(u.Select(x => x + "\n"));
		}

		// What the record can't pay, as the text the client shows; null when it can.
		static string lack(long[] r, long gold, long elroro, long fame = 0)
		{
			return r[GOLD] < gold ? "Not enough gold." : r[ELRORO] < elroro ? "Not enough elroro." : r[FAME] < fame ? "Not enough fame." : null;
		}

		static long secs(DateTime t)
		{
			return Math.Max(0, (long)Math.Ceiling((t - DateTime.UtcNow).TotalSeconds));
		}

		string handle(Session ss, string url)
		{
			int qi = url.IndexOf('?');
			string path = qi < 0 ? url : url.Substring(0, qi);
			Dictionary<string, string> q = new Dictionary<string, string>();
			if (qi >= 0)
				foreach (string kv in url.Substring(qi + 1).Split('&')) {
					int e = kv.IndexOf('=');
					if (e > 0)
						q[kv.Substring(0, e)] = kv.Substring(e + 1);
				}
			Func<string, string> str = k => q.ContainsKey(k) ? q[k] : "";
			Func<string, long> num = k => parse(str(k));
			Func<string, string> b64 = k => Encoding.UTF8.GetString(Convert.FromBase64String(str(k).Replace('-', '+').Replace('_', '/')));
			string[] seg = path.Split('/');
			string name = seg[seg.Length - 1];
			string lang = seg.Length > 2 ? seg[seg.Length - 2] : "en";
			Player p;

			if (name.StartsWith("DN_"))
				return download(name.Substring(0, name.Length - 4), lang, num("ver"));
			if (name == "Login.asp") {
				ss.Udid = str("UDID");
				if (!players.TryGetValue(ss.Udid, out p))
					return S(0, 1) + files["NewUser.txt"] + S(101, 3, 999);
				p.R[INSTALLED] = num("is");
				regen(p);
				string bonus = attend(p);
				return S(0, 2) + ruler(p) + bonus + (!string.IsNullOrEmpty(NoticeURL) ? S(102, 1) + NoticeURL + "\n" : "") + cards(p) + S(101, 100, 999);
			}
			if (name == "CreateRuler.asp") {
				p = newPlayer(ss.Udid, b64("name"), num("RT"));
				return S(0, 3) + S(10, 1) + "Welcome, " + Esc(p.Name) + ".\n" + ruler(p) + cards(p) + S(101, 100, 999);
			}
			if (ss.Udid == null || !players.TryGetValue(ss.Udid, out p))
				return S(0, 0);
			regen(p);
			long type = num("type");
			switch (name) {
			case "GetInfo.asp":
				return info(p, type, num("param"));
			case "UpdateUserAccount.asp":
				return account(p, type, num("nParam"), str("strName").Length > 0 ? b64("strName") : "");
			case "UpdateCard.asp":
				return card(p, type, num("param"), str("strParam"));
			case "GoldMine.asp":
				return goldMine(p, type, num("param"), str("strParam"));
			case "UpdateHero.asp":
				if (type == 1)
					p.Find(num("UID")).A[Card.SELTACTICS] = num("nParam");
				if (type == 3) {
					foreach (Card c in p.Cards)
						c.A[Card.ENTRY] = 0;
					foreach (string e in str("strParam").Split('/', StringSplitOptions.RemoveEmptyEntries)) {
						string[] f = e.Split(',');
						p.Find(parse(f[0])).A[Card.ENTRY] = parse(f[1]);
					}
				}
				return S(0, 5, type);
			case "Battle.asp":
				return battle(p, type, num("param"), type == 2 ? b64("strParam2") : type == 3 ? b64("strParam1") : "");
			case "Quest.asp":
				return quest(p, type, num("param"));
			case "QuestDaily.asp":
				return daily(p, type, num("param"));
			case "Mail.asp":
				return mail(p, type, num("param"));
			case "NotiData.asp":
				if (type == 1)
					p.R[NOTI_BATTLE] = 0;
				return S(0, 12, type, p.R[NOTI_BATTLE], p.Mail.Count, p.Quest.Count(x => x == 1), table(207, 1),
					p.Daily.Count(x => x == 1), p.Posts.Count, 0);
			case "PostingList.asp":
				return S(0, 18, 1) + string.Concat(p.Posts.Select((x, i) => S(1000 + i, x.A) + Esc(x.L[0]) + "\n"));
			case "RegAuthID.asp":
				return regAuth(ss, p, type, str("fb_id"));
			case "DelUserAccount.asp":
				players.Remove(p.Udid);
				return S(0, 15);
			case "ReviewBonus.asp":
				p.R[REVIEW] = 1;
				if (num("nType") != 1)
					return S(0, 16, 0);
				p.R[ELRORO] += price(31, 1);
				return S(0, 16, 1, p.R[ELRORO]);
			case "RankRewardText.asp":
				if (num("nType") == 1)
					return S(0, 20, 1) + string.Concat(range("Ranking.txt", 10000, 40000).Select(x => x.Text()));
				return S(0, 20, 0) + string.Concat(D("Ranking.txt", 20).L.Select(x => x + "\n"));
			case "RewardAds.asp":
				return S(0, 21) + "You received " + take(p, 2, price(31, 0)) + ".\n";
			case "RewardDailyRoulette.asp":
				return S(0, 22) + "You received " + take(p, 0, price(32, num("n"))) + ".\n";
			case "Google_Purchase.asp":
				p.R[ELRORO] += price(30, num("Type"));
				p.R[PAID] = 1;
				return S(0, 7, 4, p.R[ELRORO]) + "Purchase complete.\n";
			case "UpdateBtLog.asp":	// the revenge is taken: the row's state hides its button
				p.Logs.FindAll(l => l.A[0] == num("nUID")).ForEach(l => l.A[11] = -1);
				return null;
			case "SaveProfilePicURL.asp":
			case "SaveProfilePicURL_FK.asp":
			case "Band_Log.asp":
				return null;	// sent in the background: no reply
			}
			return S(0, 0);
		}

		// DN_List names the localized files (Ext.readDownTextFile adds "_<lang>" except for ko); each
		// file is sent whole, header "<0+6+1+version" included, or "<0+6+2" when the client has it.
		string download(string name, string lang, long ver)
		{
			string suffix = lang == "ko" ? "" : "_" + lang;
			if (name == "DN_List")
				return S(0, 6, 0) + string.Concat(dnFiles.Select(f => f + suffix + "\n"));
			if (name.EndsWith(suffix))
				name = name.Substring(0, name.Length - suffix.Length);
			if (Array.IndexOf(dnFiles, name) < 0 || D(name, 0).Arg(2) == ver)
				return S(0, 6, 2);
			return files[name];
		}

		Player newPlayer(string udid, string name, long type)
		{
			Player p = new Player { Udid = udid, Name = name, NextTurn = DateTime.UtcNow.AddSeconds(table(207, 1)) };
			D("Start.txt", 100).A.CopyTo(p.R, 0);
			p.R[RID] = nextRid++;
			p.R[TYPE] = type;
			foreach (Scene s in range("Start.txt", 10000, 20000)) {
				Card c = new Card { Created = s.L[0], Name = s.L[1], Tactics = s.L[2] };
				s.A.CopyTo(c.A, 0);
				if (c.A[Card.ISRULER] == 1)
					rulerCard(c, type);
				p.Cards.Add(c);
				p.NextUid = Math.Max(p.NextUid, c.A[Card.UID] + 1);
			}
			for (int i = 0; i < D("Start.txt", 32).Arg(0); i++)
				p.Mines.Add(new Mine { Id = i + 1, Lv = 1, Since = DateTime.UtcNow });
			p.Quest.AddRange(seed["Quests.txt"].FindAll(s => s.No % 10 == 1).Select(s => s.Arg(2)));
			p.Daily.AddRange(seed["Daily.txt"].Select(s => s.Arg(2)));
			p.Mail.AddRange(seed["Mail.txt"]);
			p.Posts.AddRange(seed["Postings.txt"]);
			// The first seed opponent has attacked the new ruler once and won: a defence row of the log.
			p.Logs.Add(log(p, seed["Opponents.txt"][0], 0, 0, battle(p, 1, seed["Opponents.txt"][0].Arg(0), "")));
			players[udid] = p;
			return p;
		}

		// RegAuthID: types 0..3 link the sign-in id to the record (a2 1: another record holds it, the
		// client asks to take that one over), 10..13 take that record over on this device, 100..400
		// unlink it and 401 (quit) too.
		string regAuth(Session ss, Player p, long type, string id)
		{
			if (type < 10) {
				Player o = players.Values.FirstOrDefault(x => x != p && x.Auth[type] == id);
				if (o == null)
					p.Auth[type] = id;
				return S(0, 14, type, o == null ? 0 : 1);
			}
			if (type < 100)
				players[ss.Udid] = players.Values.First(x => x.Auth[type - 10] == id);
			else
				p.Auth[type / 100 - 1] = null;
			return S(0, 14, type);
		}

		Scene hero(long no)
		{
			return D("DN_DicHero" + (no - 1) / 100, 1000 + no - 1);
		}

		void rulerCard(Card c, long type)
		{
			c.A[Card.HERO] = D("Start.txt", 20).Arg((int)type);
			c.Name = hero(c.A[Card.HERO]).L[0];
		}

		// A new card: the template of Start.txt scene 30 with the catalogue's S, I, C and grade.
		Card newCard(long heroNo, long uid)
		{
			Scene t = D("Start.txt", 30), h = hero(heroNo);
			Card c = new Card { Created = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Name = h.L[0], Tactics = t.L[0] };
			t.A.CopyTo(c.A, 0);
			c.A[Card.UID] = uid;
			c.A[Card.HERO] = heroNo;
			c.A[5] = h.Arg(0);
			c.A[7] = h.Arg(1);
			c.A[9] = h.Arg(2);
			c.A[Card.GRADE] = h.Arg(3);
			return c;
		}

		// The hero of a card the player gets comes in turn from Start.txt scene 31.
		Card handOut(Player p)
		{
			Scene order = D("Start.txt", 31);
			Card c = newCard(order.Arg(p.NextHero++ % order.A.Length), p.NextUid++);
			p.Cards.Add(c);
			return c;
		}

		// The first login of a day stamps the attendance (scene 200: stamps 1..7, "gold of Prices.txt
		// scene 33/first day of the stamps") and offers the roulette (scene 201: on, slot, days).
		string attend(Player p)
		{
			DateTime today = DateTime.UtcNow.Date;
			if (p.Attended == today)
				return "";
			p.Attended = today;
			long stamp = p.Days++ % 7 + 1;
			return S(200, stamp) + take(p, 0, price(33, stamp - 1)) + "/" + today.AddDays(1 - stamp).ToString("yyyy-MM-dd") + "\n" +
				S(201, 1, p.Days % 8, p.Days);
		}

		void regen(Player p)
		{
			DateTime now = DateTime.UtcNow;
			while (p.R[TURN] < table(207, 0) && now >= p.NextTurn && table(207, 1) > 0) {
				p.R[TURN]++;
				p.NextTurn = p.NextTurn.AddSeconds(table(207, 1));
			}
			if (p.R[TURN] >= table(207, 0))
				p.NextTurn = now.AddSeconds(table(207, 1));
		}

		long nextTurn(Player p)
		{
			return p.R[TURN] < table(207, 0) ? secs(p.NextTurn) : 0;
		}

		string ruler(Player p)
		{
			long[] r = (long[])p.R.Clone();
			r[PROTECTION] = secs(p.ProtectUntil);
			if (r[PROTECTION] > 0)
				r[STATUS] = 1;	// CtrlMyInfo.STATUS.PROTECTION: the bought shield runs
			r[NEXT_TURN] = nextTurn(p);
			r[NOTI_QUEST] = p.Quest.Count(x => x == 1);
			r[NOTI_DAILY] = p.Daily.Count(x => x == 1);
			r[NOTI_MAIL] = p.Mail.Count;
			r[POSTING] = p.Posts.Count;
			r[BLOCK_LVUP] = reach(p) > p.R[TITLE] ? reach(p) : 0;
			return S(100, r) + Esc(p.Name) + "\n";
		}

		// The title the ruler exp reaches in DN_EXP scenes 1000+a.
		int reach(Player p)
		{
			int t = 0;
			while (t < 5 && D("DN_EXP", 1001 + t) != null && p.R[EXP] >= table(1001 + t, 0))
				t++;
			return t;
		}

		string cards(Player p)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < p.Cards.Count; i++)
				sb.Append(p.Cards[i].Text(10000 + i, false));
			return sb.ToString();
		}

		string lineUp(Player p)
		{
			List<Card> l = p.Cards.Where(c => c.A[Card.ENTRY] > 0).OrderBy(c => c.A[Card.ENTRY]).ToList();
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < l.Count; i++)
				sb.Append(l[i].Text(10000 + i, true));
			return sb.ToString();
		}

		string team(IEnumerable<long> heroes, int scene, long type)
		{
			StringBuilder sb = new StringBuilder();
			int i = 0;
			foreach (long h in heroes.Where(x => x > 0)) {
				Card c = newCard(h, i + 1);
				c.A[Card.TYPE] = type;
				c.A[Card.ENTRY] = i + 1;
				sb.Append(c.Text(scene + i++, true));
			}
			return sb.ToString();
		}

		Scene opponent(long rid)
		{
			return seed["Opponents.txt"].Find(s => s.Arg(0) == rid) ?? seed["Opponents.txt"][0];
		}

		// Reward icons: 0 gold, 1 fame, 2 elroro.
		string take(Player p, long icon, long amount)
		{
			int[] field = { GOLD, FAME, ELRORO };
			string[] what = { "gold", "fame", "elroro" };
			if (icon < 0 || icon > 2)
				return amount.ToString();
			p.R[field[icon]] += amount;
			return amount + " " + what[icon];
		}

		string info(Player p, long type, long param)
		{
			StringBuilder sb = new StringBuilder();
			Scene start = D("Start.txt", 40), foe = D("Start.txt", 41);
			switch (type) {
			case 1:	// SINGLEGAME: own line-up, the seed's enemy line-up
				sb.Append(S(0, 4, 1, 0, p.R[TURN], nextTurn(p))).Append(lineUp(p)).Append(team(start.A, 20000, 6));
				sb.Append(S(20010)).Append(foe.L[0]).Append('\n');
				break;
			case 3:	// BATTLELOGALL, newest first
				sb.Append(S(0, 4, 3, 20));
				for (int i = 0; i < p.Logs.Count; i++) {
					BattleLog l = p.Logs[p.Logs.Count - 1 - i];
					l.A[6] = (long)(DateTime.UtcNow - l.At).TotalMinutes;	// Ext.drawTime2 reads minutes
					sb.Append(S(1000 + i, l.A)).Append(Esc(l.Name)).Append('\n');
				}
				break;
			case 4:	// BATTLELOG: the stored battle text on one line, then the two names
				BattleLog g = p.Logs.Find(x => x.A[0] == param);
				sb.Append("<0+4+4").Append(g.Reward).Append('\n').Append(g.Text).Append('\n');
				sb.Append(S(10)).Append(Esc(p.Name)).Append('\n').Append(Esc(g.Name)).Append("\n\n");
				break;
			case 5:	// RANKLIST
			case 10:	// BAND_RANKLIST
				sb.Append(S(0, 4, type, D("Ranking.txt", 10).Arg(0)));
				foreach (Scene s in range("Ranking.txt", 1000, 2000))
					sb.Append(s.Text());
				break;
			case 6:	// SINGLEGAMEINFO: progress and stars
				sb.Append(S(0, 4, 6, p.Single)).Append(S(10, p.Stars.Take((int)p.Single).ToArray()));
				break;
			case 7:	// SINGLEGAMEINFO2: param = ruler type*50 + stage in chapter + chapter*250
				long stage = param / 250 * 50 + param % 50;
				sb.Append(S(0, 4, 7, stage)).Append(team(start.A, 20000, 6));
				sb.Append(S(20010)).Append("Stage " + (stage + 1) + ": " + foe.L[0]).Append('\n');
				break;
			case 8:	// TRAINING: one scene per room, then the tables
				sb.Append(S(0, 4, 8, 0));
				for (int n = 0; n < Math.Min(p.R[TR_ROOMS], 5); n++)
					sb.Append(S(1000 + n, n + 1, p.RoomCard[n], p.RoomCard[n] > 0 ? secs(p.RoomEnd[n]) : 0, p.RoomType[n]));
				sb.Append(files["Training.txt"]);
				break;
			case 11:	// RANKUSER_INFO: the opponent row as scene 1
				sb.Append(S(0, 4, 11));
				Scene o = seed["Opponents.txt"].Find(s => s.Arg(0) == param);
				if (o != null)
					sb.Append(S(1, o.A)).Append(string.Concat(o.L.Select(x => x + "\n")));
				break;
			case 12:	// BAND_REF_POST_CHECK
				sb.Append(S(0, 4, 12, param));
				break;
			case 13:	// BAND_REF_POST_INFO
				sb.Append(S(0, 4, 13, 0)).Append(S(10, 0, 0, 0, 0, 0));
				break;
			case 15:	// GOLDMINE_BYSECOND: one scene per mine, then the tables
				sb.Append(S(0, 4, 15));
				for (int a = 0; a < p.Mines.Count && a < 5; a++) {
					Mine m = p.Mines[a];
					sb.Append(S(1000 + a, m.Id, m.Lv, (long)(DateTime.UtcNow - m.Since).TotalSeconds, m.Up ? 1 : 0,
						m.Up ? secs(m.UpEnd) : 0, m.Guard, 0, 0));
				}
				sb.Append(files["GoldMine.txt"]);
				break;
			case 102:	// FINDOPPONENT_USETURN: gold of the DN_EXP table and one turn, the next seed opponent
				if (p.R[GOLD] < table(204, param) || p.R[TURN] < 1) {	// -2: the question popup of scene 10 (shop)
					sb.Append(S(0, 4, 102, -2)).Append(question("Not enough gold or turns. Go to the shop?"));
					break;
				}
				p.R[GOLD] -= table(204, param);
				p.R[TURN]--;
				Scene op = seed["Opponents.txt"][p.NextOpponent++ % seed["Opponents.txt"].Count];
				sb.Append(S(0, 4, 102, p.R[GOLD], p.R[TURN], nextTurn(p))).Append(S(1000, op.A)).Append(string.Concat(op.L.Select(x => x + "\n")));
				break;
			case 9:	// INVITATION: the friends invited
				sb.Append(S(0, 4, 9, p.Invited));
				break;
			default:
				sb.Append(S(0, 4, type, 0));
				break;
			}
			return sb.ToString();
		}

		string account(Player p, long type, long n, string s)
		{
			long[] r = p.R;
			long cost = type == 3 ? price(10, n) : type == 5 ? price(12, n) : type == 7 ? price(14, n) : type == 12 ? price(16, 0) :
				type == 13 ? price(16, 2) : type == 14 ? price(16, 3) : type == 777 ? price(16, 1) : 0;
			// BUY_SLOT's price from DN_EXP scene 206, indexed as the client shows it
			long gold = type == 6 ? table(206, r[MAXINVEN] / 5 - 8) : type == 8 ? table(205, n) : type == 18 ? table(208, n) : type == 20 ? n : 0;
			string no = lack(r, gold, cost);
			if (no != null)	// a negative result and the text the client shows; YELL and USE_GOLD ask to go to the shop
				return S(0, 7, type, -1) + (type == 777 || type == 20 ? question(no + " Go to the shop?") : no + "\n");
			r[ELRORO] -= cost;	// the price, taken here for every case below
			r[GOLD] -= gold;
			switch (type) {
			case 1:	// USE_TURN
				r[TURN] -= n;
				return S(0, 7, 1, r[TURN], nextTurn(p), r[PURCHASED]);
			case 2:	// REFRESH: the ruler block; the client keeps its cards (no scene 1100)
				return S(0, 7, 2) + ruler(p);
			case 3:	// BUY_GOLD
				r[GOLD] += price(11, n);
				return S(0, 7, 3, r[ELRORO], r[GOLD]) + "Gold purchased.\n";
			case 5:	// BUY_PROTECTION
				p.ProtectUntil = (p.ProtectUntil > DateTime.UtcNow ? p.ProtectUntil : DateTime.UtcNow).AddSeconds(price(13, n));
				return S(0, 7, 5, 0) + "Protection purchased.\n";
			case 6:	// BUY_SLOT
				r[MAXINVEN] += 5;
				return S(0, 7, 6, r[GOLD], r[MAXINVEN]) + "Card slots added.\n";
			case 7:	// BUY_TURN
				r[PURCHASED] += price(15, n);
				return S(0, 7, 7, r[ELRORO], r[PURCHASED], r[TURN]) + "Turns purchased.\n";
			case 8:	// BUYTRAININGROOM
				r[TR_ROOMS]++;
				return S(0, 7, 8, r[GOLD], r[TR_ROOMS], 1) + "Training room added.\n";
			case 9:	// SORTINGTYPE, sent in the background: no reply
				r[SORT] = n;
				return null;
			case 10:	// PUSHALARM, sent in the background: no reply
				return null;
			case 11:	// ADDSTONE
				r[ELRORO] += n;
				return S(0, 7, 11, r[ELRORO]) + "You received " + n + " elroro.\n";
			case 12:	// RESET_WARINFO
				r[ATK] = r[ATK_WIN] = r[DEF] = r[DEF_WIN] = 0;
				return S(0, 7, 12, 0) + "War record reset.\n";
			case 13:	// RENAME: line 1 is the new name
				p.Name = s;
				return S(0, 7, 13, r[ELRORO]) + Esc(s) + "\nName changed.\n";
			case 14:	// CHANGERULER
				r[TYPE] = n;
				rulerCard(p.Cards.Find(c => c.A[Card.ISRULER] == 1), n);
				return S(0, 7, 14, r[ELRORO], n) + "Ruler changed.\n";
			case 15:	// INVITE_FRIEND: nParam friends more invited
				p.Invited += n;
				return S(0, 7, 15, p.Invited) + S(1, r[GOLD], r[FAME], r[ELRORO]) + "Invitation sent.\n";
			case 16:	// LV_UP: to the title the exp reaches, for the fame the home screen's prompt names
				int t = reach(p);
				if (t <= r[TITLE] || r[FAME] < 1000L << t - 1)
					return S(0, 7, 16, -1) + "Not enough fame for the promotion.\n";
				r[FAME] -= 1000L << t - 1;
				r[TITLE] = t;
				return S(0, 7, 16, 0);
			case 17:	// BAND_BUY_POSTING
				return S(0, 7, 17, 0) + S(1, r[GOLD], r[ELRORO]);
			case 18:	// BUY_GOLDMINE
				p.Mines.Add(new Mine { Id = p.Mines.Count + 1, Lv = 1, Since = DateTime.UtcNow });
				return S(0, 7, 18, r[GOLD], 0, 1) + "Gold mine added.\n";
			case 19:	// SET_PROTECT_TIME
				r[PROTECT_TIME] = n;
				return S(0, 7, 19, n);
			case 20:	// USE_GOLD
				return S(0, 7, 20, r[GOLD]);
			case 777:	// YELL
				return S(0, 7, 777, r[ELRORO]);
			}
			return S(0, 7, type);
		}

		// Hero level: the last DN_EXP scene 2000+a whose exp the card has reached.
		void setLevel(Card c)
		{
			int lv = 0;
			while (lv < 23 && D("DN_EXP", 2001 + lv) != null && c.A[Card.ACCEXP] >= table(2001 + lv, 0))
				lv++;
			c.A[Card.LV] = lv;
			c.A[Card.NEXTLVEXP] = table(2000 + Math.Min(lv + 1, 23), 0);
		}

		string card(Player p, long type, long param, string s)
		{
			long[] r = p.R;
			List<long> u = uids(s);
			Card c;
			string no;
			// what the record can't pay is refused with -3 and the text (the handlers ask a question that sends again for -1 and -2)
			Func<string, string> refuse = text => S(0, 8, type, -3) + S(10000) + text + "\n";
			switch (type) {
			case 1: {	// GEN: pack price and card count from Prices.txt; refused as account() refuses (no card, the text the client shows)
				if ((no = lack(r, price(1, param), price(2, param))) != null)
					return S(0, 8, 1, -1) + S(10000, 0) + no + "\n";
				r[GOLD] -= price(1, param);
				r[ELRORO] -= price(2, param);
				StringBuilder sb = new StringBuilder(S(0, 8, 1, 0) + S(10000, price(3, param)));
				for (int i = 0; i < price(3, param); i++)
					sb.Append(handOut(p).Text(10001 + i, false));
				return sb.ToString();
			}
			case 2:	// STR: "target^material^...", exp and gold per material as CtrlHeroManageTab2 shows them (DN_EXP scenes 201, 210, 200)
			case 17: {	// DIRECT_STR: param is the card, exp up to the next level
				c = p.Find(type == 2 ? u[0] : param);
				List<long> mats = type == 2 ? u.Skip(1).ToList() : new List<long>();
				long gold = 0, el = 0, exp = 0;
				if (type == 2) {
					foreach (long m in mats) {
						Card mc = p.Find(m);
						long xp = (long)(table(201, mc.A[Card.GRADE] - 1) * (table(210, mc.A[Card.TRAINLV]) / 100f));
						exp += (mc.A[Card.HERO] == c.A[Card.HERO] ? xp * 5 : xp) + mc.A[Card.ACCEXP] / 2;
						gold += table(200, mc.A[Card.GRADE] - 1) * (c.A[Card.OVER_LV] > 0 ? 2 : 1) + mc.A[Card.ACCEXP] / 2;
					}
				} else {
					el = Math.Max(1, (c.A[Card.NEXTLVEXP] - c.A[Card.EXP]) / (c.A[Card.OVER_LV] > 0 ? 10 : 20));	// the price CtrlDirectStrConfirm shows
					exp = Math.Max(0, c.A[Card.NEXTLVEXP] - c.A[Card.ACCEXP]);
				}
				if ((no = lack(r, gold, el)) != null)
					return refuse(no);
				mats.ForEach(m => p.Cards.Remove(p.Find(m)));
				c.A[Card.EXP] += exp;
				c.A[Card.ACCEXP] += exp;
				setLevel(c);
				r[GOLD] -= gold;
				r[ELRORO] -= el;
				return S(0, 8, type, 1) + S(10000, c.A[Card.UID], c.A[Card.EXP], c.A[Card.LV], c.A[Card.CP], c.A[Card.NEXTLVEXP],
					c.A[Card.ACCEXP], gold, 0, el) + lines(mats);
			}
			case 3: {	// FUSION: three cards out, one new card in; gold per material as CtrlHeroManageTab3 shows it
				long gold = u.Sum(m => table(202, p.Find(m).A[Card.GRADE] - 1));
				if ((no = lack(r, gold, 0)) != null)
					return refuse(no);
				r[GOLD] -= gold;
				foreach (long m in u)
					p.Cards.Remove(p.Find(m));
				return S(0, 8, 3, 1) + S(10000, gold, 0) + lines(u) + handOut(p).Text(10001, false);
			}
			case 4: {	// SELL: DN_EXP scene 203 by grade
				long gold = 0;
				foreach (long m in u) {
					gold += table(203, p.Find(m).A[Card.GRADE] - 1);
					p.Cards.Remove(p.Find(m));
				}
				r[GOLD] += gold;
				return S(0, 8, 4, gold) + S(10000) + lines(u);
			}
			case 5: {	// TRAINING: "room^card^material", param the option; time and fame from Training.txt by training level
				c = p.Find(u[1]);
				long mat = u.Count > 2 ? u[2] : 0;
				long fame = D("Training.txt", 2002).Arg((int)c.A[Card.TRAINLV]);
				if ((no = lack(r, 0, 0, fame)) != null)
					return refuse(no);
				p.RoomCard[u[0] - 1] = u[1];
				p.RoomType[u[0] - 1] = param;
				p.RoomEnd[u[0] - 1] = DateTime.UtcNow.AddMinutes(D("Training.txt", 2001).Arg((int)c.A[Card.TRAINLV]));
				r[FAME] -= fame;
				c.A[Card.ISTRAIN] = 1;
				p.Cards.Remove(p.Find(mat));
				return S(0, 8, 5, 0) + S(10000, u[1], mat, r[FAME]) + "Training started.\n";
			}
			case 6:	// TRAININGDONE, TRAININGCANCEL, TRAININGFINISHNOW: param is the room id
			case 7:
			case 8: {
				int room = (int)param - 1;
				long left = secs(p.RoomEnd[room]);
				long el = type == 8 && left > 0 ? left / table(207, 2) + 1 : 0;	// the price CtrlConfirmTraining shows
				if ((no = lack(r, 0, el)) != null)
					return refuse(no);
				c = p.Find(p.RoomCard[room]);
				p.RoomCard[room] = 0;
				c.A[Card.ISTRAIN] = 0;
				if (type == 7)
					return S(0, 8, 7, 0) + S(10000, c.A[Card.UID]) + "Training cancelled.\n";
				r[ELRORO] -= el;
				Scene g = D("Prices.txt", 24);
				c.A[Card.SB] += g.Arg(0);
				c.A[Card.IB] += g.Arg(1);
				c.A[Card.CB] += g.Arg(2);
				c.A[Card.TRAINLV]++;
				return S(0, 8, type, 0) + S(10000, c.A[Card.UID], c.A[Card.SB], c.A[Card.IB], c.A[Card.CB], c.A[Card.TRAINLV], r[ELRORO]) +
					"Training complete.\n";
			}
			case 10:	// CHANGE_TYPE: the next of types 0..2
				c = p.Find(param);
				if ((no = lack(r, 0, price(16, 4))) != null)
					return refuse(no);
				r[ELRORO] -= price(16, 4);
				c.A[Card.TYPE] = (c.A[Card.TYPE] + 1) % 3;
				return S(0, 8, 10, 0) + S(10000, r[ELRORO], param, c.A[Card.TYPE]) + "Card type changed.\n";
			case 11:	// RESET_TR_ALL, _SB, _IB, _CB
			case 12:
			case 13:
			case 14:
				c = p.Find(param);
				long cost = price(17, type == 11 ? 0 : 1);
				if ((no = lack(r, cost, 0)) != null)
					return refuse(no);
				r[GOLD] -= cost;
				if (type == 11 || type == 12)
					c.A[Card.SB] = 0;
				if (type == 11 || type == 13)
					c.A[Card.IB] = 0;
				if (type == 11 || type == 14)
					c.A[Card.CB] = 0;
				if (type == 11)
					c.A[Card.TRAINLV] = 0;
				return S(0, 8, type, 0) + S(10000, r[GOLD], param, c.A[Card.SB], c.A[Card.IB], c.A[Card.CB], c.A[Card.TRAINLV]) +
					"Training reset.\n";
			case 15:	// OVER_LV, OVER_LV_GO: strParam is the material
			case 16:
				c = p.Find(param);
				p.Cards.Remove(p.Find(parse(s)));
				c.A[Card.OVER_LV]++;
				c.A[Card.LV] = c.A[Card.EXP] = c.A[Card.ACCEXP] = 0;
				c.A[Card.NEXTLVEXP] = table(2001, 0);
				return S(0, 8, type, 0) + S(10000, param, c.A[Card.OVER_LV], c.A[Card.CP], c.A[Card.NEXTLVEXP]) + S(10001, parse(s));
			}
			return S(0, 8, type, -1) + S(10000) + "Not available.\n";
		}

		string goldMine(Player p, long type, long id, string s)
		{
			long[] r = p.R;
			Mine m = p.Mines.Find(x => x.Id == id);
			string head = S(0, 19, type, 0, 0);
			int top = D("GoldMine.txt", 2000).A.Length;
			// UPGRADE's fame from GoldMine.txt by level; UP_NOWFINISH's elroro, the price CtrlConfirmGoldMine shows
			long fame = type == 1 ? D("GoldMine.txt", 2001).Arg((int)m.Lv - 1) : 0;
			long left = type == 4 && m.Up ? secs(m.UpEnd) : 0;
			long el = left > 0 ? left / table(207, 3) + 1 : 0;
			string no = lack(r, 0, el, fame);
			if (no != null)	// refused as the other cases that aren't available
				return S(0, 19, type, -1, 0) + S(10000) + no + "\n";
			switch (type) {
			case 1:	// UPGRADE: fame and time from GoldMine.txt by level
				r[FAME] -= fame;
				m.Up = true;
				m.UpEnd = DateTime.UtcNow.AddMinutes(D("GoldMine.txt", 2000).Arg((int)m.Lv - 1));
				return head + S(10000, r[FAME]) + "Upgrade started.\n";
			case 2:	// UP_COMPLETED
			case 4:	// UP_NOWFINISH
				r[ELRORO] -= el;
				m.Lv = Math.Min(m.Lv + 1, top);
				m.Up = false;
				return head + S(10000, r[ELRORO]) + "Upgrade complete.\n";
			case 3:	// UP_CANCEL
				m.Up = false;
				return head + S(10000) + "Upgrade cancelled.\n";
			case 5:	// MINING: the amount the mine shows (minutes up to MAX_TIME, times level, times 2)
				long minutes = Math.Min((long)(DateTime.UtcNow - m.Since).TotalSeconds, D("GoldMine.txt", 2002).Arg(0) * 60) / 60;
				r[GOLD] += minutes * m.Lv * 2;
				m.Since = DateTime.UtcNow;
				return head + S(10000, r[GOLD]) + "You mined " + minutes * m.Lv * 2 + " gold.\n";
			case 6:	// SET_GUARDER: "card^1" assigns, "card^0" removes
				List<long> u = uids(s);
				if (p.Find(m.Guard) != null)
					p.Find(m.Guard).A[Card.GUARDER] = 0;
				m.Guard = u[1] == 1 ? u[0] : 0;
				if (p.Find(m.Guard) != null)
					p.Find(m.Guard).A[Card.GUARDER] = 1;
				return head + S(10000) + "Guard changed.\n";
			}
			return S(0, 19, type, -1, 0) + S(10000) + "Not available.\n";
		}

		// A battle log row (MB_Row2) against a seed opponent; the reward is the one of Prices.txt scene 20/21
		// in the order CtrlResult shows it (fame, gold, exp, RP), the text the stored battle on one line.
		BattleLog log(Player p, Scene op, long attack, long win, string text)
		{
			Scene w = D("Prices.txt", win == 1 ? 20 : 21);
			return new BattleLog {
				A = new long[] { p.NextLog++, op.Arg(2), attack, win, w.Arg(0), w.Arg(1), 0, Math.Min(op.Arg(1), 5), 0, op.Arg(0), op.Arg(8), 0 },
				Name = op.L[0], At = DateTime.UtcNow,
				Reward = "+" + w.Arg(1) + "+" + w.Arg(0) + "+" + w.Arg(2) + "+0+" + win + "+0",
				Text = text.Replace('<', '＜').Replace('>', '＞').Replace(';', '；').Replace('\n', '；') };
		}

		// text: for type 2 the decoded strParam2 "opUID^isWin^reply text^survivors", for type 3 the stars.
		string battle(Player p, long type, long param, string text)
		{
			long[] r = p.R;
			if (type == 1 || type == 11) {	// attack or revenge: scene 10, own line-up, the opponent's line-up
				Scene op = opponent(param);
				return S(0, 9, 1, 0) + S(10, op.Arg(0), op.Arg(2), r[RID], r[TYPE]) + Esc(op.L[0]) + "\n\n" + lineUp(p) +
					team(Enumerable.Range(9, 6).Select(i => op.Arg(i)), 20000, 0);
			}
			if (type == 2) {	// online result: rewards from Prices.txt, a battle log entry
				string[] f = text.Split('^');
				Scene op = opponent(param);
				long win = f.Length > 1 && f[1] == "1" ? 1 : 0;
				Scene w = D("Prices.txt", win == 1 ? 20 : 21);
				r[GOLD] += w.Arg(0);
				r[FAME] += w.Arg(1);
				r[EXP] += w.Arg(2);
				r[ATK]++;
				r[ATK_WIN] += win;
				p.Logs.Add(log(p, op, 1, win, f.Length > 3 ? string.Join("^", f, 2, f.Length - 3) : ""));
				// CtrlResult shows nReward 0..3 as fame, gold, exp and RP
				return S(0, 9, 2, w.Arg(1), w.Arg(0), w.Arg(2), 0, 0, 0, 0, 0, 0) + S(10, r[RID], op.Arg(0), 0) + Esc(p.Name) + "\n";
			}
			// 3 single play won, 4 lost: param is the stage
			Scene g = D("Prices.txt", type == 3 ? 22 : 23);
			long stars = type == 3 ? parse(text) : 0;
			r[GOLD] += g.Arg(0);
			r[EXP] += g.Arg(1);
			if (type == 3) {
				p.Stars[param] = Math.Max(p.Stars[param], stars);
				p.Single = Math.Max(p.Single, param + 1);
			}
			string reply = S(0, 9, type, g.Arg(0), g.Arg(1), g.Arg(2), 0, 0, stars);
			if (g.Arg(2) > 0)
				reply += handOut(p).Text(10000, false);
			return reply;
		}

		// Quests.txt: scene 1000+n*10 the category and title, 1000+n*10+1 the reward, state, progress and goal.
		string quest(Player p, long type, long param)
		{
			string tail = "";
			if (type == 2 && param >= 0 && param < p.Quest.Count && p.Quest[(int)param] == 1) {
				p.Quest[(int)param] = 2;
				if (p.R[FOCUS] == param)	// a rewarded quest is no longer the focus
					p.R[FOCUS] = -99;
				Scene b = D("Quests.txt", 1001 + param * 10);
				tail = S(10000, 0) + "You received " + take(p, b.Arg(0), b.Arg(1)) + ".\n";
			}
			if (type == 22) {	// focus quest: -100 asks, anything else sets it (daily ids +100000, -99 none)
				if (param != -100)
					p.R[FOCUS] = param;
				long f = p.R[FOCUS];
				string reply = S(0, 10, 22, f);
				if (f >= 100000) {
					Scene d = seed["Daily.txt"].Find(x => x.Arg(6) == f - 100000);
					if (d != null)
						reply += S(1000) + "Daily quest\n" + S(1001, d.A) + d.L[0] + "\n";
				} else if (f >= 0 && f < p.Quest.Count)
					reply += S(1000, D("Quests.txt", 1000 + f * 10).A) + D("Quests.txt", 1000 + f * 10).L[0] + "\n" +
						questRow(p, (int)f, 1001);
				return reply;
			}
			StringBuilder sb = new StringBuilder(S(0, 10, type, 0));
			for (int n = 0; n < p.Quest.Count; n++)
				sb.Append(D("Quests.txt", 1000 + n * 10).Text()).Append(questRow(p, n, 1001 + n * 10));
			return sb + tail;
		}

		string questRow(Player p, int n, int scene)
		{
			Scene b = D("Quests.txt", 1001 + n * 10);
			long[] a = (long[])b.A.Clone();
			a[2] = p.Quest[n];
			return S(scene, a) + string.Concat(b.L.Select(x => x + "\n"));
		}

		// Daily.txt: scenes 1000+i, reward icon and amount, state, progress, goal, hot key, quest id.
		string daily(Player p, long type, long param)
		{
			List<Scene> ds = seed["Daily.txt"];
			string tail = "";
			int k = ds.FindIndex(d => d.Arg(6) == param);
			if (type == 2 && k >= 0 && p.Daily[k] == 1) {
				p.Daily[k] = 2;
				if (p.R[FOCUS] == 100000 + param)
					p.R[FOCUS] = -99;
				tail = S(10000, 0) + "You received " + take(p, ds[k].Arg(0), ds[k].Arg(1)) + ".\n";
			}
			StringBuilder sb = new StringBuilder(S(0, 13, type, 0));
			for (int i = 0; i < ds.Count; i++) {
				long[] a = (long[])ds[i].A.Clone();
				a[2] = p.Daily[i];
				sb.Append(S(1000 + i, a)).Append(string.Concat(ds[i].L.Select(x => x + "\n")));
			}
			return sb + tail;
		}

		// Mail.txt: scenes 1000+i, mail id, reward icon, amount, read flag, expiry; sender; content.
		string mail(Player p, long type, long param)
		{
			List<string> got = new List<string>();
			foreach (Scene m in p.Mail.ToList())
				if (type == 3 || type == 2 && m.Arg(0) == param) {
					p.Mail.Remove(m);
					got.Add(take(p, m.Arg(1), m.Arg(2)));
				}
			StringBuilder sb = new StringBuilder(S(0, 11, type, 0));
			for (int i = 0; i < p.Mail.Count; i++)
				sb.Append(S(1000 + i, p.Mail[i].A)).Append(string.Concat(p.Mail[i].L.Select(x => x + "\n")));
			if (got.Count > 0)
				sb.Append(S(10000)).Append("You received " + string.Join(", ", got) + ".\n");
			return sb.ToString();
		}
	}
}
