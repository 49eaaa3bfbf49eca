/*
 * Runs the game client's screens as one frame-driven state machine. Each frame onPaint draws the
 * background and news, then, unless a reply is awaited, calls the game* handler for nGameState or
 * a popup handler. Handlers read nScene codes set by controls, taps and server replies, and move
 * on with callState, returnState or resetState. Requests go out through the SVR_* helpers and
 * net.ReqURL, most of which turn on wait4Data. Each reply lands in SvrText and is queued as a
 * PARSING job; netProc then passes it to parseMainText, which routes on the reply type to a parse*
 * method that updates my, heroList and the screens.
 */
using UnityEngine;
using System;

using System.Collections;
using System.Collections.Generic;
using Facebook;

using System.Text;

public class MainApp : MainBase {
	public MainApp() {
	}

	/// <summary>
	/// Background indices for drawBG. Indices below BGIDX_HOME show one static texture and hide the
	/// clouds: 0..2 come from named textures and 3 from the MSR pack. drawCityBG picks BGIDX_HOME
	/// plus season and night offsets, and BGIDX_CLOUD+i names cloud image i.
	/// </summary>
	public const int BGIDX_MAIN=0;
	public const int BGIDX_SUB=1;
	public const int BGIDX_TITLE=2;
	public const int BGIDX_SBT_BG=3;
	public const int BGIDX_HOME=10;
	public const int BGIDX_CLOUD=20;
	public const int BGIDX_CLOUD_N=30;
	public const int BGIDX_SNOW=40;

	/// <summary>
	/// Screen states run by onPaint's switch. The same numbers also arrive from the server in scene
	/// 101 and are passed to callState or resetState by readNextScene, so a value cannot change on
	/// the client alone. A number with no case in the switch does nothing.
	/// </summary>
	enum GState {
		TITLE=1,
		AGREE=2,
		CREATERULER=3,
		CONFIRM_ACCOUNT=4,
		MAINMENU=5,
		TROOPMAKEMENU=6,
		CARDSORTING=8,
		RULERINFO=9,
		HEROINFO=10,
		MAIN_SUB_MENU=11,
		HEROMANAGE=12,
		LVUP=13,
		TRAINING=14,
		TRAININGROOM=15,
		CONFIRM_POPREVIEW=16,
		GOLDMINE=17,
		DICTIONARY=20,
		OPTION=21,
		SINGLEPLAY=30,
		CARDSHOP=31,
		SHOP=32,
		MANASHOP=33,
		CONFIRM_SHOP=34,
		MULTIBATTLE=35,
		RANKING=36,
		BATTLE=37,
		GETCARD=38,
		CARDUPGRADE=40,
		FUSIONCARD=41,
		SETPROTECT=42,
		COMMEND=43,
		QUEST_MAIN=50,
		MAILLIST=51,
		QUEST_DAILY=52,
		POSTINGLIST=53,
		CONFIRM_AUTHID=60,
		CONFIRM_FBSHARE=61,
		CONFIRM_DELDISALBE=62,
		CONFIRM_DELENALBE=63,
		RENAME=64,
		CHANGERULER=65,
		CONFIRM_LOGOUT=66,
		YELL=67,
		BAND_INVITE=70,
		BAND_CONFIRM=71,
		CONFIRM_SHARINGINFO=80,
		SYNCSVRFILE=100,
		NOTICE=101,
		DOWNLOAD=102,
		CONFIRM_GUESTLOGIN=103,
	}

	/// <summary>
	/// Shared services, published through Ctrl's static fields in onStart. Other classes reach them
	/// that way, for example Ctrl.theRMS and Ctrl.theSoundMgr.
	/// </summary>
	public RMS g_rms=new RMS();
	public MSR g_msr;
	public SoundManager g_snd=new SoundManager();
	public TextFile g_text=new TextFile();

	/// <summary>
	/// Bottom command bar. It exists only between createMainBtn and releaseMainBtn, and it is
	/// released during battles, on disconnect and by fatal popups, so most uses check it for null
	/// first.
	/// </summary>
	CtrlMainCmdBtn ctrlMainCmdBtn;

	/// <summary>
	/// Popup mode: 0 for none, 0x1000..0x1003 for question and server popups, and 0x2000 for a
	/// tutorial. While it is non-zero, onPaint runs SystemQWindow or Tutorial instead of the state
	/// handler, and pollingNoti does not poll.
	/// </summary>
	int nPopupState;
	const int MAX_TUTORIAL_CNT=24;
	/// <summary>
	/// Scene of SvrText that SystemQWindow turns into the popup's text box. The error and version
	/// popups all use 10.
	/// </summary>
	int nQScene;

	/// <summary>
	/// Device id sent with Login.asp. It is read from cbm.cfg or made by getUDID on a first run. In
	/// the Kakao build it is replaced by the account id after login, and onStart passes it to the
	/// platform in every other build.
	/// </summary>
	public string UDID=String.Empty;
	/// <summary>
	/// Player options kept in cbm.cfg. With bDisplayTuto off, LoadTutorial shows nothing. bBlockAds
	/// makes shop scene 100 open the platform's ad-release popup instead of a reward ad.
	/// </summary>
	public bool bPushNotify=true;
	public bool bDisplayTuto=true;
	public bool bBlockAds=true;

	/// <summary>
	/// Warning banner. warningWnd stores the text and time, and drawWarningMsg draws and fades both
	/// parts each frame. txtWarning is built on first use and later redrawn with the current
	/// strWarning.
	/// </summary>
	public Image2D imgWarning;
	public MSFont txtWarning;
	string strWarning=String.Empty;
	float tmKeepWarning;

	public SceneMainGame g_SceneMainGame;
	/// <summary>
	/// Whether the terms were accepted, saved in cbm.cfg. Logout replies outside the Band build and
	/// quit replies in the Kakao build clear and save it. gameAgree then asks again on a Korean
	/// locale and sets it at once elsewhere.
	/// </summary>
	bool bAgree;
	int nTutorial;
	long tAd;

	#region query

	/// <summary>
	/// One WebView shared by every CallWeb. CloseWebview destroys it and clears the field.
	/// </summary>
	public WebView webView;

	Image2D imgWithBand,imgRating;

	bool bLoadRes;
	/// <summary>
	/// Provider the server asked to confirm, read in parseMainText's FB_LOGGEDIN case.
	/// gameConfirmAuthID treats 0 as Facebook, 1 as Google+, 2 as Kakao and 3 as Band, both for
	/// logout and for the RegAuthID type.
	/// </summary>
	int nAuthType;
	/// <summary>
	/// Five reward icons loaded in onStart. drawIcon's idx must be 0..4, and txtIcon is the one
	/// label all icon values are drawn with.
	/// </summary>
	public Image2D[] imgIcons=new Image2D[5];
	public MSFont txtIcon=new MSFont(String.Empty);

	/// <summary>
	/// Background and bar of the sync progress display. Scene 0 of gameSyncSvrFile makes them, and
	/// they are destroyed once the last file is done.
	/// </summary>
	Image2D[] imgLoading;
	MSFont strTip;
	/// <summary>
	/// Number of files named in the DN_List reply. The progress bar compares it with what is still
	/// in downList, and the list file itself is not counted.
	/// </summary>
	int nTotalDownCnt;
	/// <summary>
	/// Makes the main menu's provider registration run once per visit to the title. gameTitle
	/// clears it in its scene 0.
	/// </summary>
	bool bAuthInit;
	/// <summary>
	/// Set on the first main-menu entry. onPaint shows interstitials only once it is true.
	/// </summary>
	bool bChartBoost;
	float tmTitle;
	/// <summary>
	/// Set when the push option needs sending. The next main-menu entry sends PUSHALARM with
	/// bPushNotify as 1 or 0 and clears it.
	/// </summary>
	public bool bSendPushUpdate;
	public int nHeroManageTab;
	/// <summary>
	/// Trainer chosen on the training screen. It is copied there just before the training room
	/// opens.
	/// </summary>
	public long nTrainerID;
	/// <summary>
	/// Set by training done, finish-now and cancel replies. gameTraining's scene 1 then drops its
	/// screen and returns to scene 0, which fetches the training info again.
	/// </summary>
	bool bRefreshTrainer;
	/// <summary>
	/// Which screen opened the sorter: 0 is troop management, 1..3 come from hero-manage scenes
	/// 1000..1002, and 4 is the training room. CtrlCardSorting gets it, and the screen below
	/// receives it again through updateData after a sort.
	/// </summary>
	int nCardSortType;
	public bool bEnabledChangeTactics;
	public int nSingleStage;
	/// <summary>
	/// Kind of battle the BATTLE state starts: Online from a Battle.asp start reply, Single from
	/// GetInfo SINGLEGAME, and Log for a battle-log replay. gameBattle offers the review prompt
	/// only after Online battles.
	/// </summary>
	CtrlBattle.BtType nBattlePlayType;
	/// <summary>
	/// Share type from the last battle result. gameBattle turns a positive value into a share
	/// prompt of type 10+n when a share login exists, and clears it in either case.
	/// </summary>
	int nFBShare;
	string strBtScript;
	public int nSelectedOP;
	public int nBattleTab;
	/// <summary>
	/// Battle log uid to update after the next online battle start. Zero or less means none, and
	/// single games set it to -1.
	/// </summary>
	public int nRevengeUID;
	/// <summary>
	/// Shop item code picked by the shop screens. gameShopConfirm chooses the server call from its
	/// range and subtracts the range start, so 72 sends BUY_PROTECTION with 2. The mana shop passes
	/// nBuyItem-60 to doPurchase instead.
	/// </summary>
	public long nBuyItem;
	int[] nReserved=new int[3];
	public int[] nEntryHero=new int[6];
	public int[] nEntryHeroTacticsRndValue=new int[6];
	/// <summary>
	/// Shop tab to open, 0 or 1, set just before a SHOP state is called.
	/// </summary>
	public int nGoShop;
	/// <summary>
	/// Search animation timer in gameShopConfirm, reset when the dialog opens.
	/// </summary>
	float tm;
	/// <summary>
	/// Popup bookkeeping. nNextScene is the scene to continue with after a popup, and
	/// nNextSceneOnCancel the one used when the answer is 0. nParam is the answer itself: the
	/// control's nSelected, or -1 when closed through scene 999. Handlers treat nParam 1 as
	/// confirm.
	/// </summary>
	int nNextScene,nNextSceneOnCancel,nParam;
	/// <summary>
	/// Latest server reply. Every reply replaces it, and SystemQWindow and all parse* methods read
	/// from it, so its scenes belong to whichever reply came last.
	/// </summary>
	TextFile _SvrText;
	/// <summary>
	/// The player's cards. readHeroList fills it at login and refresh, and generation, fusion and
	/// rewards append to it. Upgrade, sale, training and over-level replies remove from it.
	/// sortCard reorders it in place, so its order is not arrival order.
	/// </summary>
	public List<HeroCard> heroList=new List<HeroCard>();
	/// <summary>
	/// Command from the bottom bar, -1 when none. procMainCmdBtn consumes it in the frame it is
	/// seen.
	/// </summary>
	public long nMainCmd=-1;
	/// <summary>
	/// Open sub-menu 0..3, or -1 when none is open.
	/// </summary>
	public int nMainSubMenu=-1;
	public int nCurTutorial,nPurchaseType;

	/// <summary>
	/// Server connection. connect creates it, and disconnect, disconnected and fatal popups set it
	/// to null. netProc does nothing while it is null.
	/// </summary>
	public MSNetwork net;

	/// <summary>
	/// Files still to fetch during resource sync, taken from the front one at a time.
	/// </summary>
	public List<string> downList=new List<string>();	
	/// <summary>
	/// File whose reply is awaited. parseDownload writes the reply text under this name.
	/// </summary>
	string curDownFile=String.Empty;

	/// <summary>
	/// xNews is the left edge of the first news item. yNews is the ticker row, 75 px above the
	/// bottom of the screen.
	/// </summary>
	public float xNews,yNews=GameManager.ASH-75;
	public List<News> newsList=new List<News>();
	/// <summary>
	/// Time of the next notification poll in ms, or 0 when a new 30 s wait should start.
	/// </summary>
	long tPolling;
	/// <summary>
	/// True while a reply is awaited. It changes only through wait4Data, and while it is set
	/// onPaint skips the state handlers, control painting and bar commands.
	/// </summary>
	bool bNetworking;
	/// <summary>
	/// Battle music follows the turns left: fewer than 15 plays BGM_lowTurn, otherwise
	/// BGM_highTurn.
	/// </summary>
	public void playBG() {	
		Ctrl.theSoundMgr.playBG(my.nLeftTurn<15?"BGM_lowTurn":"BGM_highTurn");
	}

	cb_onResult cbUpdateResult;

	/// <summary>
	/// Set after an online battle result on the Google market. The next REFRESH reply submits the
	/// score with the bracket my.nSirTitle/2 and the RP, then clears it.
	/// </summary>
	public bool bGGPSubmitScore;

	/// <summary>
	/// Level-up text from a battle result, shown once by gameBattle when the battle closes.
	/// </summary>
	public bool bRulerLevelup;
	string strLvUpMsg=String.Empty;
	/// <summary>
	/// Cards still to reveal. GEN replies set the generated count and fusion sets 1, and
	/// gameGetCard counts it down.
	/// </summary>
	int nGenCardCount;
	public int nAttendanceBonus;

	public bool bRefreshBandFriends;
	public int nBandInvitation;

	/// <summary>
	/// Stage preview from SINGLEGAMEINFO2. nSingleGameInfo holds up to six enemy card indices, and
	/// the name, tactics and reward arrays sit beside it. nSingleGamePower holds the enemy power
	/// first and the player's line-up power second.
	/// </summary>
	public int[] nSingleGameInfo=new int[8];
	public int[] nSingleGetCard=new int[5];
	public int[] nSingleAvailCard=new int[5];
	public string[] strSingleGameHeroName=new string[6];
	public string[] strSingleGameHeroTactics=new string[6];
	public string[] strSingleGameInfo=new string[3];
	public int[] nSingleGamePower=new int[2];
	public string[] strSingleGameReward=new string[5];
	public int[] nRouletteBonus=new int[2];
	public string strDailyBonusMsg=String.Empty;

	/// <summary>
	/// Player record shared with every control. The parse methods write server values straight into
	/// its fields.
	/// </summary>
	public static Ruler my=new Ruler ();
	/// <summary>
	/// Quest shown on the main menu. FOCUS replies rebuild it, and it is destroyed when the server
	/// sends -99 or no quest scene.
	/// </summary>
	public static QuestRow myFocusQuest=null;
	/// <summary>
	/// Loading spinner. _showWaitAni makes it on first use and moves it, with its children, to the
	/// popup layer.
	/// </summary>
	EffectParticle effWaiting;

	/// <summary>
	/// One full-screen background shared by all states. nBgIndex is the index it shows now, so
	/// drawBG changes its texture only when the index changes.
	/// </summary>
	Image2D imgStaticBG;
	int nBgIndex;

	/// <summary>
	/// Top status bar parts. Image 0 is the bar, 1 the face and 2 the grade mark. Texts 0..3 are
	/// turns, gold, fame and my.nElroro, and texts 4..6 are the level, the name and the RP line.
	/// </summary>
	Image2D[] imgMyStatus=new Image2D[4];
	MSFont[] txtMyStatus=new MSFont[7];

	/// <summary>
	/// Set after login and whenever rewards, fusion or mail change the card list.
	/// </summary>
	public static bool bRefreshSorting=false;
	public static int POPUP_LAYER=0;


	#endregion

	/// <summary>
	/// Resets the main menu's quest notice to -1. It is called on the title and after login.
	/// </summary>
	public static void refreshQuest() {
		CtrlMainMenu.nNotiQuest=-1;
	}

	/// <summary>
	/// Must run once, before the first frame. It wires Ctrl's shared services, seeds Random from
	/// the clock, loads the config (or saves defaults) and game data, loads the icons, and
	/// registers the login callbacks for this build.
	/// </summary>
	public void onStart(SceneMainGame sg) {
		g_SceneMainGame=sg;
		Image2D.loadAtlases();
		Graphics2D.init();

		// Needs a scene object named _MSR with an MSR component. If there is none, Find returns
		// null and GetComponent throws.
		g_msr=GameObject.Find("_MSR").GetComponent<MSR>();
		Ctrl.theMainApp=this;
		Ctrl.theRMS=g_rms;
		Ctrl.theMSR=g_msr;
		Ctrl.theText=g_text;
		Ctrl.theSoundMgr=g_snd;

		// Only the low 28 bits of the tick count are used, so the cast to int is never negative.
		UnityEngine.Random.seed=(int)(DateTime.Now.Ticks&0xfffffff);
		// This gives a random value in 162..1151. Range(int,int) excludes the upper bound 1000,
		// and BGIDX_HOME here is just the number 10.
		def.PROTECTION_DATA=(152+UnityEngine.Random.Range(BGIDX_HOME,1000));
		// Build flags are asked from the Android host.
		def.bSupportLang=GameManager.CallAndroidFunc<bool>("isSupportLang");
		def.bEnableTestPageUrl=GameManager.CallAndroidFunc<bool>("isTestPageURL");

		if(!loadConfiguration()) {
			saveConfiguration();		
		}
		loadGameData();

		imgWarning=new Image2D (2,"qt_bar3").forceSize(470,114);

		for (int i=0; i<imgIcons.Length; i++) {
			imgIcons[i]=new Image2D(IMG.BTNS,"rewardIcon"+i);
		}

		// Builds other than Band and Kakao start Facebook and register the Google+ and Kakao
		// callbacks. Band and Kakao builds register the Band login and posting callbacks, except
		// for guests, whose callbacks are cleared.
		if(!def.isBandApp() && !def.isKakaoApp()) {
			CallFBInit();

			SceneMainGame.cbCompletedGGLogin=GGP_LoginCallback;
			SceneMainGame.cbCompletedKakaoLogin=Kakao_LoginCallback;
			SceneMainGame.cbGetKakaoPic=Kakao_GetPicCallback;
		} else {
			MyDebug.Log(" >>>>>>>>>>>>>>>>>>> Init!!");
			if(bGuest) {
				SceneMainGame.cbCompletedBandLogin=null;
				SceneMainGame.cbCompletedBandPosting=null;
				if(def.isKakaoApp()) {
					SceneMainGame.cbGetKakaoPic=null;			
				}				
			} else {
				SceneMainGame.cbCompletedBandLogin=
					Band_LoginCallback;
				SceneMainGame.cbCompletedBandPosting=
					Band_PostingCallback;
				if(def.isKakaoApp()) {
					SceneMainGame.cbGetKakaoPic=Kakao_GetPicCallback;
				}
			}
		}
		POPUP_LAYER=LayerMask.NameToLayer("popup");
		// The Kakao build registers its UDID later, in Band_LoginCallback, once the account id is
		// known.
		if(!def.isKakaoApp()) {
			GameManager.CallAndroidFunc("regUDID",UDID);
		}
	}

	#region 


	public void saveConfiguration() {
		RMS r = new RMS();
		// When the file cannot be opened nothing is written, and close still runs on the RMS.
		if(r.open("cbm.cfg", true)) {
			// Field order here is the file format. loadConfiguration reads the same fields in the
			// same order, so any change must be made in both places.
			r.writeUTF8VarString(UDID);
			r.writeInt(Ctrl.theSoundMgr.volBGM);
			r.writeInt(Ctrl.theSoundMgr.volFX);
			r.writeInt(Locale.getLocale());
			r.writeBool(bAgree);
			r.writeInt(nTutorial);
			r.writeBool(bPushNotify);
			r.writeBool (bDisplayTuto);
			r.writeBool(bBlockAds);
			// Reserved slots are written as zeros so the file length and layout stay fixed.
			// loadConfiguration reads exactly nReserved.Length ints back.
			for (int i=0; i<nReserved.Length; i++) {
				r.writeInt(0);
			}
			// The platform's quit and ad-release texts are refreshed here and again on each
			// successful load.
			GameManager.CallAndroidFunc("SetQuitTexts",def.getString(defText.Type.QUIT_TEXTS));
			GameManager.CallAndroidFunc("SetAdsReleaseTexts",def.getString(defText.Type.ADS_RELEASE_TEXTS));
		};
		r.close();
	}

	public bool loadConfiguration() {
		RMS r = new RMS();
		if(r.open("cbm.cfg", false)) {
			UDID=r.readUTF8VarString();
			Ctrl.theSoundMgr.volBGM=r.readInt();
			Ctrl.theSoundMgr.volFX=r.readInt();
			Locale.setLocale(r.readInt());
			bAgree=r.readBool();
			// The bits of the tutorials already seen (setTutorial), so each shows once.
			nTutorial=r.readInt ();
			bPushNotify=r.readBool();
			bDisplayTuto=r.readBool();
			bBlockAds=r.readBool();
			// Must read the same number of ints that saveConfiguration wrote, or later fields
			// would be misread.
			for (int i=0; i<nReserved.Length; i++) {
				nReserved[i]=r.readInt();
			}
			r.close();			
			GameManager.CallAndroidFunc("SetQuitTexts",def.getString(defText.Type.QUIT_TEXTS));
			GameManager.CallAndroidFunc("SetAdsReleaseTexts",def.getString(defText.Type.ADS_RELEASE_TEXTS));
			return true;
		} 
		// A missing config falls back to defaults, including a freshly generated UDID. onStart
		// then writes that back with saveConfiguration.
		r.close();
		setDefault();
		return false;
	}

	public static string getUDID() {
		// The id is "v2_" plus a new GUID, with a two-letter market prefix in front when the
		// market is known, e.g. "GP_v2_…" for Google.
		string s="v2_"+Guid.NewGuid().ToString();
		switch(def.MARKET) {
		case GameManager.Market.GOOGLE:return "GP_"+s;
		case GameManager.Market.TSTORE:return "TS_"+s;
		case GameManager.Market.OLLEH:return "OL_"+s;
		case GameManager.Market.UPLUS:return "UP_"+s;
		case GameManager.Market.NOVA:return "NV_"+s;
		case GameManager.Market.IPHONE:return "IP_"+s;
		default : return s;
		}
	}

	/// <summary>
	/// First-run defaults: the system locale, a new UDID, both volumes at 50, terms not accepted,
	/// and push, tutorials and ad blocking on. nTutorial is left as it is.
	/// </summary>
	void setDefault() {
		Locale.setLocale(Locale.getDefaultLocale());
		UDID=getUDID();
		Ctrl.theSoundMgr.volBGM=50;
		Ctrl.theSoundMgr.volFX=50;
		bAgree=false;
		bPushNotify=true;
		bDisplayTuto=true;
		bBlockAds=true;
	}

	public void setTutorial(int nIndex) {
		// Sets one "already shown" bit per tutorial. The index is masked to 0..31 so it always
		// lands inside the int: index 3 sets 0x8, index 35 also sets 0x8.
		nTutorial |= (1<<(nIndex&31));
	}

	public bool getTutorial(int nIndex) {
		// Unlike setTutorial, the index is not masked here. C# still uses only the low five bits
		// of an int shift count, so both methods address the same bit.
		return (nTutorial&(1<<(nIndex)))==0?false:true;
	}

	public int countTutorial() {
		int n=0;
		// Only the first MAX_TUTORIAL_CNT (24) bits are counted, even though 32 can be stored.
		for (int i=0; i<MAX_TUTORIAL_CNT; i++) {
			if(getTutorial(i)) {
				n++;
			}
		}
		return n;
	}

	/// <summary>
	/// Stores noticeDate, then resCheckedDate, in cbm.dat. loadGameData reads them back in the same
	/// order.
	/// </summary>
	public void saveGameData() {		
		RMS r = new RMS();
		if(r.open("cbm.dat", true)) {
			r.writeVarString(noticeDate);
			r.writeVarString(resCheckedDate);
		};
		r.close();
	}

	public void loadGameData() {
		RMS r=new RMS ();
		if(r.open ("cbm.dat", false)) {			
			noticeDate=r.readVarString();
			// A file may hold only the first string, so the second is read only when more data
			// remains.
			if(!r.eof()) {
				resCheckedDate=r.readVarString();
			}
			r.close ();
		} else {
			r.close ();
			// When there is no data file, one is written at once with the current static defaults.
			saveGameData ();
		}
	}
	#endregion

	/// <summary>
	/// Draws reward icon idx with its value beside it. Anchors other than MidLeft and MidRight
	/// become MidLeft, and the value sits 30 px away on the anchored side: x 100 with MidRight puts
	/// the text at 70.
	/// </summary>
	public void drawIcon(int idx,int x,int y,int v,exPlane.Anchor anchor) {
		if(anchor!=exPlane.Anchor.MidLeft && anchor!=exPlane.Anchor.MidRight) {
			anchor=exPlane.Anchor.MidLeft;
		}
		imgIcons[idx].draw(x,y,anchor);
		if(anchor==exPlane.Anchor.MidLeft) {
			txtIcon.drawString(Ext.convertMoney(v),x+30,y,anchor);
		} else {
			txtIcon.drawString(Ext.convertMoney(v),x-30,y,anchor);
		}
	}

	public void hideIcon() {
		for (int i=0; i<imgIcons.Length; i++) {
			imgIcons[i].hide();
		}
		txtIcon.hide();
	}

	/// <summary>
	/// Linear search by UID. It logs and returns null when no card matches.
	/// </summary>
	public HeroCard findHeroCard(long uid) {
		for (int i=0; i<heroList.Count; i++) {
			if(heroList[i].UID==uid) {
				return heroList[i];
			}
		}
		MyDebug.Log("================  [ERROR] : not found card!!!  ================");
		return null;
	}

	/// <summary>
	/// Returns the last card in the list, or null when the list is empty. That card is the newest
	/// only until sortCard runs.
	/// </summary>
	public HeroCard findLastHeroCard() {
		if(heroList.Count<=0) {
			return null;
		}
		return heroList[heroList.Count-1];
	}

	/// <summary>
	/// n counts back from the end: 0 is the last card and 1 the one before it. Only the empty list
	/// is checked, so n must be below the count.
	/// </summary>
	public HeroCard findHeroCardFromLast(int n) {
		if(heroList.Count<=0) {
			return null;
		}
		return heroList[heroList.Count-(1+n)];
	}

	/// <summary>
	/// Removes only the first card with this UID. An unknown UID changes nothing.
	/// </summary>
	public void removeHeroCard(long uid) {
		for (int i=0; i<heroList.Count; i++) {
			if(heroList[i].UID==uid) {
				heroList.RemoveAt (i);
				break;
			}
		}
	}

	/// <summary>
	/// Empties heroList without destroying the HeroCard objects.
	/// </summary>
	public void removeHeroCardAll() {
		for (int i=0; i<heroList.Count; i++) {
			heroList[i]=null;
		}
		heroList.Clear ();
	}

	/// <summary>
	/// Clears the bMaterial mark on every card.
	/// </summary>
	public void heroCardInit() {
		for (int i=0; i<heroList.Count; i++) {
			heroList[i].bMaterial=false;
		}
	}

