using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene host that relays native plugin messages (purchases, ads, logins, friend lists) into
/// MainApp and caches profile and band pictures on the main thread.
/// </summary>
public class SceneMainGame : GameManager 
{
    public MainApp		theMainApp;

	public static cb_CompletedGGLogin  cbCompletedGGLogin = null;
    public static cb_CompletedKakaoLogin cbCompletedKakaoLogin = null;
    public static cb_GetKakaoPic cbGetKakaoPic = null;
	public static cb_CompletedBandLogin cbCompletedBandLogin = null;
	public static cb_CompletedBandPosting cbCompletedBandPosting = null;

	public Dictionary<string/*fid*/, Texture2D/*image*/>	bandImages = new Dictionary<string, Texture2D>();
    public Dictionary<string/*fid*/, Texture2D/*image*/>    friendImages = new Dictionary<string, Texture2D>();
	public List<BandFriend> 			bandFriends = new List<BandFriend>();
	public List<BandClass> 		 	 	bandList = new List<BandClass>();

    public delegate void cb_CompletedGGLogin(string a);
    public delegate void cb_CompletedKakaoLogin(string a);
    public delegate void cb_GetKakaoPic(string url);
	public delegate void cb_CompletedBandLogin(string a);
	public delegate void cb_CompletedBandPosting(string a);
	public delegate void cb_CompletedBandRefPosting(string a);


	override public void onStart()
	{	
        // The market must be read before base.onStart and MainApp start, since later setup may
        // branch on def.MARKET.
        def.MARKET = GameManager.CallAndroidFunc<int>("getMarket");

        base.onStart(); 
		theMainApp = new MainApp();
		theMainApp.onStart(this);
		// MainApp is forced into state 2 right after its own onStart, so any state that onStart
		// sets is overridden.
		theMainApp.nGameState = 2;
		// Keeps the game loop and network running while a native login, store or ad screen covers
		// the app.
		Application.runInBackground = true;
	}
	
			
	override public void onDraw()
	{		
		// Drawing waits for isPrepared so MainApp is not painted before the base manager finishes
		// loading.
		if(isPrepared() == false) return;		
		theMainApp.onPaint();
	}

	override public void onGUI()
	{			
		if(isPrepared() == false) return;
		theMainApp.onGUI();
	}
		
	override public bool onPressed(int px, int py)
	{
		return theMainApp.onPressed(px, py);
	}

	override public bool onDragged(int px, int py)
	{
		return theMainApp.onDragged(px, py);
	}
	
	
	override public bool onReleased(int px, int py)
	{
		return theMainApp.onReleased(px, py);
	}	

	override public void onPause()
	{
		bPause = true;
	}

	override public void onResume()
	{
		bPause = false;
	}

	public void disconn()
	{
		theMainApp.disconnected(null);
	}

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// The native side sends product, code and a third field joined by backspace characters; at
    /// least three parts are required or indexing throws.
    /// </summary>
    public void GoogleInAppResult(string strComposition)
    {
        string[] x = strComposition.Split(new char[]{'\b'});
        int nCode = int.Parse(x[1]);

        // A negative code means the purchase did not go through and is ignored here, so the wait
        // screen stays up.
        if (nCode >= 0)
        {
            theMainApp.GoogleUpdatePurchased(nCode, x[0], x[2]);
        }
    }

    public void GoogleInAppCancel()
    {
		MyDebug.Log(">>>>>>>>>>>> GoogleInAppCancel");
        theMainApp.wait4Data(false);
    }
  
    /// <summary>
    /// "YES" means the video was skipped, so no reward is requested; anything else asks the server
    /// for the reward while the wait screen shows.
    /// </summary>
    public void VideoAdsCompleted(string strSkip)
    {
        if (strSkip.CompareTo("YES") == 0)
        {
            theMainApp.wait4Data(false);
        }
        else
        {
            theMainApp.wait4Data(true);
            theMainApp.net.ReqURL("RewardAds.asp?T=" + def.REWARD_ADS_TYPE);
        }
    }

    public void ReleaseAds()
    {
        theMainApp.bBlockAds = false;
        theMainApp.saveConfiguration();
        // Scene 100 is entered after the ad block flag is cleared and saved, so the new setting
        // persists first.
        theMainApp.nScene = 100;
    }

    public void sndBGMPause()
    {
        Ctrl.theSoundMgr.bgAudio.mute = true;
    }

    public void sndBGMResume()
    {
        Ctrl.theSoundMgr.bgAudio.mute = false;
    }
	
