// Stands in for the app shell (the Android activity behind UnityPlayer.currentActivity that the game
// reaches through AndroidJavaObject.Call). It answers each method name the game calls; notices are
// accepted and logged. Answers that the real shell sends back by UnitySendMessage go to the object
// "_SceneManager" (the name the game itself passes with bandPosting) on the next frame.
// Settings: GAME_MARKET (getMarket, default 4, Google Play's value: def.MARKET==4 goes with the
// Google+ sign-in), GAME_ACCOUNT (the account that sign-ins answer; not logged in when unset).
// Purchases answer unpaid (GoogleInAppCancel) unless a test sets PayNextPurchase.
using System;

namespace UnityEngine.StandIn
{
	public static class Shell
	{
		const string Target = "_SceneManager";
		const string Pic = "http://pic.example/";

		// A test's own call may set it: the next purchase answers paid, then it is cleared.
		public static bool PayNextPurchase;

		static bool googlePlus, kakao, band;

		internal static string Account()
		{
			string a = Environment.GetEnvironmentVariable("GAME_ACCOUNT");
			return string.IsNullOrEmpty(a) ? null : a;
		}

		static string Id(string prefix) { return Account() == null ? string.Empty : prefix + Account(); }

		internal static void Reset() { PayNextPurchase = false; googlePlus = kakao = band = false; }

		static void Send(string target, string method, string arg)
		{
			Host.Later(() =>
			{
				GameObject g = GameObject.Find(target);
				if (g == null) Debug.Log("Shell: no object " + target + " for " + method);
				else g.SendMessage(method, arg);
			});
		}

		static void Log(string method, object[] args)
		{
			string s = "Shell: " + method;
			if (args != null) foreach (object a in args) s += " " + a;
			Debug.Log(s);
		}

		internal static object Call(string method, object[] args)
		{
			switch (method)
			{
				// answers
				case "getMarket":
					string m = Environment.GetEnvironmentVariable("GAME_MARKET");
					return string.IsNullOrEmpty(m) ? 4 : int.Parse(m);
				case "isSupportLang": return true;
				case "isTestPageURL": return false;
				case "getCountry": return "US";
				case "getVersionName": return "1.02.02";
				case "getInstalledGame": return 0;
				case "getRefer": return string.Empty;
				case "getReceiptURL": return string.Empty;
				case "GooglePlusIsLoggedin": return googlePlus;
				case "KakaoIsLoggedin": return kakao;
				case "BandIsLoggedin": return band;
				case "GetBandUserName": return band ? Account() : string.Empty;
				case "GetKakaoUserName": return kakao ? Account() : string.Empty;
				case "GetBandUserKey": return band ? Id("BAND_") : string.Empty;
				case "GetKakaoUserID": return kakao ? Id("FK_") : string.Empty;
				case "GetBandAccessToken": return band ? "token_" + Account() : string.Empty;
			}
			Log(method, args);
			switch (method)
			{
				// answered by a message on the next frame
				case "checkPermission": Send(Target, "onGranted", string.Empty); break;
				case "doPurchase":
					if (PayNextPurchase)
					{
						PayNextPurchase = false;
						Send(Target, "GoogleInAppResult", "{\"orderId\":\"standin.1\",\"productId\":\"item" + args[0] + "\"}\b" + args[0] + "\bsignature");
					}
					else Send(Target, "GoogleInAppCancel", string.Empty);
					break;
				case "showUnityAds": Send(Target, "VideoAdsCompleted", "NO"); return true;
				// the shell asks whether to allow ads (the SetAdsReleaseTexts texts); the stand-in answers as a user who says yes
				case "createAdsReleasePopup": Send(Target, "ReleaseAds", string.Empty); break;
				case "GooglePlusLogin": googlePlus = Account() != null; Send(Target, "CB_GGLoginCompleted", Id("GGP_")); break;
				case "KakaoLogin": kakao = Account() != null; Send(Target, "CB_KakaoLoginCompleted", Id("KKO_")); break;
				case "loginBand": band = Account() != null; Send(Target, "CB_BandLoginCompleted", Id("BAND_")); break;
				case "loginKakao": kakao = Account() != null; Send(Target, "CB_BandLoginCompleted", Id("FK_")); break;
				case "GooglePlusLogout": googlePlus = false; break;
				case "KakaoLogout": kakao = false; break;
				// the Kakao build waits for the shell to say it has signed out
				case "logoutKakao": case "quitKakao": kakao = false; Send(Target, "disconn", string.Empty); break;
				case "logoutBand": case "quitBand": band = false; break;
				case "getKakaoFriends":
					Send(Target, "CB_GetKakaoFriendList",
						"friend1\bFriend One\bfalse\btrue\btrue\b" + Pic + "friend1.png\n" +
						"friend2\bFriend Two\bfalse\btrue\bfalse\b" + Pic + "friend2.png");
					break;
				case "getFriendList":
					Send(Target, "CB_GetBandFriendList",
						"[{\"is_app_member\":true,\"message_allowed\":true,\"profile_image_url\":\"" + Pic + "friend1.png\",\"user_key\":\"friend1\",\"name\":\"Friend One\"}," +
						"{\"is_app_member\":false,\"message_allowed\":true,\"profile_image_url\":\"" + Pic + "friend2.png\",\"user_key\":\"friend2\",\"name\":\"Friend Two\"}]");
					break;
				case "getBandList":
					Send(Target, "CB_GetBandList",
						"[{\"member_count\":3,\"is_school_band\":false,\"is_guild_band\":false,\"cover_image_url\":\"" + Pic + "band1.png\",\"band_key\":\"band1\",\"name\":\"Band\"}]");
					break;
				case "sendInvitation":
					if (args.Length == 1) Send(Target, "CB_BandInviteResult", "{\"result\":\"SUCCESSED\"}");
					else Send(Target, "CB_KakaoInviteResult", "SUCCESSED");
					break;
				case "bandPosting": Send((string)args[3], (string)args[4], "SUCCESSED," + args[1] + "," + args[2]); break;
				// every other name is a notice: accepted and logged
			}
			return null;
		}
	}
}