	/// <summary>
	/// Maps a sort code to a comparer. Code 10 uses HeroCard's default comparison, and codes with
	/// no case, such as 8 or 9, leave the order unchanged.
	/// </summary>
	public void sortCard(int type) {
		MyDebug.Log("[DEBUG] MainApp >> sortCard("+type+")");
		switch(type) {
		case 0:heroList.Sort(HeroCard.sortNameDesc());break;
		case 1:heroList.Sort(HeroCard.sortGradeAsc());break;
		case 2:heroList.Sort(HeroCard.sortStrAsc());break;
		case 3:heroList.Sort(HeroCard.sortIntAsc());break;
		case 4:heroList.Sort(HeroCard.sortCharmAsc());break;
		case 5:heroList.Sort(HeroCard.sortAttackPowerAsc());break;
		case 6:heroList.Sort(HeroCard.sortTrainingLvAsc());break;
		case 7:heroList.Sort(HeroCard.sortCreatedAsc());break;
		case 10:heroList.Sort();break;
		case 11:heroList.Sort(HeroCard.sortGrade());break;
		case 12:heroList.Sort(HeroCard.sortStr());break;
		case 13:heroList.Sort(HeroCard.sortInt());break;
		case 14:heroList.Sort(HeroCard.sortCharm());break;
		case 15:heroList.Sort(HeroCard.sortAttackPower());break;
		case 16:heroList.Sort(HeroCard.sortTrainingLv());break;
		case 17:heroList.Sort(HeroCard.sortCreated());break;
		}
	}
		
	/// <summary>
	/// When set, drawMyStatus destroys and rebuilds the whole status bar on its next call, so a new
	/// face, name or grade shows.
	/// </summary>
	public static bool bOnUpdateMyFace=false;
	/// <summary>
	/// Account ids per provider. The login callbacks fill them, they are sent as fb_id in
	/// RegAuthID.asp requests, and the Google+ and Kakao logout replies clear theirs.
	/// </summary>
	public static string GGP_Account=String.Empty;
	public static string KakaoID=String.Empty;
	public static string BandID=string.Empty;
	/// <summary>
	/// Jobs from network callbacks. OnConnected and OnNetwork_AckURL add to it, and netProc takes
	/// one per frame on the game loop.
	/// </summary>
	public System.Collections.Queue NetJob=new System.Collections.Queue();

	/// <summary>
	/// Code for the focused control's updateData, delivered by this class's updateData. -1 means
	/// nothing is pending.
	/// </summary>
	public int nUpdateCtrl=-1;

	public long[] nLastOverLvHeroUID=new long[2]{-1,-1};
	/// <summary>
	/// Card index shown by the HEROINFO state, set by callCardDetailInfo.
	/// </summary>
	public long nViewCardIndex=672;
	public long nLastViewUID=-1;

	/// <summary>
	/// Stars per single-play stage. A SINGLEGAMEINFO reply zeroes them, then fills the stages the
	/// server sends.
	/// </summary>
	public int[] nSingleStageStar=new int[250];
	/// <summary>
	/// Extra strings handed to the popup text box in SystemQWindow.
	/// </summary>
	public string[] strRData=new string[10];

	/// <summary>
	/// Parallel five-entry tables: entry i of nBuyCount goes with entry i of nBuyPrice.
	/// </summary>
	public int[] nBuyPrice=new int[]{1100,5500,1100,5500,33000};
	public int[] nBuyCount=new int[]{20,200,10000,70000,600000};

	/// <summary>
	/// Notice page from scene 102 of the login reply, set when that scene's first argument is 1.
	/// </summary>
	public string noticeURL=String.Empty;
	/// <summary>
	/// yyyyMMdd string kept in cbm.dat. gameNotice parses it with int.Parse, so it must stay all
	/// digits.
	/// </summary>
	public static string noticeDate="20141211";
	/// <summary>
	/// Day of the last resource check as yyyyMMdd, kept in cbm.dat and compared with today in
	/// gameTitle.
	/// </summary>
	public static string resCheckedDate=String.Empty;

	/// <summary>
	/// True for guest logins. Guests skip provider registration at the main menu and get no Band
	/// callbacks at start.
	/// </summary>
	public static bool bGuest=false;

	public static bool enableSNS=true;
	/// <summary>
	/// Profile picture URL from the Kakao picture callback. The next main-menu entry uploads it
	/// base64 URL-safe and clears it.
	/// </summary>
	public static string strSaveImgURL=String.Empty;	
	/// <summary>
	/// Set by gold mine replies, so that gameGoldMine drops its screen and fetches the mine data
	/// again.
	/// </summary>
	public static bool bRefreshGoldMine=false;

	/// <summary>
	/// Attack banner state. popAttack starts it, and drawPopAttack animates and frees it.
	/// </summary>
	public static Image2D imgPopAtk=null;
	public static MSFont txtPopAtk=null;
	public static float tmPopAttack=0;
	public static string strPopAtk=String.Empty;

	/// <summary>
	/// Colour table for news markers of the form F&lt;n&gt;. The entries carry no alpha, which
	/// addNews ORs in, and n must be 0..15.
	/// </summary>
	public static UInt32[] registeredColor=new UInt32[] {
		0x00000000,0x0000007F,0x00007F00,0x007F0000,0x00FF8000,0x00007F7F,0x007F007F,0x00292E32,
		0x00A0A0A0,0x000000FF,0x002ABA60,0x00FF0000,0x00FFFF00,0x0000A0F3,0x00FF00FF,0x00FFFFFF
	};


	/// <summary>
	/// Builds one ticker item from a broadcast whose fields are separated by newlines, as made in
	/// parseMainText's scene 777 or in newHeroCard. Field 0 is the message kind.
	/// </summary>
	public void addNews(string s) {
		News n=new News();
		string[] strArg=s.Split ('\n');
		// Field 0 must be an integer, or int.Parse throws.
		int nKind=int.Parse(strArg[0]);
		// For these kinds the hero index in field 4 is replaced by the hero's name from the
		// downloaded dictionary, when field 4 is present and positive.
		if(strArg.Length>4) {
			switch(nKind) {
			case 2:
			case 3:
			case 4:
			case 6:
				{
					int idx=0;
					int.TryParse(strArg[4],out idx);
					if(idx>0) {
						// Heroes are stored 100 per file and one scene per hero. For example, idx
						// 250 reads file DN_DicHero2, scene 1249.
						TextFile txt=Ext.readDownTextFile("DN_DicHero"+((idx-1)/100), true);
						if(txt.readScene (1000+idx-1)) {
							strArg[3]=txt.readNextLine();
						}
					}
				}
				break;
			}
		}

		// The news line is split on '\n'. Field 0 picks the text template at 196+nKind, and all
		// fields feed its {n} placeholders. The formatted result is then split on '&'.
		string[] spl=string.Format(def.getString((defText.Type)(196+nKind)),(object[])strArg).Split ('&');
		uint color=registeredColor[15];

		// Pieces alternate between text and colour markers. Even entries are text. The odd entry
		// after each is stepped over by the extra i++ and, if it starts with 'F', sets the colour
		// for later text. For "Hi&F11&there", "Hi" is white (index 15) and "there" uses
		// registeredColor[11].
		for (int i=0; i<spl.Length; i++) {
			if(spl[i].Length>0) {
				// 첫 배열값에 special text에 대한 정보가 포함될수 있다.
				n.txts.AddLast(new MSFont(spl[i]).setColor(0xFF000000|color));
			}
			i++;
			if(i<spl.Length && spl[i][0]=='F') {
				color=registeredColor[int.Parse(spl[i].Substring(1))];
			}
		}

		// A ticker that was empty restarts from the right edge. Items added later queue behind
		// what is already scrolling.
		if(newsList.Count==0) {
			xNews=GameManager.ASW;
		}
		newsList.Add (n);
	}

	/// <summary>
	/// Removes an item, which must be in the list, and destroys its fonts.
	/// </summary>
	public void removeNews(News n) {
		newsList.RemoveAt(newsList.IndexOf (n));
		n.destroy();
	}

	/// <summary>
	/// Destroys each item's fonts before emptying the list, so no text is left on screen.
	/// </summary>
	public void clearNews() {
		foreach(News n in newsList) {
			n.destroy();
		}
		newsList.Clear ();
	}

	public void drawNews() {
		if(ctrlMainCmdBtn==null) {
			return;
		}

		CacheGraphics cg=ctrlMainCmdBtn.cg;

		// The command bar slides down 30 px while news is showing, moving at most 30 px per
		// second.
		ctrlMainCmdBtn.y=Mathf.MoveTowards(ctrlMainCmdBtn.y,GameManager.ASH-75+(newsList.Count>0?30:0),30*Time.deltaTime);

		if(newsList.Count>0) {
			// A half-transparent black strip, the full screen width and 30 px tall, sits behind
			// the text.
			cg.setColor(0x80000000);
			cg.fillRect(0,(int)yNews,GameManager.ASW,30,193).setZ(152);

			// First pass: measures each item, removes expired items that are fully off screen, and
			// sums the widths plus 30 px gaps in x.
			float x=0;
			for (int i=0; i<newsList.Count; i++) {
				float w=newsList[i].getWidth();
				// An item can expire only after its News.tm, which is 60 s after creation. It is
				// then removed only once it is wholly off screen.
				if(newsList[i].tm<def.getSystemTime()) {
					if(xNews+x+w <=0 || xNews+x>GameManager.ASW) {
						// 마자막에서 다 사라지면..
						removeNews(newsList[i]);
						// Moving xNews past the removed item's width plus the 30 px gap keeps the
						// remaining items where they were drawn.
						xNews+=w+30;
						// Removal shifts the list, so the index is stepped back to visit the next
						// item.
						i--;
						continue;				
					}	
				}
				if(w>0) {
					x+=w+30;
				}
			}	
			// Keeps the start from drifting more than 5 px past the right edge.
			if(xNews> GameManager.ASW+5) {
				xNews=GameManager.ASW+5;
			}
			// Scroll speed grows with queue length: 3 items move at 100+30 = 130 px per second.
			xNews-=Time.deltaTime*(100+newsList.Count*10);
			// Second pass: draws the items left to right from xNews. Each draw returns its width
			// and 30 px separates items, so x2 ends just past the last item.
			float x2=xNews;

			for (int i=0; i<newsList.Count; i++) {
				x2+=newsList[i].draw(x2,yNews+4)+30;
			}
			// Once everything has scrolled past the left edge, the ticker starts again from the
			// right.
			if(x2<=0) {
				xNews=GameManager.ASW;
			}

		} 
	}

	/// <summary>
	/// Hides the items and the bar's background without removing anything. The command bar must
	/// exist.
	/// </summary>
	public void hideNews() {
		for (int i=0; i<newsList.Count; i++) {
			newsList[i].hide();
		}
		ctrlMainCmdBtn.cg.bg.hide();
	}

	/// <summary>
	/// Frame order: city background and news, then state or popup logic unless waiting, then the
	/// entry save, network jobs, timers, the warning and attack banners, and the interstitial
	/// check.
	/// </summary>
	public override void onPaint() {

		// Scene backgrounds from BGIDX_HOME upward are the animated city views, which are redrawn
		// every frame.
		if(nBgIndex>=BGIDX_HOME) {
			drawCityBG();
		} 
		// News keeps scrolling while a reply is awaited.
		drawNews();


		// While a request is outstanding, screen logic and input drawing are paused. Network,
		// timers, warnings and the attack banner below still run, so the reply can arrive and
		// clear bNetworking.
		if(!bNetworking) {

			OnNextFrame ();
			// An open popup replaces the state handler, so the state underneath does not advance
			// until the popup closes.
			if(nPopupState==0) {
				switch((GState)nGameState) {
				case GState.TITLE:gameTitle ();break;
				case GState.AGREE:gameAgree();break;
				case GState.CREATERULER:gameCreateRuler (); break;
				case GState.CONFIRM_ACCOUNT:gameConfirmAccount (); break;
				case GState.MAINMENU:gameMainMenu (); break;
				case GState.TROOPMAKEMENU:gameTroopManager (); break;
				case GState.CARDSORTING:gameCardSorting (); break;
				case GState.RULERINFO:gameRulerInfo (); break;
				case GState.HEROINFO:gameHeroCardInfo (); break;
				case GState.MAIN_SUB_MENU:gameMainSubMenu(); break;
				case GState.HEROMANAGE:gameHeroManage (); break;
				case GState.LVUP:gameRulerLevelUp (); break;
				case GState.TRAINING:gameTraining (); break;
				case GState.TRAININGROOM:gameTrainingRoom (); break;
				case GState.CONFIRM_POPREVIEW:gamePopReview();break;
				case GState.GOLDMINE:gameGoldMine();break;
				case GState.DICTIONARY:gameDictionary ();break;
				case GState.OPTION:gameOption();break;
				case GState.SINGLEPLAY:gameSinglePlay();break;
				case GState.CARDSHOP:gameCardShop (); break;
				case GState.SHOP:gameShop();break;
				case GState.MANASHOP:gameManaShop (); break;
				case GState.CONFIRM_SHOP:gameShopConfirm (); break;
				case GState.MULTIBATTLE:gameMultiBattle();break;
				case GState.RANKING:gameRanking();break;
				case GState.BATTLE:gameBattle (); break;
				case GState.GETCARD:gameGetCard (); break;
				case GState.CARDUPGRADE:gameCardUpgradeAni (); break;
				case GState.FUSIONCARD:gameCardFusionAni (); break;
				case GState.SETPROTECT:gameSetProtect();break;
				case GState.COMMEND:gameCommend();break;
				case GState.QUEST_MAIN:gameQuestList();break;
				case GState.MAILLIST:gameMailList();break;
				case GState.QUEST_DAILY:gameDailyQuestList();break;
				case GState.POSTINGLIST:gamePostingList();break;
				case GState.CONFIRM_AUTHID:gameConfirmAuthID();break;
				case GState.CONFIRM_FBSHARE:gameConfirmFBShare();break;
				case GState.CONFIRM_DELDISALBE:
				case GState.CONFIRM_DELENALBE:
				case GState.CONFIRM_SHARINGINFO:gameConfirmDelUserAccount();break;
				case GState.RENAME:gameRename();break;
				case GState.CHANGERULER:gameChangeRuler();break;
				case GState.CONFIRM_LOGOUT:gameConfirmLogout();break;
				case GState.YELL:gameYell();break;
				case GState.BAND_INVITE:gameBandInvite();break;
				case GState.BAND_CONFIRM:gameBandConfirm();break;
				case GState.SYNCSVRFILE:gameSyncSvrFile();break;
				case GState.NOTICE:gameNotice();break;
				case GState.DOWNLOAD:gameLoadResource();break;
				case GState.CONFIRM_GUESTLOGIN:gameConfirmGuestLogin();break;
				}
			} else {
				// These are the values 0x1000..0x1003 set by LoadQuestion and the server error and
				// version popups.
				switch(nPopupState) {
				case 0x1000:
				case 0x1001:
				case 0x1002:
				case 0x1003:
					SystemQWindow (); 
					break;
				case 0x2000:
					Tutorial ();
					break;
				}
			}

			// After the handler, the focused control and then the command bar are painted, and any
			// bar command is handled in the same frame.
			if(focusedCtrl!=null) {
				focusedCtrl.onPaint ();
			}
			if(ctrlMainCmdBtn!=null) {
				ctrlMainCmdBtn.onPaint ();
				procMainCmdBtn();
			}
		}
		// An entry change flagged from elsewhere is sent from here, once per flag.
		if(CtrlTroopManage.bSendEntryInfo) {
			CtrlTroopManage.bSendEntryInfo=false;
			SVR_UpdateHero(null,UpdateInfo.ENTRYCARDS);
		}
		netProc ();
		timeProc ();


		drawWarningMsg ();
		drawPopAttack ();

		if(def.MARKET==GameManager.Market.GOOGLE||def.MARKET==GameManager.Market.IPHONE) {
			// At most one interstitial every 5 minutes, and only for players who have not
			// purchased. tAd is first set to 1 at the main menu, which makes the first one due at
			// once.
			if(bChartBoost && !my.bPurchased && tAd+5*60*1000<def.getSystemTime()) {
				GameManager.CallAndroidFunc("displayInterstitial");
				tAd=def.getSystemTime();
			}
		}
	}

	/// <summary>
	/// Counts the warning time down each frame, and hides both parts once it runs out. txtWarning
	/// is created on first use and reused after.
	/// </summary>
	public void drawWarningMsg() {
		tmKeepWarning-=Time.deltaTime;
		if(tmKeepWarning<=0) {
			if(txtWarning!=null) {
				txtWarning.hide();
			}
			if(imgWarning!=null) {
				imgWarning.hide();
			}
		} else {
			// Alpha falls from 1 to 0 over the last half second: 0.25 s left gives 0.5.
			float a=Mathf.Clamp(tmKeepWarning*2,0,1.0f);
			imgWarning.setAlpha(a);
			// Image and text share one spot, 70 px above the screen centre on the popup layer, at
			// z -99 and -99.1.
			imgWarning.draw(GameManager.cx,GameManager.cy-70,exPlane.Anchor.MidCenter,POPUP_LAYER).
				setZ(-99);
			if(txtWarning==null) {
				txtWarning=new MSFont(strWarning);
			}
			txtWarning.setAlpha(a);
			txtWarning.setFontSize(MSFont.DEFAULT_SIZE);
			txtWarning.drawString(strWarning,GameManager.cx,GameManager.cy-70,exPlane.Anchor.MidCenter,POPUP_LAYER).
				setZ(-99.1f);
		}
	}

	/// <summary>
	/// These move controls to POPUP_LAYER, which onStart looks up. The button, image and font forms
	/// change their own objects. Particle effects go through _change2PopLayer so their children
	/// move too.
	/// </summary>
	public static void change2PopLayer(CtrlButton btn) {
		if(btn.imgBtn!=null) btn.imgBtn.obj.layer=POPUP_LAYER;
		if(btn.txt!=null) btn.txt.obj.layer=POPUP_LAYER;
	}
	public static void change2PopLayer(Image2D img) {
		if(img!=null) img.obj.layer=POPUP_LAYER;
	}
	public static void change2PopLayer(MSFont f) {
		if(f!=null) f.obj.layer=POPUP_LAYER;
	}
	public static void change2PopLayer(EffectParticle e) {
		_change2PopLayer(e.obj);
	}
	public static void _change2PopLayer(GameObject o) {
		o.layer=POPUP_LAYER;
		// Recurses so that every descendant, not only direct children, moves to the popup layer.
		for (int nCount=o.transform.childCount,j=0; j<nCount; j++) {
			_change2PopLayer(o.transform.GetChild(j).gameObject);
			o.transform.GetChild(j).gameObject.layer=POPUP_LAYER;
		}
	}

	public void warningWnd(string s,float t=2) {
		// Null or empty messages are ignored and the current warning stays as it is.
		if(s==null || s.Length<=0) {
			return;
		}
		// The sound is started through RunOnUIThread, so warningWnd may be called from network
		// callbacks.
		GameManager.RunOnUIThread(()=>{
			Ctrl.theSoundMgr.playFX(SoundManager.SND_DRUM);
		});
		// A new message replaces the one showing and restarts the timer. t is seconds on screen, 2
		// by default.
		strWarning=s;
		tmKeepWarning=t;
	}

	/// <summary>
	/// Only the focused control receives GUI events.
	/// </summary>
	public override void onGUI() {
		if(focusedCtrl!=null) {
			focusedCtrl.onGUI ();
		}
	}

	/// <summary>
	/// Makes the command bar once. While it exists, further calls do nothing.
	/// </summary>
	void createMainBtn() {
		if(ctrlMainCmdBtn!=null) {
			return;
		}
		ctrlMainCmdBtn=new CtrlMainCmdBtn();
		ctrlMainCmdBtn.prepare();
	}

	/// <summary>
	/// Releases the bar if there is one and leaves the field null in every case.
	/// </summary>
	void releaseMainBtn() {
		if(ctrlMainCmdBtn!=null) {
			ctrlMainCmdBtn.release();
		}
		ctrlMainCmdBtn=null;
	}





	void procMainCmdBtn() {
		if(nMainCmd<0) {
			return;
		}

		// 1000 returns to the root screen. 1001..1004 toggle sub-menu 0..3: pressing the open one
		// closes it and goes back to the main menu.
		switch((int)nMainCmd) {
		case 1000:
			// return2Root's result decides whether the sub-menu is also cleared and the popup
			// closed.
			if(return2Root()) {
				nMainSubMenu=-1;
				closePopup();
			}
			break;
		case 1001:
		case 1002:
		case 1003:
		case 1004:
			// Example: 1002 is sub-menu 1. If that menu is already open, it closes and the state
			// becomes MAINMENU directly. Otherwise sub-menu 1 opens above the root.
			if(nMainSubMenu==(int)nMainCmd-1001) {
				nMainSubMenu=-1;
				return2Root();
				closePopup();
				ctrlMainCmdBtn.nCmd=1000;
				nGameState=(int)GState.MAINMENU;	
			} else {
				nMainSubMenu=(int)nMainCmd-1001;
				closePopup();
				return2Root();
				callState((int)GState.MAIN_SUB_MENU,true);
			}
			break;
		}
		// The command is consumed exactly once.
		nMainCmd=-1;
	}

	void gameAgree() {
		// Scene 0 decides and 1 waits for CtrlAgree. Any other scene, set when the control
		// finishes, accepts, saves cbm.cfg and goes to the title.
		switch (nScene) {
		case 0:

			// Outside Korea the agreement screen is skipped and counted as accepted.
			if(!Locale.isKorea()) {
				bAgree=true;
			}

			if(bAgree) {
				nGameState=(int)GState.TITLE;
			} else {
				focusingCtrl(new CtrlAgree());
				nScene=1;
			}
			break;
		case 1:break;
		default:
			unfocusingCtrl();
			bAgree=true;
			saveConfiguration();
			nGameState=(int)GState.TITLE;
			break;
		}
	}

	#region WEBVIEW

	/// <summary>
	/// Creates the shared WebView on first use and opens the URL in the given frame.
	/// </summary>
	public void CallWeb(string strUrl,int x,int y,int w,int h,bool bExtra) {
		if(webView==null) {
			webView=new WebView();
		}
		webView.openURL(strUrl,x,y,w,h,bExtra);
	}
	/// <summary>
	/// Both frames leave 40 px at each side. The bExtra frame starts 10 px higher, at y 75, and is
	/// 30 px shorter, ending 55 px above the bottom instead of 15.
	/// </summary>
	public void CallWeb(string strUrl,bool bExtra=false) {
		if(bExtra) {
			CallWeb(strUrl,40,75,GameManager.ASW-80,GameManager.ASH-130,bExtra);
		} else {
			CallWeb(strUrl,40,85,GameManager.ASW-80,GameManager.ASH-100,bExtra);
		}
	}

	/// <summary>
	/// Destroys the view if there is one. The next CallWeb then creates a new one.
	/// </summary>
	public void CloseWebview () {
		if(webView!=null) {
			webView.destroy();
		}
		webView=null;
	}

	#endregion

	/*
[1] 타이틀
	 */
	void gameTitle () {		
		if(!bLoadRes) {
			// Both are fixed-width yyyyMMdd digit strings, so string order equals date order.
			// Resources are re-checked at most once per calendar day.
			if(String.Compare(resCheckedDate,DateTime.Today.ToString("yyyyMMdd")) < 0) {
				callState ((int)GState.DOWNLOAD, true);
				// bLoadRes stops the title from sending to the download screen again in this
				// session.
				bLoadRes=true;
				return;
			}
		}

		// The time scale returns to 1 whenever the title runs.
		Time.timeScale=1;

		// The rating mark is loaded only for a Korean locale, drawn on each title frame, and
		// destroyed by the main menu.
		if(imgRating==null && Locale.isKorea()) {
			imgRating=new Image2D("P/ratingAll");
			imgRating.setScale(0.5f);
		}
		if(imgRating!=null) {
			imgRating.draw(10,10,-10);
		}
		if(def.isBandApp()) {
			if (imgWithBand==null) {
				imgWithBand=new Image2D("P/Band/withband");
			}
			if(Locale.isKorea()) {
				imgWithBand.draw(40,490,-50);
			} else {
				imgWithBand.draw(80,500,-50);
			}
		}


		// Scenes: 0 builds the title, 1 waits, 10 starts the Band or Kakao login, 11 asks about
		// guest login, and 100 waits for a reply. Any other value, such as 2 from the timer, goes
		// to the default case.
		switch((int)nScene) {
		case 0:
			tmTitle=0;
			bAuthInit=false;
			clearNews();

			refreshQuest();

			focusingCtrl(new CtrlTitle());
			nScene=1;
			playBG();
			
			// When the download screen ran, it already initialises MSR on finishing.
			if(!bLoadRes) {
				Ctrl.theMSR.initialize(def.strMsrName);
			}
			break;
		case 1:
			tmTitle+=Time.deltaTime;
			// Band and Kakao builds wait 3 s and for a logged-in account before auto login. Other
			// builds go to SVR_ReqLogin after 3 s.
			if(def.isBandApp() || def.isKakaoApp()) {
				if(IsLoggedInBand()) {
					if(tmTitle>3) {
						nScene=10;									
					}
				} 
			} else { 
				if(tmTitle>3) {
					nScene++;
				}
			}
			break;
		case 10:
			// A provider login clears guest mode first. Scene 100 then waits while the platform
			// login runs, and its callback starts the server login.
			bGuest=false;
			nScene=100;
			CallBandLogin();
			break;
		case 11:
			callState((int)GState.CONFIRM_GUESTLOGIN,true);
			break;
		case 100:break;
		default:
			// Scene 10 starts the Band login.
			if(def.isBandApp () || def.isKakaoApp()) {
				nScene=IsLoggedInBand()?10:1;
			} else {
				SVR_ReqLogin ();
				nScene=100;
			}
			break;
		}
	}

	void gameConfirmGuestLogin() {
		switch (nScene) {
		case 0:
			focusingCtrl (new CtrlConfirmGuestLogin ());
			nScene = 1;
			break;
		case 1:
			break;
		// Scene 10 is the cancel choice in these scene switches.
		case 10:
			bGuest=false;
			returnState();
			break;
		// Guest login leaves the question, marks guest mode and reconnects. The login reply
		// decides what follows.
		case 11:
			returnState();
			bGuest=true;
			SVR_ReqLogin ();
			break;
		default:
			nScene = 1;
			break;
		}
	}


	/// <summary>
	/// Hides the title badges and keeps a focused control if one is already there. Scene 10 opens
	/// the account confirmation.
	/// </summary>
	void gameCreateRuler () {
		switch (nScene) {
		case 0:
			if(imgWithBand!=null) {
				imgWithBand.hide();
			}
			if(imgRating!=null) {
				imgRating.hide();
			}
			if(focusedCtrl==null) {
				focusingCtrl (new CtrlCreateRuler ());
			}
			nScene=1;
			break;
		case 1:			
			break;
		case 10:
			callState((int)GState.CONFIRM_ACCOUNT,false);
			break;
		default:
			nScene = 1;
			break;
		}
	}

	/// <summary>
	/// Scene 20 sends CreateRuler.asp with the chosen name and ruler type, then waits in scene 1.
	/// parseCreateRuler handles the reply.
	/// </summary>
	void gameConfirmAccount () {
		switch (nScene) {
		case 0:
			focusingCtrl (new CtrlConfirmAccount ());
			nScene=1;
			break;
		case 1:
			break;
		case 10:
			returnState();
			break;
		case 20:
			nScene=1;
			SVR_ReqNewUser ();
			break;
		default:
			nScene = 1;
			break;
		}

	}