	public void CB_GGLoginCompleted(string accountName)
    {
		MyDebug.Log(">>>>>>>> CB_GGLoginCompleted :"+cbCompletedGGLogin);
        if (cbCompletedGGLogin != null) cbCompletedGGLogin(accountName);
    }

    public void CB_KakaoLoginCompleted(string accountName)
    {
        MyDebug.Log(">>>>>>>> CB_KakaoLoginCompleted :" + cbCompletedKakaoLogin);
        if (cbCompletedKakaoLogin != null) cbCompletedKakaoLogin(accountName);
    }

    public void CB_GetKakaoPic(string url)
    {
        MyDebug.Log(">>>>>>>> CB_GetKakaoPic :" + cbGetKakaoPic);
        if (cbGetKakaoPic != null) cbGetKakaoPic(url);
    }

	public void CB_BandLoginCompleted(string accountName)
	{
		MyDebug.Log(">>>>>>>> CB_BandLoginCompleted :"+cbCompletedBandLogin);
		if (cbCompletedBandLogin != null) cbCompletedBandLogin(accountName);
	}

	public void CB_BandCompletedPosting(string msg)
	{
		MyDebug.Log(">>>>>>>> CB_BandCompletedPosting :"+msg);
		if (cbCompletedBandPosting != null) cbCompletedBandPosting(msg);
	}

    /// <summary>
    /// Picks the picture source by id prefix: GGP_, BAND_, FK_, KKO_, a raw http URL, or a Facebook
    /// id. Prefixed ids only resolve a URL and hand off to LoadPicture, which skips ids already
    /// cached.
    /// </summary>
    IEnumerator GetTexture(string fid) 
	{
		// The short delay spreads out requests when many friends' pictures are asked for in one
		// frame.
		yield return new WaitForSeconds(0.1f);

		string strElroroPicURL = "http://game.example/CardSam/loadBandPic.asp";
		if (def.isKakaoApp())
		{
			strElroroPicURL = "http://game.example/CardSam/loadKakaoPic.asp";
		}

		WWW url;

		if (fid.StartsWith("GGP_"))
		{
			// Strips the four-character "GGP_" prefix to get the account id.
			string id = fid.Substring(4);
			string GoogleAccountInfoURL = "https://www.googleapis.com/plus/v1/people/"+id+"?"+"fields=image&key=YOUR_GOOGLE_API_KEY";
			url = new WWW(GoogleAccountInfoURL);
			yield return url;
			JsonData jData = JsonMapper.ToObject(url.text);			
			// Asks for the 128-pixel variant by rewriting the size parameter, e.g. "sz=50" becomes
			// "sz=128".
			LoadPicture(fid, jData["image"]["url"].ToString().Replace("sz=50","sz=128"));
		}
		else if (fid.StartsWith("BAND_"))
		{
			string id = fid.Substring(5);
			string urlPic = string.Empty;

			if (def.isBandApp()) {
				string GGAccountURL = "http://gapi.band.us/3rd/v1/profile?access_token=" + theMainApp.GetBandAccessToken()
						+ "&user_key=" + id;
				
				url = new WWW(GGAccountURL);
				yield return url;			
				if (url.text.Length > 0)
				{
					JsonData jData = JsonMapper.ToObject(url.text);
					string resultCode = jData["result_code"].ToString();
					
					if (resultCode == "1")
					{
						urlPic = jData["result_data"]["profile_image_url"].ToString();
					}
				}
			} else {
				url = new WWW(strElroroPicURL+"?id="+fid);
				yield return url;
				urlPic = url.text;
			}

			// An empty lookup result falls back to the shared default picture so the slot is never
			// left blank.
			if (urlPic.Length <= 0) {
				urlPic = "http://game.example/CardSam/base.png";
			}

			// The size parameter is appended only when the URL has no query yet, otherwise
			// "?type=s75" would form a second query string.
			if (urlPic.IndexOf("?") >= 0)
				LoadPicture(fid, urlPic);
			else
				LoadPicture(fid, urlPic+"?type=s75");
		}
		else if (fid.StartsWith("FK_"))
		{
			string urlPic = string.Empty;
			// The FK_ id is sent URL-safe Base64 encoded so non-ASCII names survive the query
			// string.
			url = new WWW("http://game.example/CardSam/loadKakaoPicUTF.asp?id="+TextFile.StringToBase64URLSafe(fid));
			yield return url;
			urlPic = url.text;

			if (urlPic.Length <= 0) {
				urlPic = "http://game.example/CardSam/base.png";
			}
			
			LoadPictureFK(fid, urlPic);
		}
		else if (fid.StartsWith("KKO_"))
		{
			string urlPic = string.Empty;
			url = new WWW(strElroroPicURL+"?id="+fid);
			yield return url;
			urlPic = url.text;
			
			if (urlPic.Length <= 0) {
				urlPic = "http://game.example/CardSam/base.png";
			}
			
			LoadPicture(fid, urlPic);
		}		
		else
		{
			if (fid.StartsWith("http://")) {
				url = new WWW(fid);
			} else {
				// Ids of one character or less cannot be a profile id and get the default picture.
				if (fid.Length > 1)
					url = new WWW("http://graph.facebook.com/"+fid+"/picture?height=64&width=64");
				else
					url = new WWW("http://game.example/CardSam/base.png");
			}
			yield return url;
			// The cache may already hold the id when two loads for it overlapped, so the entry is
			// overwritten instead of added twice.
			if (friendImages.ContainsKey(fid) == false) {
				friendImages.Add(fid, url.texture);
			} else {
				friendImages[fid] = url.texture;
			}
			// When the picture belongs to the signed-in player under any login, it also becomes
			// the player's own face and the UI is told to refresh.
			if (fid == FB.UserId || fid == MainApp.KakaoID || fid == MainApp.GGP_Account || fid == MainApp.BandID )
			{
				MainApp.my.texFace = url.texture;
				MainApp.bOnUpdateMyFace = true;
			}
		}
    }

