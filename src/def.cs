using System;
using System.Text;

/// <summary>
/// Game-wide settings, tables filled from the DN_EXP data file, text lookups by language and the
/// byte encodings of the network protocol.
/// </summary>
public class def
{
	//---- build and platform
	/// <summary>
	/// The store the app was built for (GameManager.Market), read from the app shell at start.
	/// The Band and Kakao builds have their own values.
	/// </summary>
	public static int MARKET;
	const int MARKET_BAND = 7;
	const int MARKET_KAKAO = 8;

	public static bool isBandApp() { return MARKET == MARKET_BAND; }
	public static bool isKakaoApp() { return MARKET == MARKET_KAKAO; }

	/// <summary>
	/// True when not running on a device (Android or iPhone).
	/// </summary>
	public static bool bEditor;
	public static bool bSupportLang;
	public static bool bEnableTestPageUrl;

	//---- from the login reply
	public static int IS_PROMOTION;
	public static int REVISION_CODE;
	public static int PROTECTION_DATA;

	//---- from DN_EXP (MainApp.gameSyncSvrFile)
	/// <summary>
	/// Indexed by card grade - 1.
	/// </summary>
	public static int[] UPGRADE_NEEDGOLD = new int[5];
	public static int[] UPGRADE_EXP = new int[5];
	public static int[] FUSION_NEEDGOLD = new int[5];
	public static int[] SELL_AMOUNT = new int[5];
	/// <summary>
	/// Indexed by the ruler level (nSirTitle).
	/// </summary>
	public static int[] FIND_OP_AMOUNT = new int[6];
	public static int[] TRAININGROOM_AMOUNT = new int[3];
	public static int[] SLOTEXPAND_AMOUNT = new int[32];
	public static int[] GOLDMINE_AMOUNT = new int[3];
	/// <summary>
	/// Same length as defText.txtRulerLevel and defText.txtHeroLevel, which are filled with them.
	/// </summary>
	public static int[] LVUP_RULEREXP = new int[6];
	public static int[] LVUP_HEROEXP = new int[24];
	/// <summary>
	/// Experience factor by training level, 0..MAX_TR_LV.
	/// </summary>
	public static float[] TR_EXP;
	public static int MAX_TURN;
	/// <summary>
	/// Seconds until the next turn.
	/// </summary>
	public static int NEXT_TURNTIME;
	/// <summary>
	/// Seconds of training time that one stone buys.
	/// </summary>
	public static int TR_NEEDSTONE;
	public static int GM_NEEDSTONE;
	public static int MAX_TR_LV;
	public static int REWARD_ADS_TYPE;
	public static string REWARD_ADS_MSG;

	/// <summary>
	/// Card number of each ruler type; its picture is 499 + the number in MSR bundle 1 (the same
	/// numbers as Ruler.setInfo).
	/// </summary>
	public static int[] RULER_ID = { 128, 118, 173, 77, 33 };

	//---- resources
	/// <summary>
	/// Atlas slots: 0 canvas, 2 Korean UI, 3 default (English) UI, 4 Japanese, 5 simplified and 6
	/// traditional Chinese UI.
	/// </summary>
	public static string[] strAtlasName = { "canvas", "ui", "ui_ko", "ui_en", "ui_ja", "ui_cn", "ui_tw" };
	/// <summary>
	/// Name of the MSR resource pack and its version file; Kakao builds append "FK".
	/// </summary>
	public static string strMsrName = "GameRes";

	public enum KEY_ACTION { PRESS, DRAG, RELEASE }

	public static class State
	{
		public const int SHOP = 32;		// MainApp.GState.SHOP
	}

	//---- texts
	public static string getString(defText.Type type)
	{
		return getString(Locale.getLocale(), type);
	}

	public static string getString(int lang, defText.Type type)
	{
		return defText.txtRes[lang, (int)type];
	}

	public static string getStringRulerName(int type)
	{
		return defText.strRulerName[Locale.getLocale(), type];
	}

	/// <summary>
	/// n is the tactic + 1; 0 is the "none" entry.
	/// </summary>
	public static string getStringTacticsDisplay(int n)
	{
		return defText.txtTactics[Locale.getLocale(), n];
	}

	public static string getRulerLevel(int lv)
	{
		return defText.txtRulerLevel[lv];
	}

	public static string getHeroLevel(int lv)
	{
		return defText.txtHeroLevel[lv];
	}

	/// <summary>
	/// The rank with its suffix, e.g. "3등", or "1st", "2nd", "3rd", "4th" in English.
	/// </summary>
	public static string getRankText(int rank)
	{
		if (Locale.getLocale() == Locale.EN && rank > 0 && rank < 4)
		{
			string[] strRanking = { "st", "nd", "rd" };
			return Ext.convertMoney(rank) + strRanking[rank - 1];
		}
		return Ext.convertMoney(rank) + getString(defText.Type.RANK);
	}

	/// <summary>
	/// Shortens n with the largest unit of NUMBER_UNIT it reaches. Slot i of NUMBER_UNIT is the
	/// unit of 10^i, so 12345 gives "1만" in Korean and "12K" in English.
	/// </summary>
	public static string getShortNumber(int n)
	{
		string[] unit = getString(defText.Type.NUMBER_UNIT).Split('/');
		long p = 1;
		for (int i = 1; i < unit.Length; i++) p *= 10;
		for (int i = unit.Length - 1; i > 0; i--, p /= 10)
		{
			if (unit[i].Length > 0 && n >= p)
				return (n / p) + unit[i];
		}
		return n.ToString();
	}

	/// <summary>
	/// Milliseconds since 1970-01-01 UTC.
	/// </summary>
	public static long getSystemTime()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}

	//---- checksum and protocol encoding
	static uint[] crcTable;

	/// <summary>
	/// CRC-32 (polynomial 0xEDB88320) of buf[off..off+len), started from seed instead of
	/// 0xFFFFFFFF; with seed 0xFFFFFFFF it is the standard CRC-32.
	/// </summary>
	public static int crc(byte[] buf, int off, int len, uint seed)
	{
		if (crcTable == null)
		{
			uint[] t = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				t[n] = c;
			}
			crcTable = t;
		}
		uint h = seed;
		for (int i = off; i < off + len; i++)
			h = crcTable[(h ^ buf[i]) & 0xff] ^ (h >> 8);
		return (int)(h ^ 0xFFFFFFFF);
	}

	static byte[] netKey = Encoding.UTF8.GetBytes("NET_KEY_20120821");
	static byte[] otp = makeOtp(20120821);

	static byte[] makeOtp(int seed)
	{
		byte[] b = new byte[256];
		new System.Random(seed).NextBytes(b);
		return b;
	}

	/// <summary>
	/// Encodes buf[off..off+len) in place: each byte gets a pad byte added, picked by the running
	/// sum of the key bytes (RMS's way of picking, with the network key netKey and the pad seeded by
	/// 20120821). Each call starts the keystream anew.
	/// </summary>
	public static void encryptBuffer(byte[] buf, int off, int len)
	{
		int keyLen = netKey.Length;
		int keySum = 0;
		for (int i = 0; i < len; i++)
		{
			keySum += netKey[i % keyLen];
			buf[off + i] += otp[keySum & 0xff];
		}
	}

	/// <summary>
	/// The inverse of encryptBuffer.
	/// </summary>
	public static void decryptBuffer(byte[] buf, int off, int len)
	{
		int keyLen = netKey.Length;
		int keySum = 0;
		for (int i = 0; i < len; i++)
		{
			keySum += netKey[i % keyLen];
			buf[off + i] -= otp[keySum & 0xff];
		}
	}
}