	void gameConfirmAuthID () {
		switch (nScene) {
		case 0:
			focusingCtrl (new CtrlConfirmAuthID ());
			nScene=1;
			break;
		case 1:
			break;
		case 10:
			// Declining logs out of the provider that was offered. The Kakao build logs out of
			// Kakao in every case.
			if(def.isKakaoApp()) {
				CallKakaoLogout();
			} else {
				switch(nAuthType) {
				case 0:FB.Logout();break;
				case 1:CallGGPlusLogout();break;
				case 2:CallKakaoLogout();break;
				case 3:CallBandLogout();break;
				}
			}
			returnState();
			break;
		case 20:
			wait4Data(true);
			// Auth types 0..3 map to server types 10..13 and to the account ids kept for each
			// provider.
			switch(nAuthType) {
			case 0:net.ReqURL("RegAuthID.asp?type=10&fb_id="+FB.UserId);break;
			case 1:net.ReqURL("RegAuthID.asp?type=11&fb_id="+GGP_Account);break;
			case 2:net.ReqURL("RegAuthID.asp?type=12&fb_id="+KakaoID);break;
			case 3:net.ReqURL("RegAuthID.asp?type=13&fb_id="+BandID);break;
			}
			nScene=1;
			break;
		default:
			nScene = 1;
			break;
		}
	}

	void gameConfirmFBShare () {
		switch (nScene) {
		case 0:
			focusingCtrl (new CtrlConfirmFBShare ());
			nScene=1;
			break;
		case 1:
			break;
		case 10:
			returnState();
			break;
		case 11:
			_showWaitAni(true);

			// Facebook is tried first. Band posting is used only without a Facebook login, and the
			// Band post carries the share type and subtype.
			if(FB.IsLoggedIn) { 
				CallFBPostMyWall (((CtrlConfirmFBShare)focusedCtrl).str);
			} else if(IsLoggedInBand()) {
				// nType is the share type divided by 10 and nSubType is the full type. With 23, the
				// posting gets 2 and 23.
				int nType,nSubType;
				nType=nSubType=CtrlConfirmFBShare.nType;
				nType/=10;
				CallBandPosting(((CtrlConfirmFBShare)focusedCtrl).str2+"\b"+
				                def.getString(defText.Type.BAND_POSTING_SUBTITLE)+"\b"+
				                def.getString(defText.Type.BAND_POSTING_SUBTEXT),nType,nSubType);
			}
			// Scene 12 waits for the Facebook or Band callback, which closes the dialog or resets
			// the scene.
			nScene=12;
			break;
		case 12:
			break;
		default:
			nScene = 1;
			break;
		}
	}

	void gameConfirmLogout () {
		switch (nScene) {
		case 0:
			focusingCtrl (new CtrlConfirmLogout ());
			nScene=1;
			break;
		case 1:
			break;
		case 10:
			returnState();
			break;
		case 11:
			// The Band logout request (type 400) goes out and the dialog closes at once.
			// parseMainText handles the reply.
			CallBandLogout();
			returnState();
			break;
		case 12:
			break;
		default:
			nScene = 1;
			break;
		}
	}

	/// <summary>
	/// One handler for three dialogs, chosen by the state: delete-enable, delete-disable and
	/// sharing info. Confirming either of the last two opens the delete-enable dialog, and only
	/// confirming that one deletes. Band and Kakao builds delete through CallBandQuit.
	/// </summary>
	void gameConfirmDelUserAccount () {
		switch (nScene) {
		case 0:
			if(nGameState==(int)GState.CONFIRM_DELENALBE) {
				focusingCtrl (new CtrlConfirmDelUserAccount (1));
			} else if(nGameState==(int)GState.CONFIRM_DELDISALBE) {
				focusingCtrl (new CtrlConfirmDelUserAccount (0));
			} else {
				focusingCtrl (new CtrlConfirmSharingInfo ());
			}
			nScene=1;
			break;
		case 1:
			break;
		case 10:
			returnState();
			break;
		case 11:
			if(nGameState==(int)GState.CONFIRM_DELENALBE) {
				if(def.isBandApp() || def.isKakaoApp()) {
					CallBandQuit();
					nScene=12;
				} else {
					wait4Data(true);
					net.ReqURL("DelUserAccount.asp");
					nScene=1;
				}
			} else {
				returnState ();
				callState((int)GState.CONFIRM_DELENALBE,false);
			}
			break;
		case 12:
			break;
		default:
			nScene = 1;
			break;
		}
	}

	// 이름 변경
	public void gameRename () {
		switch (nScene) {
		case 0: 
			// A new control is created only when the focused one is not already this screen.
			if(isCreatedCtrlScene("CtrlRename")) {
				focusingCtrl (new CtrlRename ()); 
			}
			nScene=1;
			break;
		case 1:break;
		case 10: returnState(); break;
		case 20:
			// The name is sent base64 URL-safe and the dialog closes before the reply.
			// parseUpdateAccount's RENAME case applies it and rebuilds the status bar.
			SVR_UpdateUserAccount(UpdateAccountInfo.RENAME,0,((CtrlRename)focusedCtrl).txtName.getText());
			returnState();
			break;
		default: nScene = 1; break;
		}
	}

	// 힘쓰기
	public void gameYell () {
		switch (nScene) {
		case 0: 
			if(isCreatedCtrlScene("CtrlYell")) {
				focusingCtrl (new CtrlYell ()); 
			}
			nScene=1;
			break;
		case 1:break;
		case 10: returnState(); break;
		case 20:
			// The yell text is sent the same way. A -1 reply opens the question leading to scene
			// 888.
			SVR_UpdateUserAccount(UpdateAccountInfo.YELL,0,((CtrlYell)focusedCtrl).txtYell.getText());
			returnState();
			break;
		default: nScene = 1; break;
		}
	}

	// 마스터 신분 변경
	public void gameChangeRuler () {
		switch (nScene) {
		case 0: 
			if(isCreatedCtrlScene("CtrlChangeRuler")) {
				focusingCtrl (new CtrlChangeRuler ()); 
			}
			nScene=1;
			break;
		case 1:break;
		case 10: returnState(); break;
		case 20:
			// The chosen ruler index goes as nParam. The reply updates my.nType and the face and
			// asks for a full refresh.
			SVR_UpdateUserAccount(UpdateAccountInfo.CHANGERULER,((CtrlChangeRuler)focusedCtrl).getIndex());
			returnState();
			break;
		default: nScene = 1; break;
		}
	}

	/*
[102]  파일리소스 다운
	 */

	public void gameLoadResource () {
		switch (nScene) {
		case 0: 
			focusingCtrl (new CtrlLoadRes ()); 
			nScene++;
			break;
		case 1:break;
		// Scene 100, set when CtrlLoadRes ends, stores today's date in cbm.dat and starts MSR
		// loading before the title resumes.
		case 100: 
			unfocusingCtrl(); 
			nGameState=(int)GState.TITLE; 
			resCheckedDate=DateTime.Today.ToString("yyyyMMdd");
			saveGameData();
			Ctrl.theMSR.initialize(def.strMsrName);
			break;
		default: nScene = 1; break;
		}
	}


	/*
[100] 리소스정보 다운
	 */

	public void gameSyncSvrFile() {
		// dx and dy are fixed offsets for the loading layout.
		const int dx=-180;
		const int dy=44;
		// Downloads the server data files, one request per round trip. Scene 0 draws the loading
		// screen and queues DN_List. Scene 10 requests the next file and moves to 11, and each
		// reply sends it back to 10. When the list is empty, the tables are loaded and the state
		// moves on.
		switch (nScene) {
		case 0:
			// When DN_Tip has not been downloaded yet, the welcome text is shown instead of a tip.
			TextFile txt=Ext.readDownTextFile("DN_Tip",true);

			if(txt==null) {
				strTip=new MSFont(def.getString(defText.Type.WELCOME));
			} else {
				txt.readScene(1000);
				// Scene 1000 holds the tip count and tips follow from scene 1001. A random one of
				// them is shown.
				int n=UnityEngine.Random.Range(0,txt.getIntArg(0));
				txt.readScene(1001+n);
				if(strTip!=null) {
					strTip.destroy();
				}
				strTip=new MSFont(txt.readWholeSceneText());
			}

			if(imgLoading==null) {
				imgLoading=new Image2D[2];	

				imgLoading[0]=new Image2D(IMG.BTNS, "loading_bg");
				imgLoading[1]=new Image2D(IMG.BTNS, "loading_bar");
			}	

			imgLoading[0].setZ(-10);
			imgLoading[1].setZ(-10.1f);

			drawBG(BGIDX_TITLE);

			imgLoading[0].draw(dx+430,dy+450,0);
			// The bar starts clipped to 1 px wide and grows in scene 10.
			imgLoading[1].setClipping(0,0,1,6);

			strTip.drawStringZ(440+dx,484+dy,-11);

			nScene=10;
			// The list file is fetched first. Its reply, in parseDownload mode 0, fills downList
			// with the rest.
			downList.Add("DN_List");

			break;
		case 10 : 
			int nDoneCnt=nTotalDownCnt-downList.Count;
			if(nDoneCnt>0) { 
				// The bar grows to 684 px as files finish. With 11 files in total and 5 done, its
				// width is 5*684/10 = 342.
				imgLoading[1].setClipping(0,0,nDoneCnt*684/(nTotalDownCnt-1),6);
				imgLoading[1].draw(438+dx,469+dy,0);
			}

			if(downList.Count>0) {
				// Each request moves to scene 11. parseDownload decrements nScene back to 10 when
				// the reply is handled, which requests the next file.
				SVR_DNFile (curDownFile=downList[0]);
				downList.RemoveAt(0);
				nScene++;
			} else {
				nTotalDownCnt=0;
				if(strTip!=null) {
					strTip.destroy ();
				}
				strTip=null;

				for (int i=0; i<2; i++) {
					if(imgLoading!=null && imgLoading[i]!=null) {
						imgLoading[i].destroy ();	
					}
				}
				imgLoading=null;

				wait4Data(false);

				// All files are in, so DN_EXP's scenes 200..212 are copied into def's tables. Each
				// scene is optional, and a missing one leaves the values that were there before.
				txt=Ext.readDownTextFile("DN_EXP",true);
				if(txt.readScene(200)) {
					for (int i=0; i<5; i++) {
						def.UPGRADE_NEEDGOLD[i]=txt.getIntArg(i);
					}
				}
				if(txt.readScene(201)) {
					for (int i=0; i<5; i++) {
						def.UPGRADE_EXP[i]=txt.getIntArg (i);
					}
				}
				if(txt.readScene(202)) {
					for (int i=0; i<5; i++) {
						def.FUSION_NEEDGOLD[i]=txt.getIntArg (i);
					}
				}
				if(txt.readScene(203)) {
					for (int i=0; i<5; i++) {
						def.SELL_AMOUNT[i]=txt.getIntArg (i);
					}
				}
				if(txt.readScene(204)) {
					for (int i=0; i<6; i++) {
						def.FIND_OP_AMOUNT[i]=txt.getIntArg(i);
					}
				}
				if(txt.readScene(205)) {
					for (int i=0; i<3; i++) {
						def.TRAININGROOM_AMOUNT[i]=txt.getIntArg(i);
					}
				}
				if(txt.readScene(206)) {
					// Scene 206 must hold 32 slot prices.
					for (int i=0; i<32; i++) {
						def.SLOTEXPAND_AMOUNT[i]=txt.getIntArg(i);
					}
				}
				if(txt.readScene(207)) {
					// Scene 207 gives the turn limit and turn time used by getStringTurn, and two
					// stone costs.
					def.MAX_TURN=txt.getIntArg(0);
					def.NEXT_TURNTIME=txt.getIntArg(1);
					def.TR_NEEDSTONE=txt.getIntArg(2);
					def.GM_NEEDSTONE=txt.getIntArg(3);
				}
				if(txt.readScene(208)) {
					for (int i=0; i<3; i++) {
						def.GOLDMINE_AMOUNT[i]=txt.getIntArg (i);
					}
				}
				if(txt.readScene(209)) {
					def.MAX_TR_LV=txt.getIntArg(0);
				}
				if(txt.readScene(210)) {
					if(def.TR_EXP==null) {
						// The array is sized from MAX_TR_LV only once, so scene 209 must be read
						// before it.
						def.TR_EXP=new float[def.MAX_TR_LV+1];
					}
					for (int i=0; i<def.MAX_TR_LV+1; i++) {
						// Values are stored in hundredths: 150 becomes 1.5.
						def.TR_EXP[i]=txt.getIntArg(i)/100.0f;
					}
				}
				// The Band image version is passed to the platform only in the Band build.
				if(def.isBandApp() && txt.readScene (211)) {
					GameManager.CallAndroidFunc("setBandImgVersion",txt.readNextLine ());
				}
				// Scene 212 gives the reward-ad type and its message text.
				if(txt.readScene (212)) {
					def.REWARD_ADS_TYPE=txt.getIntArg (0);
					def.REWARD_ADS_MSG=txt.readWholeSceneText ();
				}

				int nLv=0;
				// Level tables run over consecutive scenes from 1000 and from 2000, and stop at
				// the first missing scene.
				for (;txt.readScene (1000+nLv);nLv++) {
					def.LVUP_RULEREXP[nLv]=txt.getIntArg(0);
					defText.txtRulerLevel[nLv]=txt.readNextLine();
				}
				nLv=0;
				for (;txt.readScene (2000+nLv);nLv++) {
					def.LVUP_HEROEXP[nLv]=txt.getIntArg(0);
					defText.txtHeroLevel[nLv]=txt.readNextLine();
				}

				// A notice URL from login shows the notice screen before the main menu.
				if(noticeURL.Length>0) {
					resetState ((int)GState.NOTICE);
				} else {
					resetState((int)GState.MAINMENU); 
				}
			}

			break;
		case 11:
			break;
		}
	}

	///////////////////////////////////////////////// NOTICE
	void gameNotice () {
		switch (nScene) {
		case 0: 
			// cbm.dat is read again so the saved notice date is current.
			loadGameData ();
			System.DateTime date=System.DateTime.Today;
			// A notice date in the future keeps the notice hidden until that day.
			if(int.Parse(noticeDate) > int.Parse(date.ToString("yyyyMMdd"))) {
				resetState((int)GState.MAINMENU);
				return;
			}

			focusingCtrl(new CtrlNotice ());

			nScene=1;
			break;
		case 1:break;
		case 100:
			resetState((int)GState.MAINMENU);
			break;
		default:
			nScene = 1;
			break;
		}
	}

	///////////////////////////////////////////////// MAIN

	/*
[5] MAIN
	 */

	void gameMainMenu () {
		switch (nScene) {
		case 0:
			// The main menu waits until MSR resources have finished loading.
			if(!MSR.bLoaded) {
				return;
			}
			playBG();
			// Players who have not bought anything get the next interstitial prepared on each
			// main-menu entry.
			if(def.MARKET==GameManager.Market.GOOGLE || def.MARKET==GameManager.Market.IPHONE) {
				if(!my.bPurchased) {
					GameManager.CallAndroidFunc("nextInterstitial");
					if(!bChartBoost) {
						tAd=1;
					}
				}
			}
			bChartBoost=true;
			if(imgWithBand!=null) {
				imgWithBand.destroy();
				imgWithBand=null;
			}
			if(imgRating!=null) {
				imgRating.destroy();
				imgRating=null;
			}
			// Once per title visit, a logged-in Band or Kakao account is registered as type 3 with
			// its display name base64 URL-safe, and its picture is loaded. Other builds start the
			// Google+ and Kakao SDKs instead.
			if(!bAuthInit && !bGuest) {
				bAuthInit=true;
				if(def.isBandApp()) {
					net.ReqURL("RegAuthID.asp?type=3&fb_id="+BandID+"&bandName="+
					           TextFile.StringToBase64URLSafe(GameManager.CallAndroidFunc<string>("GetBandUserName")));
					g_SceneMainGame.LoadPicture(BandID);
				} else if(def.isKakaoApp()) {
					net.ReqURL("RegAuthID.asp?type=3&fb_id="+BandID+"&bandName="+
					           TextFile.StringToBase64URLSafe(GameManager.CallAndroidFunc<string>("GetKakaoUserName")));
					g_SceneMainGame.LoadPicture(BandID);
				} else {
					if(def.MARKET==GameManager.Market.GOOGLE) {
						GameManager.CallAndroidFunc("GooglePlusInit");
					}
					GameManager.CallAndroidFunc("KakaoInit");
				}
			}
			if(bSendPushUpdate) {
				SVR_UpdateUserAccount(UpdateAccountInfo.PUSHALARM,bPushNotify?1:0);
				bSendPushUpdate=false;
			}
			// A captured profile picture URL is uploaded once, then cleared.
			if(strSaveImgURL.Length>0) {
				Ctrl.theMainApp.saveProfilePicURL(TextFile.StringToBase64URLSafe(strSaveImgURL));
				strSaveImgURL=String.Empty;
			}
			createMainBtn();
			if(focusedCtrl==null) {
				focusingCtrl(new CtrlMainMenu());
			}
			nScene=1;
			break;
		case 1:
			break;
		case 10:
			callState((int)GState.RULERINFO,false);
			nScene=1;
			break;
		case 20: 
		case 21: 
			// Scene 20 opens shop tab 1 and scene 21 opens tab 0.
			nGoShop=Mathf.Abs((int)(nScene-21));
			hideMyStatus(false);
			callState((int)GState.SHOP,true); 
			break;
		case 22: 
		case 888:
			hideMyStatus(false);
			callState((int)GState.MANASHOP,true); 
			break;
		// Battle opens sub-menu 1, then the multi-battle screen on top of it, on tab 1.
		case 30: 
			// 전투
			nBattleTab=1;
			drawBG(BGIDX_MAIN);
			hideMyStatus(false);
			nMainSubMenu=1;
			callState((int)GState.MAIN_SUB_MENU,true);
			callState((int)GState.MULTIBATTLE,true); 
			break;
		case 31:
			callState((int)GState.QUEST_MAIN,false); 
			break;
		case 32:
			callState((int)GState.MAILLIST,false); 
			break;
		case 33:
			hideMyStatus(false);
			callState((int)GState.TRAINING,true); 
			break;
		case 40:
		case 41:
			// Scenes 40 and 41 open hero-manage tabs 1 and 2.
			nHeroManageTab=(int)(nScene-39);
			hideMyStatus(false);
			callState((int)GState.HEROMANAGE,true);
			break;
		case 42:
			callState((int)GState.BAND_INVITE,false);
			break;
		case 50:
			callState((int)GState.QUEST_DAILY,false);
			break;
		case 51:
			GameManager.CallAndroidFunc("Call_GGP_Achievement");
			nScene=1;
			break;
		case 52:
			GameManager.CallAndroidFunc("Call_GGP_Leaderboeard");
			nScene=1;
			break;
		case 60: 
			callState((int)GState.POSTINGLIST,false); 
			break;
		case 62: 
			_disconnected(null);
			GameManager.CallAndroidFunc("linkPackage","elroro.game.ms3.Google");
			break;
		case 67:
			callState((int)GState.YELL,false);
			break;
		case 90:
			hideMyStatus(false);
			callState((int)GState.GOLDMINE,true); 
			break;
		case 100:
			gameShop();
			break;
		case 200:
			MyDebug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
			callState((int)GState.SETPROTECT,false); 
			break;
		case 201:
			// A completed focus quest (1) opens its quest list. An unfinished one (0) jumps to its
			// screen through goHotKey.
			if(myFocusQuest!=null) {
				switch(myFocusQuest.nCompleted) {
				case 1:
					// Focus quest ids of 100000 and above belong to the daily list.
					callState(my.nFocusQuest>=100000?(int)GState.QUEST_DAILY:(int)GState.QUEST_MAIN,false); 
					break;
				case 0:
					goHotKey(myFocusQuest.nHotKey);
					break;
				}
			}
			break;
		case 1000:
			callState((int)GState.COMMEND,false); 
			break;
		default:
			nScene = 1;
			break;
		}
		// Polling runs on each frame this handler runs, except while scene 0 waits for MSR.
		pollingNoti ();
	}

	/*
[11] 2단 메뉴
	 */
	void gameMainSubMenu () {
		// Sub-menu codes: 100..102 are hero management, troops and training; 200..202 single play,
		// multi battle and ranking; 300..302 card shop, shop and mana shop; 400 and 401 dictionary
		// and options. Codes 10..22 match the status bar buttons.
		switch (nScene) {
		case 0:
			if(focusedCtrl==null) {
				focusingCtrl(new CtrlMainSubMenu(nMainSubMenu));
			}
			nScene=1;
			break;
		case 10: 
			callState((int)GState.RULERINFO,false); 
			break;
			//상점
		case 20:
		case 21: 
			nGoShop=Mathf.Abs((int)(nScene-21));
			hideMyStatus(false);
			callState((int)GState.SHOP,true); 
			break;
		case 22: 
			hideMyStatus(false);
			callState((int)GState.MANASHOP,true); 
			break;
			// 장수관리
		case 100: 
			nHeroManageTab=0;
			callState((int)GState.HEROMANAGE,true); 
			break;
		case 101: 
			callState((int)GState.TROOPMAKEMENU,true); 
			break;
		case 102: 
			callState((int)GState.TRAINING,true); 
			break;
		case 200: 
			callState((int)GState.SINGLEPLAY,true); 
			break;
		case 201: 
			nBattleTab=0;
			callState((int)GState.MULTIBATTLE,true); 
			break;
		case 202: 
			callState((int)GState.RANKING,true); 
			break;
		case 300: 
			callState((int)GState.CARDSHOP,true); 
			break;
		case 301: 
			nGoShop=0;
			callState((int)GState.SHOP,true); 
			break;
		case 302: 
			callState((int)GState.MANASHOP,true); 
			break;
		case 400: 
			callState((int)GState.DICTIONARY,true); 
			break;
		case 401: 
			callState((int)GState.OPTION,true); 
			break;
		default:
			nScene = 1;
			break;
		}
	}

	/// <summary>
	/// Hands a pending nUpdateCtrl code to the focused control once, then clears it. A control must
	/// be focused whenever a code is pending.
	/// </summary>
	void updateData () {
		MyDebug.Log ("[DEBUG] MainApp >> updateData() >> nUpdateCtrl:"+nUpdateCtrl);

		if (nUpdateCtrl!=-1) {
			MyDebug.Log (">>>> focusedCtrl Class Name : "+focusedCtrl.GetType().Name);
			focusedCtrl.updateData(nUpdateCtrl);
			nUpdateCtrl=-1;
		}
	}

	void gameHeroManage () {
		switch (nScene) {
		case 1000:
		case 1001:
		case 1002:
			// Scenes 1000..1002 become sort dialog types 1..3.
			nCardSortType=(int)(nScene-999);
			callState((int)GState.CARDSORTING,false);
			break;

		case 0: 
			if(focusedCtrl==null) {
				focusingCtrl (new CtrlHeroManage ()); 
			}
			updateData();
			nScene=1;
			break;
		// The current tab is copied each frame, so nHeroManageTab matches what is shown.
		case 1:
			if(focusedCtrl.GetType()==typeof(CtrlHeroManage)) {
				nHeroManageTab=((CtrlHeroManage)focusedCtrl).nCurTab;
			}
			break;
		// Popup answers, with nParam 1 as confirm. 666 closes the tab-1 popup on an answer of 0
		// and upgrades with 10 on any other. 777 and 888 upgrade on tabs 2 and 3.
		case 666:
			nScene=1;
			if(nParam==0) {
				((CtrlHeroManageTab1)(((CtrlHeroManage)focusedCtrl).curScene)).closePopup();
			} else {
				((CtrlHeroManageTab1)(((CtrlHeroManage)focusedCtrl).curScene)).Upgrade(10);
			}
			break;
		case 777:
			nScene=1;
			if(nParam==1) {
				((CtrlHeroManageTab2)(((CtrlHeroManage)focusedCtrl).curScene)).Upgrade(10);
			}
			break;
		case 888:
			nScene=1;
			if(nParam==1) {
				((CtrlHeroManageTab3)(((CtrlHeroManage)focusedCtrl).curScene)).Upgrade(10);
			}
			break;
		default:
			// Scenes from 10000 upward carry a card index: 10000+n opens detail for card n.
			if(nScene>=10000) {
				callCardDetailInfo(nScene-10000,((CtrlHeroManage)focusedCtrl).nCurTab==0,true);
			} else {
				nScene=1;
			}
			break;

		}
	}

	/// <summary>
	/// The options go into CtrlViewDetailCard's static fields before HEROINFO is called, and
	/// gameHeroCardInfo builds the view in its scene 0.
	/// </summary>
	void callCardDetailInfo(long idx,bool extraBtn=false,bool extraBtn2=false,bool enableChangeTactics=false) {
		CtrlViewDetailCard.bExtraBtn=extraBtn;
		CtrlViewDetailCard.bExtraBtn2=extraBtn2;
		CtrlViewDetailCard.bEnabledChangeTactics=enableChangeTactics;

		nViewCardIndex=idx;
		callState((int)GState.HEROINFO,false);
	}

	/// <summary>
	/// Scene 0 fetches training info, and 100 builds the screen once the reply is in.
	/// bRefreshTrainer sends it back to 0. Scenes 10..14 all open the room for the selected
	/// trainer.
	/// </summary>
	void gameTraining () {
		switch (nScene) {
		case 0: 
			SVR_ReqInfo(ReqInfo.TRAINING,0);
			nScene=100;
			break;
		case 100 : 
			focusingCtrl (new CtrlTraining ()); 
			nScene=1;
			break;
		case 1: 
			if(bRefreshTrainer) {
				unfocusingCtrl();
				nScene=0;
				bRefreshTrainer=false;
			}
			break;
		case 10:
		case 11:
		case 12:
		case 13:
		case 14: 
			nTrainerID=((CtrlTraining)focusedCtrl).selectedTrainer.nID;
			callState((int)GState.TRAININGROOM,true);
			break;
		default: 
			nScene = 1; 
			break;
		}
	}

	/// <summary>
	/// 777 with confirm sends training with 10, 1001 opens the sorter as type 4, and 10000+n shows
	/// card n without extra buttons.
	/// </summary>
	void gameTrainingRoom () {
		switch (nScene) {
		case 0: 
			if(focusedCtrl==null) {
				focusingCtrl (new CtrlTrainingRoom ()); 
			}
			updateData();
			nScene=1;
			break;
		case 1: 
			break;
		case 99:
			returnState();
			break;
		case 777:
			nScene=1;
			if(nParam==1) {
				((CtrlTrainingRoom)focusedCtrl).sendTraining(10);
			}
			break;
		case 1001:
			nCardSortType=4;
			callState((int)GState.CARDSORTING,false);
			break;
		default: 
			if(nScene>=10000) {
				callCardDetailInfo(nScene-10000,false,false,false);
			} else {
				nScene = 1; 
			}
			break;
		}
	}

