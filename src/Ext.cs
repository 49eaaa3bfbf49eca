/*
 * Static helpers for text and numbers: wrapping lines, loading a localized text file into a
 * TextFile, distance, card sell prices, thousands separators, time strings, and suffix choice by a
 * string's last character.
 */
using UnityEngine;

public static class Ext
{
	private static char[] delimiter_en = new char[] { ' ', ',', '.', ';', '?', '!' };

	private static char[] delimiter_wide = new char[] { '.', '?', '!', '。' };

	public static string addLineFeed(string _str, int len)
	{
		if (_str.Length < len)
		{
			return _str;
		}
		int nPos = 0;
		char[] delimiters = (Locale.isWideChar() ? delimiter_wide : delimiter_en);
		string strResult = string.Empty;
		while (nPos < _str.Length)
		{
			int nLineLen = Mathf.Min(len, _str.Length - nPos);
			int idxDelim = _str.Substring(nPos, nLineLen).LastIndexOfAny(delimiters);
			// Each line takes up to len characters. If the last delimiter in that slice is at
			// index len/2 or later, the line ends just after it. With len 10, a delimiter at index
			// 6 gives a 7-character line, while one at index 3 is ignored.
			nLineLen = ((idxDelim < len / 2) ? nLineLen : Mathf.Min(nLineLen, idxDelim + 1));
			strResult = strResult + _str.Substring(nPos, nLineLen).Trim() + "\n";
			nPos += nLineLen;
		}
		return strResult;
	}

	public static TextFile readDownTextFile(string fileName, bool bAddLoc = true)
	{
		// Outside the Korea locale the name gets an underscore and the language appended;
		// otherwise, or when bAddLoc is false, the plain name is used.
		if (bAddLoc && !Locale.isKorea())
		{
			fileName = fileName + "_" + Locale.getLanguage();
		}
		if (!FileIO.exists(fileName))
		{
			return null;
		}
		FileIO fileIO = new FileIO();
		fileIO.open(fileName);
		TextFile textFile = new TextFile();
		string strAll = fileIO.readAll();
		textFile.setText(strAll, false);
		fileIO.close();
		return textFile;
	}

	public static float getLength(int x, int y, int x2, int y2)
	{
		int dx = Mathf.Abs(x - x2);
		int dy = Mathf.Abs(y - y2);
		return Mathf.Sqrt(dx * dx + dy * dy);
	}

	public static int getCardSellPrice(HeroCard h)
	{
		int nPrice = 0;
		int grade = h.getGrade();
		// grade indexes SELL_AMOUNT from 1, and over-level multiplies the result: grade 2 at
		// over-level 1 gives twice the second entry.
		nPrice = def.SELL_AMOUNT[grade - 1] * (h.getOverLv() + 1);
		int accExp = h.getAccExp();
		if (accExp > 0)
		{
			nPrice += accExp / 2;
		}
		return nPrice;
	}

	public static string convertMoney(this int n)
	{
		bool bNegative = false;
		if (n < 0)
		{
			n = Mathf.Abs(n);
			bNegative = true;
		}
		string str = n.ToString();
		int nDigits = 0;
		for (int i = str.Length - 1; i >= 0; i--)
		{
			// Counting from the right, a comma goes before every third digit except at the front,
			// so 1234567 becomes 1,234,567.
			if (++nDigits % 3 == 0 && i != 0)
			{
				str = str.Insert(i, ",");
				nDigits = 0;
			}
		}
		if (bNegative)
		{
			str = str.Insert(0, "-");
		}
		return str;
	}

	public static string drawTime(long n)
	{
		string str = string.Empty;
		// Above one day, the second and third '/'-separated parts of LEFT_ATTENDANCE_EVT format
		// days and leftover hours; exactly 86400 gives 24:00:00.
		if (n > 86400)
		{
			long nHours = n % 86400 / 3600;
			string[] strFormats = def.getString(defText.Type.LEFT_ATTENDANCE_EVT).Split('/');
			str = string.Format(strFormats[1], n / 86400);
			if (nHours > 0)
			{
				str = str + " " + string.Format(strFormats[2], nHours);
			}
		}
		else
		{
			str = $"{n / 3600:00}:{n % 3600 / 60:00}:{n % 60:00}";
		}
		return str;
	}

