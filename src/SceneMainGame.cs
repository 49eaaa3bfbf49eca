/*
 * Hosts the main game: GameManager lifecycle, drawing and touch calls are passed to a MainApp
 * created in onStart, and every other member that uses theMainApp depends on onStart having run
 * first. Public string-taking methods relay purchase, ad, login, friend-list and invite results
 * either into MainApp or into static callback delegates that other code assigns. Profile pictures
 * are fetched by coroutines chosen by the id's prefix, which resolve an image URL and cache the
 * texture in friendImages. That dictionary also decides whether a load starts at all, and
 * bandImages plays the same role for band cover images. When a downloaded picture belongs to the
 * player, it also becomes MainApp.my.texFace.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class SceneMainGame : GameManager 
{
    public MainApp		theMainApp;

	/// <summary>
	/// These static delegates are shared by all instances; a null delegate means the matching
	/// callback is dropped after logging.
	/// </summary>
	public static cb_CompletedGGLogin  cbCompletedGGLogin = null;
    public static cb_CompletedKakaoLogin cbCompletedKakaoLogin = null;
    public static cb_GetKakaoPic cbGetKakaoPic = null;
	public static cb_CompletedBandLogin cbCompletedBandLogin = null;
	public static cb_CompletedBandPosting cbCompletedBandPosting = null;

	/// <summary>
	/// Keyed by band key, it is filled by GetBandTexture and checked by LoadBandImg.
	/// </summary>
	public Dictionary<string/*fid*/, Texture2D/*image*/>	bandImages = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Keyed by player id, it is written by all three picture coroutines; a present key stops any
    /// further LoadPicture call for that id.
    /// </summary>
    public Dictionary<string/*fid*/, Texture2D/*image*/>    friendImages = new Dictionary<string, Texture2D>();
	/// <summary>
	/// Rebuilt from scratch by both the Band and the Kakao friend-list callbacks.
	/// </summary>
	public List<BandFriend> 			bandFriends = new List<BandFriend>();
	public List<BandClass> 		 	 	bandList = new List<BandClass>();

    public delegate void cb_CompletedGGLogin(string accountName);
    public delegate void cb_CompletedKakaoLogin(string accountName);
    public delegate void cb_GetKakaoPic(string url);
	public delegate void cb_CompletedBandLogin(string accountName);
	public delegate void cb_CompletedBandPosting(string msg);
	public delegate void cb_CompletedBandRefPosting(string msg);


	override public void onStart()
	{	
        // The market is read before base.onStart, so it is already set for any base startup code
        // that uses it.
        def.MARKET = GameManager.CallAndroidFunc<int>("getMarket");

        base.onStart(); 
		theMainApp = new MainApp();
		theMainApp.onStart(this);
		theMainApp.nGameState = 2;
		Application.runInBackground = true;
	}
	
			
	override public void onDraw()
	{		
		// Drawing is skipped until the manager reports it is prepared, so MainApp never paints
		// before setup completes.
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

    public void GoogleInAppResult(string strComposition)
    {
        // The result is split on backspace characters, for example "a\b3\bb" calls
        // GoogleUpdatePurchased(3, "a", "b"); a negative code is ignored, and fewer than three
        // parts throws.
        string[] strParts = strComposition.Split(new char[]{'\b'});
        int nCode = int.Parse(strParts[1]);

        if (nCode >= 0)
        {
            theMainApp.GoogleUpdatePurchased(nCode, strParts[0], strParts[2]);
        }
    }

    public void GoogleInAppCancel()
    {
		MyDebug.Log(">>>>>>>>>>>> GoogleInAppCancel");
        theMainApp.wait4Data(false);
    }
  
    public void VideoAdsCompleted(string strSkip)
    {
        // "YES" means the ad was skipped, so waiting simply ends; otherwise the wait continues
        // while the reward is requested from the server.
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
        // Scene 100 is set only after the cleared ad-block flag has been saved.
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

    IEnumerator GetTexture(string fid) 
	{
		// The request starts a tenth of a second after the coroutine begins.
		yield return new WaitForSeconds(0.1f);

		string strElroroPicURL = "http://game.example/CardSam/loadBandPic.asp";
		if (def.isKakaoApp())
		{
			strElroroPicURL = "http://game.example/CardSam/loadKakaoPic.asp";
		}

		WWW www;

		if (fid.StartsWith("GGP_"))
		{
			// "GGP_" is four characters, so the remainder is the account id; replacing sz=50 with
			// sz=128 requests a larger image from the returned URL.
			string id = fid.Substring(4);
			string GoogleAccountInfoURL = "https://www.googleapis.com/plus/v1/people/"+id+"?"+"fields=image&key=YOUR_GOOGLE_API_KEY";
			www = new WWW(GoogleAccountInfoURL);
			yield return www;
			JsonData jData = JsonMapper.ToObject(www.text);			
			LoadPicture(fid, jData["image"]["url"].ToString().Replace("sz=50","sz=128"));
		}
		else if (fid.StartsWith("BAND_"))
		{
			string id = fid.Substring(5);
			string urlPic = string.Empty;

			// Inside the Band app the profile API is queried, and a picture URL is taken only when
			// result_code is "1"; other builds ask the game server instead.
			if (def.isBandApp()) {
				string strBandProfileURL = "http://gapi.band.us/3rd/v1/profile?access_token=" + theMainApp.GetBandAccessToken()
						+ "&user_key=" + id;
				
				www = new WWW(strBandProfileURL);
				yield return www;			
				if (www.text.Length > 0)
				{
					JsonData jData = JsonMapper.ToObject(www.text);
					string resultCode = jData["result_code"].ToString();
					
					if (resultCode == "1")
					{
						urlPic = jData["result_data"]["profile_image_url"].ToString();
					}
				}
			} else {
				www = new WWW(strElroroPicURL+"?id="+fid);
				yield return www;
				urlPic = www.text;
			}

			if (urlPic.Length <= 0) {
				urlPic = "http://game.example/CardSam/base.png";
			}

			// The small-size query is appended only to a URL that has no query yet, so "p.jpg"
			// becomes "p.jpg?type=s75" while "p.jpg?x=1" is left as it is.
			if (urlPic.IndexOf("?") >= 0)
				LoadPicture(fid, urlPic);
			else
				LoadPicture(fid, urlPic+"?type=s75");
		}
		else if (fid.StartsWith("FK_"))
		{
			string urlPic = string.Empty;
			// The id is sent Base64 URL-safe encoded, and the reply is loaded through
			// GetTextureFK, which may decode it further.
			www = new WWW("http://game.example/CardSam/loadKakaoPicUTF.asp?id="+TextFile.StringToBase64URLSafe(fid));
			yield return www;
			urlPic = www.text;

			if (urlPic.Length <= 0) {
				urlPic = "http://game.example/CardSam/base.png";
			}
			
			LoadPictureFK(fid, urlPic);
		}
		else if (fid.StartsWith("KKO_"))
		{
			string urlPic = string.Empty;
			www = new WWW(strElroroPicURL+"?id="+fid);
			yield return www;
			urlPic = www.text;
			
			if (urlPic.Length <= 0) {
				urlPic = "http://game.example/CardSam/base.png";
			}
			
			LoadPicture(fid, urlPic);
		}		
		else
		{
			// A full http URL is loaded as is, a longer id is treated as a Facebook id, and a
			// one-character id falls back to the default image.
			if (fid.StartsWith("http://")) {
				www = new WWW(fid);
			} else {
				if (fid.Length > 1)
					www = new WWW("http://graph.facebook.com/"+fid+"/picture?height=64&width=64");
				else
					www = new WWW("http://game.example/CardSam/base.png");
			}
			yield return www;
			// This branch writes the texture straight to the cache without going through
			// LoadPicture.
			if (friendImages.ContainsKey(fid) == false) {
				friendImages.Add(fid, www.texture);
			} else {
				friendImages[fid] = www.texture;
			}
			// A match on any of the player's own ids also refreshes the player's face and raises
			// the update flag.
			if (fid == FB.UserId || fid == MainApp.KakaoID || fid == MainApp.GGP_Account || fid == MainApp.BandID )
			{
				MainApp.my.texFace = www.texture;
				MainApp.bOnUpdateMyFace = true;
			}
		}
    }

	IEnumerator GetTexture(string fid, string strUrl) 
	{
		WWW www = new WWW(strUrl);
		yield return www;

		MyDebug.Log("GetTexture >> error >>>>>"+www.error);
		// A failed download retries through LoadPicture with the default image; because the id is
		// still uncached, that call is not skipped. A failed default image is not retried.
		if (www.error != null) {
			if (strUrl != "http://game.example/CardSam/base.png")
				LoadPicture(fid, "http://game.example/CardSam/base.png");
		}
		else {
			if (friendImages.ContainsKey(fid) == false) {
				// The URL is remembered only on the first load of the player's own Band picture,
				// not when an existing entry is replaced.
				if (def.isBandApp() && CallAndroidFunc<string>("GetBandUserKey").CompareTo(fid) == 0)
				{
					MainApp.strSaveImgURL = strUrl;
				}
				friendImages.Add(fid, www.texture);
			} else {
				friendImages[fid] = www.texture;
			}
			if (fid == FB.UserId || fid == MainApp.KakaoID || fid == MainApp.GGP_Account || fid == MainApp.BandID )
			{
				MainApp.my.texFace = www.texture;
				MainApp.bOnUpdateMyFace = true;
			}
		}
    }

	IEnumerator GetTextureFK(string fid, string str_Url)
	{
		string strUrl;
		// "ForKakao_" is nine characters; the rest is Base64 URL-safe text that decodes to the
		// real URL.
		if (str_Url.StartsWith("ForKakao_")) {
			strUrl = TextFile.StringFromBase64URLSafe(str_Url.Substring(9));
		}
		else
		{
			strUrl = str_Url;
		}

		WWW www = new WWW(strUrl);
		yield return www;
		
		// The fallback goes through LoadPicture and then GetTexture(fid, url), which does not
		// retry a failed default image, so retries end there.
		if (www.error != null) {
			LoadPicture(fid, "http://game.example/CardSam/base.png");
		}
		else {
			if (friendImages.ContainsKey(fid) == false) {
				if (def.isBandApp() && CallAndroidFunc<string>("GetBandUserKey").CompareTo(fid) == 0)
				{
					MainApp.strSaveImgURL = strUrl;
				}
				friendImages.Add(fid, www.texture);
			} else {
				friendImages[fid] = www.texture;
			}
			if (fid == FB.UserId || fid == MainApp.KakaoID || fid == MainApp.GGP_Account || fid == MainApp.BandID )
			{
				MainApp.my.texFace = www.texture;
				MainApp.bOnUpdateMyFace = true;
			}
		}
	}

	public void LoadPicture(string fid)
	{
		// Only the key's presence is checked, so a second call made before the first download
		// finishes starts another coroutine, whose result overwrites the cached entry.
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

	public void CB_GetBandFriendList(string strJson)
	{
		// The list is emptied first, so null or empty input leaves no friends while still raising
		// the refresh flag.
		bandFriends.Clear();
		if (strJson == null || strJson.Length <= 0)
		{
			CtrlBandFriendList.nUpdate = 2;
			return;		
		}
		JsonData jData = JsonMapper.ToObject(strJson);
		
		for(int i = 0; i < jData.Count; i++) {
			// Each JSON element must carry all five keys, and every Band friend gets true as the
			// last constructor argument.
			bandFriends.Add(new BandFriend ( bool.Parse(jData[i]["is_app_member"].ToString()),
					bool.Parse(jData[i]["message_allowed"].ToString()),
					jData[i]["profile_image_url"].ToString(),
					jData[i]["user_key"].ToString(),
					jData[i]["name"].ToString(),
					true ));
		}
		CtrlBandFriendList.nUpdate = 2;
	}

	public void CB_GetBandList(string strJson)
	{
		bandList.Clear();
		JsonData jData = JsonMapper.ToObject(strJson);
		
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
		// An empty reply or any result other than "SUCCESSED" ends the wait and returns MainApp to
		// its previous state; on success, the account update is sent instead.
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
		
		if (nAllResult == 0)
		{
			theMainApp.wait4Data(false);
			theMainApp.returnState();
		}

	}

	public void CB_GetKakaoFriendList( string strList)
	{
		bandFriends.Clear();
		if (strList == null)
		{
			CtrlBandFriendList.nUpdate = 2;
			return;
		}
		
		// Each line holds one friend as backspace-separated fields, and empty lines, such as one
		// after a trailing newline, are skipped.
		string[] strLines = strList.Split(new char[]{'\n'});
		if (strLines == null)
		{
			CtrlBandFriendList.nUpdate = 2;
			return;
		}
		
		foreach (string strLine in strLines)
		{
			if (strLine == null || strLine.Length <= 0)
			{
			}
			else
			{
				string[] strFields = strLine.Split(new char[]{'\b'});

				// The fields map as follows: 4 is app membership, 2 is negated to give whether
				// messages are allowed, 5 is the image URL, 0 is the key, 1 is the name and 3 is
				// the last flag; a line with fewer than six fields throws.
				bandFriends.Add(new BandFriend ( bool.Parse(strFields[4]),
				                                 !bool.Parse(strFields[2]),
				                                 strFields[5],
				                                 strFields[0],
				                                 strFields[1],
				                                 bool.Parse(strFields[3]) ));
			}
		}
		CtrlBandFriendList.nUpdate = 2;
	}

	public void CB_KakaoInviteResult(string strResult)
	{
		int nAllResult = 0;
		// Only the exact string "SUCCESSED" counts as success; any other value ends the wait and
		// restores the previous state.
		if (strResult.CompareTo("SUCCESSED") == 0)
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
		WWW www = new WWW(strUrl);
		yield return www;

		// An existing entry is overwritten, so repeated loads for one band key keep only the
		// latest texture.
		if (bandImages.ContainsKey(bid) == false) {
			bandImages.Add(bid, www.texture);
		} else {
			bandImages[bid] = www.texture;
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