	void gameTroopManager () {
		switch (nScene) {
		case 0: 
			if(focusedCtrl==null) {
				focusingCtrl (new CtrlTroopManage ()); 
			}
			updateData();
			nScene=1;
			break;
		case 1: 
			break;
		case 10:
			SVR_UpdateHero (null,UpdateInfo.ENTRYCARDS);
			((CtrlTroopManage)focusedCtrl).bUpdate=false;
			nScene=1;
			break;
		case 20:
			nCardSortType=0;
			callState((int)GState.CARDSORTING,false);
			break;
		// 30 calls the onContinue hook, set by single play, with true before returning.
		case 30:
			if(CtrlTroopManage.onContinue!=null) {
				CtrlTroopManage.onContinue(true);
			}
			returnState();
			break;
		default: 
			if(nScene>=10000) {
				((CtrlTroopManage)focusedCtrl).bUpdate=true;
				callCardDetailInfo(nScene-10000,true,true,false);
			} else {
				nScene = 1; 
			}
			break;
		}
	}

	void gameCardSorting () {
		switch (nScene) {
		case 0: 
			focusingCtrl (new CtrlCardSorting (nCardSortType)); 
			nScene=1;
			break;
		// The screen underneath keeps drawing while the sort dialog is open.
		case 1: getPrevCtrlScene().onPaint(); break;
		case 999: returnState(); break;
		default: 
			// Scenes 10..17 map to sort modes 0..7 and scenes 20..27 map to modes 10..17 in
			// sortCard.
			if(nScene>=10 && nScene<=17) {
				sortCard((int)nScene-10);
				getPrevCtrlScene().updateData(nCardSortType);
				nScene=1;
			} else if(nScene>=20 && nScene<=27) {
				sortCard((int)nScene-10);
				getPrevCtrlScene().updateData(nCardSortType);
				nScene=1;
			} 
			break;
		}
	}

	void gameRulerInfo () {
		switch (nScene) {
		case 0: 
			focusingCtrl (new CtrlRulerInfo ()); 
			nScene=1;
			break;
		case 1: 
			break;
		case 99:
		case 999:
			returnState();
			break;
		default: 
			nScene = 1; 
			break;
		}
	}

	/// <summary>
	/// After the level-up screen closes, a share prompt for the new title follows when Facebook on
	/// Google, or Band in the Band build, is logged in.
	/// </summary>
	void gameRulerLevelUp () {
		switch (nScene) {
		case 0: 
			focusingCtrl (new CtrlLevelUp ()); 
			nScene=1;
			break;
		case 1: 
			break;
		default: 
			returnState();
			if(FB.IsLoggedIn && def.MARKET==GameManager.Market.GOOGLE
				|| IsLoggedInBand() && def.isBandApp()) {
				CtrlConfirmFBShare.nType=my.nSirTitle;
				CtrlConfirmFBShare.bChangeBG=true;
				callState((int)GState.CONFIRM_FBSHARE,true);
			}
			break;
		}
	}

	/// <summary>
	/// Works like training: per-second mine data is fetched first, and bRefreshGoldMine sends it
	/// back to fetch again.
	/// </summary>
	void gameGoldMine () {
		switch (nScene) {
		case 0: 
			SVR_ReqInfo(ReqInfo.GOLDMINE_BYSECOND,0);
			nScene=100;
			break;
		case 100 : 
			focusingCtrl (new CtrlGoldMine ()); 
			nScene=1;
			break;
		case 1: 
			if(bRefreshGoldMine) {
				unfocusingCtrl();
				nScene=0;
				bRefreshGoldMine=false;
			}
			break;
		default: 
			nScene = 1; 
			break;
		}
	}


	/// <summary>
	/// The card's UID is kept so that 777 can open hero-manage tab 2 on it. 888 with confirm
	/// resends the over-level request saved by SVR_UpdateCard, and 999 clears the UID and closes.
	/// </summary>
	void gameHeroCardInfo () {
		switch (nScene) {
		case 0: 
			CtrlViewDetailCard cc=new CtrlViewDetailCard(nViewCardIndex);
			cc.setBaseZ(-10);
			focusingCtrl(cc); 
			nLastViewUID=cc.hc.UID;
			nScene=1;
			break;
		case 1: 
			break;
		case 777:
			nHeroManageTab=1;
			CtrlHeroManageTab2.uidObject=nLastViewUID;
			resetState((int)GState.HEROMANAGE);
			break;
		case 888:
			nScene=1;
			if(nParam==1) {
				SVR_UpdateCard(UpdateCard.OVER_LV_GO,nLastOverLvHeroUID[0],""+nLastOverLvHeroUID[1]);
			}
			break;
		case 999:
			nLastViewUID=-1;
			returnState();
			break;
		default: 
			nScene = 1; 
			break;
		}
	}



	void gameSinglePlay () {
		int nChapter;
		switch (nScene) {
		case 0: 
			drawBG(BGIDX_SBT_BG);
			SVR_ReqInfo (ReqInfo.SINGLEGAMEINFO,0);
			nScene=100;
			break;
		case 100:
			focusingCtrl (new CtrlSinglePlay ()); 
			nScene=1;
			break;
		case 1:
			break;
		case 10:
			// 장수설정
			closePopup();
			// The troop screen reports back through onContinue, which records whether the stage
			// info is current and then unhooks itself.
			CtrlTroopManage.onContinue=delegate(bool bResult) {
				CtrlSinglePlay.bRecvStageInfo=bResult;
				CtrlTroopManage.onContinue=null;
			};
			callState((int)GState.TROOPMAKEMENU,true);
			break;
		case 11:
			// 게임 시작 
			nChapter=nSingleStage/50;
			// The stage code combines ruler type, stage and chapter. Type 1 and stage 60 give
			// chapter 1 and a code of 50+60+200 = 310.
			SVR_ReqInfo (ReqInfo.SINGLEGAME,my.nType*50+nSingleStage+nChapter*200);
			nScene=1;
			break;
		case 200:
			break;
		case 888:
			nScene=1;
			if(nParam==1) {
				goHotKey(2);
			}
			break;
		case 889:
			nScene=1;
			if(nParam==1) {
				nGoShop=1;
				hideMyStatus(false);
				callState((int)GState.SHOP,true);	
			}
			break;
		default: 
			nScene = 1; 
			break;
		}
	}

	public string CreatePopupString(string msg) {
		// The popup script describes one text box with message text and two buttons, NO and OK.
		return ""
				+"<10>+11+0+12+1+13+1\n"
				+"<11>+480+220\n"
				+msg+"\n"
				+"<12>+300+320+2\n" 
				+"cr_btnNO\n"
				+"<13>+540+320+2\n"
				+"cr_btnOK";
	}

	/// <summary>
	/// Scene 0 starts the battle and removes the command bar. Any later scene, set when the battle
	/// ends, restores the music, state and bar, then shows the level-up message and the share and
	/// review prompts.
	/// </summary>
	void gameBattle () {
		switch (nScene) {
		case 0:
			focusingCtrl (new CtrlBattle (nBattlePlayType)); 
			releaseMainBtn();
			nScene=1;
			break;
		case 1: break;
		default:
			playBG();
			returnState();			
			createMainBtn ();
			if(bRulerLevelup) {
				warningWnd(strLvUpMsg);
				bRulerLevelup=false;
			}

			if(nFBShare>0) {
				MyDebug.Log (">>>>>>>>>>>>>nFBShare:"+nFBShare);
				if(FB.IsLoggedIn && def.MARKET==GameManager.Market.GOOGLE
					|| IsLoggedInBand() && def.isBandApp()) {
					callState((int)GState.CONFIRM_FBSHARE,false);
					CtrlConfirmFBShare.bChangeBG=true;
					// The share type gets 10 added before it goes to the share dialog, e.g. 3
					// becomes 13.
					nFBShare=10+nFBShare;
					CtrlConfirmFBShare.nType=nFBShare;
				}
				nFBShare=0;
			}
			// After an online battle, the review prompt appears half the time once nSingleStage is
			// 9 or more and no review bonus is recorded.
			if(my.nReviewBonus==0 && nBattlePlayType==CtrlBattle.BtType.Online &&
			          nSingleStage>=9 && UnityEngine.Random.Range (0,100)<50) {
				callState((int)GState.CONFIRM_POPREVIEW,false);
			}
			break;
		}
	}

	/// <summary>
	/// 777 with confirm starts battle type 11 against the selected opponent. 888 with confirm goes
	/// from the root to the shop.
	/// </summary>
	void gameMultiBattle () {
		switch (nScene) {
		case 0: 
			focusingCtrl (new CtrlMultiBattle ()); 
			nScene=1;
			break;
		case 1:
			break;
		case 777:
			nScene=1;
			if(nParam==1) {
				SVR_Battle(11,nSelectedOP,null,null);
			}
			break;
		case 888:
			nScene=1;
			if(nParam==1) {
				return2Root ();
				hideMyStatus(false);
				callState((int)GState.SHOP,true);
			}
			break;
		default:
			nScene = 1;
			break;
		}
	}

	/// <summary>
	/// Lays out the player card in cg slots 0..6, moving down in fixed steps from (dx, dy).
	/// </summary>
	public void _drawMyInfo(CacheGraphics cg,float dx,float dy) {
		cg.drawString (0,my.strUserName,dx,dy,exPlane.Anchor.TopCenter);
		dy+=40;
		cg.draw(IMG.BTNS,"fntGrade_"+my.nRankGrade,dx-15,dy+2);
		dy+=25;
		cg.drawString (1,def.getRulerLevel(my.nSirTitle),dx-15,dy,exPlane.Anchor.TopLeft).setColor(0xFFFFFF00);
		dy+=20;
		cg.drawString (2,my.strName,dx-15,dy,exPlane.Anchor.TopLeft).setFontSize(18);
		dy+=46;
		// Battles are attacks plus defences, and wins are both kinds of success. Losses are the
		// difference.
		int nBattles=my.nTotalAtk+my.nTotalDef;
		int nWins=my.nAtkSuccess+my.nDefSuccess;
		cg.drawString (3,string.Format(def.getString(defText.Type.MYBATTLELOG),
		                               Ext.convertMoney(nWins),Ext.convertMoney(nBattles-nWins)),
		               dx,dy-10,exPlane.Anchor.TopCenter);

		dy+=21;

		// Slots 5 and 6 are built once, so RP and rank keep the values from the first draw.
		if(cg.txts[5] == null) {
			cg.txts[5]=new MSFont("RP "+Ext.convertMoney(my.nRP));
			cg.txts[6]=new MSFont("Rank "+Ext.convertMoney(my.nRank));
		}
		cg.drawString (5,dx,dy,exPlane.Anchor.TopCenter);
		dy+=20;
		cg.drawString (6,dx,dy,exPlane.Anchor.TopCenter);
	}

	// 랭킹
	void gameRanking () {
		// Type 0 fetches the list for the player's bracket, 1+title/2 (title 4 gives 3). Other
		// types skip the request. 300 works out the bracket again, and 301 fetches the same
		// bracket again.
		switch (nScene) {
		case 0: 
			if(CtrlRanking.nType==0) {
				CtrlRanking.nRefreshType=1+my.nSirTitle/2;
				nScene=10;
			} else {
				nScene=100;
			}
			break;
		case 10: 
			SVR_ReqInfo(ReqInfo.RANKLIST,CtrlRanking.nRefreshType);
			nScene=100;
			break;
		case 100: 
			if(isCreatedCtrlScene("CtrlRanking")) {
				focusingCtrl (new CtrlRanking()); 
			}
			nScene=1;
			break;
		case 1: 
			break;
		case 300: 
			unfocusingCtrl();
			nScene=0;
			break;
		case 301: 
			unfocusingCtrl();
			nScene=10;
			break;
		case 200:
			nScene=1;
			break;
		// 1000 and 1001 request RankRewardText.asp for type 0 or 1. The reply opens
		// CtrlRankRewardInfo.
		case 1000:
		case 1001:
			wait4Data(true);
			net.ReqURL("RankRewardText.asp?nType="+(nScene-1000));
			nScene=1;
			break;
		default: 
			nScene = 1; 
			break;
		}

	}

	bool isCreatedCtrlScene(string ctrlName) {
		// True when nothing is focused or the focused control is of a different class, so the
		// screen is not created twice.
		return focusedCtrl==null || focusedCtrl.GetType().Name.CompareTo(ctrlName)!=0;
	}

	void gameCardShop () {
		switch (nScene) {
		case 0:  
			if(isCreatedCtrlScene("CtrlCardShop")) {
				focusingCtrl (new CtrlCardShop()); 
			}
			nScene=1;
			break;
		case 1:
			break;
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
			// Card-shop scenes 10..15 become items 40..45, which gameShopConfirm sends as GEN with
			// index 0..5.
			nBuyItem=30+nScene;
			callState((int)GState.CONFIRM_SHOP,false);
			break;
		default:
			nScene=1;
			break;
		}
	}

	void gameManaShop () {
		switch (nScene) {
		case 0:  
			if(isCreatedCtrlScene("CtrlManaShop")) {
				focusingCtrl (new CtrlManaShop()); 
			}
			nScene=1;
			break;
		case 1:
			break;
		case 10:
		case 11:
		case 12:
		case 13:
			// Scenes 10..13 become items 60..63, and the purchase call receives 0..3.
			nBuyItem=50+nScene;
			wait4Data(true);
			GameManager.CallAndroidFunc("doPurchase",(int)(nBuyItem-60));
			nScene=1;
			break;
		case 999:
			returnState ();
			break;
		default:
			nScene=1;
			break;
		}
	}

	void gameShop () {
		switch (nScene) {
		case 0:  
			if(isCreatedCtrlScene("CtrlShop")) {
				focusingCtrl (new CtrlShop()); 
			}
			nScene=1;
			break;
		case 1:
			break;
		case 14:
		case 15:
			// Scenes 14 and 15 go straight to in-app purchase as items 4 and 5.
			nBuyItem=nScene-10;
			wait4Data(true);
			GameManager.CallAndroidFunc("doPurchase",(int)nBuyItem);
			nScene=1;
			break;
		case 10:
		case 11:
		case 12:
		case 13:
		case 20:
		case 21:
		case 22:
		case 23:
		case 30:
		case 31:
		case 32:
		case 33:
		case 34:
		case 35:
		case 36:
		case 37:
		case 41:
			// Gives items 50..53 (gold), 70..73 (protection), 74..77 (turns) and 81 (war-info
			// reset) for gameShopConfirm.
			nBuyItem=40+nScene;
			callState((int)GState.CONFIRM_SHOP,false);
			break;
		case 40:
			callState((int)GState.RENAME,false);
			break;
		case 42:
			callState((int)GState.CHANGERULER,false);
			break;
		case 50:
		case 51:
			// Scenes 50 and 51 become items 150 and 151, which are Band posting checks.
			nBuyItem=100+nScene;
			callState((int)GState.CONFIRM_SHOP,false);
			break;
		case 60:
			_disconnected(null);
			GameManager.CallAndroidFunc("linkApps","elroro.game.ms4.Google");
			break;
		case 61:
			_disconnected(null);
			GameManager.CallAndroidFunc("linkApps","elroro.game.mc_Kakao.Google");
			break;
		case 100:
			// With bBlockAds set, the platform's ad-release popup opens. Otherwise a reward ad is
			// requested, and when it starts the spinner waits for its result.
			if(bBlockAds) {
				nScene=1;
				GameManager.CallAndroidFunc("createAdsReleasePopup");
			} else {
				if(GameManager.CallAndroidFunc<bool>("showUnityAds")) {
					Ctrl.theMainApp.wait4Data(true);
				}
				nScene=1;
			}
			break;
		case 999:
			returnState ();
			break;
		default:
			nScene=1;
			break;
		}
	}

	void gameShopConfirm () {
		switch (nScene) {
		// Scene 0 opens the dialog and resets the timer. 10 cancels and 11 confirms.
		case 0:  
			focusingCtrl (new CtrlConfirmShop()); 
			nScene=1;
			tm=0;
			break;
		case 1:
			break;
		case 10:
			returnState();
			break;
		case 11:
			// buy confirm
			MyDebug.Log ("nBuyItem:"+nBuyItem);
			// Each range maps to one call with its start subtracted, so 72 sends BUY_PROTECTION 2.
			// Cards (40..45) and Band checks keep the dialog open, and the rest close it at once.
			switch ((int)nBuyItem) {
			case 40:
			case 41:
			case 42:
			case 43:
			case 44:
			case 45:
				nScene=100;
				SVR_UpdateCard(UpdateCard.GEN,nBuyItem-40,String.Empty);
				break;
			case 50:
			case 51:
			case 52:
			case 53:						
				SVR_UpdateUserAccount(UpdateAccountInfo.BUY_GOLD,(int)(nBuyItem-50));
				returnState();
				break;
			case 70:
			case 71:
			case 72:
			case 73:						
				SVR_UpdateUserAccount(UpdateAccountInfo.BUY_PROTECTION,(int)(nBuyItem-70));
				returnState();
				break;
			case 74:
			case 75:
			case 76:
			case 77:						
				SVR_UpdateUserAccount(UpdateAccountInfo.BUY_TURN,(int)(nBuyItem-74));
				returnState();
				break;
			case 81:						
				SVR_UpdateUserAccount(UpdateAccountInfo.RESET_WARINFO,0);
				returnState();
				break;
			case 150:
			case 151:
				// Items 150 and 151 are sent as check types 3 and 4.
				SVR_ReqInfo(ReqInfo.BAND_REF_POST_CHECK,(int)(nBuyItem-150+3));
				nScene=500;
				break;
			}
			break;
		case 100:
			// wait about 2sec.
			Ctrl.theSoundMgr.playFX(SoundManager.SND_GACHA);
			nScene++;
			break;
		case 101:
			// The timer runs at double speed and the dialog closes at tm>4, about 2 s. On failure
			// parseUpdateCard sets tm to 10, which ends it on the next frame.
			tm+=Time.deltaTime*2;
			// Both images are redrawn on the popup layer each frame, and the second bobs by
			// sin(tm)*100 px.
			Graphics2D.drawCacheImage(6,"card_find0",GameManager.cx,GameManager.cy,exPlane.Anchor.MidCenter,POPUP_LAYER);
			Graphics2D.drawCacheImage(2,"finding",GameManager.cx,GameManager.cy+5+Mathf.Sin(tm)*100,exPlane.Anchor.MidCenter,POPUP_LAYER);		
			break;
		case 102:
			tm+=Time.deltaTime*2;
			Graphics2D.drawCacheImage(6,"card_find0",GameManager.cx,GameManager.cy,exPlane.Anchor.MidCenter,POPUP_LAYER);
			Graphics2D.drawCacheImage(2,"finding",GameManager.cx,GameManager.cy+5+Mathf.Sin(tm)*100,exPlane.Anchor.MidCenter,POPUP_LAYER);		
			if(tm>4) {
				Graphics2D.clear();
				returnState ();
				// Each generated card then gets its own reveal screen.
				if(nGenCardCount>0) {
					callState((int)GState.GETCARD,false);				
				}
			}
			break;
		}
	}

	void gameGetCard () {
		switch (nScene) {
		// Cards are revealed from index nGenCardCount-1 downward, and the list is re-sorted after
		// the last one.
		case 0: focusingCtrl (new CtrlGetCard (nGenCardCount-1)); nScene++; break;
		case 1: break;
		default: 
			returnState ();
			if(--nGenCardCount>0) {
				callState((int)GState.GETCARD,false);
			} else {
				sortCard(my.nSortingType);
			}
			break;
		}
	}

	void gameCardUpgradeAni () {
		switch (nScene) {
		case 0: 
			// The focused control must be CtrlHeroManage on tab 2. Its detail card is the one
			// animated.
			long uid=((CtrlHeroManageTab2)((CtrlHeroManage)focusedCtrl).curScene).detailCard.hc.UID;
			focusingCtrl (new CtrlCardUpgradeAni (uid,0)); 
			nScene++; 
			break;
		case 1: break;
		default:
			// Until the animation reaches step 2, a tap only skips ahead. The next tap leaves.
			switch(((CtrlCardUpgradeAni)focusedCtrl).step) {
			case 0:
			case 1:
				((CtrlCardUpgradeAni)focusedCtrl).skip();
				nScene=1;
				break;
			case 2:
				returnState ();
				break;
			}
			break;
		}
	}

	void gameCardFusionAni () {
		switch (nScene) {
		case 0: 
			// The fusion result is the most recently appended card.
			focusingCtrl (new CtrlCardUpgradeAni (findLastHeroCard().UID,1)); 
			nScene++; 
			break;
		case 1: break;
		default:
			switch(((CtrlCardUpgradeAni)focusedCtrl).step) {
			case 0:
			case 1:
				((CtrlCardUpgradeAni)focusedCtrl).skip();
				nScene=1;
				break;
			case 2:
				// When the animation is done, sorting is flagged and the screen below gets
				// updateData(3) before it closes.
				bRefreshSorting=true;
				getPrevCtrlScene().updateData(3);
				returnState ();
				break;
			}
			break;
		}
	}


	void gameDictionary () {
		switch (nScene) {
		case 0:  
			focusingCtrl (new CtrlDictionary()); 
			nScene=1;
			break;
		case 1:
			break;
		default:
			nScene=1;
			break;
		}
	}

	/// <summary>
	/// 80, 150 and 200 open the delete, logout and sharing-info confirmations on top.
	/// </summary>
	void gameOption () {
		switch (nScene) {
		case 0:  
			if(isCreatedCtrlScene("CtrlOption")) {
				focusingCtrl (new CtrlOption()); 
			}
			nScene=1;
			break;
		case 1:
			break;
		case 80:
			callState((int)GState.CONFIRM_DELDISALBE,false); 
			nScene=1;
			break;
		case 150:
			callState((int)GState.CONFIRM_LOGOUT,false); 
			nScene=1;
			break;
		case 200:
			callState((int)GState.CONFIRM_SHARINGINFO,false); 
			nScene=1;
			break;
		default:
			nScene=1;
			break;
		}
	}

	void gameSetProtect() {
		switch (nScene) {
		case 0:  
			focusingCtrl (new CtrlSetProtect()); 
			nScene=1;
			break;
		case 1:
			break;
		case 10:
			returnState();
			break;
		default:
			nScene=1;
			break;
		}
	}

	void gameCommend () {
		switch (nScene) {
		case 0:  
			focusingCtrl (new CtrlCommend()); 
			nScene=1;
			break;
		case 1:
			break;
		case 10:
			returnState();
			break;
		default:
			nScene=1;
			break;
		}
	}

	/// <summary>
	/// Scene 0 requests the list and waits in 1000. parseQuest sets scene 1 once the rows are in.
	/// </summary>
	void gameQuestList () {
		switch (nScene) {
		case 0: 
			SVR_ReqQuest(1,0);
			focusingCtrl (new CtrlQuestList (0)); 
			nScene=1000;
			break;
		case 1:
			break;
		case 99:
			returnState();
			break;
		case 888:
			nScene=1;
			if(nParam==1) {
				goHotKey(2);
			}
			break;
		case 1000:
			break;
		case 3000:
			// Scene 3000 swaps directly between the main and daily quest lists without going back.
			nScene=0;
			nGameState=(int)GState.QUEST_DAILY;
			unfocusingCtrl();
			break;
		default:
			// Scenes above 10000 return to the root. Scenes 100 and up send a quest action for
			// quest id scene-100.
			if(nScene>10000) {
				return2Root();
			} else if(nScene>=100) {
				SVR_ReqQuest(2,(int)(nScene-100));
			}
			nScene=1;
			break;
		}
	}

	/// <summary>
	/// Goes from the root to a screen: 1 troops, 2..4 hero-manage tabs 0..2, 5 training, 6 single
	/// play, 7 multi battle, 8 card shop and 9 options. Any other value only returns to the root.
	/// </summary>
	void goHotKey(int n) {
		return2Root();
		hideMyStatus(false);
		switch (n) {
		case 1:
			callState((int)GState.TROOPMAKEMENU,true);
			break;
		case 2:
		case 3:
		case 4:
			nHeroManageTab=n-2;
			callState((int)GState.HEROMANAGE,true);
			break;
		case 5:
			callState((int)GState.TRAINING,true);
			break;
		case 6:
			callState((int)GState.SINGLEPLAY,true);
			break;
		case 7:
			callState((int)GState.MULTIBATTLE,true);
			break;
		case 8:
			callState((int)GState.CARDSHOP,true);
			break;
		case 9:
			callState((int)GState.OPTION,true);
			break;
		}
	}

	/// <summary>
	/// Works like the quest list. 100 sends type 2 for CtrlMailList.nSelectedMailID, 101 sends type
	/// 3, and parseMail refills the list.
	/// </summary>
	void gameMailList () {
		switch (nScene) {
		case 0: 
			SVR_ReqMail(1, 0);
			focusingCtrl (new CtrlMailList ()); 
			nScene=1000;
			break;
		case 1:
			break;
		case 99:
			returnState();
			break;
		case 888:
			nScene=1;
			if(nParam==1) {
				goHotKey(2);
			}
			break;
		case 1000:
			break;
		case 100:			
			SVR_ReqMail(2, CtrlMailList.nSelectedMailID);
			nScene=1;
			break;
		case 101:
			SVR_ReqMail(3, 0);
			nScene=1;
			break;
		default:
			nScene=1;
			break;
		}
	}

	/// <summary>
	/// Daily counterpart of gameQuestList. 3000 switches back to the main list.
	/// </summary>
	void gameDailyQuestList () {
		switch (nScene) {
		case 0: 
			SVR_ReqDailyQuest(1,0);
			focusingCtrl (new CtrlQuestList (1)); 
			nScene=1000;
			break;
		case 1:
			break;
		case 99:
			returnState();
			break;
		case 1000:
			break;
		case 3000:
			nScene=0;
			nGameState=(int)GState.QUEST_MAIN;
			unfocusingCtrl();
			break;
		default:
			if(nScene>10000) {
				return2Root();
			} else if(nScene>=100) {
				SVR_ReqDailyQuest(2,(int)(nScene-100));
			}
			nScene=1;
			break;
		}
	}

	void gamePostingList () {
		switch (nScene) {
		case 0: 
			SVR_ReqPostingList(1,0);
			focusingCtrl (new CtrlPostingList ()); 
			nScene=1000;
			break;
		case 1:
			break;
		case 99:
			returnState();
			break;
		case 1000:
			break;
		default:
			nScene=1;
			break;
		}
	}

	/// <summary>
	/// 10 and 12 send ReviewBonus.asp with nType 0 or 1 and close at once. 11 just closes.
	/// </summary>
	void gamePopReview () {
		switch (nScene) {
		case 0:  
			focusingCtrl (new CtrlConfirmReview()); 
			nScene=1;
			break;
		case 1:
			break;
		case 10:
			wait4Data(true);
			net.ReqURL("ReviewBonus.asp?nType=0");
			returnState();
			break;
		case 11:
			returnState();
			break;
		case 12:
			wait4Data(true);
			net.ReqURL("ReviewBonus.asp?nType=1");
			returnState();
			break;
		default:
			nScene=1;
			break;
		}
	}

	/// <summary>
	/// Errors
	/// </summary>
	public void serverError() {
		// Server error, duplicate login, macro block and server down all use popup 0x1001.
		// closePopup treats it as fatal: it resets and quits the app.
		nPopupState=0x1001;
		nLastState=-1;
		nQScene=10;
		// Only this error path creates SvrText when it is null. The other messages expect one to
		// exist already.
		if(SvrText==null) {
			SvrText=new TextFile();
		}
		// Uses the same script form as CreatePopupString, with the message at the screen centre
		// and one OK button. SystemQWindow reads its scene 10 because nQScene is 10.
		SvrText.setText ("<10>+11+0+12+1\n<11>+"+(GameManager.cx)+"+220\n"+def.getString(defText.Type.SERVER_ERROR)
		                 +"<12>+408+350+2\ncr_btnOK\n",false);
	}

