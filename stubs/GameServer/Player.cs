// Stand-in for the game server: the player record kept in memory per UDID, and the scenes of the
// seed data (stubs/GameServer/data, in the text format the client reads).
using System;
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
	// One "<N+arg+arg" header and the lines under it.
	class Scene
	{
		public int No;
		public long[] A;
		public List<string> L = new List<string>();

		public long Arg(int i)
		{
			return i >= 0 && i < A.Length ? A[i] : 0;
		}

		public string Text()
		{
			return Server.S(No, A) + string.Concat(L.ConvertAll(l => l + "\n"));
		}

		public static List<Scene> Parse(string text)
		{
			List<Scene> list = new List<Scene>();
			foreach (string chunk in text.Replace("\r\n", "\n").Split('<')) {
				if (chunk.Length == 0)
					continue;
				List<string> lines = new List<string>(chunk.Split('\n'));
				if (lines[lines.Count - 1].Length == 0)
					lines.RemoveAt(lines.Count - 1);
				string[] head = lines[0].TrimEnd('>').Split('+');
				Scene s = new Scene { No = int.Parse(head[0]), A = new long[head.Length - 1] };
				for (int i = 1; i < head.Length; i++)
					s.A[i - 1] = long.Parse(head[i]);
				s.L = lines.GetRange(1, lines.Count - 1);
				list.Add(s);
			}
			return list;
		}
	}

	// A hero card: UID, hero number, then the 22 attributes in the order HeroCard reads them.
	class Card
	{
		public const int UID = 0, HERO = 1, ISRULER = 2, TYPE = 3, LV = 4, SB = 6, IB = 8, CB = 10, GRADE = 11, CP = 12,
			SELTACTICS = 13, ENTRY = 14, EXP = 15, NEXTLVEXP = 16, ACCEXP = 17, ISTRAIN = 18, TRAINLV = 19, GUARDER = 21, OVER_LV = 22;
		public long[] A = new long[24];
		public string Created, Name, Tactics;

		// Server format (line 1 the creation date) or battle format (line 1 the tactics random value).
		public string Text(int scene, bool battle)
		{
			return Server.S(scene, A) + (battle ? "0" : Created) + "\n" + Server.Esc(Name) + "\n" + Tactics + "\n";
		}
	}

	class Mine
	{
		public long Id, Lv, Guard;
		public bool Up;
		public DateTime Since, UpEnd;
	}

	class BattleLog
	{
		public long[] A;	// MB_Row2: UID, ruler type, attack, success, gold, fame, time, title, 0, RID, grade, state
		public string Name, Text, Reward;
		public DateTime At;
	}

	class Player
	{
		// Scene 100 of the ruler block (Ruler.setInfo).
		public const int RID = 0, TYPE = 1, ATK = 2, ATK_WIN = 3, DEF = 4, DEF_WIN = 5, GOLD = 6, ELRORO = 8, PROTECTION = 9, STATUS = 10,
			EXP = 11, FAME = 12, TITLE = 13, MAXINVEN = 14, TURN = 16, NEXT_TURN = 17, NOTI_QUEST = 18, NOTI_MAIL = 19,
			TR_ROOMS = 21, PURCHASED = 22, NOTI_BATTLE = 23, SORT = 24, REVIEW = 26, BLOCK_LVUP = 27, NOTI_DAILY = 28, PROTECT_TIME = 31,
			POSTING = 29, PAID = 30, INSTALLED = 33, FOCUS = 34;
		public string Udid, Name;
		public long[] R = new long[36];
		public List<Card> Cards = new List<Card>();
		public List<Mine> Mines = new List<Mine>();
		public long[] RoomCard = new long[5];
		public long[] RoomType = new long[5];	// the option each room's training was started with
		public DateTime[] RoomEnd = new DateTime[5];
		public List<long> Quest = new List<long>(), Daily = new List<long>();
		public List<Scene> Mail = new List<Scene>();
		public List<Scene> Posts = new List<Scene>();	// failed Band postings: a0 the posting type, line 1 the text
		public long Invited;	// the friends invited (Band or Kakao)
		public string[] Auth = new string[4];	// the linked sign-in ids: 0 Facebook, 1 Google+, 2 Kakao, 3 Band or Kakao app
		public List<BattleLog> Logs = new List<BattleLog>();
		public long Single;
		public long[] Stars = new long[250];
		public long NextUid, NextLog = 501;
		public int NextOpponent, NextHero;
		public DateTime NextTurn, ProtectUntil;
		public DateTime Attended;	// the day of the last attendance stamp
		public long Days;	// the days attended

		public Card Find(long uid)
		{
			return Cards.Find(c => c.A[Card.UID] == uid);
		}
	}
}
