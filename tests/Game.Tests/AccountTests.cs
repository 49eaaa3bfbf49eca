using System;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

// Accounts and social (JOBS.md 2, 26, 27, 31, 32, A.11, B): sign-ins through the shell and Facebook
// stand-ins with the GAME_ACCOUNT account; the Band (market 7) and Kakao (8) builds.
public class AccountTests
{
	static void NewPlayer(string name, string account = null) { Play.NewPlayer(name, account: account); }

	// A new player of the Band or Kakao build: the title waits for the sign-in button.
	static string NewSignedInPlayer(string name, string market, string account, string login, string data = null)
	{
		data = Play.Start(market: market, account: account, data: data);
		Assert.True(Play.Until(login, 30));
		Open(login, "cr_name");
		Play.Tap("cr_name");
		Assert.True(Play.Type(name));
		Open("cr_btnNext", "cr_btnOK");
		Play.Tap("cr_btnOK");
		Assert.True(Play.Until("mBtn4", 40), "no home screen:\n" + string.Join("\n", Play.Screen()));
		return data;
	}

	// Taps `name` once it has stood still (the game takes no taps while a control slides in) and
	// runs frames until `next` shows.
	static void Open(string name, string next)
	{
		string last = null;
		int still = 0;
		Assert.True(Play.Until(() => {
			string l = Play.Screen().FirstOrDefault(x => x.StartsWith("img " + name + " ") || x.StartsWith("txt \"" + name + "\""));
			still = l != null && l == last ? still + 1 : 0;
			last = l;
			return still >= 15;
		}, 10), name + " did not show:\n" + string.Join("\n", Play.Screen()));
		Play.Tap(name);
		Assert.True(Play.Until(next, 10), next + " did not show:\n" + string.Join("\n", Play.Screen()));
	}

	// The options; the Google build shows a player who has not paid the sub-menu's buttons unnamed
	// (Play.Item).
	static void Options(bool google = true)
	{
		if (!google) {
			Open("mBtn4", "en_sm_option");
			Open("en_sm_option", "op_icon0");
			return;
		}
		Open("mBtn4", Play.Item("en_sm_option"));
		Play.TapItem("en_sm_option");
		Assert.True(Play.Until("op_icon0", 10));
	}

	// The ruler's experience reaches the next title; an attack banner refreshes the record, the
	// home screen offers the promotion and after it comes the share question.
	static void Promote()
	{
		Play.Server.SetRuler(11, 300);
		Play.Server.PushTalk(0, 1, "Bandit attacked you");
		Open("bt_promotion", "en_massage0");
		Open("en_massage0", "You are promoted to Knight!!");
	}

	static void Sent(string part) { Assert.True(Play.Until(() => Play.Sent(part), 5), part + " not sent"); }