	IEnumerator GetTexture(string fid, string strUrl) 
	{
		WWW url = new WWW(strUrl);
		yield return url;

		MyDebug.Log("GetTexture >> error >>>>>"+url.error);
		// A failed download retries through LoadPicture with the default image; because the id is
		// still uncached, that call is not skipped. A failed default image is not retried.
		if (url.error != null) {
			if (strUrl != "http://game.example/CardSam/base.png")
				LoadPicture(fid, "http://game.example/CardSam/base.png");
		}
		else {
			if (friendImages.ContainsKey(fid) == false) {
				// Remembers the URL of the player's own band picture, only on first load.
				if (def.isBandApp() && CallAndroidFunc<string>("GetBandUserKey").CompareTo(fid) == 0)
				{
					MainApp.strSaveImgURL = strUrl;
				}
				friendImages.Add(fid, url.texture);
			} else {
				friendImages[fid] = url.texture;
			}
			if (fid == FB.UserId || fid == MainApp.KakaoID || fid == MainApp.GGP_Account || fid == MainApp.BandID )
			{
				MainApp.my.texFace = url.texture;
				MainApp.bOnUpdateMyFace = true;
			}
		}
    }

	IEnumerator GetTextureFK(string fid, string str_Url)
	{
		string strUrl;
		// URLs marked "ForKakao_" carry a URL-safe Base64 payload after the nine-character marker.
		if (str_Url.StartsWith("ForKakao_")) {
			strUrl = TextFile.StringFromBase64URLSafe(str_Url.Substring(9));
		}
		else
		{
			strUrl = str_Url;
		}

		WWW url = new WWW(strUrl);
		yield return url;
		
		if (url.error != null) {
			LoadPicture(fid, "http://game.example/CardSam/base.png");
		}
		else {
			if (friendImages.ContainsKey(fid) == false) {
				if (def.isBandApp() && CallAndroidFunc<string>("GetBandUserKey").CompareTo(fid) == 0)
				{
					MainApp.strSaveImgURL = strUrl;
				}
				friendImages.Add(fid, url.texture);
			} else {
				friendImages[fid] = url.texture;
			}
			if (fid == FB.UserId || fid == MainApp.KakaoID || fid == MainApp.GGP_Account || fid == MainApp.BandID )
			{
				MainApp.my.texFace = url.texture;
				MainApp.bOnUpdateMyFace = true;
			}
		}
	}

	/// <summary>
	/// These loaders start a download only for ids not yet cached; ids already loading can still be
	/// requested again.
	/// </summary>
	public void LoadPicture(string fid)
	{
		if (friendImages.ContainsKey(fid) == false) {
			StartCoroutine(GetTexture(fid));
		}
	}

	public void LoadPicture(string fid, string url)
	{
		if (friendImages.ContainsKey(fid) == false) {
			StartCoroutine(GetTexture(fid, url));
		}
	}

