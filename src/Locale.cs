/*
 * Maps locale codes 0 to 4 to short language codes and to system language names kept in two
 * parallel arrays, and holds the current locale in static state. getLanguage's short code names
 * the Resources folder used by Image2D.loadTexture.
 */
using System;

public class Locale {
    public const int KO = 0;
    public const int EN = 1;
    public const int JA = 2;
    public const int CN = 3;
    public const int TW = 4;

    private static string[] txtLocale = {"ko","en","ja","cn","tw" };
    private static string[] txtMap = { "korean", "english", "japanese", "chinesesimplified", "chinesetraditional" };

    private static int curLoc = KO;

    public static string strDefaultLanguage = "ko";
	public static void setLocale(int loc) {
        curLoc = loc;
	}
    public static int getLocale() {
		return curLoc;
	}

    /// <summary>
    /// Compares the lowercased system language with both tables, so "Japanese" matches "japanese"
    /// at index 2. An unmatched language gives EN, and turning language support off forces KO.
    /// </summary>
    public static int getDefaultLocale()
    {
        if (!def.bSupportLang) return KO;

        string str = string.Empty;
        if (str.Length == 0)
        {
            str = UnityEngine.Application.systemLanguage.ToString().ToLower();
        }
        for (int i = 0; i < txtLocale.Length; i++)
        {
            // Entries that begin with "@" are skipped.
            if( txtLocale[i].StartsWith("@")) continue;
            if (txtMap[i].CompareTo(str) == 0 || txtLocale[i].CompareTo(str) == 0)
            {
                return i;
            }
        }
        
        return EN;
    }
    public static string getLanguage() {
        return txtLocale[curLoc];
    }

    public static bool isKorea()
    {
        return (curLoc == KO);
    }
    public static bool isWideChar()
    {
        return (curLoc == KO || curLoc == JA || curLoc == CN || curLoc == TW);
    }
}
