/*
 * Draws a ranking popup whose scrollable rows come from server text scenes. The static nType
 * selects the tab: 0 reads the overall ranking, and 1 shows a Band friend list or requests Kakao
 * friends. In onPaint, once the friend list is ready, the friends' keys are joined, base64-encoded
 * and sent as a rank request. Setting bBandRankRefresh makes the next paint discard the rows and
 * reread them. Rows appear one per frame through nLoadCnt. A countdown to the season reset is
 * drawn, and once it expires the scene is left. Switching tabs and choosing a level range both
 * work by setting theMainApp.nScene (300 or 301), which rebuilds the scene.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CtrlRanking : CtrlClipScene
{
	public static int nViewHero = -1;
	Image2D imgMyFace, imgMyFaceFrame;
	Image2D imgMyInfoBG;
	
	public static int nType = 0;
	public static bool bBandApp;

	/// <summary>
	/// These are layout constants for the panel. RH is the row height: 50, or 84 once prepare
	/// detects a Band or Kakao user.
	/// </summary>
	int px = 30;
	int py = 30;
	int RH = 50;
	int sy = 95;
	int nTH = -40;
	bool bLoadedProfileImg;

	CtrlSelect cs;

	public long tmLeftTime;
	long tm;
	/// <summary>
	/// Starts far below any real value so that the first countdown tick is always drawn.
	/// </summary>
	long nLastSec = -9999999;

	/// <summary>
	/// Tab image names indexed by nType, with 0 for the total tab and 1 for the friend tab.
	/// </summary>
	string[] strOff = {"total_off", "band_off"};
	string[] strOn = {"total_on", "band_on"};
	string[] strKakaoOff = {"total_off", "kakao_off"};
	string[] strKakaoOn = {"total_on", "kakao_on"};

	public List<_RANK> list = new List<_RANK>();
	public CtrlRanking(){}

	~CtrlRanking() {}
	
	public override void prepare()
	{
		bBandApp = !MainApp.bGuest && (def.isBandApp() || def.isKakaoApp());
		if( bBandApp) RH = 84;
		Ctrl.theMainApp.SvrText.refresh();
		// Scene 0, argument 2, is the remaining time in seconds. tm records the moment it was
		// read, in milliseconds, so onPaint can subtract the elapsed time.
		if (Ctrl.theMainApp.SvrText.readScene(0))
		{
			tmLeftTime = Ctrl.theMainApp.SvrText.getIntArg(2);
			tm = def.getSystemTime();			
		}
		
		if( nType == 0 ) {
			setBounds(px+18, py + sy, 600, 380 + nTH);
			scrollMgr = new ScrollMgr();
			scrollMgr.setBounds(x, y, w, h);
			readRank();
		}
		else if( def.isBandApp()) {
			// The friend tab moves the list down to 180 and shrinks it to 255 tall, leaving room
			// for the Band list control placed 123 pixels above it.
			sy = 180;
			nTH = -125; 
			setBounds(px+18, py + sy, 600, 380 + nTH);
			scrollMgr = new ScrollMgr();
			scrollMgr.setBounds(x, y, w, h);
			CtrlBandList ctrlList = new CtrlBandList();
			ctrlList.setBounds(x, y-123, w, 80, true);
			addChild(ctrlList);		
		}
		else {
			setBounds(px+18, py + sy, 600, 380 + nTH);
			scrollMgr = new ScrollMgr();
			scrollMgr.setBounds(x, y, w, h);
			// A value of 1 means the friend tab is waiting for the friend list. onPaint sends the
			// rank request when the value reaches 2 and then resets it to 0.
			CtrlBandFriendList.nUpdate = 1; // show friends
			GameManager.CallAndroidFunc("getKakaoFriends", new object[] {true});
			
		}
		
		cs = new CtrlSelect(x + 360, y - 87, new Image2D(IMG.BTNS, "sel_list").forceSize(240,0));
		
		if( nType == 0 ) {
			// Three items cover ruler-level pairs (0-1, 2-3, 4-5). The one whose index plus one
			// equals nRefreshType starts selected.
			for (int i = 0; i < 3; i++)
				cs.addSelectItem(i, def.getRulerLevel(i * 2) + "-" + def.getRulerLevel(i * 2 + 1), new Image2D(IMG.BTNS, "sel_list").forceSize(240,0), null, i + 1 == nRefreshType);
			cs.setZ(0);
			cs.setLayer(MainApp.POPUP_LAYER);
			cs.setNotify(new CtrlNotify(this, 10));
			addChild(cs);
		}
	}

	public override void release()
	{
		freeUserInfo();
		
		if (imgMyFace != null)
			imgMyFace.destroy();
		imgMyFace = null;
		
		if (imgMyFaceFrame != null)
			imgMyFaceFrame.destroy();
		imgMyFaceFrame = null;
		
		if (imgMyInfoBG != null)
			imgMyInfoBG.destroy();
		imgMyInfoBG = null;
		
		for (int i = 0; i < list.Count; i++) {
			list[i].destroy();
		}
		base.release();
	}
	
	int nLoadCnt;
	public override void onPaint()
	{
		cg.draw(-1, "shop/bg", px, py, 0).forceSize(645, 446);
		cg.draw(-1, "rank", px + 17, py + sy - 40, 0);
		
		int i = 0;
		
		if( bBandApp)
		{
			if( def.isKakaoApp() ) {
				for(i = 0;i < 2;i++)
					cg.draw(IMG.BTNS, strKakaoOff[i], px + 17 + i * 170, py + 10, 0);

				cg.draw(IMG.BTNS, strKakaoOn[nType], px + 17 + nType * 170, py + 10, 0);
			}
			else {
				for(i = 0;i < 2;i++)
					cg.draw(IMG.BTNS, strOff[i], px + 17 + i * 170, py + 10, 0);

				cg.draw(IMG.BTNS, strOn[nType], px + 17 + nType * 170, py + 10, 0);
			}			

			if( nType == 1 && CtrlBandFriendList.nUpdate == 2) {
				if( Ctrl.theMainApp.g_SceneMainGame.bandFriends.Count > 0) {
					// For Kakao the player's own ID comes first. Only app members are added,
					// prefixed BAND_ or FK_. For friends A, B and C where B is not a member, the
					// result is "me,FK_A,FK_C". If C were not a member either, TrimEnd removes the
					// trailing comma left after A.
					String strKeys = String.Empty;
					if( def.isKakaoApp()) {
						strKeys = GameManager.CallAndroidFunc<String>("GetKakaoUserID");
						if(Ctrl.theMainApp.g_SceneMainGame.bandFriends.Count > 0)
							strKeys+=",";
					}
					
					for(int j = 0; j < Ctrl.theMainApp.g_SceneMainGame.bandFriends.Count; j++) {
						if( Ctrl.theMainApp.g_SceneMainGame.bandFriends[j].bIsAppMember) {
							if( def.isBandApp()) strKeys+= "BAND_" + Ctrl.theMainApp.g_SceneMainGame.bandFriends[j].strUserKey;
							else 				 strKeys+= "FK_" + Ctrl.theMainApp.g_SceneMainGame.bandFriends[j].strUserKey;
							if( j < Ctrl.theMainApp.g_SceneMainGame.bandFriends.Count-1) strKeys+=",";
						}
					}
					strKeys = strKeys.TrimEnd(',');
					theMainApp.SVR_ReqInfo(MainApp.ReqInfo.BAND_RANKLIST, 0, TextFile.StringToBase64URLSafe(strKeys));
				}
				// Reset even when there are no friends, so the request is attempted only once per
				// friend-list update.
				CtrlBandFriendList.nUpdate = 0;
			}
			
			if( bBandRankRefresh ) {
				for (i = 0; i < list.Count; i++) {
					list[i].destroy();
				}
				list.Clear();
				nLoadCnt = 0;
				readRank();
				bBandRankRefresh = false;
			}
		}
		else { // Hide Band
			cg.draw(IMG.BTNS, "total_on", px + 17 + 0 * 170, py + 10, 0);
		}		

		if(nType == 0 || (bBandApp && CtrlBandFriendList.nUpdate == 0)) {
			// Only the first nLoadCnt rows are drawn, and the scroll range covers only those rows.
			// Both grow by one row per frame, until nLoadCnt stops at 101.
			for (i = 0; i < list.Count && i < nLoadCnt; i++)
				list[i].draw(-scrollMgr.yScroll);
			scrollMgr.recalcMaxScroll(i * RH);
			if (nLoadCnt <= 100)
				nLoadCnt++;
		}
		
		int nYM = 0;
		bool bRefresh = false;
		scrollMgr.proc();

		if (nType == 0)
		{
			nYM = 20;
			cg.draw(-1, "Rank_TimeLeft", px + 680, py - 7, 0);
			// The elapsed time is converted from milliseconds to seconds. Below 3600 the text
			// shows minutes and seconds, below 86400 it shows hours, and otherwise days. For
			// example, 5000 seconds shows 1 hour.
			long tmRemain = tmLeftTime - (def.getSystemTime() - tm) / 1000;
			
			if (tmRemain > 0)
			{
				// The string is drawn only when the whole-second value changes.
				if (tmRemain != nLastSec)
				{
					if (3600 > tmRemain)
						cg.drawString(11, string.Format(def.getString(defText.Type.EXPIRED_MAILTM3), tmRemain / 60, tmRemain % 60), px + 710, py + 5, 0, 0).setFontSize(MSFont.DEFAULT_SIZE - 4);
					else if (86400 > tmRemain)
						cg.drawString(11, string.Format(def.getString(defText.Type.EXPIRED_MAILTM1), tmRemain / 3600), px + 710, py + 5, 0, 0).setFontSize(MSFont.DEFAULT_SIZE - 4);
					else
						cg.drawString(11, string.Format(def.getString(defText.Type.EXPIRED_MAILTM0), tmRemain / 86400), px + 710, py + 5, 0, 0).setFontSize(MSFont.DEFAULT_SIZE - 4);
					
					nLastSec = tmRemain;
				}
			}
			else
				bRefresh = true;
			
			// The help button with ID 1000 is created on the first paint only.
			if (getChildByID(1000) == null)
			{
				CtrlButton ctrl = new CtrlButton(px + 680 + 177, py - 9, new Image2D("P/Rank_Help"));
				ctrl.setNotify(new CtrlNotify(this, 1000));
				addChild(ctrl);	
			}

		}		

		drawMyInfo(nYM);
		
		// info msg
		cg.drawString(10, def.getString(defText.Type.RANK_INFO), px + 715, py + 320 + nYM, 0, 0).setFontSize(17);
		
		base.onPaint();
		
		if (bRefresh)
		{
			Ctrl.theMainApp.warningWnd("Ranking Refresh!", 2);
			Ctrl.theMainApp.returnState();
		}
		else
			procBtnNotification();
	}
	
	void readRank()
	{
		// Reads scenes 1000, 1001 and so on until readScene fails. Row i is placed at sy + 30 +
		// i*RH. Each row takes arguments 0, 5, 1, a text line, arguments 2, 3, 4, and three more
		// lines, in that order.
		for (int i = 0; Ctrl.theMainApp.SvrText.readScene(1000 + i); i++)
		{
			_RANK r = new _RANK(this, 48, sy + 30 + i * RH,
			                    Ctrl.theMainApp.SvrText.getIntArg(0),
			                    Ctrl.theMainApp.SvrText.getIntArg(5),
			                    Ctrl.theMainApp.SvrText.getIntArg(1),
			                    Ctrl.theMainApp.SvrText.readNextLine(),
			                    Ctrl.theMainApp.SvrText.getIntArg(2),
			                    Ctrl.theMainApp.SvrText.getIntArg(3),
			                    Ctrl.theMainApp.SvrText.getIntArg(4),
			                    Ctrl.theMainApp.SvrText.readNextLine(),
			                    Ctrl.theMainApp.SvrText.readNextLine(),
			                    Ctrl.theMainApp.SvrText.readNextLine());
			list.Add(r);
		}
	}
	
	public void drawMyInfo(int nYM)
	{
		float xInfo = x + 660, yInfo = py + 20 + nYM;
		
		if (imgMyInfoBG == null)
			imgMyInfoBG = new Image2D(IMG.BTNS, "mb_MyInfo");
		
		if (imgMyFace == null)
		{
			int wFace = 50, hFace = 50;
			// A logged-in player gets a blank 50 by 50 face whose texture is filled in later.
			// Anyone else gets a card image 60 tall, chosen by nCardIndex.
			if (FB.IsLoggedIn || MainApp.IsLoggedInGGP() || MainApp.IsLoggedInKakao() || MainApp.IsLoggedInBand())
				imgMyFace = Image2D.createEmpty(wFace, hFace);
			else
			{
				hFace = 60;
				imgMyFace = new Image2D(theMSR.Get(1), MainApp.my.nCardIndex + "", wFace, hFace);
			}

			// A frame is shown only with nSirTitle of 4 or more and a last-season rank from 1 to
			// 10. Rank 1 gets a larger frame, which is drawn 5 pixels left and 7 pixels up.
			if (MainApp.my.nLastSeasonRank > 0 && MainApp.my.nSirTitle >= 4)
			{
				if (MainApp.my.nLastSeasonRank == 1)
					imgMyFaceFrame = new Image2D("P/RankerFrame0", wFace + 10, hFace + 15);
				else if (MainApp.my.nLastSeasonRank <= 10)
					imgMyFaceFrame = new Image2D("P/RankerFrame1", wFace, hFace);
			}
		}
		
		// The profile texture is copied once, on the first paint where friendImages already holds
		// the player's account key. After that bLoadedProfileImg stops further checks.
		if (!bLoadedProfileImg && FB.IsLoggedIn && theMainApp.g_SceneMainGame.friendImages.ContainsKey(FB.UserId))
		{
			((Component)imgMyFace.sprite).renderer.material.mainTexture = theMainApp.g_SceneMainGame.friendImages[FB.UserId];
			bLoadedProfileImg = true;
		}
		else if (!bLoadedProfileImg && MainApp.IsLoggedInGGP() && theMainApp.g_SceneMainGame.friendImages.ContainsKey(MainApp.GGP_Account))
		{
			((Component)imgMyFace.sprite).renderer.material.mainTexture = theMainApp.g_SceneMainGame.friendImages[MainApp.GGP_Account];
			bLoadedProfileImg = true;
		}
		else if (!bLoadedProfileImg && MainApp.IsLoggedInKakao() && theMainApp.g_SceneMainGame.friendImages.ContainsKey(MainApp.KakaoID))
		{
			((Component)imgMyFace.sprite).renderer.material.mainTexture = theMainApp.g_SceneMainGame.friendImages[MainApp.KakaoID];
			bLoadedProfileImg = true;
		}
		else if (!bLoadedProfileImg && MainApp.IsLoggedInBand() && theMainApp.g_SceneMainGame.friendImages.ContainsKey(MainApp.BandID))
		{
			((Component)imgMyFace.sprite).renderer.material.mainTexture = theMainApp.g_SceneMainGame.friendImages[MainApp.BandID];
			bLoadedProfileImg = true;
		}

		imgMyInfoBG.draw(xInfo, yInfo, 0);
		xInfo += 55;
		yInfo += 75;
		imgMyFace.draw(xInfo - 15, yInfo + 42, 0);
		if (imgMyFaceFrame != null)
		{
			if (MainApp.my.nLastSeasonRank == 1)
				imgMyFaceFrame.draw(xInfo - 15 - 5, yInfo + 42 - 7, 0);
			else
				imgMyFaceFrame.draw(xInfo - 15, yInfo + 42, 0);				
		}
		xInfo += 60;
		theMainApp._drawMyInfo(cg, xInfo, yInfo);
		if (userInfo != null)
			userInfo.draw();
	}
	
	public static bool bBandRankRefresh;
	public static int nRefreshType;
	public void rebuild(int type)
	{
		// Only tab 0 or 1 is accepted, and setting scene 300 makes the main app rebuild the
		// ranking.
		if (type > 1)
			return;
		
		nType = type;	
		theMainApp.nScene = 300;
	}

	public void refreshRank(int type)
	{
		// The chosen range is kept in a static so that prepare can mark it as selected after scene
		// 301 rebuilds the popup.
		nRefreshType = type;
		theMainApp.nScene = 301;
	}
	
	public static MB_Row userInfo;
	
	public static bool freeUserInfo()
	{
		// Returns true only if a popup was actually freed, so onPressed can spend that tap closing
		// it.
		if (userInfo != null)
		{
			userInfo.destroy();
			userInfo = null;
			return true;
		}
		return false;
	}
	
	int yPressed;
	
	int nPressed = -1;
	public override bool onPressed(int px, int py)
	{
		// While the level selector is open, it alone receives presses.
		if (cs.bOpen)
		{
			cs.onPressed(px, py);
			return false;
		}
		
		if (freeUserInfo())
			return false;
		
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].inBound(px, py))
			{
				nPressed = i;
				yPressed = py;
				break;
			}
		}
		
		return base.onPressed(px, py);
	}
	
	public override bool onReleased(int px, int py)
	{
		if (nPressed >= 0)
		{
			// A tap counts only if it is released inside the list, within 10 pixels vertically of
			// the press, on the same row. It then requests that row's user info.
			if (inBound(px, py) && Mathf.Abs(py - yPressed) < 10)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].inBound(px, py) && nPressed == i)
					{
						theMainApp.SVR_ReqInfo(MainApp.ReqInfo.RANKUSER_INFO, list[i].RID);
						break;
					}						
				}
			}
			nPressed = -1;
		}
		
		if( !bBandApp)
			return base.onReleased(px, py);
		
		// The tab strip spans x from px+17 to px+357 and y from py+10 to py+55. For a press at
		// this.px + 200, (200 - 17) / 170 = 1, which selects the friend tab.
		if( px > this.px + 17 && px < this.px + 17 + 340 &&
		   py > this.py + 10 && py < this.py + 55) {
			// Tabs are 170 wide from 17 in, as drawn.
			rebuild((px - this.px - 17) / 170);
			return true;
		}
		return base.onReleased(px, py);		
	}

	public override void procBtnNotification()
	{
		// IDs from CTRL_ID to CTRL_ID plus the item count belong to the selector. CTRL_ID itself
		// toggles it open, and CTRL_ID + k refreshes with range k.
		if( cs != null && nNotificationID >= cs.CTRL_ID && nNotificationID <= cs.CTRL_ID + cs.list.Count)
		{
			if (nNotificationID == cs.CTRL_ID)
				cs.bOpen = !cs.bOpen;
			else
				refreshRank((int)(nNotificationID - cs.CTRL_ID));
			
			nNotificationID = -1;
			return;
		}
		
		base.procBtnNotification();
	}
}