	public void LoadPictureFK(string fid, string url)
	{
		if (friendImages.ContainsKey(fid) == false) {
			StartCoroutine(GetTextureFK(fid, url));
		}
	}

	public void CB_GetBandFriendList(string s)
	{
		// Cleared first so an empty reply leaves an empty list, and nUpdate 2 still tells the list
		// view to refresh.
		bandFriends.Clear();
		if (s == null || s.Length <= 0)
		{
			CtrlBandFriendList.nUpdate = 2;
			return;		
		}
		JsonData jData = JsonMapper.ToObject(s);
		
		for(int i = 0; i < jData.Count; i++) {
			bandFriends.Add(new BandFriend ( bool.Parse(jData[i]["is_app_member"].ToString()),
					bool.Parse(jData[i]["message_allowed"].ToString()),
					jData[i]["profile_image_url"].ToString(),
					jData[i]["user_key"].ToString(),
					jData[i]["name"].ToString(),
					true ));
		}
		CtrlBandFriendList.nUpdate = 2;
	}

	public void CB_GetBandList(string s)
	{
		bandList.Clear();
		JsonData jData = JsonMapper.ToObject(s);
		
		for(int i = 0; i < jData.Count; i++) {

			bandList.Add(new BandClass ( int.Parse(jData[i]["member_count"].ToString()),
			                                           bool.Parse(jData[i]["is_school_band"].ToString()),
			                                           bool.Parse(jData[i]["is_guild_band"].ToString()),
			                                           jData[i]["cover_image_url"].ToString(),
			                                           jData[i]["band_key"].ToString(),
			                                           jData[i]["name"].ToString() ));
		}
	}

	public void CB_BandInviteResult(string strJson)
	{
		int nAllResult = 0;
		if (strJson.Length > 0)
		{
			JsonData jData = JsonMapper.ToObject(strJson);
			MyDebug.Log("jData:"+jData.ToString());
			if (jData["result"].ToString().CompareTo("SUCCESSED") == 0)
			{
				theMainApp.SVR_UpdateUserAccount(MainApp.UpdateAccountInfo.INVITE_FRIEND, 1, string.Empty, null);
				nAllResult = 1;
			}
		}
		
		// Only a failed or empty result closes the wait screen here; on success the account update
		// call handles it.
		if (nAllResult == 0)
		{
			theMainApp.wait4Data(false);
			theMainApp.returnState();
		}

	}

	/// <summary>
	/// Each line is one friend with backspace-separated fields: key, name, a flag stored negated as
	/// message_allowed, a flag, app membership, and picture URL. Empty lines are skipped.
	/// </summary>
	public void CB_GetKakaoFriendList( string s)
	{
		bandFriends.Clear();
		if (s == null)
		{
			CtrlBandFriendList.nUpdate = 2;
			return;
		}
		
		string[] arr = s.Split(new char[]{'\n'});
		if (arr == null)
		{
			CtrlBandFriendList.nUpdate = 2;
			return;
		}
		
		foreach (string str in arr)
		{
			if (str == null || str.Length <= 0)
			{
			}
			else
			{
				string[] fr = str.Split(new char[]{'\b'});

				bandFriends.Add(new BandFriend ( bool.Parse(fr[4]),
				                                 !bool.Parse(fr[2]),
				                                 fr[5],
				                                 fr[0],
				                                 fr[1],
				                                 bool.Parse(fr[3]) ));
			}
		}
		CtrlBandFriendList.nUpdate = 2;
	}

	public void CB_KakaoInviteResult(string str)
	{
		int nAllResult = 0;
		if (str.CompareTo("SUCCESSED") == 0)
		{
			theMainApp.SVR_UpdateUserAccount(MainApp.UpdateAccountInfo.INVITE_FRIEND, 1, string.Empty, null);
			nAllResult = 1;
		}
		
		if (nAllResult == 0)
		{
			theMainApp.wait4Data(false);
			theMainApp.returnState();
		}
	}

	IEnumerator GetBandTexture(string bid, string strUrl) 
	{
		WWW url = new WWW(strUrl);
		yield return url;

		if (bandImages.ContainsKey(bid) == false) {
			bandImages.Add(bid, url.texture);
		} else {
			bandImages[bid] = url.texture;
		}
	}

	public void LoadBandImg(string bid, string url)
	{
		MyDebug.Log(">>LoadBandImg >>> bid:"+bid+",url:"+url);
		if (bandImages.ContainsKey(bid) == false) {
			StartCoroutine(GetBandTexture(bid, url));
		}
	}
}