	public static string drawTime2(int n)
	{
		string str = string.Empty;
		// The cut-offs are 5, 60 and 1440: 90 gives 1 plus LOGTIME2, and 3000 gives 2 plus
		// LOGTIME3.
		if (n <= 5)
		{
			str = def.getString(defText.Type.LOGTIME0);
		}
		else if (n < 60)
		{
			str = n + def.getString(defText.Type.LOGTIME1);
		}
		else if (n < 1440)
		{
			str = n / 60 + def.getString(defText.Type.LOGTIME2);
		}
		else
		{
			str = n / 1440 + def.getString(defText.Type.LOGTIME3);
		}
		return str;
	}

	public static bool HaveBottom(string str)
	{
		if (str == null || str.Length <= 0)
		{
			return false;
		}
		return "가개갸걔거게겨계고과괘괴교구궈궤귀규그긔기까깨꺄꺠꺼께껴꼐꼬꽈꽤꾀꾜꾸꿔꿰뀌뀨끄끠끼나내냐냬너네녀녜노놔놰뇌뇨누눠눼뉘뉴느늬니다대댜댸더데뎌뎨도돠돼되됴두둬뒈뒤듀드듸디따때땨떄떠떼뗘뗴또똬뙈뙤뚀뚜뚸뛔뛰뜌뜨띄띠라래랴럐러레려례로롸뢔뢰료루뤄뤠뤼류르릐리마매먀먜머메며몌모뫄뫠뫼묘무뭐뭬뮈뮤므믜미바배뱌뱨버베벼볘보봐봬뵈뵤부붜붸뷔뷰브븨비빠빼뺘뺴뻐뻬뼈뼤뽀뽜뽸뾔뾰뿌뿨쀄쀠쀼쁘쁴삐사새샤섀서세셔셰소솨쇄쇠쇼수숴쉐쉬슈스싀시싸쌔쌰썌써쎄쎠쎼쏘쏴쐐쐬쑈쑤쒀쒜쒸쓔쓰씌씨아애야얘어에여예오와왜외요우워웨위유으의이자재쟈쟤저제져졔조좌좨죄죠주줘줴쥐쥬즈즤지짜째쨔쨰쩌쩨쪄쪠쪼쫘쫴쬐쬬쭈쭤쮀쮜쮸쯔쯰찌차채챠챼처체쳐쳬초촤쵀최쵸추춰췌취츄츠츼치카캐캬컈커케켜켸코콰쾌쾨쿄쿠쿼퀘퀴큐크킈키타태탸턔터테텨톄토톼퇘퇴툐투퉈퉤튀튜트틔티파패퍄퍠퍼페펴폐포퐈퐤푀표푸풔풰퓌퓨프픠피하해햐햬허헤혀혜호화홰회효후훠훼휘휴흐희히2459AaBbCcDdEeFfGgHhIiJjKkOoPpQqSsTtUuVvWwXxYyZz".IndexOf(str[str.Length - 1]) < 0;
	}

	public static string AddTail(string strBody, string strLeg)
	{
		if (!Locale.isKorea())
		{
			return strBody;
		}
		// When HaveBottom is true, the first character of strLeg is appended, otherwise its
		// second, so strLeg needs at least two characters.
		return strBody + ((!HaveBottom(strBody)) ? strLeg.Substring(1, 1) : strLeg.Substring(0, 1));
	}

	public static string AddTailEx(string strBody, string strLeg, string strNoneLeg)
	{
		if (!Locale.isKorea())
		{
			return strBody;
		}
		return strBody + ((!HaveBottom(strBody)) ? strNoneLeg : strLeg);
	}
}