	/// <summary>
	/// These reuse the current SvrText and replace its text with a one-button script; only the
	/// message differs.
	/// </summary>
	public void duplicatedConnection() {
		nPopupState=0x1001;
		nLastState=-1;
		nQScene=10;
		SvrText.setText ("<10>+11+0+12+1\n<11>+"+(GameManager.cx)+"+210\n"+def.getString(defText.Type.DUPLICATED_CONN)
		                 +"<12>+408+350+2\ncr_btnOK\n",false);
	}

	public void blockMacroTool() {
		nPopupState=0x1001;
		nLastState=-1;
		nQScene=10;
		SvrText.setText ("<10>+11+0+12+1\n<11>+"+(GameManager.cx)+"+210\n"+def.getString(defText.Type.BLOCK_MACRO)
		                 +"<12>+408+350+2\ncr_btnOK\n",false);
	}

	public void serverDown() {
		nPopupState=0x1001;
		nLastState=-1;
		nQScene=10;
		SvrText.setText ("<10>+11+0+12+1\n<11>+"+(GameManager.cx)+"+210\n"+def.getString(defText.Type.SERVER_DOWN)
		                 +"<12>+408+350+2\ncr_btnOK\n",false);
	}

	public void serverDown(string strMsg) {
		nPopupState=0x1001;
		nLastState=-1;
		nQScene=10;
		SvrText.setText ("<10>+11+0+12+1\n<11>+"+(GameManager.cx)+"+210\n"+strMsg
		                 +"<12>+408+350+2\ncr_btnOK\n",false);
	}

	public void newVersion() {
		// 0x1002 leads closePopup to start the new-version download instead of quitting.
		nPopupState=0x1002;
		nLastState=-1;
		nQScene=10;
	}

	/// <summary>
	/// The reply's own scene 10 becomes the popup. Closing it is fatal and quits.
	/// </summary>
	public void serverMaintenance() {
		nPopupState=0x1003;
		nLastState=-1;
		nQScene=10;
	}

	/// <summary>
	/// Opens a question popup built from scene nQScene of the current SvrText. After an answer,
	/// SystemQWindow goes on to _nNextScene, or to _nNextSceneOnCancel when the answer is 0. Values
	/// of -1000 and below open shops.
	/// </summary>
	private void LoadQuestion(int nQScene,int fn,int _nNextScene,int _nNextSceneOnCancel=-1) {
		nPopupState=0x1000;
		this.nQScene=nQScene;
		nNextScene=_nNextScene;
		nNextSceneOnCancel=_nNextSceneOnCancel;		
		nLastState=-1;		
	}

	private void LoadQuestion(int nQScene,int _nNextScene) {
		LoadQuestion(nQScene,0,_nNextScene,-1);		
	}

	private void SystemQWindow() {
		switch((int)nScene) {
		case 0:
			MyDebug.Log ("[DEBUG] MainApp >> SystemQWindow()!!!");
			#region
			SvrText.readScene(nQScene);
			CtrlTextBox ctrl=new CtrlTextBox();
			ctrl.setNewText(SvrText,nQScene,strRData);
			focusingCtrl(ctrl);
			nScene++;
			#endregion
			break;
		case 1:
			break;
		case 2:
			#region
			nParam=focusedCtrl.nSelected;
			// A selection of 0 means cancel and uses the cancel scene. Next scenes of -1000 and
			// below open shops instead of returning to a scene.
			if(nParam==0) {
				nNextScene=nNextSceneOnCancel;
			}
			if(nNextScene<=-1000) {
				switch(nNextScene) {
				case -1000:
					nGoShop=0;
					callState((int)GState.SHOP,true);
					break;
				case -1001:
					nGoShop=1;
					callState((int)GState.SHOP,true);
					break;
				case -1002:
					callState((int)GState.MANASHOP,true);
					break;
				}
				unfocusingCtrl();
				nPopupState=0;
			} else {
				closePopup();
			}
			#endregion
			break;
		case 999:
			nParam=-1;
			closePopup();
			break;
		}
	}


	/// <summary>
	/// Starts tutorial n only if it is unseen and tutorials are on, and returns whether it started.
	/// </summary>
	public bool LoadTutorial(int n) {
		if(!getTutorial(n) && bDisplayTuto) {
			nCurTutorial=n;
			nPopupState=0x2000;
			nLastState=-1;
			nNextScene=1;		
			return true;
		}
		return false;
	}

	/// <summary>
	/// Any scene past 1 marks the tutorial as seen, saves cbm.cfg and closes, resuming at scene 1.
	/// </summary>
	void Tutorial() {
		switch((int)nScene) {
		case 0:
			CtrlTutorial ctrl=new CtrlTutorial();
			focusingCtrl(ctrl);
			nScene++;
			break;
		case 1:
			break;
		default:
			setTutorial(nCurTutorial);
			saveConfiguration();
			closePopup();			
			break;
		}
	}

	private void closePopup() {
		// Fatal popups drop cards, buttons and the connection and reset to state 1 before leaving
		// the app.
		if(nPopupState==0x1001 || nPopupState==0x1002 || nPopupState==0x1003) {			
			MyDebug.Log ("[DEBUG] MainApp >> closePopup() >> nPopupState = "+0x1001+", stkState.Count:"+stkState.Count);

			heroList.Clear ();
			if(ctrlMainCmdBtn!=null) {
				ctrlMainCmdBtn.release ();
			}
			ctrlMainCmdBtn=null;

			wait4Data (false);

			if(net!=null) {
				net.Disconnect();				
			}
			net=null;

			resetState((int)GState.TITLE);

			hideMyStatus(false);
			nLastScene=-1;
			nScene=0;


			if(nPopupState==0x1002) {
				GameManager.CallAndroidFunc("downloadNewVersion");
			} else {
				Application.Quit();
			}
		} else {
			MyDebug.Log ("[DEBUG] MainApp >> closePopup()!!!");
			unfocusingCtrl();
			// A normal popup returns to the scene chosen when it opened.
			nScene=nNextScene;
		}
		// Both are cleared so the next popup starts clean.
		nNextScene=0;
		nPopupState=0;
	}

	/// <summary>
	/// 퍼체스 결과.
	/// </summary>
	public bool doPurchase(int nType) {
		return true;
	}

	/// <summary>
	/// Host order: the GAME_SERVER environment variable, then the test host, the Kakao host, and
	/// the default host, all on port 17465+4 = 17469. Connect results come through OnConnected,
	/// notices through OnNetwork_Notification, and ReqURL replies through OnNetwork_AckURL.
	/// </summary>
	public void connect() {


		int PORT_OFFSET=4;
		if(net==null) {
			net=new MSNetwork();
		}

		string strServer=Environment.GetEnvironmentVariable("GAME_SERVER");
		if(strServer!=null) {
			net.Connect(strServer,17465+PORT_OFFSET,OnConnected,OnNetwork_Notification);
		} else if(def.bEnableTestPageUrl) {			
			net.Connect("203.0.113.10",17465+PORT_OFFSET,
			            OnConnected,OnNetwork_Notification);
		} else if(def.isKakaoApp()) {			
			net.Connect("www.game-server.example",17465+PORT_OFFSET,
			            OnConnected,OnNetwork_Notification);
		} else {
			net.Connect("daemon2.game-server.example",17465+PORT_OFFSET,
			            OnConnected,OnNetwork_Notification);
		}
		net.SetReqURL_CB(OnNetwork_AckURL);
	}


	/// <summary>
	/// Leaves net null, so netProc idles and the next connect makes a new connection.
	/// </summary>
	public void disconnect() {
		if(net==null) {
			return;
		}
		MyDebug.Log ("[DEBUG] MainApp >> disconnect()");
		net.Disconnect();
		net=null;
	}

	public void OnConnected(bool bConnected) {
		// Jobs left over from an earlier connection are dropped, and only the connect result is
		// queued.
		NetJob.Clear ();		
		MyDebug.Log ("[DEBUG] MainApp >> OnConnected() :"+bConnected);
		NetJob.Enqueue(bConnected?JOB.HANDSHAKE:JOB.CONNECT_FAIL);		
	}

	public TextFile SvrText {
		get {
			return _SvrText;
		}
		set {
			_SvrText = value;
		}
	}

	#region 이벤트

	public static void popAttack(string s) {
		// A tiny positive start time makes drawPopAttack begin the banner on the next frame.
		tmPopAttack=0.001f;
		strPopAtk=s;
	}

	/// <summary>
	/// Called each frame, and does nothing until popAttack sets a positive time.
	/// </summary>
	public void drawPopAttack() {
		if(tmPopAttack<=0) {
			return;
		}

		if(imgPopAtk==null) {
			imgPopAtk=new Image2D (2,"popAtk");
			// The first showing also asks the server for fresh account data.
			SVR_UpdateUserAccount (UpdateAccountInfo.REFRESH,0);
		}
		if(txtPopAtk==null) {
			txtPopAtk=new MSFont(strPopAtk);
		}

		tmPopAttack+=Time.deltaTime;
		imgPopAtk.setZ(-200);
		// The banner slides in over 2 s, holds for 1 s, slides out over 2 s, and is freed at 5 s.
		if(tmPopAttack<2) {
			imgPopAtk.draw(GameManager.cx-imgPopAtk.getWidth()/2,tmPopAttack*imgPopAtk.getHeight()/2,exPlane.Anchor.BotLeft);
		} else if(tmPopAttack<3) {
			imgPopAtk.draw(GameManager.cx-imgPopAtk.getWidth()/2,imgPopAtk.getHeight(),exPlane.Anchor.BotLeft);
		} else if(tmPopAttack<5) {
			imgPopAtk.draw(GameManager.cx-imgPopAtk.getWidth()/2,(5-tmPopAttack)*imgPopAtk.getHeight()/2,exPlane.Anchor.BotLeft);
		} else {
			txtPopAtk.destroy();
			txtPopAtk=null;
			imgPopAtk.destroy();
			imgPopAtk=null;
			tmPopAttack=0;
		}
		if(imgPopAtk!=null) {
			// The text follows the banner, 120 px right of it and 38 px above its position.
			txtPopAtk.drawString(imgPopAtk.getPosX()+120,imgPopAtk.getPosY()-38,exPlane.Anchor.MidLeft).setZ(-201);
		}
	}

	/// <summary>
	/// One ticker item: coloured text pieces drawn side by side. tm is the earliest removal time in
	/// ms.
	/// </summary>
	public class News {
		public LinkedList<MSFont> txts=new LinkedList<MSFont>();
		public long tm;
		public int visible;

		public News() {
			// Each item is kept for at least 60 s before the ticker may remove it.
			tm=def.getSystemTime()+1000*60;
			visible=1;
		}

		public void destroy() {
			if(txts!=null) {
				foreach(MSFont f in txts) {
					f.destroy ();
				}
			}
			txts=null;
		}

		/// <summary>
		/// Draws the pieces from x and returns their total width, which drawNews uses to place the
		/// next item.
		/// </summary>
		public float draw(float x,float y) {
			float xx=0;
			if(txts!=null) {
				foreach(MSFont f in txts) {
					f.setZ(151);
					f.drawString(x+xx,y);
					xx+=f.getTextWidth();

				}
			}
			return xx;
		}

		public void hide() {
			if(txts!=null) {
				foreach(MSFont f in txts) {
					f.hide();
				}
			}
		}

		public float getWidth() {
			float n=0;
			if(txts!=null) {
				foreach(MSFont f in txts) {
					n+=f.getTextWidth();
				}
			}
			return n;
		}
	}

	/// <summary>
	/// Server notices are shown for 5 s, from the UI thread.
	/// </summary>
	public void OnNetwork_Notification(string strMessage) {
		GameManager.RunOnUIThread(()=>{
			warningWnd(strMessage,5);
		});
	}

	/*
	 * 이벤트  
	 */

	public void OnNetwork_AckTalkAll(int nMember,string strReceived) {
		// Each broadcast becomes a ticker item, added on the UI thread.
		GameManager.RunOnUIThread(()=>{
			addNews(strReceived);
		});
		MyDebug.Log ("[DEBUG] MainApp >> OnNetwork_AckTalkAll() >> nMember:"+nMember+",strReceived:"+strReceived);
	}

	/// <summary>
	/// The reply is not parsed here. The text is stored and a PARSING job is queued for netProc on
	/// the game loop.
	/// </summary>
	public void OnNetwork_AckURL(TextFile src) {
		SvrText = src;
		if(SvrText!=null) {
			MyDebug.Log ("[DEBUG] MainApp >> OnNetwork_AckURL : "+SvrText.strText);
		}
		NetJob.Enqueue(JOB.PARSING);
	}

	#endregion

	/// <summary>
	/// netProc acts on HANDSHAKE, CONNECT_FAIL, DISCONNECTING and PARSING. The other values do
	/// nothing.
	/// </summary>
	public enum JOB {
		IDLE=0,
		CONNECT=1,
		CONNECTING=2,
		DISCONNECTING=3,
		PARSING=4,
		CONNECT_FAIL=5,
		HANDSHAKE=6,
	}

	public virtual void netProc() {
		if(net==null) {
			return;
		}
		// Only one queued job is handled per frame.
		if(NetJob.Count>0) {
			switch((JOB)NetJob.Dequeue()) {
			case JOB.CONNECTING:
				break;
			case JOB.HANDSHAKE:
				// Broadcast handling is hooked up only after the handshake.
				net.SetTalkAll_CB(OnNetwork_AckTalkAll);

				// Login is sent right after the handshake. The reply arrives as a PARSING job.
				net.EnterRoom(777,null);
				net.ReqDisConURL("Disconnected.asp");
				if(def.MARKET==GameManager.Market.IPHONE || 
				   def.MARKET==GameManager.Market.GOOGLE || def.isKakaoApp()) {
					GameManager.CallAndroidFunc("setLang",Locale.getLanguage());
				}				
				String UDID=Ctrl.theMainApp.UDID;
				// Login sends the market, UDID, country, version name, language and an
				// installed-game value from the Android activity.
				net.ReqURL("Login.asp?TM="+def.MARKET+"&UDID="+UDID+"&LOC="+GameManager.UnityMainActivity.Call<string>("getCountry")+
				           "&VN="+GameManager.UnityMainActivity.Call<string>("getVersionName")+"&LANG="+Locale.getLanguage()
				           +"&is="+GameManager.UnityMainActivity.Call<int>("getInstalledGame"));
				break;
			case JOB.CONNECT_FAIL:
				// A failed connect returns to the title. The message shows only when the state is
				// MAINMENU or later.
				_disconnected(def.getString(defText.Type.CONNECT_FAILED));
				break;
			case JOB.DISCONNECTING:
				// A dropped connection goes through disconnected, which also closes net.
				disconnected(def.getString(defText.Type.DISCONNECTED));
				break;
			case JOB.PARSING:
				parseMainText();
				break;
			}
		}
	}


	private void pollingNoti() {
		if((net!=null && !net.IsConnected()) || nPopupState!=0) {
			return;
		}

		// Notifications are polled every 30 s, and only while connected with no popup open.
		if(tPolling==0) {
			tPolling=def.getSystemTime()+30000;
		} else {
			if(def.getSystemTime()>tPolling) {
				tPolling=0;			
				net.ReqURL("NotiData.asp?type=0");
			}
		}

	}

	/// <summary>
	/// Zeroing tPolling makes the next pollingNoti start a fresh 30 s wait rather than poll at
	/// once.
	/// </summary>
	public void forcePolling() {
		tPolling=0;
	}

	public void disconnected(string msg) {
		// A silent disconnect (null message) before the main menu state (5) is ignored.
		if(net==null || (msg==null && nGameState<(int)GState.MAINMENU)) {
			return;
		}
		_disconnected (msg);

		if(net!=null) {
			net.Disconnect ();
		}
		net=null;
	}

	/// <summary>
	/// Returns to the title without closing the connection. It hides and frees the status bar,
	/// empties the cards, drops the command bar and stops waiting. The message shows only when the
	/// state is MAINMENU or later.
	/// </summary>
	public void _disconnected(string msg) {
		hideMyStatus(true);
		heroList.Clear ();
		if(msg!=null && nGameState>=(int)GState.MAINMENU) {
			warningWnd(msg,5);
		}	
		resetState((int)GState.TITLE);
		if(ctrlMainCmdBtn!=null) {
			ctrlMainCmdBtn.release ();
		}
		ctrlMainCmdBtn=null;
		wait4Data(false);
	}


	/// <summary>
	/// Order matters here. It stops waiting, checks scene 1 for error codes, and turns a scene 9
	/// into a question popup. It then dispatches on the type, and afterwards applies a scene 101
	/// state change and a scene 777 broadcast. Several cases return early and skip those last two
	/// steps.
	/// </summary>
	public void parseMainText() {
		// Argument 0 of scene 0 is the reply type.
		SvrText.readScene (0);
		ASP asp= (ASP)SvrText.getIntArg (0);

		// Any reply ends the wait, including error replies.
		wait4Data(false);

		#region ERROR Check
		// 서버에서 에러메세지 출력했을때
		if(SvrText.readScene (1)) {
			// 998 is a general server error and 117 is told apart by its message text. 900 means a
			// new version and 901 maintenance. Other codes fall through to normal handling.
			int nErrCode=SvrText.getIntArg (0);
			switch(nErrCode) {
			case 998:
				serverError();
				return;
			case 117:
				{
					SvrText.readScene (10);
					string s=SvrText.readWholeSceneText();

					if(s.IndexOf("duplicated connection")>=0) {
						duplicatedConnection();

	 				} else if(s.IndexOf("uses automated tools")>=0) {
						blockMacroTool();
					} else if(s.IndexOf("checking the server now")>=0) {
						// The minutes text is taken from between "After" and "minutes" in the
						// server message.
						int p1=s.IndexOf ("After")+5;
						int p2=s.IndexOf ("minutes");
						string str=s.Substring (p1,p2-p1);
						serverDown(String.Format(def.getString(defText.Type.SERVER_MAINTENACE),str));
					} else {
						serverDown();
					}
				}
				return;
			case 900:
				newVersion();
				return;
			case 901:
				serverMaintenance();
				return;
			}
		}

		// A reply with no type stops after the error check.
		if((int)asp<=0) {
			return;
		}

		// Scene 9 turns the reply into a question popup, and its argument gives the scene to go to
		// next.
		if(SvrText.readScene(9)) {
			LoadQuestion(10,SvrText.getIntArg(0));
			return;
		} else {
			SvrText.refresh();
		}
		#endregion
		SvrText.readScene (0);
		MyDebug.Log ("[DEBUG] MainApp >> parseMainText() >> asp:"+asp);

		switch (asp) {
		case ASP.NEWUSER:
			break;
		case ASP.LOGIN:	
			#region READ MY INFO
			readMyInfo(SvrText);
			#endregion 
			break;
		case ASP.CREATERULER:
			parseCreateRuler ();
			break;
		case ASP.INFO:
			parseInfo ();
			break;
		case ASP.UPDATE:
			parseUpdate();
			break;
		case ASP.DOWNLOAD:
			parseDownload();
			break;
		case ASP.UPDATEACCOUNT:
			parseUpdateAccount();
			break;
		case ASP.UPDATECARD:
			parseUpdateCard();
			break;
		case ASP.BATTLE:
			parseBattle ();
			break;
		case ASP.QUEST:
			parseQuest ();
			break;
		case ASP.MAIL:
			parseMail ();
			break;
		case ASP.NOTIDATA:
			parseNotiData ();
			break;
		case ASP.QUESTDAILY:
			parseQuestDaily ();
			break;
		case ASP.FB_LOGGEDIN:
			MyDebug.Log (SvrText.strText);
			int n=SvrText.getIntArg (1);

			// Values below 10 are auth types to confirm. 100..401 are logouts or quits per
			// provider. Anything else just disconnects.
			if(n<10) {
				nAuthType=SvrText.getIntArg (1);
				if(SvrText.getIntArg (2)!=0) {					
					callState((int)GState.CONFIRM_AUTHID,false);
				} else if(SvrText.readScene (100)) {
					// Already Completed Ach
					for (int i=0; SvrText.getIntArg(i)>0; i++) {
						// Already-completed achievement ids are read until the first argument that
						// is 0 or less.
						GameManager.CallAndroidFunc("Call_GGP_Achievement_AlreadyCompleted",new object[] {""+SvrText.getIntArg(i)});
					}
				}
			} else if(n>=100 && n<=401) {
				switch(n) {
				case 100:FB.Logout();break;
				case 200:
					GameManager.CallAndroidFunc("GooglePlusLogout");
					GGP_Account=String.Empty;break;
				case 300:
					GameManager.CallAndroidFunc("KakaoLogout");
					KakaoID=String.Empty;
					break;
				case 400:
					if(def.isBandApp ()) {
						GameManager.CallAndroidFunc("logoutBand");
					} else {
						// Kakao logout keeps waiting, resets the terms and returns before the
						// restart message below.
						wait4Data(true);
						bAgree=false;
						saveConfiguration();
						GameManager.CallAndroidFunc("logoutKakao");
						return;
					}
					break;
				case 401:
					if(def.isBandApp ()) {
						GameManager.CallAndroidFunc("quitBand");
					} else if(def.isKakaoApp()) {
						bAgree=false;
						saveConfiguration();
						GameManager.CallAndroidFunc("quitKakao");
					}
					wait4Data(true);
					net.ReqURL("DelUserAccount.asp");
					return;
				}
				warningWnd(def.getString(defText.Type.LOGOUT_RESTART));
				disconnected(null);
			} else {
				disconnected(null);
			}
			return;
		// Other builds disconnect with the deletion message. The Kakao build does nothing more
		// here.
		case ASP.DEL_USERACCOUNT:
			if(!def.isKakaoApp()) {
				Ctrl.theMainApp.disconnected(def.getString(defText.Type.DEL_USERACCOUNT));
			}
			return;
		case ASP.REVIEWBONUS:
			// 성공 했을때
			if(SvrText.getIntArg (1)==1) {
				my.nElroro=SvrText.getIntArg (2);
				GameManager.CallAndroidFunc("goDownload");
			}
			break;
		// Purchase replies only show their text.
		case ASP.PURCHASE:
			warningWnd(SvrText.readWholeSceneText());
			break;
		case ASP.FAILEDPOSTING:
			parseFailedPosting();
			break;
		case ASP.UPDATE_GOLDMINE:
			parseGoldMine();
			break;
		case ASP.RANK_REWARD_INFO:
			focusingCtrl(new CtrlRankRewardInfo (SvrText, SvrText.getIntArg(1)));
			break;
		case ASP.REWARD_ADS:			
			focusingCtrl(new CtrlGetRewardAds (SvrText.readWholeSceneText()));
			// Reward ads and the daily roulette both send a background refresh after showing their
			// result.
			SVR_UpdateUserAccount (UpdateAccountInfo.REFRESH,0);
			break;
		case ASP.DAILY_ROULETTE:
			warningWnd (SvrText.readWholeSceneText());
			SVR_UpdateUserAccount (UpdateAccountInfo.REFRESH,0);
			break;
		case ASP.POPUPWND:
			LoadQuestion(10,1);
			break;
		}

		// A server-ordered scene change is applied unless parsing has already gone past scene 101.
		if(SvrText.nCurReadScene<101) {
			readNextScene(SvrText);
		}

		// TALK ALL Check
		if(SvrText.readScene (777)) {
			// Scene 777 asks the client to broadcast. Arguments 0 and 1, the text and argument 2
			// are joined by newlines, in the field order addNews reads.
			string str=SvrText.getIntArg(0)+"\n"+SvrText.getIntArg (1)+"\n"+
				SvrText.readWholeSceneText()+"\n"+SvrText.getIntArg (2);
			net.TalkAll(21,1,0,System.Text.Encoding.UTF8.GetBytes(str));
		}

	}

	// CREATE New User
	public void SVR_ReqLogin() {
		// Always reconnects from scratch. The login request itself is sent on handshake.
		disconnect ();
		// The wait starts before connecting, so the title stays paused until the login reply or a
		// connect failure.
		wait4Data(true);
		connect();
	}

	/// <summary>
	/// The name and referrer are sent base64 URL-safe. parseCreateRuler handles the reply.
	/// </summary>
	public void SVR_ReqNewUser() {
		wait4Data(true);
		net.ReqURL("CreateRuler.asp?name="+TextFile.StringToBase64URLSafe(my.strName)+
		           "&RT="+my.nType+
		           "&ref="+TextFile.StringToBase64URLSafe(GameManager.CallAndroidFunc<string>("getRefer")));
	}

	/// <summary>
	/// Both forms turn on the wait. The second also sends strParam as given.
	/// </summary>
	public void SVR_ReqInfo(ReqInfo info,int param=0) {
		wait4Data(true);

		string url = "GetInfo.asp?type="+(int)info+"&param="+param;
		net.ReqURL(url);
	}

	public void SVR_ReqInfo(ReqInfo info,int param,string strParam) {
		wait4Data(true);

		string url = "GetInfo.asp?type="+(int)info+"&param="+param+"&strParam="+strParam;
		net.ReqURL(url);
	}

	/// <summary>
	/// SELTACTICS needs a card. ENTRYCARDS ignores hc and sends the whole line-up as ENTRY_SETTING,
	/// such as "12,1/15,2/". With no entries, strParam is empty.
	/// </summary>
	public void SVR_UpdateHero(HeroCard hc,UpdateInfo info) {
		wait4Data(true);

		string s="UpdateHero.asp?type=";
		switch (info) {
		case UpdateInfo.SELTACTICS:
			net.ReqURL(s+(int)info+"&UID="+hc.UID+"&nParam="+hc.getSelTactics());
			break;
		case UpdateInfo.ENTRYCARDS:
			string str=String.Empty;
			for (int i=0; i<heroList.Count; i++) {
				if(heroList[i].getEntry ()>0) {
					// Entries are sent as "uid,slot/" for each card in the line-up.
					str+=heroList[i].UID+","+heroList[i].getEntry ()+"/";
				}
			}
			net.ReqURL(s+(int)UpdateInfo.ENTRY_SETTING+"&strParam="+str);
			break;
		}
	}