	static void NoExceptions() { Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception")); }

	// Job 31: from the options the Google+ sign-in sends RegAuthID type 1 and the button turns to
	// logout; the logout sends type 200, signs out of the shell and restarts at the title.
	[Fact]
	public void GooglePlusSignInFromOptionsThenLogoutRestarts()
	{
		NewPlayer("Al", "alice");
		Options();
		Open("btnAuth_0", "fb_logout");
		Sent("RegAuthID.asp?type=1&fb_id=GGP_alice");
		Open("fb_logout", "Logout and restart the game.");
		Sent("RegAuthID.asp?type=200");
		Assert.True(Play.Logged("Shell: GooglePlusLogout"));
		Assert.True(Play.Until("img en/BG/2 ", 5));
		NoExceptions();
	}

	// Job 31: a Facebook id that another device's account holds brings the take-over question; OK
	// sends RegAuthID type 10 and this device logs in again to that account.
	[Fact]
	public void FacebookIdLinkedElsewhereIsTakenOverAfterTheQuestion()
	{
		NewPlayer("Ann", "ann");
		Options();
		Open("btnAuth_1", "fb_logout");
		Sent("RegAuthID.asp?type=0&fb_id=ann");

		NewPlayer("Ben", "ann");
		Options();
		Open("btnAuth_1", "It's alredy registered ID.");
		Open("cr_btnOK", "txt \"Ann\"");
		Sent("RegAuthID.asp?type=10&fb_id=ann");
		NoExceptions();
	}

	// Job 31: the withdrawal asks twice, sends DelUserAccount and ends at the title with the
	// disconnect message.
	[Fact]
	public void WithdrawalAsksTwiceThenDisconnectsWithTheMessage()
	{
		NewPlayer("Cy");
		Options();
		Open("btnReset", "reset the data");
		Open("cr_btnOK", "withdrawal account");
		Open("cr_btnOK", "Account is deleted.");
		Sent("DelUserAccount.asp");
		Assert.True(Play.Until("img en/BG/2 ", 5));
		NoExceptions();
	}

	// A.11: the player's picture is looked up (Google+, https through the proxy's tunnel), loaded
	// and shown as the face on the home screen in place of the ruler's card.
	[Fact]
	public void SignedInPlayersPictureBecomesTheFace()
	{
		NewPlayer("Al", "amy");
		Assert.True(Play.Until(" 8 8 50 60", 5));	// the ruler's card
		Options();
		Open("btnAuth_0", "fb_logout");
		Open("mBtn0", "iconMail");
		Assert.True(Play.Until(" 3 8 60 60", 5));
		Sent("GET https://www.googleapis.com/plus/v1/people/amy?");
		Sent("GET http://pic.example/ggp_profile.png?sz=128");
		NoExceptions();

		// Offline, a picture that fails is tried once more with the default picture, not again and again.
		int bases = Play.Server.Received.Count(r => r.Contains("CardSam/base.png"));
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
		Ctrl.theMainApp.g_SceneMainGame.LoadPicture("GGP_off", "http://pic.example/off.png");
		Play.Until(() => false, 2);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:17480");
		Play.Until(() => false, 2);
		Assert.Equal(bases, Play.Server.Received.Count(r => r.Contains("CardSam/base.png")));
	}

	// Jobs 2 and 26, Band build: the title waits for the Band sign-in, then logs in; the invitation
	// screen lists the band and the friends not yet playing (with their pictures); inviting one
	// sends the invitation and the INVITE_FRIEND reply counts it.
	[Fact]
	public void BandBuildWaitsForSignInThenInvitesAFriend()
	{
		Play.Start(market: "7", account: "bob");
		Assert.True(Play.Until("BAND_LOGIN", 30));
		for (int i = 0; i < 150; i++)	// 5 s of game time: longer than the generic build's title wait
			Host.Frame();
		Assert.False(Play.Sent("Login.asp"));
		Open("en/P/Band/BAND_LOGIN", "cr_name");
		Sent("Login.asp?TM=7&");
		Play.Tap("cr_name");
		Assert.True(Play.Type("Bob"));
		Open("cr_btnNext", "cr_btnOK");
		Play.Tap("cr_btnOK");
		Assert.True(Play.Until("mBtn4", 40));
		Sent("RegAuthID.asp?type=3&fb_id=BAND_bob&bandName=Ym9i");

		Open("en/p/Band/icon_band", "Friend Two");
		Assert.True(Play.Shown("txt \"Band\""));
		Assert.False(Play.Shown("Friend One"));
		Assert.True(Play.Until("img c 556 176 53 53", 5));
		Assert.True(Play.Shown("txt \"0\" 297 458"));
		Open("en/P/Band/invite_on", "an invitation to Friend Two?");
		Open("cr_btnOK", "Invitation sent.");
		Assert.True(Play.Logged("Shell: sendInvitation friend2"));
		Sent("UpdateUserAccount.asp?type=15&nParam=1");
		Assert.True(Play.Until("txt \"1\" 297 458", 5));
		// The shell answers the list again, empty: its rows go.
		Assert.True(Play.Until(() => !Ctrl.theMainApp.isWaitingData() && CtrlBandFriendList.nUpdate == 0, 5));
		Play.Wait(0.5);
		Ctrl.theMainApp.g_SceneMainGame.CB_GetBandFriendList("[]");
		Assert.True(Play.Until(() => !Play.Shown("Friend Two"), 5));
		Play.Wait(0.3);
		NoExceptions();
	}

	// Jobs 2, 26 and 31, Kakao build: the Kakao sign-in logs in with the Kakao id as the device
	// id; the invitation screen lists the Kakao friends and counts an invitation; the sharing
	// consent's Withdraw leads to the withdrawal, which quits Kakao, deletes the account and, once
	// the shell has signed out, returns to the title; the same device starts again as a new player,
	// whose options in Korean have the board button.
	[Fact]
	public void KakaoBuildInvitesAFriendThenSharingConsentLeadsToWithdrawal()
	{
		string data = NewSignedInPlayer("Kim", "8", "kim", "kf_login");
		Sent("Login.asp?TM=8&UDID=FK_kim&");
		Open("en/p/Band/icon_band", "Friend Two");
		Assert.True(Play.Shown("Friend One"));
		Open("en/P/Band/invite_on", "invitation to Friend One");
		Open("cr_btnOK", "Invitation sent.");
		Assert.True(Play.Logged("Shell: sendInvitation friend1 Friend One"));
		Assert.True(Play.Until("txt \"1\" 321 458", 5));

		Open("qt_back", "iconMail");
		Options(false);
		Open("Permission to Public ", "Personal information sharing to a 3rd person");
		Open("Withdraw", "withdrawal account");
		Play.Tap("cr_btnOK");
		Sent("DelUserAccount.asp");
		Sent("RegAuthID.asp?type=401");
		Assert.True(Play.Logged("Shell: quitKakao"));
		Assert.True(Play.Until("kf_login", 10));
		NoExceptions();
		NewSignedInPlayer("Kim", "8", "kim", "kf_login", data);

		// The new player switches to Korean: the options' board button opens the fan page.
		Options(false);
		Open("English", "한국어");
		Open("한국어", "RP:0(0등)");
		Open("cr_btnOK", "img c 420 230 120 120");	// the attendance bonus, then the roulette
		Assert.True(Play.Until(() => { Play.Tap(480, 290); return !Play.Shown("img c 280 90 400 400"); }, 10));
		Open("mBtn4", "img sm_option ");
		Open("sm_option", "op_icon0");
		Play.Tap("btnBoard");
		Assert.True(Play.Until(() => Play.Logged("Shell: goFanBand"), 2));
	}

	// Job 27: signed in with Facebook, the promotion brings the share question; sharing posts to
	// the wall and the ADDSTONE reply adds the 5 elroro.
	[Fact]
	public void PromotionSharedOnFacebookAddsElroro()
	{
		NewPlayer("Al", "ava");
		Options();
		Open("btnAuth_1", "fb_logout");
		Open("mBtn0", "iconMail");
		Promote();
		Open("btnShare", "You received 5 elroro.");
		Assert.True(Play.Logged("FB.API POST /me/feed"));
		Sent("UpdateUserAccount.asp?type=11&nParam=5&strName=");
		Assert.True(Play.Until("txt \"55\" 864 39", 5));
		NoExceptions();
	}

	// Job 27, Band build: the posting button opens the failed postings from PostingList.asp; a row's
	// repost button posts it again through Band and the ADDSTONE reply adds the 5 elroro; so does the
	// share after a promotion.
	[Fact]
	public void BandPostingListAndPromotionPostedToBand()
	{
		NewSignedInPlayer("Bea", "7", "bea", "en/P/Band/BAND_LOGIN");
		Open("en/P/Band/icon_posting", "The promotion to Knight was not posted.");
		Sent("PostingList.asp?type=1&param=0");
		Open("en/P/Band/bt_posting", "btnShare2");
		Open("btnShare2", "You received 5 elroro.");
		Assert.True(Play.Logged("Shell: bandPosting [bea] is promoted to "));
		Sent("UpdateUserAccount.asp?type=11&nParam=5&strName=");
		Assert.True(Play.Until("bt_posting", 5));	// back to the list
		Play.Tap(900, 300);
		Assert.True(Play.Until(() => !Play.Shown("bt_posting"), 5));
		Assert.True(Play.Until("txt \"55\" 864 39", 5));
		Assert.True(Play.Until(() => !Play.Shown("You received 5 elroro."), 10));

		Promote();
		Open("btnShare2", "You received 5 elroro.");
		Assert.True(Play.Logged("Shell: bandPosting [bea] is promoted to Knight"));
		Assert.True(Play.Until("txt \"60\" 864 39", 5));
		NoExceptions();

		// The shop's Band tab: a posting running (BAND_REF_POST_INFO with 2 s left) covers it with
		// its countdown; once the time is up the tab shows the referrer counts again.
		Play.Tap(480, 290);
		Open("mBtn3", "en_sm_shop");
		Open("en_sm_shop", "tab_1");
		Play.Tap("tab_4");
		Play.Server.PushReply("<0+4+13+0\n<10+3+5+1+2+2\n");
		Assert.True(Play.Until("Rest of the time to next posting:00:00:0", 5));
		Play.Wait(3.5);
		Assert.True(Play.Until(() => !Play.Shown("img c 102 135 750 330") && Play.Shown("txt \"Tatal invited friends:3\""), 5),
			string.Join("\n", Play.Screen()));
		NoExceptions();
	}

	// Job 32: the board button of the home screen opens the community board in the web view, signed
	// in with the ruler's id and name.
	[Fact]
	public void CommunityBoardOpensFromHome()
	{
		NewPlayer("Di");
		Open("en/P/tactics_7", "btnWebClose");
		string rid = "" + MainApp.my.RID;
		Assert.True(Play.Logged("WebView: https://elroro.com/MobileBBS/Login.asp?param=" +
			TextFile.StringToBase64URLSafe("100\b0\b" + rid + "\bDi\ben")));
		Assert.True(Play.Shown("img c 40 85 880 480"));
		NoExceptions();
	}

	// B: XcodeBinding's calls answer; getMarket reaches the iOS shell's native entry, which answers
	// the market the shell stand-in is set to.
	[Fact]
	public void XcodeBindingAnswers()
	{
		try {
			Environment.SetEnvironmentVariable("GAME_MARKET", "8");
			Assert.Equal(8, XcodeBinding.getMarket());
			Environment.SetEnvironmentVariable("GAME_MARKET", null);
			Assert.Equal(4, XcodeBinding.getMarket());
		} finally {
			Environment.SetEnvironmentVariable("GAME_MARKET", null);
		}
		Assert.Equal("1.00.00", XcodeBinding.getVersionName());
		Assert.Equal("20131120", XcodeBinding.getVersionCode());
		Assert.Equal("ko", XcodeBinding.getLanguage());
		Assert.Equal("KR", XcodeBinding.getCountry());
		Assert.Equal(1, XcodeBinding.getInstalledGame());
		Assert.Null(XcodeBinding.CallEx<string>("f", 1));
	}
}