	public void SVR_UpdateUserAccount(UpdateAccountInfo info,int nParam,string s="",cb_onResult cb=null) {		
		string url = "UpdateUserAccount.asp?type="+(int)info;
		switch (info) {
		case UpdateAccountInfo.USE_TURN:
			wait4Data(true);
			// The turn is taken off on the client before the server confirms it.
			addClientTurn(-nParam,true);			
			net.ReqURL(url+"&nParam="+nParam);
			break;
		case UpdateAccountInfo.BUY_GOLD:
		case UpdateAccountInfo.BUY_STONE:
		case UpdateAccountInfo.BUY_PROTECTION:
		case UpdateAccountInfo.BUY_SLOT:
		case UpdateAccountInfo.BUY_TURN:
		case UpdateAccountInfo.BUYTRAININGROOM:
		case UpdateAccountInfo.RESET_WARINFO:
		case UpdateAccountInfo.CHANGERULER:
		case UpdateAccountInfo.INVITE_FRIEND:
		case UpdateAccountInfo.LV_UP:
		case UpdateAccountInfo.BAND_BUY_POSTING:
		case UpdateAccountInfo.BUY_GOLDMINE:
		case UpdateAccountInfo.SET_PROTECT_TIME:
		case UpdateAccountInfo.USE_GOLD:
			// Only one result callback is held at a time, and parseUpdateAccount clears it after
			// USE_GOLD.
			cbUpdateResult=cb;
			wait4Data(true);
			net.ReqURL(url+"&nParam="+nParam);
			break;
		case UpdateAccountInfo.REFRESH:
		case UpdateAccountInfo.SORTINGTYPE:
		case UpdateAccountInfo.PUSHALARM:
			// These updates run in the background, with no wait animation.
			net.ReqURL(url+"&nParam="+nParam);
			break;
		case UpdateAccountInfo.RENAME:
		case UpdateAccountInfo.YELL:
			wait4Data(true);
			net.ReqURL(url+"&strName="+TextFile.StringToBase64URLSafe(s));
			break;

		case UpdateAccountInfo.ADDSTONE:
			wait4Data(true);
			net.ReqURL(url+"&nParam="+nParam+"&strName="+TextFile.StringToBase64URLSafe(s));
			break;
		}
	}

	/// <summary>
	/// The first group sends only type and param. The second also sends strParam.
	/// </summary>
	public void SVR_UpdateCard(UpdateCard type,long nParam,string strParam="") {
		wait4Data(true);

		string url = "UpdateCard.asp?type="+(int)type+"&param="+nParam;
		switch (type) {
		case UpdateCard.GEN:
		case UpdateCard.TRAININGDONE:
		case UpdateCard.TRAININGCANCEL:
		case UpdateCard.TRAININGFINISHNOW:		
		case UpdateCard.CHANGE_TYPE:
		case UpdateCard.RESET_TR_ALL:
		case UpdateCard.RESET_TR_SB:
		case UpdateCard.RESET_TR_IB:
		case UpdateCard.RESET_TR_CB:
		case UpdateCard.DIRECT_STR:
			net.ReqURL(url);
			break;
		case UpdateCard.STR:
		case UpdateCard.FUSION:
		case UpdateCard.SELL:
		case UpdateCard.TRAINING:
		case UpdateCard.OVER_LV:
		case UpdateCard.OVER_LV_GO:
			if(type==UpdateCard.OVER_LV) {
				// The card uid and parsed parameter are kept so a later OVER_LV_GO can resend
				// them. strParam must be an integer here.
				nLastOverLvHeroUID[0]=nParam;
				nLastOverLvHeroUID[1]=long.Parse(strParam);
			}
			net.ReqURL(url+"&strParam="+strParam);
			break;
		}
	}

	public void SVR_UpdateGoldMine (UpdateGoldMine type,long nParam,string strParam="") {
		wait4Data(true);

		string url = "GoldMine.asp?type="+(int)type+"&param="+nParam+"&strParam="+strParam;
		net.ReqURL(url);
	}

	/// <summary>
	/// Types 1, 4 and 11 send only type and param. 2 and 3 also send a script and a parameter.
	/// </summary>
	public void SVR_Battle(int type,int param,string strScript=null,string strParam=null) {
		wait4Data(true);

		string url = "Battle.asp?type="+type+"&param="+param;
		switch (type) {
		case 1:
		case 4:
		case 11:
			net.ReqURL(url);			
			break;
		case 2:
		case 3:
			net.ReqURL(url+"&strParam1="+strScript+"&strParam2="+strParam);			
			break;
		}
	}

	public void SVR_ReqQuest(int type,int param) {
		wait4Data(true);
		net.ReqURL("Quest.asp?type="+type+"&param="+param);
	}
	public void SVR_ReqMail(int type,long param) {
		wait4Data(true);
		net.ReqURL("Mail.asp?type="+type+"&param="+param);
	}
	public void SVR_ReqDailyQuest(int type,int param) {
		wait4Data(true);
		net.ReqURL("QuestDaily.asp?type="+type+"&param="+param);
	}
	/// <summary>
	/// Sent in the background with no wait. parseBattle uses it after an online battle starts.
	/// </summary>
	public void SVR_ReqUpdateBtLog(int nUID) {
		net.ReqURL("UpdateBtLog.asp?nUID="+nUID);
	}
	public void SVR_ReqPostingList(int type,int param) {
		wait4Data(true);
		net.ReqURL("PostingList.asp?type="+type+"&param="+param);
	}

	/// <summary>
	/// Only the Band build sends the receipt URL, through _ReqURL rather than ReqURL.
	/// </summary>
	public void SVR_ReqBandLog() {
		if(def.isBandApp()) {
			string s=GameManager.CallAndroidFunc<string>("getReceiptURL");
			net._ReqURL("Band_Log.asp?URL="+TextFile.StringToBase64URLSafe(s));
		}
	}

	/*
	 * Download
	 */
	public void SVR_DNFile(string fileName) {
		// Asks for fileName.asp with the local copy's version, which is 0 when there is no local
		// copy.
		net.ReqURL(fileName+".asp?ver="+readFileVersion(fileName));
	}

	/// <summary>
	/// The version is argument 2 of scene 0 in the saved file.
	/// </summary>
	public int readFileVersion(string fileName) {
		int ver=0;
		TextFile txt=Ext.readDownTextFile(fileName,false);
		if(txt!=null) {
			txt.readScene(0);
			ver=txt.getIntArg(2);
		}
		return ver;
	}


	void parseDownload() {
		int nMode=SvrText.getIntArg(1);
		switch(nMode) {
		case 0:	// download list
			nTotalDownCnt=0;
			string line;
			// Each remaining line of the list reply names one file.
			while((line = SvrText.readNextLine())!=null) {
				downList.Add(line.Trim());
				nTotalDownCnt++;
			}
			// Going back to scene 10 lets gameSyncSvrFile request the next file.
			nScene--;
			break;
		case 1:	// download file
			#region

			// The reply text is written over the local file whether or not the file already
			// existed.
			if(!FileIO.exists(curDownFile)) {
				_saveFile();
			} else {
				FileIO fio = new FileIO();
				fio.open (curDownFile, false);
				String s=fio.readAll ();
				fio.close();

				TextFile tf=new TextFile();
				tf.setText (s,false);
				tf.readScene (0);

				_saveFile();
			}

			#endregion
			nScene--;
			break;
		case 2: //버전체크만 하고 다운은 필요가 없을때
			nScene--;
			break;
		}
	}

	void _saveFile() {
		FileIO fileIO = new FileIO();
		fileIO.open (curDownFile, true);
		fileIO.write (SvrText.strText);
		fileIO.close();
	}

	void parseBattle() {
		int nSubCmd=SvrText.getIntArg (1);
		// 1 is a start reply, 2 an online result, and 3 and 4 single-play results.
		switch (nSubCmd) {
		case 1 :
			nBattlePlayType=CtrlBattle.BtType.Online;
			int cnt=SvrText.getIntArg (2);
			// Negative counts are errors: 10 and above open that question, 2 offers the shop,
			// anything else shows the text.
			if(cnt<0) {
				cnt=Mathf.Abs(cnt);

				if(cnt>=10) {
					LoadQuestion(cnt,777);
				} else if(cnt==2) {
					nGoShop=1;
					LoadQuestion(10,888);
				} else {
					warningWnd(SvrText.readWholeSceneText());
				}

			} else {
				// When a revenge uid is pending, the battle log is updated and the uid is cleared.
				if(nRevengeUID>0) {
					SVR_ReqUpdateBtLog (nRevengeUID);
					nRevengeUID=0;
				}
				callState ((int)GState.BATTLE,true);
			}
			break;
		case 2 :
			for(int i=0;i<CtrlResult.nReward.Length;i++) {
				CtrlResult.nReward[i]=SvrText.getIntArg(2+i);
			}
			// In an online result, reward 2 is experience added at once, reward 4 flags a
			// level-up, and argument 10 is the share type.
			my.nExp+=CtrlResult.nReward[2];
			
			if(CtrlResult.nReward[4]>0) {
				bRulerLevelup=true;
				strLvUpMsg=SvrText.readWholeSceneText();
			}
			nFBShare=SvrText.getIntArg(10);

			// Scene 10 gives two ids and a text index, and a TalkTo message carries the formatted
			// attack text.
			SvrText.readScene(10);
			net.TalkTo(SvrText.getIntArg(1), SvrText.getIntArg(0), 1,
			           System.Text.Encoding.UTF8.GetBytes(
				String.Format(def.getString(SvrText.getIntArg(2),defText.Type.TALKTO_ATTACK),
				              SvrText.readNextLine())));

			if(def.MARKET==GameManager.Market.GOOGLE) {
				bGGPSubmitScore=true;
			}

			SVR_UpdateUserAccount (UpdateAccountInfo.REFRESH,0);

			break;
		case 3 :
		case 4 :	// 싱글 보상 
			for(int i=0;i<3;i++) {
				CtrlResult.nReward[i]=SvrText.getIntArg(2+i);
			}
			MyDebug.Log("CtrlResult.nReward[1]"+CtrlResult.nReward[1]);
			my.nExp+=CtrlResult.nReward[1];
			
			if(SvrText.getIntArg(5)>0) {
				bRulerLevelup=true;
				strLvUpMsg=SvrText.readWholeSceneText();
			}
			nFBShare=SvrText.getIntArg(6);

			CtrlResult.nStar=SvrText.getIntArg(7);
			// In single play, a card from scene 10000 is added only when reward 2 is positive.
			if(CtrlResult.nReward[2]>0 && SvrText.readScene(10000)) {
				HeroCard newHC=newHeroCard(SvrText);
				heroList.Add(newHC);
			}
			SVR_UpdateUserAccount (UpdateAccountInfo.REFRESH,0);
			break;
		}
	}

	void calcRulerStat() {
		my.calcLevel();
		// Ruler combat power comes from this table by title: title 4 gives 6*10000 = 60000.
		int[] lv={1,2,3,4,6,7};
		for (int i=0; i<heroList.Count; i++) {
			if(heroList[i].getIsRuler ()) {
				heroList[i].setLv(my.nSirTitle);
				heroList[i].setCombatPower(lv[my.nSirTitle]*10000);
				heroList[i].initHP();
			}
		}
	}

	void parseQuest () {
		int nAchievement=0;
		int nMode=SvrText.getIntArg (1);
		switch (nMode) {
		case 1:
		case 2:
			#region UPDATE QUEST
			// On the Google market a mode-2 reply carries an achievement id in argument 3.
			if(nMode==2 && def.MARKET==GameManager.Market.GOOGLE && SvrText.getIntArg(2)>=0) {
				nAchievement=SvrText.getIntArg (3);
			}
			// -1 opens the question leading to scene 888, hero management. Other negative values
			// show the message.
			if(SvrText.getIntArg(2)<0) {
				if(SvrText.getIntArg(2)==-1) {
					LoadQuestion(10,888);
				} else if(SvrText.readScene(1)) {
					warningWnd(SvrText.readWholeSceneText());
				}
			}


			((CtrlQuestList)focusedCtrl).beginAdd();
			int n=0;

			// Quests are listed in three passes: arg 1 first, then arg 0, then type 6 last. Each
			// quest uses scenes 1000+n*10 and the next one.
			for(;SvrText.readScene(1000+n*10);n++) {
				if(SvrText.getIntArg(0)==6) {
					continue;
				}
				string s0=SvrText.readNextLine();
				SvrText.readScene(1000+(n*10+1));
				if(SvrText.getIntArg(2)==1) {
					((CtrlQuestList)focusedCtrl).addQuest(n,s0,SvrText.readWholeSceneText(),SvrText);
				} 
			}
			SvrText.refresh();
			n=0;
			for(;SvrText.readScene(1000+n*10);n++) {
				if(SvrText.getIntArg(0)==6) {
					continue;
				}
				string s0=SvrText.readNextLine();
				SvrText.readScene(1000+(n*10+1));
				if(SvrText.getIntArg(2)==0) {
					((CtrlQuestList)focusedCtrl).addQuest(n,s0,SvrText.readWholeSceneText (),SvrText);
				}
			}
			SvrText.refresh();
			n=0;
			for(;SvrText.readScene(1000+n*10);n++) {
				if(SvrText.getIntArg(0)==6) {
					string s0=SvrText.readNextLine();
					SvrText.readScene(1000+(n*10+1));
					((CtrlQuestList)focusedCtrl).addQuest(n,s0,SvrText.readWholeSceneText(),SvrText);
				}
			}

			((CtrlQuestList)focusedCtrl).endAdd();
			int nResult=0;
			// Scene 10000 holds the result message, and result 1 adds a new card from scene 10001.
			if(SvrText.readScene(10000)) {
				string s=SvrText.readWholeSceneText();
				nResult=SvrText.getIntArg(0);
				warningWnd(s);
			}
			if(nResult==1 && SvrText.readScene(10001)) {
				HeroCard newHC=newHeroCard(SvrText);
				heroList.Add(newHC);
				bRefreshSorting=true;
			}
			nScene=1;
			if(nMode==2) {
				SVR_UpdateUserAccount (UpdateAccountInfo.REFRESH,0);
				if(nAchievement>0) {
					GameManager.CallAndroidFunc("Call_GGP_Achievement_Completed",nAchievement.ToString());
				}
			}
			#endregion
			break;
		case ReqQuest.FOCUS:
			#region GetFocus
			my.nFocusQuest=SvrText.getIntArg (2);
			if(my.nFocusQuest!=-99 && SvrText.readScene(1000)) {
				string strTitle=SvrText.readNextLine();
				SvrText.readScene(1001);
				string strText=SvrText.readWholeSceneText();
				// 달성률
				strText=String.Format(strText,SvrText.getIntArg(4));
				int nQuestID=my.nFocusQuest;
				// Daily quest ids carry a 100000 offset, which is removed for display.
				if(nQuestID>100000) {
					nQuestID-=100000;
				}
				if(myFocusQuest==null) {
					myFocusQuest=new QuestRow(null,nQuestID,strTitle,strText,SvrText.getIntArg(0),
					                          SvrText.getIntArg(1),
					                          SvrText.getIntArg(2),SvrText.getIntArg(3),
					                          SvrText.getIntArg(4),SvrText.getIntArg(5));
				} else {
					myFocusQuest.Rebuild(nQuestID,strTitle,strText,SvrText.getIntArg(0),
				                     SvrText.getIntArg(1),
				                     SvrText.getIntArg(2),SvrText.getIntArg(3),
				                     SvrText.getIntArg(4),SvrText.getIntArg(5));
				}
			} else if(myFocusQuest!=null) {
				myFocusQuest.destroy ();
				myFocusQuest=null;
			}
			#endregion
			break;
		}
	}

	void parseMail () {
		int nMode=SvrText.getIntArg (1);
		int nIdx=SvrText.getIntArg (2);
		// Modes above 1 change a mail. The selected row is removed first, and a refresh with the
		// reply's index follows.
		if(nMode>1) {
			((CtrlMailList)focusedCtrl).removeMail ();
		}
		if(SvrText.getIntArg(2)<0) {
			if(SvrText.getIntArg(2)==-1) {
				LoadQuestion(10,888);
			} else if(SvrText.readScene(1)) {
				warningWnd(SvrText.readWholeSceneText());
			}
		}

		#region UPDATE MAIL
		// Mail rows are read from consecutive scenes starting at 1000 until one is missing.
		for(int i=0;SvrText.readScene(1000+i);i++) {
			((CtrlMailList)focusedCtrl).addMail(SvrText.getLongArg (0),SvrText.readNextLine(),SvrText.readWholeSceneText (),SvrText.getIntArg(1),SvrText.getIntArg(2),SvrText.getIntArg(3),SvrText.getIntArg(4));
		}
		if(SvrText.readScene(10000)) {
			string str=SvrText.readWholeSceneText();
			warningWnd(str);
		}
		nScene=1;
		if(nMode>1) {
			SVR_UpdateUserAccount (UpdateAccountInfo.REFRESH,nIdx);
			bRefreshSorting=true;
		}
		#endregion
	}
	/// <summary>
	/// Rows are titled with the DAILY_QUEST text plus a number from 1, and each text is formatted
	/// with argument 4.
	/// </summary>
	void parseQuestDaily () {
		int nMode=SvrText.getIntArg (1);
		switch (nMode) {
		case 1 :
		case 2 : 
			#region UPDATE DAILY QUEST
			((CtrlQuestList)focusedCtrl).beginAdd();
			for(int i=0;SvrText.readScene(1000+i);i++) {
				string s0=SvrText.readNextLine();
			
				s0=String.Format(s0,SvrText.getIntArg(4));
				((CtrlQuestList)focusedCtrl).addQuest(SvrText.getIntArg(6),def.getString(defText.Type.DAILY_QUEST)+(1+i),s0,SvrText);
			} 
			((CtrlQuestList)focusedCtrl).endAdd();
			int nResult=0;
			if(SvrText.readScene(10000)) {
				string s=SvrText.readWholeSceneText();
				nResult=SvrText.getIntArg(0);
				warningWnd(s);
			}
			if(nResult==1 && SvrText.readScene(10001)) {
				HeroCard newHC=newHeroCard(SvrText);
				heroList.Add(newHC);
				bRefreshSorting=true;
			}
			nScene=1;
			if(nMode==2) {
				SVR_UpdateUserAccount (UpdateAccountInfo.REFRESH,0);
			}
			#endregion
			break;
		}

	}


	/// <summary>
	/// Mode 1 adds one posting row per scene from 1000.
	/// </summary>
	void parseFailedPosting () {
		int nMode=SvrText.getIntArg (1);
		switch (nMode) {
		case 1 :
			#region 
			for(int i=0;SvrText.readScene(1000+i);i++) {
				((CtrlPostingList)focusedCtrl).add(SvrText);
			}
			nScene=1;
			#endregion
			break;
		case 2 :
			break;
		}
	}

	/// <summary>
	/// Arguments 2..8 are notification counters and the next-turn time, copied into my and def.
	/// </summary>
	void parseNotiData() {
		MyDebug.Log (SvrText.strText);
		my.nNotiBattle=SvrText.getIntArg(2);
		my.nNotiMail=SvrText.getIntArg(3);
		my.nNotiQuest=SvrText.getIntArg(4);
		def.NEXT_TURNTIME=SvrText.getIntArg (5);
		my.nNotiDailyQuest=SvrText.getIntArg(6);
		my.nPosting=SvrText.getIntArg(7);
		my.nNotiMine=SvrText.getIntArg(8);
	}

	void parseUpdate() {
		UpdateInfo nInfo=(UpdateInfo)SvrText.getIntArg(1);
		switch (nInfo) {
		case UpdateInfo.SELTACTICS:
			break;
		case UpdateInfo.ENTRYCARDS:
			break;
		case UpdateInfo.ENTRY_SETTING:
			break;
		}
	}

	void parseUpdateAccount () {
		int nInfo=SvrText.getIntArg(1);

		UpdateAccountInfo info=(UpdateAccountInfo)nInfo;
		switch (info) {
		case UpdateAccountInfo.USE_TURN:
			// The server's turn counters replace the local ones, and tmLastTime restarts the
			// countdown in getStringTurn.
			my.nLeftTurn=SvrText.getIntArg(2);
			my.nTimeNextTurn=SvrText.getIntArg(3);
			my.nPurchased=SvrText.getIntArg (4);
			my.tmLastTime=def.getSystemTime();
			break;
		case UpdateAccountInfo.REFRESH:
			#region 모든 정보 갱신
			MyDebug.Log (">>>>>>>> my.nStatus:"+my.nStatus);
			// setInfo with false is the refresh form. Login passes true.
			my.setInfo(SvrText,false);

			// The hero list is replaced only when scene 1100 says so.
			if(SvrText.readScene (1100) && SvrText.getIntArg (0)==1) {
				readHeroList(SvrText,true);
			}

			if(bGGPSubmitScore) {
				GameManager.CallAndroidFunc("Call_GGP_LeaderBoard_SubmitScore",my.nSirTitle/2,my.nRP);
				bGGPSubmitScore=false;
			}

			#endregion
			break;
		case UpdateAccountInfo.BUY_GOLD:
			#region
			// In this and most purchase replies, a negative argument 2 means failure: balances
			// stay and only the message shows.
			int n=SvrText.getIntArg (2);
			if(n>=0) {
				my.nElroro=n;
				my.nGold=SvrText.getIntArg (3);
			}
			warningWnd(SvrText.readWholeSceneText());
			#endregion
			break;
		case UpdateAccountInfo.BUY_STONE:
		case UpdateAccountInfo.ADDSTONE:
			#region
			if(SvrText.getIntArg (2)>=0) {
				my.nElroro=SvrText.getIntArg (2);
			}
			warningWnd(SvrText.readWholeSceneText());
			if(info.CompareTo(UpdateAccountInfo.BUY_STONE)==0) {
				SVR_ReqBandLog ();
			}
			#endregion
			break;
		case UpdateAccountInfo.BUY_PROTECTION:
		case UpdateAccountInfo.RESET_WARINFO:
			#region
			// A successful purchase here only sends a full refresh.
			if(SvrText.getLongArg (2)>=0) {
				SVR_UpdateUserAccount(UpdateAccountInfo.REFRESH,0);
			}
			warningWnd(SvrText.readWholeSceneText());
			#endregion
			break;
		case UpdateAccountInfo.BUY_SLOT:
			#region
			n=SvrText.getIntArg (2);
			if(n>=0) {
				my.nGold=n;
				my.nMaxInven=SvrText.getIntArg (3);
			}
			warningWnd(SvrText.readWholeSceneText());
			#endregion
			break;
		case UpdateAccountInfo.BUY_TURN:
			#region
			n=SvrText.getIntArg (2);
			if(n>=0) {
				my.nElroro=n;
				my.nPurchased=SvrText.getIntArg (3);
				my.nLeftTurn=SvrText.getIntArg (4);
			}
			warningWnd(SvrText.readWholeSceneText());
			#endregion
			break;
		case UpdateAccountInfo.BUYTRAININGROOM:
			#region
			n=SvrText.getIntArg (2);
			if(n>=0) {
				my.nGold=n;
				my.nTRRoomCnt=SvrText.getIntArg (3);
				if(SvrText.getIntArg (4)==1) {
					return2Root ();
					callState((int)GState.TRAINING,true);
				}
			}
			warningWnd(SvrText.readWholeSceneText());
			#endregion
			break;
		case UpdateAccountInfo.RENAME:
			#region
			if(SvrText.getIntArg (2)>=0) {
				my.nElroro=SvrText.getIntArg (2);
				my.strUserName=SvrText.readNextLine();
				bOnUpdateMyFace=true;
			}
			warningWnd(SvrText.readWholeSceneText());
			#endregion
			break;
		case UpdateAccountInfo.YELL:
			#region
			if(SvrText.getIntArg (2)>=0) {
				my.nElroro=SvrText.getIntArg (2);
			} else if(SvrText.getIntArg (2)==-1) {
				LoadQuestion(10,888);
			} else {
				warningWnd(SvrText.readWholeSceneText());
			}
			#endregion
			break;
		case UpdateAccountInfo.CHANGERULER:
			#region
			if(SvrText.getIntArg (2)>=0) {
				my.nElroro=SvrText.getIntArg (2);
				my.nType=SvrText.getIntArg (3);
				// The card index is 499 plus the ruler id of the new type.
				my.nCardIndex=499+def.RULER_ID[my.nType];
				SVR_UpdateUserAccount (UpdateAccountInfo.REFRESH,1);
				bOnUpdateMyFace=true;
			}
			warningWnd(SvrText.readWholeSceneText());
			#endregion
			break;
		case UpdateAccountInfo.INVITE_FRIEND:
			#region
			// The invite dialog closes after the reply, and the friend list is flagged for
			// refresh.
			nBandInvitation=SvrText.getIntArg (2);
			if(SvrText.readScene (1)) {
				my.nGold=SvrText.getIntArg (0);
				my.nFame=SvrText.getIntArg (1);
				my.nElroro=SvrText.getIntArg (2);
				warningWnd(SvrText.readWholeSceneText());
			}
			bRefreshBandFriends=true;
			returnState();
			#endregion
			break;
		case UpdateAccountInfo.LV_UP:
			#region
			// A level-up recalculates the ruler card, clears the level-up block and shows the LVUP
			// screen.
			if(SvrText.getIntArg (2)<0) {
				warningWnd(SvrText.readWholeSceneText());
			} else {
				calcRulerStat();
				my.nBlockLvup=0;
				bOnUpdateMyFace=true;
				hideMyStatus(false);
				callState((int)GState.LVUP,true);
				SVR_UpdateUserAccount(UpdateAccountInfo.REFRESH,0);
			}
			#endregion
			break;
		case UpdateAccountInfo.BAND_BUY_POSTING:
			if(SvrText.readScene (1)) {
				my.nGold=SvrText.getIntArg (0);
				my.nElroro=SvrText.getIntArg (1);
			}
			// Band posting purchases fetch the posting info again.
			Ctrl.theMainApp.SVR_ReqInfo(ReqInfo.BAND_REF_POST_INFO,0);
			break;
		case UpdateAccountInfo.BUY_GOLDMINE:
			#region
			n=SvrText.getIntArg (2);
			MyDebug.Log (">>>>>>>>>>>>>>>>>");
			if(n>=0) {
				my.nGold=n;
				if(SvrText.getIntArg (4)==1) {
					bRefreshGoldMine=true;
					MyDebug.Log ("<<<<<<<<<<<<<<<<");
				}
			}
			warningWnd(SvrText.readWholeSceneText());
			#endregion
			break;
		case UpdateAccountInfo.SET_PROTECT_TIME:
			my.nProtectTime=SvrText.getIntArg (2);
			break;
		case UpdateAccountInfo.USE_GOLD:
			if(SvrText.getIntArg (2)>=0) {
				my.nGold=SvrText.getIntArg (2);
				if(cbUpdateResult!=null) {
					cbUpdateResult(true);
				}
			} else {
				if(cbUpdateResult!=null) {
					cbUpdateResult(false);
				}
				if(SvrText.getIntArg (2)==-1) {
					nGoShop=0;
					LoadQuestion(10,888);
				} else {
					warningWnd(SvrText.readWholeSceneText());
				}
			}
			cbUpdateResult=null;
			break;
		case UpdateAccountInfo.BUY_GOLD_CASH:
			n=SvrText.getIntArg (2);
			if(n>=0) {
				my.nGold=SvrText.getIntArg (3);
				// The server sends seconds, which are turned into an absolute time in ms.
				my.nLeftProtection=def.getSystemTime()+SvrText.getLongArg (4)*1000;
				my.nStatus=SvrText.getIntArg (5);
			}
			warningWnd(SvrText.readWholeSceneText());
			break;
		}
	}

	public HeroCard newHeroCard (TextFile txt) {
		if(txt==null) {
			return null;
		}
		HeroCard newHC=new HeroCard(txt);
		if(newHC.getGrade()==5) {
			// Grade-5 cards are announced to everyone as a type-6 news line.
			string str=6+"\n0\n"+my.strUserName+"\n"+newHC.strName+"\n"+(newHC.heroID-499);
			// Fields: kind 6, 0, player name, card name and heroID-499. The last is the dictionary
			// index that addNews turns into a name.
			net.TalkAll(21,1,0,System.Text.Encoding.UTF8.GetBytes(str));
		}
		return newHC;
	}

	void parseUpdateCard() {
		UpdateCard nUpdateMode=(UpdateCard)SvrText.getIntArg (1);						
		HeroCard newHC=null;

		int nResult=0;
		switch (nUpdateMode) {
		case UpdateCard.GEN:
			#region GEN
			SvrText.readScene (10000);
			nGenCardCount=SvrText.getIntArg (0);			
			if(nGenCardCount>0) {				
				// Cards are added last-first, which gameGetCard then reveals by counting down.
				for (int i=nGenCardCount-1; i>=0; i--) {
					SvrText.readScene (10001+i);
					newHC=newHeroCard (SvrText);			
					heroList.Add(newHC);
				}
				SVR_UpdateUserAccount (UpdateAccountInfo.REFRESH,0);
			} else {
				tm=10;
				warningWnd(SvrText.readWholeSceneText());
			}
			// The card search animation always moves on to its final waiting step after a reply.
			nScene=102;
			break;
			#endregion
		case UpdateCard.STR:
		case UpdateCard.DIRECT_STR:
			#region
			// -1 opens the question leading to 777, 1 applies the upgrade, and anything else shows
			// scene 10000's message.
			nResult=SvrText.getIntArg(2);
			switch(nResult) {
			case -1:
				LoadQuestion(10,777);
				break;
			case 1:
				SvrText.readScene (10000);
				HeroCard updateHC=findHeroCard(SvrText.getLongArg (0));
				updateHC.setExp(SvrText.getIntArg (1));
				updateHC.setLv(SvrText.getIntArg (2));
				updateHC.setCombatPower(SvrText.getIntArg (3));
				updateHC.setNextLvExp(SvrText.getIntArg (4));
				updateHC.setAccExp(SvrText.getIntArg (5));
					
				// Costs in arguments 6..8 are subtracted locally rather than refreshed.
				my.nGold-=SvrText.getIntArg(6);
				my.nFame-=SvrText.getIntArg(7);
				my.nElroro-=SvrText.getIntArg(8);
				string s;
				// Each removed uid has its own line, and the list ends at an empty or missing
				// line.
				while((s=SvrText.readNextLine())!=null && s.Length>0) {
					removeHeroCard(long.Parse(s.Trim ()));
				}
				if(SvrText.readScene(30000) && SvrText.getIntArg (0)>0) {
					my.nNotiQuest=1;
				}
				// Code 2 goes to the hero screen before the animation starts.
				nUpdateCtrl=2;
				updateData();
				callState((int)GState.CARDUPGRADE,false);
				break;
			default:
				SvrText.readScene (10000);
				warningWnd(SvrText.readWholeSceneText());
				break;
			}
			break;
			#endregion
		case UpdateCard.FUSION:
			#region
			nResult=SvrText.getIntArg(2);
			switch(nResult) {
			case -1:
				LoadQuestion(10,888);
				break;
			case 1:
				nGenCardCount=1;
				SvrText.readScene (10000);
				my.nGold-=SvrText.getIntArg(0);
				my.nFame-=SvrText.getIntArg(1);
				string s;
				while((s=SvrText.readNextLine())!=null && s.Length>0) {
					removeHeroCard(long.Parse(s.Trim ()));
				}
				SvrText.readScene (10001);
				newHC=newHeroCard (SvrText);			
				heroList.Add(newHC);
				if(SvrText.readScene(30000) && SvrText.getIntArg (0)>0) {
					my.nNotiQuest=1;
				}
				callState((int)GState.FUSIONCARD,false);

				break;
			default:
				SvrText.readScene (10000);
				warningWnd(SvrText.readWholeSceneText());
				break;
			}
			break;
			#endregion
		case UpdateCard.SELL:
			#region
			nResult=SvrText.getIntArg(2);
			switch(nResult) {
			// -2 opens the question leading to 666. -1 closes the sell popup with a message. Any
			// other value is the gold earned.
			case -2:
				unfocusingCtrl();
				LoadQuestion(10,666);
				break;
			case -1:
				unfocusingCtrl();
				((CtrlHeroManageTab1)((CtrlHeroManage)focusedCtrl).curScene).closePopup();
				if(SvrText.readScene(10000)) {
					warningWnd(SvrText.readWholeSceneText());
				}
				nScene=1;
				break;
			default:
				if(focusedCtrl.GetType().Name.CompareTo("CtrlHeroManage")!=0) {
					unfocusingCtrl();
				}				
				((CtrlHeroManageTab1)((CtrlHeroManage)focusedCtrl).curScene).closePopup();
				if(SvrText.readScene(10000)) {					
					my.nGold+=nResult;
					warningWnd(String.Format(def.getString(defText.Type.SELLCARD),
					                         Ext.convertMoney(nResult)));
					string s;
					while((s=SvrText.readNextLine())!=null && s.Length>0) {
						removeHeroCard(long.Parse(s.Trim ()));
					}				
					// Resetting the scene rebuilds the hero screen with the updated list.
					Ctrl.theMainApp.nScene=0;
					nUpdateCtrl=1;
				}
				break;
			}
			break;
			#endregion
		case UpdateCard.TRAINING:
			#region
			// A non-negative reply marks the card as training, removes the consumed card and sets
			// fame.
			if(SvrText.getLongArg (2)>=0) {
				if(SvrText.readScene(10000)) {
					// 트레이닝카드 UID , 맨메뉴 카드 UID, 남은명성
					findHeroCard(SvrText.getLongArg (0)).setIsTraining(1);
					removeHeroCard(SvrText.getLongArg (1));
					my.nFame=SvrText.getIntArg (2);
					warningWnd(SvrText.readWholeSceneText());
				}
				returnState();
			} else {
				nResult=SvrText.getIntArg(2);
				if(nResult==-2) {
					#region LOAD QUESTSION
					LoadQuestion(10,777);
					#endregion
				} else if(SvrText.readScene(10000)) {
					warningWnd(SvrText.readWholeSceneText());
				}
			}
			break;
			#endregion
		case UpdateCard.TRAININGDONE:
		case UpdateCard.TRAININGFINISHNOW:
			#region 트레이닝 완료
			// Finished training writes the card's new stats, and finish-now also sets my.nElroro.
			if(SvrText.getLongArg (2)>=0) {
				if(SvrText.readScene(10000)) {
					HeroCard theHero=findHeroCard(SvrText.getLongArg (0));
					theHero.setIsTraining(0);				
					theHero.setSB(SvrText.getIntArg (1));
					theHero.setIB(SvrText.getIntArg (2));
					theHero.setCB(SvrText.getIntArg (3));
					theHero.setTrainingLv(SvrText.getIntArg (4));
					theHero.initHP();
					if(nUpdateMode==UpdateCard.TRAININGFINISHNOW) {
						my.nElroro=SvrText.getIntArg (5);
					}
					warningWnd(SvrText.readWholeSceneText());
				}
				bRefreshTrainer=true;
			} else if(SvrText.readScene(10000)) {
				warningWnd(SvrText.readWholeSceneText());
			}
			break;
			#endregion
		case UpdateCard.TRAININGCANCEL:
			#region
			if(SvrText.readScene(10000)) {
				// Cancel clears the training mark, and the trainer screen is refreshed even when
				// scene 10000 is missing.
				HeroCard theHero=findHeroCard(SvrText.getLongArg (0));
				theHero.setIsTraining(0);
				warningWnd(SvrText.readWholeSceneText());
			}
			bRefreshTrainer=true;
			break;
			#endregion
		case UpdateCard.CHANGE_TYPE:
			#region
			if(SvrText.getLongArg (2)>=0) {
				if(SvrText.readScene(10000)) {
					my.nElroro=SvrText.getIntArg (0);
					HeroCard theHero=findHeroCard(SvrText.getLongArg (1));
					theHero.setCType(SvrText.getIntArg (2));					
					warningWnd(SvrText.readWholeSceneText());
				}
			} else if(SvrText.readScene(10000)) {
				warningWnd(SvrText.readWholeSceneText());
			}
			break;
			#endregion
		case UpdateCard.RESET_TR_ALL:
		case UpdateCard.RESET_TR_SB:
		case UpdateCard.RESET_TR_IB:
		case UpdateCard.RESET_TR_CB:
			#region
			if(SvrText.getLongArg (2)>=0) {
				if(SvrText.readScene(10000)) {
					my.nGold=SvrText.getIntArg (0);
					HeroCard theHero=findHeroCard(SvrText.getLongArg (1));
					theHero.setSB(SvrText.getIntArg (2));
					theHero.setIB(SvrText.getIntArg (3));
					theHero.setCB(SvrText.getIntArg (4));
					theHero.setTrainingLv(SvrText.getIntArg (5));

					// Resets reopen the card view so it shows the new values. On the hero screen,
					// nUpdateCtrl 1 also queues a refresh.
					returnState();

					if(nGameState==(int)GState.HEROMANAGE) {
						nUpdateCtrl=1;
					}
					callState((int)GState.HEROINFO,false);
					warningWnd(SvrText.readWholeSceneText());					
				}
			} else if(SvrText.readScene(10000)) {
				warningWnd(SvrText.readWholeSceneText());
			}
			break;
			#endregion
		case UpdateCard.OVER_LV:
		case UpdateCard.OVER_LV_GO:
			#region
			nResult=SvrText.getIntArg(2);
			// Success writes the over-level stats and zeroes experience and level. Scene 10001
			// names a card to remove.
			if(nResult>=0) {
				if(SvrText.readScene(10000)) {
					HeroCard theHero=findHeroCard(SvrText.getLongArg (0));
					theHero.setOverLv(SvrText.getIntArg (1));
					theHero.setCombatPower(SvrText.getIntArg (2));
					theHero.setNextLvExp(SvrText.getIntArg (3));
					theHero.setExp(0);
					theHero.setLv(0);
					theHero.setAccExp (0);

					CtrlViewDetailCard.nAniOverLv=1;
				}
				if(SvrText.readScene(10001)) {
					removeHeroCard(SvrText.getLongArg (0));
				}
			} else if(nResult==-1) {
				LoadQuestion(10,888);				
			} else if(SvrText.readScene(10000)) {
				warningWnd(SvrText.readWholeSceneText());
			}

			break;
			#endregion
		}
	}

	void parseGoldMine() {
		UpdateGoldMine nUpdateMode=(UpdateGoldMine)SvrText.getIntArg (1);

		// The mine notice count is updated before any mode check.
		my.nNotiMine=SvrText.getIntArg(3);
		switch (nUpdateMode) {
		case UpdateGoldMine.UPGRADE:
		case UpdateGoldMine.UP_COMPLETED:
		case UpdateGoldMine.UP_CANCEL:
		case UpdateGoldMine.UP_NOWFINISH:
		case UpdateGoldMine.SET_GUARDER:
			#region
			// On success, upgrade sets fame and finish-now sets my.nElroro, and these modes
			// refresh the mine screen.
			if(SvrText.getLongArg (2)>=0) {
				if(SvrText.readScene(10000)) {
					switch (nUpdateMode) {
					case UpdateGoldMine.UPGRADE:
						my.nFame=SvrText.getIntArg(0);
						break;
					case UpdateGoldMine.UP_NOWFINISH:
						my.nElroro=SvrText.getIntArg(0);
						break;
					}
					warningWnd(SvrText.readWholeSceneText());
				}
				bRefreshGoldMine=true;
			} else if(SvrText.readScene(10000)) {
				warningWnd(SvrText.readWholeSceneText());
			}
			break;
			#endregion
		case UpdateGoldMine.MINING:
			#region
			if(SvrText.getLongArg (2)>=0) {
				if(SvrText.readScene(10000)) {
					my.nGold=SvrText.getIntArg(0);

					// Mining needs CtrlGoldMine focused, and it resets the selected mine's timers.
					CtrlGoldMine cg=(CtrlGoldMine)focusedCtrl;
					cg.goldmine[cg.nSelectedGoldMineIndex].tmMining=0;
					cg.goldmine[cg.nSelectedGoldMineIndex].tmCard=0;
					cg.goldmine[cg.nSelectedGoldMineIndex].tm=def.getSystemTime();
					warningWnd(SvrText.readWholeSceneText());
				}
			} else if(SvrText.readScene(10000)) {
				warningWnd(SvrText.readWholeSceneText());
			}
			break;
			#endregion
		}
	}

	void parseInfo() {
		ReqInfo nMode=(ReqInfo)SvrText.getIntArg (1);
		int cnt=0;
		int idx=0;
		switch (nMode) {
		case ReqInfo.SINGLEGAME:
			nBattlePlayType=CtrlBattle.BtType.Single;			
			cnt=SvrText.getIntArg (2);
			// -2 opens the question leading to 889, the shop, and -3 the one leading to 888, hero
			// management.
			if(cnt<0) {
				if(cnt==-2) {
					LoadQuestion(10,889);
				} else if(cnt==-3) {
					LoadQuestion(10,888);
				} else {
					warningWnd(SvrText.readWholeSceneText());
				}
			} else {
				my.nLeftTurn=SvrText.getIntArg(3);
				my.nTimeNextTurn=SvrText.getIntArg(4);
				for(int i=0;i<3;i++) {
					CtrlResult.nReward[i]=0;
				}
				// Single games clear the rewards and set nRevengeUID to -1, so no battle log
				// update follows.
				Ctrl.theMainApp.nRevengeUID=-1;
				callState ((int)GState.BATTLE,true);
			}
			break;
		case ReqInfo.FINDOPPONENT:
		case ReqInfo.FINDOPPONENT_USETURN:
			#region UPDATE QUEST
			cnt=SvrText.getIntArg (2);

			if(cnt<0) {
				if(cnt==-2) {
					nGoShop=1;
					LoadQuestion(10,888);
				} else {
					warningWnd(SvrText.readWholeSceneText());
				}
			} else {
				// A non-negative value is the new gold. Turns change only when argument 3 is
				// non-zero.
				my.nGold=cnt;

				if(SvrText.getIntArg (3)!=0) {
					my.nLeftTurn=SvrText.getIntArg (3);
					my.nTimeNextTurn=SvrText.getIntArg(4);
				}

				// Opponent rows stack 38 px apart, one per scene from 1000.
				for(;SvrText.readScene(1000+idx);idx++) {
					((CtrlMultiBattle)focusedCtrl).AddList (new MB_Row(52,((CtrlMultiBattle)focusedCtrl).py+60+idx*38,SvrText));					
				}
			}
			#endregion
			break;
		case ReqInfo.BATTLELOGALL:
			#region ALL LOG
			((CtrlMultiBattle)focusedCtrl).addBattleLog (SvrText);
			// Showing the full log also sends a background NotiData type 1 request.
			net.ReqURL("NotiData.asp?type=1");
			#endregion
			break;
		case ReqInfo.BATTLELOG:
			#region
			for(int i=0;i<CtrlResult.nReward.Length;i++) {
				CtrlResult.nReward[i]=0;
			}
			for(int i=0;i<4;i++) {
				CtrlResult.nReward[i]=SvrText.getIntArg(2+i);
			}
			// Argument 6 is 1 for a win, and argument 7 is the log type.
			CtrlResult.bIsWin=(SvrText.getIntArg(6)==1);
			CtrlBattle.nLogType = SvrText.getIntArg(7);
			SvrText.readScene(10);
			for(int i=0;i<2;i++) {
				CtrlBattle.strBtUserName[i]=SvrText.readNextLine();
			}
			CtrlBattle.strOpProfile=SvrText.readNextLine();
			if(CtrlBattle.strOpProfile!=null && CtrlBattle.strOpProfile.Length>0) {
				g_SceneMainGame.LoadPicture(CtrlBattle.strOpProfile);
			}
			nBattleTab=1;
			nBattlePlayType=CtrlBattle.BtType.Log;
			callState ((int)GState.BATTLE,true);
			#endregion
			break;
		case ReqInfo.RANKLIST:
			break;
		case ReqInfo.SINGLEGAMEINFO:
			// Argument 2 is the number of stages with star data, read from scene 10.
			nSingleStage=SvrText.getIntArg(2);
			for(int i=0;i<nSingleStageStar.Length;i++) {
				nSingleStageStar[i]=0;
			}
			if(SvrText.readScene(10)) {
				// Only the first nSingleStage star values are sent, and the rest stay 0.
				for(int i=0;i<nSingleStage;i++) {
					nSingleStageStar[i]=SvrText.getIntArg(i);
				}
			}
			CtrlSinglePlay.bRecv=false;
			break;
		case ReqInfo.SINGLEGAMEINFO2:
			if(SvrText.getIntArg (2)<0) {
				warningWnd(SvrText.readWholeSceneText());
			} else {
				nSingleStage=SvrText.getIntArg (2);

				// 10000 means there is no stage detail, so only the received flag is set.
				if(nSingleStage!=10000) {
					for (int i=0; i<nSingleGameInfo.Length; i++) {
						nSingleGameInfo[i]=0;
					}
					for (int i=0; i<strSingleGameInfo.Length; i++) {
						strSingleGameInfo[i]=string.Empty;
					}
					for (int i=0; i<5; i++) {
						nSingleGetCard[i]=0;
						nSingleAvailCard[i]=0;
						strSingleGameReward[i]="---";
					}

					// Scene 10001 has five lines to skip before five reward lines. Scene 10002
					// then overwrites the reward lines.
					if(SvrText.readScene (10001)) {
						for (int i=0; i<5; i++) {
							SvrText.readNextLine();
						}
						for (int i=0; i<5; i++) {
							nSingleGetCard[i]=SvrText.getIntArg(i);
							strSingleGameReward[i]=SvrText.readNextLine ();
						}
					}
					if(SvrText.readScene (10002)) {
						for (int i=0; i<5; i++) {
							nSingleAvailCard[i]=SvrText.getIntArg(i);
							strSingleGameReward[i]=SvrText.readNextLine ();
						}
					}
					nSingleGamePower[0]=0;
					nSingleGamePower[1]=0;
					for (int i=0; i<6; i++) {
						if(!SvrText.readScene(20000+i)) {
							break;
						}
						// Enemy cards are stored as 499 plus argument 1.
						nSingleGameInfo[i]=499+SvrText.getIntArg(1);
						SvrText.readNextLine ();
						strSingleGameHeroName[i]=SvrText.readNextLine ();
						strSingleGameHeroTactics[i]=def.getStringTacticsDisplay(SvrText.getIntArg (13)+1);

						// Enemy power adds 30000 for each point of argument 22 on top of argument
						// 12.
						nSingleGamePower[0]+=SvrText.getIntArg (12)+SvrText.getIntArg (22)*30000;
					}
					if(SvrText.readScene(20010)) {
						strSingleGameInfo[0]=SvrText.readNextLine ();
					}
					// The player's power is the sum over the cards in the line-up.
					for (int i=0; i<heroList.Count; i++) {
						if(heroList[i].getEntry ()>0) {
							nSingleGamePower[1]+=heroList[i].getCombatPower();
						}
					}
				}

				CtrlSinglePlay.bRecvStageInfo=true;
			}
			CtrlSinglePlay.bRecv=false;
			break;
		case ReqInfo.TRAINING:
			my.nLeftTrainingNoti=SvrText.getLongArg(2);
			if(my.nLeftTrainingNoti>0) {
				// The remaining seconds become an absolute time in ms.
				my.nLeftTrainingNoti=def.getSystemTime()+my.nLeftTrainingNoti*1000;
			}

			break;
		case ReqInfo.INVITATION:
			nBandInvitation=SvrText.getIntArg(2);

			break;
		case ReqInfo.BAND_RANKLIST:
			// Band ranking replies only flag the ranking screen for refresh.
			CtrlRanking.bBandRankRefresh=true;
			break;
		case ReqInfo.RANKUSER_INFO:
			if(CtrlRanking.userInfo!=null) {
				CtrlRanking.userInfo.destroy ();
			}
			if(SvrText.readScene (1)) {
				// The user popup is centred, 610 px wide at y 120, over a 610x290 backdrop on the
				// popup layer.
				CtrlRanking.userInfo=new MB_Row((GameManager.ASW-610)/2,120,SvrText);
				Image2D img=Image2D.createEmpty(610,290);
				img.setColor(0xF04F3626);
				CtrlRanking.userInfo.setBG(img);
				CtrlRanking.userInfo.setLayer(POPUP_LAYER);
			}
			break;
		case ReqInfo.BAND_REF_POST_CHECK:
			// A negative reply shows the message and closes. Otherwise the invite post goes out
			// with the reply's type.
			if(SvrText.getIntArg (2)<0) {
				warningWnd(SvrText.readWholeSceneText());
				returnState();
			} else {
				_showWaitAni(true);
				CallBandPosting(String.Format(def.getString(defText.Type.BAND_INVITE_POSTING_TEXT),
				                              GameManager.CallAndroidFunc<string>("GetBandUserName"))+
				                "\b"+def.getString(defText.Type.BAND_POSTING_SUBTITLE)+"\b"+
				                def.getString(defText.Type.BAND_POSTING_SUBTEXT),SvrText.getIntArg (2),0);
			}
			break;
		case ReqInfo.BAND_REF_POST_INFO:
			if(SvrText.getIntArg (2)<0) {
				warningWnd(SvrText.readWholeSceneText());
			} else {
				CtrlShop.parsePostInfo(SvrText);
			}
			break;
		}

	}

	/// <summary>
	/// Scene 10 carries the message. An argument 0 of 0 returns to the name screen, and anything
	/// else reads the reply as a login.
	/// </summary>
	void parseCreateRuler() {
		if(SvrText.readScene (10)) {
			warningWnd(SvrText.readWholeSceneText());
			if(SvrText.getIntArg (0)==0) {
				returnState();
			} else {
				readMyInfo(SvrText);
			}
		} else {
			MyDebug.Log (">>> ERROR : parseCreateRuler()");

		}
	}

	/// <summary>
	/// Reads a login reply: account data, then the notice URL (scene 102), revision (103),
	/// promotion (104), attendance (200), roulette (201), and finally the cards from scene 10000.
	/// </summary>
	void readMyInfo(TextFile txt) {
		my.setInfo(txt,true);
		bRefreshSorting=true;
		if(txt.readScene (102) && txt.getIntArg (0)==1) {
			noticeURL=txt.readNextLine ();
		}
		if(txt.readScene (103)) {
			def.REVISION_CODE=txt.getIntArg (0);
		}
		if(txt.readScene (104)) {
			def.IS_PROMOTION=txt.getIntArg (0);
		}

		if(txt.readScene (200)) {
			nAttendanceBonus=txt.getIntArg (0);
			strDailyBonusMsg=txt.readWholeSceneText();
		}
		if(txt.readScene (201) && txt.getIntArg (0)==1) {
			// The roulette value is stored with 100 added.
			nRouletteBonus[0]=100+txt.getIntArg (1);
			nRouletteBonus[1]=txt.getIntArg (2);
		}

		readHeroList(txt,false);
		refreshQuest();
	}

	void readHeroList(TextFile txt,bool bRemoveHeroList) {
		// The list is cleared first only on refresh. Login appends to it.
		if(bRemoveHeroList) {
			removeHeroCardAll ();
		}
		for(int i=0;txt.readScene (10000+i);i++) {
			HeroCard newHC = new HeroCard(txt);
			heroList.Add(newHC);
		}
	}

	void readNextScene(TextFile txt) {
		if(txt.readScene(101)) {
			int nNextScene=txt.getIntArg(0);
			if(nNextScene>0) {			
				// 999 means reset to that state, and state 1 also drops the connection. Otherwise
				// the state is pushed.
				if(txt.getIntArg(1)==999) {
					if(nNextScene==(int)GState.TITLE) {
						disconnect();
					}
					resetState(nNextScene);
				} else {
					callState(nNextScene,true);
				}
				MyDebug.Log (">>>>>> Received from Server  >>> nNextScene : "+nNextScene);
			}
		}		
	}

	public void wait4Data(bool b) {
		// Repeated calls with the same value do nothing, so the spinner is never shown twice.
		if(b==bNetworking) {
			return;
		}
		_showWaitAni (b);
		bNetworking=b;
	}

	public bool isWaitingData() {
		return bNetworking;
	}

	/// <summary>
	/// Shows or hides the spinner without touching bNetworking, so callers that use it directly
	/// hide it themselves.
	/// </summary>
	public void _showWaitAni(bool b) {
		if(b) {
			if(effWaiting==null) {
				effWaiting=new EffectParticle("loading");
				change2PopLayer(effWaiting);
			}
			effWaiting.play();
		}  else {
			effWaiting.hide();
		}
	}

	#region 공용메소드
	/// <summary>
	/// Season index for each month, January first.
	/// </summary>
	readonly int[] nMonthSeason={3,3,0,0,0
		,1,1,1,2,2
		,2,3
	};

	/// <summary>
	/// Cloud images belong to each instance, but their positions and speeds are static fields.
	/// </summary>
	Image2D[] clouds=new Image2D[3];
	static float[] xCloud=new float[3];
	static int[] yCloud=new int[3];
	static float[] speedCloud=new float[3];
	public void drawCityBG() {
		int h=System.DateTime.Now.Hour;
		// The background index is BGIDX_HOME + season*2 + night. In July at 20:00 that is 10+2+1 =
		// 13.
		int s=nMonthSeason[System.DateTime.Now.Month-1]*2;
		// Day runs from 06:00 to 17:59, and other hours use the night image.
		int t=(h>=6 && h<18)?0:1;
		float m=(System.DateTime.Now.Minute/60.0f);

		drawBG (BGIDX_HOME+s+t);

		Color c1=Color.gray;
		Color c2=Color.gray;
		// Dawn and dusk blend from gray through red during the first 12 minutes of 06 and 18 h.
		// Clouds use c1 and the background uses c2.
		if(h==6) {
			if(m<0.1f) {
				c1=Color.Lerp(Color.gray,Color.red,m*10);
			} else if(m<0.2f) {
				c1=Color.Lerp(Color.red,Color.white,(m-0.1f)*10);
			} else {
				c1=Color.white;
			}			
			c2=Color.Lerp(Color.gray,Color.white,m*5);
		} else if(h==18) {
			if(m<0.1f) {
				c1=Color.Lerp(Color.white,Color.red,m*10);
			} else if(m<0.2f) {
				c1=Color.Lerp(Color.red,Color.gray,(m-0.1f)*10);
			} else {
				c1=Color.gray;
			}	
			c2=Color.Lerp(Color.white,Color.gray,m*5);
		} else {
			// From 07 to 17 h both colours are white. At other hours both stay gray.
			if(h>6 && h<18) {
				c2=c1=Color.white;
			}
		}

		// clouds
		imgStaticBG.setColor(c2);
		for (int i=0; i<3; i++) {
			int nCreate=0;

			if(clouds[i]==null) {
				// Cloud textures come from the MSR pack under the names BGIDX_CLOUD+i, that is
				// "20", "21" and "22".
				clouds[i]=new Image2D(Ctrl.theMSR.Get(0),(BGIDX_CLOUD+i).ToString());
				nCreate=1;
			}
			xCloud[i]-=Time.deltaTime*speedCloud[i];
			// A cloud that has left on the left comes back just past the right edge at a new speed
			// and height.
			if(xCloud[i]<-GameManager.ASW) {
				nCreate=2;
			}
			if(nCreate>0) {
				// Speeds are 5..29 px per second, since Range(int,int) excludes 30.
				speedCloud[i]=UnityEngine.Random.Range(5,30);
				if(nCreate==1) {
					// A new cloud starts between half a screen left of the edge and the right
					// edge, with y in 0..79.
					xCloud[i]=UnityEngine.Random.Range(-GameManager.cx,GameManager.ASW);
				} else {
					xCloud[i]=GameManager.ASW+UnityEngine.Random.Range(0,50);					
				}
				yCloud[i]=UnityEngine.Random.Range(0,80);
			}

			// Clouds draw at z 199, 198 and 197, beside the background's z of 200.
			clouds[i].draw(xCloud[i],yCloud[i],exPlane.Anchor.TopLeft).setColor(c1).setZ(199-i);
		}
	}

	public void drawBG(int idx) {
		// Static backgrounds hide the clouds drawn by drawCityBG.
		if(idx<BGIDX_HOME) {
			for (int i=0; i<3; i++) {
				if(clouds[i]!=null) {
					clouds[i].hide();
				}
			}
		}
		if(imgStaticBG==null) {
			imgStaticBG=new Image2D("BG/0",GameManager.ASW,GameManager.ASH);
		}
		int nTexIdx=idx;
		// The Kakao build uses its own title image, "BG/1002".
		if(def.isKakaoApp() && nTexIdx==BGIDX_TITLE) {
			nTexIdx+=1000;
		}

		// Textures are swapped only when the index changes.
		if(nBgIndex!=idx) {
			nBgIndex=idx;
			imgStaticBG.obj.name="BG/"+(nTexIdx);
			// Indices up to BGIDX_TITLE come from named textures, the rest from the MSR pack.
			if(idx<=BGIDX_TITLE) {
				imgStaticBG.setTexture(imgStaticBG.obj.name);
			} else {
				imgStaticBG.setTexture(Ctrl.theMSR.Get(0),idx.ToString());				
			}
		}
		// The background is drawn on each call at z 200.
		imgStaticBG.draw(0,0,200f);
	}

	public void hideBG() {
		if(imgStaticBG!=null) {
			imgStaticBG.hide ();
		}
	}

	/// <summary>
	/// Draws the top bar each frame and builds any missing parts. bOnUpdateMyFace first destroys
	/// every part, so the face and name are rebuilt.
	/// </summary>
	public void drawMyStatus() {
		if(bOnUpdateMyFace) {
			for (int i=0; i<imgMyStatus.Length; i++) {
				if(imgMyStatus[i]!=null) {
					imgMyStatus[i].destroy();
					imgMyStatus[i]=null;
				}
			}
			for (int i=0; i<txtMyStatus.Length; i++) {
				if(txtMyStatus[i]!=null) {
					txtMyStatus[i].destroy();
					txtMyStatus[i]=null;
				}
			}
			playBG();
			bOnUpdateMyFace=false;
		}
		float z=100;
		if(imgMyStatus[0]==null) {
			imgMyStatus[0]=new Image2D(IMG.BTNS,"mmTopBG");
		}
		if(imgMyStatus[1]==null) {
			// The face is the loaded picture at 60x60, or card image nCardIndex at 50x60.
			imgMyStatus[1]=my.texFace!=null?new Image2D(my.texFace).forceSize(60,60):new Image2D(Ctrl.theMSR.Get (1),""+my.nCardIndex,50,60);
		}
		if(imgMyStatus[2]==null) {
			imgMyStatus[2]=new Image2D(IMG.BTNS,"fntGrade_"+my.nRankGrade);
		}

		// Each element is pushed slightly closer in z so that later ones draw on top.
		imgMyStatus[0].draw(0,0,0).setZ(z-=0.00001f);
		if(imgMyStatus[1]!=null) {
			imgMyStatus[1].draw(33,8,exPlane.Anchor.TopCenter).setZ(z-=0.00001f);
		}
		for (int i=0; i<4; i++) {
			if(txtMyStatus[i]==null) {
				txtMyStatus[i]=new MSFont("");
			}
		}
		string turn=getStringTurn();
		// Turns, gold, fame and my.nElroro sit 176 px apart, starting at x 336.
		int x=336;
		int y=39;
		txtMyStatus[0].drawString(turn,x,y,exPlane.Anchor.TopCenter).setZ(z-=0.00001f);
		txtMyStatus[1].drawString(Ext.convertMoney(my.nGold),x+=176,y,exPlane.Anchor.TopCenter).setZ(z-=0.00001f);
		txtMyStatus[2].drawString(Ext.convertMoney(my.nFame),x+=176,y,exPlane.Anchor.TopCenter).setZ(z-=0.00001f);
		txtMyStatus[3].drawString(Ext.convertMoney(my.nElroro),x+=176,y,exPlane.Anchor.TopCenter).setZ(z-=0.00001f);

		if(txtMyStatus[4]==null) {
			txtMyStatus[4]=new MSFont("");
			txtMyStatus[4].setColor(0xFFFFFF00);
		}
		if(txtMyStatus[5]==null) {
			txtMyStatus[5]=new MSFont(my.strUserName);
		}
		if(txtMyStatus[6]==null) {
			txtMyStatus[6]=new MSFont("");
		}
		for (int i=4; i<=6; i++) {
			txtMyStatus[i].setFontSize(MSFont.DEFAULT_SIZE-2).setZ(z-=0.00001f);
		}
		int expPercent=my.calcNextLevelExpRate();
		// A -1 from calcNextLevelExpRate drops the percentage.
		if(expPercent==-1) {
			txtMyStatus[4].drawString(defText.txtRulerLevel[my.nSirTitle],67,7,exPlane.Anchor.TopLeft);
		} else {
			txtMyStatus[4].drawString(defText.txtRulerLevel[my.nSirTitle]+"("+expPercent+"%)",67,7,exPlane.Anchor.TopLeft);			
		}
		imgMyStatus[2].setTexture(IMG.BTNS,"fntGrade_"+my.nRankGrade);
		imgMyStatus[2].draw(67+txtMyStatus[4].getTextWidth()+5,7,0).setZ(z-=0.00001f);
		txtMyStatus[5].drawString(67,26,0);
		txtMyStatus[6].drawString(String.Format(def.getString(defText.Type.MYRP_INFO),
		                      		Ext.convertMoney(my.nRP),
		                      		Ext.convertMoney(my.nRank)),
		                      67,46,exPlane.Anchor.TopLeft,0);
		// Button 10 and add buttons 20..22 are added once to the focused scene. The add buttons
		// sit at offsets 0, 176 and 528, with a 100 px touch area to their left.
		if(focusedCtrl!=null) {
			if(((CtrlScene)focusedCtrl).getChildByID(10)==null) {
				CtrlButton ctrl=new CtrlButton(202,10,new Image2D(IMG.BTNS,"btnMyInfo"));
				ctrl.setNotify(new CtrlNotify(focusedCtrl,10));
				focusedCtrl.addChild(ctrl);
			}
			int[] lefts=new int[]{0,176,528};
			if(((CtrlScene)focusedCtrl).getChildByID(20)==null) {
					for(int i=0;i<3;i++) {
					CtrlButton b=new CtrlButton(375+lefts[i],9,
					                        new Image2D(IMG.BTNS,"btnAdd"));
					b.setVirtualArea(b.x-100,b.y-5,100,55);
					b.setNotify (new CtrlNotify((CtrlScene)focusedCtrl,20+i));
					((CtrlScene)focusedCtrl).addChild(b);
				}
			}
		}
	}

	/// <summary>
	/// Compact status row in cg slots startIdx..startIdx+3: turns, gold, fame and my.nElroro,
	/// stepping 135, 176 and 130 px.
	/// </summary>
	public void drawUserStatus(ref CacheGraphics cg ,int dx,int dy,int nType,int startIdx=0) {
		cg.draw (2,"money_bar",dx,dy);
		dx+=42;
		dy+=7;
		cg.drawString (startIdx,getStringTurn(),dx,dy,exPlane.Anchor.TopLeft);
		dx+=135;
		// Gold
		cg.drawString (startIdx+1,Ext.convertMoney(my.nGold),dx,dy,exPlane.Anchor.TopLeft);
		dx+=176;
		// Fame
		cg.drawString (startIdx+2,Ext.convertMoney(my.nFame),dx,dy,exPlane.Anchor.TopLeft);
		dx+=130;
		// Elroro
		cg.drawString (startIdx+3,Ext.convertMoney(my.nElroro),dx,dy,exPlane.Anchor.TopLeft);
	}

	/// <summary>
	/// false hides the parts for reuse. true destroys them, as on disconnect.
	/// </summary>
	public void hideMyStatus(bool bFree=false) {
		if(bFree) {
			for (int i=0; i<imgMyStatus.Length; i++) {
				if(imgMyStatus[i]!=null) {
					imgMyStatus[i].destroy();
					imgMyStatus[i]=null;
				}
			}
			for (int i=0; i<txtMyStatus.Length; i++) {
				if(txtMyStatus[i]!=null) {
					txtMyStatus[i].destroy();
					txtMyStatus[i]=null;
				}
			}
		} else {
		for (int i=0; i<imgMyStatus.Length; i++) {
				if(imgMyStatus[i]!=null) {
				imgMyStatus[i].hide();			
			}
		}
		for (int i=0; i<txtMyStatus.Length; i++) {
				if(txtMyStatus[i]!=null) {
				txtMyStatus[i].hide();
			}
		}
		}
	}

	string getStringTurn() {
		string s=my.nLeftTurn.ToString();
		if(my.nLeftTurn<def.MAX_TURN) {
			// Seconds left are the server countdown minus the seconds since tmLastTime: 300 set
			// 120 s ago leaves 180.
			long nSec=my.nTimeNextTurn-(def.getSystemTime()-my.tmLastTime)/1000;
			if(nSec<0) {
				// When the countdown runs out, a turn is added locally and the server is asked to
				// refresh.
				addClientTurn(1,true);
				SVR_UpdateUserAccount (UpdateAccountInfo.REFRESH,0);
			} else {
				// The remaining seconds are shown as mm:ss: 125 gives "(02:05)".
				s+=string.Format("({0:00}:{1:00})",nSec/60,nSec%60);
			}
		} 
		if(my.nPurchased>0) {
			s+="+"+my.nPurchased;
		}
		return s;
	}


	/// <summary>
	/// A gain with bReset restarts the countdown from NEXT_TURNTIME. A loss is clamped, so turns
	/// never go below 0.
	/// </summary>
	void addClientTurn(int n,bool bReset) {
		my.nLeftTurn+=n;

		if(n>0) {
			if(bReset) {
			my.nTimeNextTurn=def.NEXT_TURNTIME;
			my.tmLastTime=def.getSystemTime();
				}
		} else if(my.nLeftTurn<0) {
			my.nLeftTurn=0;
		}	
	}



	public void timeProc() {
	}

	#endregion

	public override bool onPressed (int px, int py)
	{
		// Input goes through only while the screen is idle in scene 1 for two frames running.
		if(nScene==1 && nLastScene==1) {
			if(nPopupState==0 && ctrlMainCmdBtn!=null && ctrlMainCmdBtn.onPressed (px,py)) {
				return true;
			}
			if(focusedCtrl!=null) {
				return focusedCtrl.onPressed (px,py);
			}
		}
		return false;
	}

	public override bool onDragged (int px, int py)
	{
		if(nScene==1 && nLastScene==1) {
			if(nPopupState==0 && ctrlMainCmdBtn!=null && ctrlMainCmdBtn.onDragged (px,py)) {
				return true;
			}
			if(focusedCtrl!=null) {
				return focusedCtrl.onDragged (px,py);
			}
		}
		return false;
	}

	public override bool onReleased (int px, int py)
	{
		if(nScene==1 && nLastScene==1) {
			// Unlike press and drag, a release reaches the command bar even while a popup is open.
			if(ctrlMainCmdBtn!=null && ctrlMainCmdBtn.onReleased (px,py)) {
				return true;
			}
			if(focusedCtrl!=null) {
				if(focusedCtrl.onReleased (px,py)) {
					return true;
				} else if(CtrlScene.selectedCtrl!=null) {
					// A release no control handled drops the selected control.
					CtrlScene.selectedCtrl=null;
				}
			}
			// On screens without child controls, any release advances the scene.
			if(focusedCtrl==null || focusedCtrl.child.Count<=0) {
				nScene++;
				return true;				
			}
		}
		return false;
	}

	public void CallFBInit() {
		FB.Init (OnInitComplete, OnHideUnity,null);
	}

	/// <summary>
	/// A remembered Facebook login loads the profile picture right after init.
	/// </summary>
	public void OnInitComplete() {
		if(FB.IsLoggedIn) {
			g_SceneMainGame.LoadPicture(FB.UserId);
		}
	}

	public void OnHideUnity(bool isGameShown) {
		MyDebug.Log("Is game showing? " + isGameShown);
	}

	public void CallFBLogin() {
		
		// The flag is set for the length of the login and cleared in LoginCallback.
		GameManager.CallAndroidFunc("setFBLoggingFlag",true);
		FB.Login ("email,publish_actions,publish_stream",LoginCallback);
	}

	/// <summary>
	/// Success registers the Facebook id as type 0 and loads its picture. Errors are only logged.
	/// </summary>
	private void LoginCallback(FBResult result) {
		GameManager.CallAndroidFunc("setFBLoggingFlag",false);
		if (result.Error != null)
			MyDebug.Log ("Error Response:\n" + result.Error);
		else if (!FB.IsLoggedIn) {
		} else {
			// Logged In - Update...
			wait4Data(true);
			net.ReqURL("RegAuthID.asp?type=0&fb_id="+FB.UserId);
			g_SceneMainGame.LoadPicture(FB.UserId);
		}
	}

	/// <summary>
	/// Logout goes through the server as type 100, and its reply calls FB.Logout.
	/// </summary>
	public void CallFBLogout() {
		wait4Data(true);
		net.ReqURL("RegAuthID.asp?type=100");
		bOnUpdateMyFace=true;
	}

	/// <summary>
	/// Posts a store link to the player's feed. The dialog closes either way, and a post with no
	/// error and no cancel earns ADDSTONE 5.
	/// </summary>
	public void CallFBPostMyWall(string s) {
		if(!FB.IsLoggedIn) {
			_showWaitAni(false);
			return;
		}

		Dictionary<string,string> formData = new Dictionary<string,string>();
		formData.Add("link","https://play.google.com/store/apps/details?id=elroro.game.CardSam.Google");
		formData.Add("value","'ALL_FRIENDS'");

		FB.API("/me/feed", Facebook.HttpMethod.POST, delegate(FBResult result) {
			_showWaitAni(false);
			returnState();
			if(result.Error==null && !result.Text.Contains("{\"canceled\":true}")) {
				SVR_UpdateUserAccount(UpdateAccountInfo.ADDSTONE,5);
			}
		}, formData);
	}


	public void CallGGPlusLogin() {
		GameManager.CallAndroidFunc("GooglePlusLogin");
	}
	
	/// <summary>
	/// Registers the Google+ account as type 1 only when the platform reports a login.
	/// </summary>
	public void GGP_LoginCallback(String strAccount) {
		MyDebug.Log(">>>>>>>> GGP_LoginCallback :"+strAccount);
		if(IsLoggedInGGP ()) {
		GGP_Account=strAccount;
		wait4Data(true);
		net.ReqURL("RegAuthID.asp?type=1&fb_id="+strAccount);
		g_SceneMainGame.LoadPicture(GGP_Account);
		}
	}
	
	/// <summary>
	/// The type 200 reply calls the platform logout and clears GGP_Account.
	/// </summary>
	public void CallGGPlusLogout() {
		wait4Data(true);
		net.ReqURL("RegAuthID.asp?type=200");
	}

	/// <summary>
	/// Only Google builds other than Band ask the platform. Others get false.
	/// </summary>
	public static bool IsLoggedInGGP() {
		if(!def.isBandApp() && def.MARKET==GameManager.Market.GOOGLE) {
			return GameManager.UnityMainActivity.Call<bool>("GooglePlusIsLoggedin");
		}
		return false;
	}

	// 카카오 
	public void CallKakaoLogin() {
		GameManager.CallAndroidFunc("KakaoLogin");
	}
	
	/// <summary>
	/// Registers the Kakao account as type 2 only when the platform reports a login.
	/// </summary>
	public void Kakao_LoginCallback(String strAccount) {
		if(IsLoggedInKakao()) {
			KakaoID=strAccount;
			wait4Data(true);
			net.ReqURL("RegAuthID.asp?type=2&fb_id="+KakaoID);
			g_SceneMainGame.LoadPicture (KakaoID);
		}
	}

	public void Kakao_GetPicCallback(string url) {
		strSaveImgURL=url;
		MyDebug.Log ("Kakao_GetPicCallback>>>>> :"+strSaveImgURL);
	}
	
	public void CallKakaoLogout() {
		wait4Data(true);
		net.ReqURL("RegAuthID.asp?type=300");
	}

	/// <summary>
	/// Asks the platform only outside the Band and Kakao builds. Those builds use IsLoggedInBand.
	/// </summary>
	public static bool IsLoggedInKakao() {
		if(!def.isBandApp() && !def.isKakaoApp()) {
			return GameManager.UnityMainActivity.Call<bool>("KakaoIsLoggedin");
		}
		return false;
	}


	/// <summary>
	/// The Kakao build uses its own endpoint. Both send the market and go through _ReqURL.
	/// </summary>
	public void saveProfilePicURL(string s) {
		if(def.isKakaoApp()) {
			net._ReqURL("SaveProfilePicURL_FK.asp?url="+s+"&tm="+def.MARKET);
		} else {
			net._ReqURL("SaveProfilePicURL.asp?url="+s+"&tm="+def.MARKET);
		}
	}


	#region band

	// Band Functions	

	void gameBandInvite () {
		// Band builds use CtrlBandInvite and refresh it after an invite. Others use
		// CtrlKakaoInvite and ask the platform for friends. Both fetch the invitation count.
		switch (nScene) {
		case 0:  
			if(def.isBandApp ()) {
				if(isCreatedCtrlScene("CtrlBandInvite")) {
					focusingCtrl (new CtrlBandInvite());
				}
				if(bRefreshBandFriends) {
					((CtrlBandInvite)focusedCtrl).refresh();
					bRefreshBandFriends=false;
				}
			} else {
				if(isCreatedCtrlScene("CtrlKakaoInvite")) {
					focusingCtrl (new CtrlKakaoInvite());
				}
				GameManager.CallAndroidFunc("getKakaoFriends",false);
				CtrlBandFriendList.nUpdate=1;
			}
			SVR_ReqInfo(ReqInfo.INVITATION,0);
			nScene=1;
			break;
		case 1:
			break;
		case 9999:
			returnState();
			break;
		default:
			nScene=1;
			break;
		}
	}

	public string strInviteName=String.Empty;
	public string strInviteUserKey=String.Empty;
	void gameBandConfirm () {
		switch (nScene) {
		case 0:  
			focusingCtrl (new CtrlConfirmInvite(strInviteName));
			nScene=1;
			break;
		case 1:break;
		case 10:returnState();break;
		case 20:
			// The wait pauses this handler, so one confirm sends one invitation.
			wait4Data(true);
			if(def.isBandApp ()) {
				GameManager.CallAndroidFunc("sendInvitation",strInviteUserKey);
			} else {
				GameManager.CallAndroidFunc("sendInvitation",strInviteUserKey,strInviteName);
			}
			break;
		case 100:
			break;
		default:nScene=1;break;
		}
	}

	// 밴드 보내기 
	public void CallBandLogin() {
		// One entry point: Band login in the Band build, Kakao login otherwise.
		if(def.isBandApp ()) {
			GameManager.CallAndroidFunc("loginBand");
		} else {
			GameManager.CallAndroidFunc("loginKakao");
		}
	}

	/// <summary>
	/// An empty account puts the title back in scene 1. Otherwise the id is stored, the Band build
	/// fetches its band list, and the Kakao build also adopts the id as UDID. Login then restarts
	/// from a fresh connection.
	/// </summary>
	public void Band_LoginCallback(String strAccount) {
		if(strAccount.Length<=0) {
			Ctrl.theMainApp.nScene=1;
			return;
		}
		MyDebug.Log("Band_LoginCallback >>>>   strAccount >>>"+strAccount);
		if(IsLoggedInBand()) {
			BandID=strAccount;
			if(def.isBandApp ()) {
				GameManager.CallAndroidFunc("getBandList");
			} else if(def.isKakaoApp()) {
				GameManager.CallAndroidFunc("regUDID",BandID);				
				UDID=BandID;
			}
			SVR_ReqLogin();
		}
	}
	
	/// <summary>
	/// Types 400 and 401 are Band logout and quit, and parseMainText finishes them.
	/// </summary>
	public void CallBandLogout() {
		wait4Data(true);
		net.ReqURL("RegAuthID.asp?type=400");
	}

	public void CallBandQuit() {
		wait4Data(true);
		net.ReqURL("RegAuthID.asp?type=401");
	}

	public static bool IsLoggedInBand() {
		if(def.isBandApp()) {
			return GameManager.CallAndroidFunc<bool>("BandIsLoggedin");
		} else if(def.isKakaoApp()) {
			return GameManager.CallAndroidFunc<bool>("KakaoIsLoggedin");			
		}
		return false;
	}
	
	public String GetBandAccessToken() {
		return GameManager.CallAndroidFunc<String>("GetBandAccessToken");
	}

	/// <summary>
	/// Always false in the Band build. Elsewhere it is true for ids starting with BAND_.
	/// </summary>
	public static bool isBandProfile(string s) {
		if (def.isBandApp ()) {
			return false;
		}
		return s.StartsWith("BAND_");
	}

	public void CallBandFriends(string bandKey) {
		GameManager.CallAndroidFunc("getFriendList",bandKey);
	}

	/// <summary>
	/// The platform reports back to CB_BandCompletedPosting on _SceneManager.
	/// </summary>
	public void CallBandPosting(String str,int type,int subType) {
			GameManager.CallAndroidFunc("bandPosting",str,type,subType,
			                            "_SceneManager","CB_BandCompletedPosting");
	}
	
	public void Band_PostingCallback(String s) {
		_showWaitAni(false);
		nScene=1;

		// Fields 0 and 1 must exist, and field 1 must be an integer.
		string[] strArr=s.Split (new char[]{','});
		for (int i=0; i<strArr.Length; i++) {
			MyDebug.Log ("strArr["+i+"]:"+strArr[i]);
		}

		// The reply is "STATUS,type,…". Types below 3 earn stones, and higher ones are bought
		// postings.
		int nType=int.Parse (strArr[1]);

		if(strArr[0].CompareTo("SUCCESSED")==0) {
			if(nType<3) {
				// Stone rewards pass field 2 along.
				SVR_UpdateUserAccount (UpdateAccountInfo.ADDSTONE,5,strArr[2]);
			} else {
				SVR_UpdateUserAccount(UpdateAccountInfo.BAND_BUY_POSTING,nType);
			}
			returnState();
		}
	}
	
	public void Band_PostingRefCallback(String strJson) {
		_showWaitAni(false);
		nScene=1;
	}
	#endregion

	/// <summary>
	/// Sends the purchase JSON and signature base64 URL-safe, with the type and market.
	/// </summary>
	public void GoogleUpdatePurchased(int n,string json,string sig) {
		net.ReqURL("Google_Purchase.asp?Type="+n+"&JSON="+TextFile.StringToBase64URLSafe(json)+"&SIG="+TextFile.StringToBase64URLSafe(sig)+"&MARKET="+def.MARKET);
	}

	/// <summary>
	/// Reply types, read from argument 0 of scene 0. POPUPWND opens a question popup whose next
	/// scene is 1.
	/// </summary>
	public enum ASP {
		NEWUSER=1,
		LOGIN=2,
		CREATERULER=3,
		INFO=4,
		UPDATE=5,
		DOWNLOAD=6,
		UPDATEACCOUNT=7,
		UPDATECARD=8,
		BATTLE=9,
		QUEST=10,
		MAIL=11,
		NOTIDATA=12,
		QUESTDAILY=13,
		FB_LOGGEDIN=14,
		DEL_USERACCOUNT=15,
		REVIEWBONUS=16,
		PURCHASE=17,
		FAILEDPOSTING=18,
		UPDATE_GOLDMINE=19,
		RANK_REWARD_INFO=20,
		REWARD_ADS=21,
		DAILY_ROULETTE=22,
		POPUPWND=909,
	}

	/// <summary>
	/// Quest.asp types passed as SVR_ReqQuest's int type.
	/// </summary>
	public static class ReqQuest {
		public const int FOCUS=22;
	}

	/// <summary>
	/// GetInfo.asp types. parseInfo reads the same value back from argument 1.
	/// </summary>
	public enum ReqInfo {
		SINGLEGAME=1,
		FINDOPPONENT=2,
		BATTLELOGALL=3,
		BATTLELOG=4,
		RANKLIST=5,
		SINGLEGAMEINFO=6,
		SINGLEGAMEINFO2=7,
		TRAINING=8,
		INVITATION=9,
		BAND_RANKLIST=10,
		RANKUSER_INFO=11,
		BAND_REF_POST_CHECK=12,
		BAND_REF_POST_INFO=13,
		GOLDMINE=14,
		GOLDMINE_BYSECOND=15,
		FINDOPPONENT_USETURN=102,
	}

	/// <summary>
	/// UpdateUserAccount.asp types, echoed in argument 1 of the reply.
	/// </summary>
	public enum UpdateAccountInfo {
		USE_TURN=1,
		REFRESH=2,
		BUY_GOLD=3,
		BUY_STONE=4,
		BUY_PROTECTION=5,
		BUY_SLOT=6,
		BUY_TURN=7,
		BUYTRAININGROOM=8,
		SORTINGTYPE=9,
		PUSHALARM=10,
		ADDSTONE=11,
		RESET_WARINFO=12,
		RENAME=13,
		CHANGERULER=14,
		INVITE_FRIEND=15,
		LV_UP=16,
		BAND_BUY_POSTING=17,
		BUY_GOLDMINE=18,
		SET_PROTECT_TIME=19,
		USE_GOLD=20,
		BUY_GOLD_CASH=21,
		SET_FOCUSQUEST=22,
		YELL=777,
	}

	/// <summary>
	/// UpdateCard.asp types, echoed in argument 1 of the reply.
	/// </summary>
	public enum UpdateCard {
		GEN=1,
		STR=2,
		FUSION=3,
		SELL=4,
		TRAINING=5,
		TRAININGDONE=6,
		TRAININGCANCEL=7,
		TRAININGFINISHNOW=8,
		SELLLLL=9,
		CHANGE_TYPE=10,
		RESET_TR_ALL=11,
		RESET_TR_SB=12,
		RESET_TR_IB=13,
		RESET_TR_CB=14,
		OVER_LV=15,
		OVER_LV_GO=16,
		DIRECT_STR=17,
	}

	/// <summary>
	/// GoldMine.asp types, echoed in argument 1 of the reply.
	/// </summary>
	public enum UpdateGoldMine {
		UPGRADE=1,
		UP_COMPLETED=2,
		UP_CANCEL=3,
		UP_NOWFINISH=4,
		MINING=5,
		SET_GUARDER=6,
	}

	/// <summary>
	/// UpdateHero.asp types. A line-up change goes out as ENTRY_SETTING.
	/// </summary>
	public enum UpdateInfo {
		SELTACTICS=1,
		ENTRYCARDS=2,
		ENTRY_SETTING=3,
		RESET_ENTRY=101,
	}
}
