/*
 * Builds and runs the options scene: volume and push sliders, tutorial and ad checkboxes,
 * language, help and login buttons, and a side panel with the player id and version. Every child
 * gets a CtrlNotify id, and onPaint calls procBtnNotification each frame to act on the pending id
 * and reset it to -1. Ids 1-3 are sliders, 10-11 checkboxes, 40 language, 50-52 login providers
 * and 70-73 help links; any other id becomes the next scene number. onPaint also polls login state
 * and rebuilds the auth buttons when it changes. release saves configuration and either sends or
 * defers the push setting.
 */
using System;
using UnityEngine;

public class CtrlOption : CtrlScene
{
	/// <summary>
	/// Origin of the whole layout; every control position and drawing offset is added to it.
	/// </summary>
	private int px = 25, py = 40;
	
	/// <summary>
	/// Vertical shifts: dyVolume moves the slider row and its icons, dyAuth moves the auth
	/// background and buttons.
	/// </summary>
	private int dyVolume = -12;
	private int dyAuth = 12;
	
	private Image2D imgFrame = new Image2D( "P/shop/bg" ).forceSize( 645, 446 );
	
	/// <summary>
	/// Shortened user key shown in the side panel for isBandApp and isKakaoApp builds; it stays
	/// empty otherwise.
	/// </summary>
	string		strUserKey = string.Empty;
	
	/// <summary>
	/// bShowGPO records whether the plus-one button was last shown; fGPOTime adds up frame time so
	/// showGPO re-checks only after one second.
	/// </summary>
	bool bShowGPO = false; 
	float fGPOTime = 0;
	
	/// <summary>
	/// Static so CtrlSelLanguage can clear it before this scene is released; the constructor sets
	/// it again for each new options scene.
	/// </summary>
	public static bool bSend = true;
	public CtrlOption ()
	{
		bSend = true;
	}
	
	public override void release()
	{
		// Hides the native plus-one button that showGPO may have shown while this scene was open.
		if( def.MARKET == 4 && MainApp.IsLoggedInGGP() )
		{
			GameManager.CallAndroidFunc( "ShowGooglePlusOneButton", false, 0, 0 );
		}
		
		Ctrl.theMainApp.CloseWebview();
		
		imgAuthBG.destroy();
		imgFrame.destroy();
		
		// After a language change bSend is false, so the push setting is only flagged through
		// bSendPushUpdate instead of being sent now.
		if( bSend )
			Ctrl.theMainApp.SVR_UpdateUserAccount( MainApp.UpdateAccountInfo.PUSHALARM, Ctrl.theMainApp.bPushNotify ? 1 : 0 );
		else
			Ctrl.theMainApp.bSendPushUpdate = true;
		
		Ctrl.theMainApp.saveConfiguration();
		
		base.release();
	}
	
	public override void prepare()
	{
		_prepare( 0, 0, GameManager.ASW, GameManager.ASH );
	}
	
	public void _prepare( int x, int y, int w, int h)
	{
		setBounds( 0, 0, GameManager.ASW, GameManager.ASH );
		
		// 슬라이드 - Volume
		for( int i = 0; i < 3; i++ ){
			CtrlScrollBar s = new CtrlScrollBar( new Image2D( IMG.BTNS, "op_bar" ), new Image2D( IMG.BTNS, "op_bar2" ), 0);
			// Sliders sit 201 apart starting at px+60; with px 25 they land at x 85, 286 and 487,
			// all at y 40+206-12 = 234.
			s.setBounds( px + 60 + i * 201, py+206+dyVolume, 120, 8 );
			// procBtnNotification looks these ids up with getChildByID and casts the result back
			// to CtrlScrollBar.
			s.setNotify( new CtrlNotify( this, 1+i ) );
			
			switch( i )
			{
			case 0: s.rate = Ctrl.theSoundMgr.volBGM; break;
			case 1: s.rate = Ctrl.theSoundMgr.volFX; break;
			// Push is only on or off, so the slider starts at an end: 100 when on, 0 when off.
			case 2: s.rate = Ctrl.theMainApp.bPushNotify ? 100 : 0; break;
			}
			
			addChild( s );
		}
		
		if( def.bSupportLang ){
			Image2D img = Image2D.createEmpty( 220, 32 );
			img.setTexture( "P/myButton" );
			img.setColor( 0x10000000 );
			
			// Placed at px+68, py+372, just below the op_lang label that onPaint draws at px+60,
			// py+340; id 40 opens CtrlSelLanguage.
			CtrlButton b = new CtrlButton( px+60+8, py+340+32, img );
			b.setText( def.getString( defText.Type.CUR_LANG ), 0xFFFFFFFF );
			b.setNotify( new CtrlNotify( this, 40 ) );
			
			addChild( b );
		}
		
		if( def.isBandApp() ){
			for( int i = 0; i < 4; i++ ){
				// Four help buttons in a 2x2 grid with columns 118 apart and rows 50 apart; i = 3
				// lands at px+787, py+105 with id 73.
				CtrlButton b = new CtrlButton( px+669 + (i%2)*118, py+55+ (i/2)* 50, new Image2D(IMG.BTNS, "btnOp" + i ) );
				b.setNotify( new CtrlNotify( this, 70 + i ) );
				addChild( b );
			}
		}
		else if( def.isKakaoApp() ){
			if( Locale.isKorea() ){
				for( int i = 0; i < 2; i++ ){
					// Korean isKakaoApp builds put ids 70 and 71 in one row, and id 73 goes on a
					// second row only for non-guest players.
					CtrlButton b = new CtrlButton( px+669 + (i%2)*118, py+55, new Image2D(IMG.BTNS, "btnOp" + i ) );
					b.setNotify( new CtrlNotify( this, 70 + i ) );
					addChild( b );
				}
				
				if( !MainApp.bGuest )
				{
					CtrlButton b = new CtrlButton( px+669, py+55 +50, new Image2D(IMG.BTNS, "btnBoard") );
					b.setNotify( new CtrlNotify( this, 73 ) );
					addChild( b );
				}
			}
			else{
				// Outside Korea only ids 70 and 71 appear, stacked in one column at px+725.
				for( int i = 0; i < 2; i++ ){
					CtrlButton b = new CtrlButton( px+725, py+55 + i * 50, new Image2D(IMG.BTNS, "btnOp" + i ) );
					b.setNotify( new CtrlNotify( this, 70 + i ) );
					addChild( b );
				}
			}
		}
		else{
			if( Locale.isKorea() ){
				// Three buttons: i = 2 wraps to the second row at px+669, py+105 and gets id 72.
				for( int i = 0; i < 3; i++ ){
					CtrlButton b = new CtrlButton( px+669 + (i%2)*118, py+55+ (i/2)* 50, new Image2D(IMG.BTNS, "btnOp" + i ) );
					b.setNotify( new CtrlNotify( this, 70 + i ) );
					addChild( b );
				}
			}
			else{
				for( int i = 0; i < 2; i++ ){
					CtrlButton b = new CtrlButton( px+725, py+55 + i * 50, new Image2D(IMG.BTNS, "btnOp" + i ) );
					b.setNotify( new CtrlNotify( this, 70 + i ) );
					addChild( b );
				}
			}
		}

		// Account controls are built only for non-guest players with SNS enabled. Reset uses id 80
		// and the isKakaoApp sharing button uses id 200; both fall to the scene-change default in
		// procBtnNotification.
		if( !MainApp.bGuest && MainApp.enableSNS )
		{
			CtrlButton reset;
			// Reset Button
			if( def.isBandApp() || def.isKakaoApp() )
				 reset = new CtrlButton( px+695, py+300, new Image2D("P/Band/game_out") );
			else
				reset = new CtrlButton( px+683, py+300, new Image2D( IMG.BTNS, "btnReset" ) );
			
			reset.setNotify( new CtrlNotify( this, 80 ) );
			addChild( reset );
			
			if( def.isKakaoApp() )
			{
				Image2D img = Image2D.createEmpty( 210, 40 );
				img.setTexture( "P/myButton" );
				img.setColor( 0xFFFF0000 );
				
				CtrlButton b = new CtrlButton( px+390, py+258, img );
				b.setText( def.getString( defText.Type.SHARING_INFO ), 0xFFFFFFFF );
				b.setNotify( new CtrlNotify( this, 200 ) );
				
				addChild( b );
			}
			
			addAuthBtns();
			
			if( def.isBandApp() ){
				// The first five characters of the Band key are dropped before display, and the
				// Kakao id drops three; a null or empty result is left unchanged.
				strUserKey = GameManager.CallAndroidFunc<string>( "GetBandUserKey" );
				if( strUserKey != null && strUserKey.Length > 0 )
					strUserKey = strUserKey.Substring(5);
			}
			else if( def.isKakaoApp() ){
				strUserKey = GameManager.CallAndroidFunc<string>( "GetKakaoUserID" );
				if( strUserKey != null && strUserKey.Length > 0 )
					strUserKey = strUserKey.Substring(3);
			}
		}
		
		// MARKET 4 and 8 get two checkboxes 40 apart (tutorial id 10, ad block id 11); other
		// markets get only the tutorial box, at py+258.
		if( def.MARKET == 4 || def.MARKET == 8 ){
			int wBox = 30, hBox = 30;
			
			Image2D img = Image2D.createEmpty( wBox, hBox );
			img.setTexture( "P/sign_box" );
			
			Image2D img2 = Image2D.createEmpty( wBox, hBox );
			img2.setTexture( "P/check" );
			
			CtrlCheckBox c = new CtrlCheckBox( px+35, py+250, img, img2 );
			c.setNotify( new CtrlNotify( this, 10 ) );
			c.bChecked = Ctrl.theMainApp.bDisplayTuto;
			c.str = def.getString( defText.Type.OP_DISPLAY_TUTO );
			addChild( c );
			
			img = Image2D.createEmpty( wBox, hBox );
			img.setTexture( "P/sign_box" );
			
			img2 = Image2D.createEmpty( wBox, hBox );
			img2.setTexture( "P/check" );
			
			c = new CtrlCheckBox( px+35, py+250 + 40, img, img2 );
			c.setNotify( new CtrlNotify( this, 11 ) );
			c.bChecked = Ctrl.theMainApp.bBlockAds;
			c.str = def.getString( defText.Type.OP_BLOCK_ADS );
			addChild( c );
		}
		else{
			CtrlCheckBox c = new CtrlCheckBox( px+35, py+258, new Image2D(IMG.BTNS, "sign_box" ), new Image2D("P/check") );
			c.setNotify( new CtrlNotify( this, 10 ) );
			c.bChecked = Ctrl.theMainApp.bDisplayTuto;
			c.str = def.getString( defText.Type.OP_DISPLAY_TUTO );
			addChild( c );
		}
	}
	
	/// <summary>
	/// Last seen login state, indexed like the auth ids 50+i (GGP, FB, Kakao); onPaint compares the
	/// live state against it to detect a change.
	/// </summary>
	int[] nLast = new int[ 3 ];
	/// <summary>
	/// Rebuilds the login buttons from the current state. Old buttons are removed by id first, so
	/// repeated calls from onPaint do not stack duplicates.
	/// </summary>
	private void addAuthBtns()
	{
		// isBandApp and isKakaoApp builds get a single logout button, id 150, which
		// procBtnNotification passes to the scene-change default.
		if( def.isBandApp() || def.isKakaoApp() ){
			Ctrl oldBtn = getChildByID( 150 );
			if( oldBtn != null ){
				removeChild( 150 );
			}
			
			CtrlButton b;
			if( def.isBandApp() )
			{
				b = new CtrlButton( px+393, py+dyAuth+343, new Image2D("P/Band/BAND_LOGOUT") );
			}
			else
			{
				b = new CtrlButton( px+393, py+dyAuth+347, new Image2D( IMG.BTNS, "kf_logout" ) );
			}
			
			b.setNotify( new CtrlNotify( this, 150 ) );
			addChild( b );
		}
		else
		{
			for( int i = 0; i < 3; i++ ){
				Ctrl oldBtn = getChildByID( 50 + i );
				if( oldBtn != null ){
					removeChild( 50 + i );
				}
			}
			
			
			// When any provider is logged in, one logout button carries that provider's id. FB
			// comes first, then Kakao, then GGP: with GGP and FB both logged in, the id is 51.
			if( MainApp.IsLoggedInGGP() || FB.IsLoggedIn ||  MainApp.IsLoggedInKakao() )
			{
				int nProvider = 0;
				if( FB.IsLoggedIn )
					nProvider = 1;
				else if( MainApp.IsLoggedInKakao() )
					nProvider = 2;
				
				CtrlButton b = new CtrlButton( px+425, py+dyAuth+343, new Image2D( IMG.BTNS, "fb_logout" ) );
				b.setNotify( new CtrlNotify( this, 50 + nProvider ) );
				addChild( b );
				
				// Marks the provider as logged in, so the next onPaint poll sees no change and
				// does not rebuild again.
				nLast[ nProvider ] = 1;
				imgAuthBG.setTexture( IMG.BTNS, "authBG1" );
			}
			else
			{
				// MARKET 4 shows all three login buttons 70 apart (ids 50-52); other markets show
				// only ids 51 and 52, using textures btnAuth_1 and btnAuth_2.
				if( def.MARKET == 4 )
				{
					for( int i = 0; i < 3; i++ )
					{
						CtrlButton b = new CtrlButton( px+400+i*70, py+dyAuth+339 + (i==2?1:0), new Image2D( IMG.BTNS, "btnAuth_" + i ) );
						b.setNotify( new CtrlNotify( this, 50 + i ) );
						addChild( b );
						
						nLast[ i ] = 0;
					}
				}
				else
				{
					for( int i = 0; i < 2; i++ )
					{
						CtrlButton b = new CtrlButton( px+430+i*70, py+dyAuth+339 + (i==1?1:0), new Image2D( IMG.BTNS, "btnAuth_" + (i+1) ) );
						b.setNotify( new CtrlNotify( this, 50 + 1 + i ) );
						addChild( b );
						
						nLast[ i ] = 0;
					}
				}
				
				imgAuthBG.setTexture( IMG.BTNS, "authBG0" );
			}
		}
	}
	
	/// <summary>
	/// Background behind the auth buttons; addAuthBtns switches it between authBG1 (logged in) and
	/// authBG0.
	/// </summary>
	private Image2D imgAuthBG = new Image2D( IMG.BTNS, "authBG0" );
	
	public override void onPaint ()
	{
		// Order per frame: frame and side panel, labels and icons, a login-state poll, the child
		// controls through base.onPaint, and last any notify id the children raised.
		imgFrame.draw( px+320, py-2, exPlane.Anchor.TopCenter, 0);
		
		cg.draw( -1, "mat_bg", px+655, py, 0).forceSize( 254, 446 );
		cg.drawString( 2, def.getString( defText.Type.GAMEINFO ), px+780, py+12, exPlane.Anchor.TopCenter, 0 );
		cg.drawString( 3, string.Format( def.getString( defText.Type.USER_RID ), MainApp.my.RID ), px+780, py+12+3, exPlane.Anchor.TopCenter, 0 );
		
		if( !MainApp.bGuest && MainApp.enableSNS )
		{
			if( def.isBandApp() ){
				cg.drawString( 4, string.Format( def.getString( defText.Type.BAND_USER_KEY ), strUserKey ), px+607, py +440, exPlane.Anchor.BotRight, 0 ).setFontSize( 15 );
			}
			else if( def.isKakaoApp() )
			{
				cg.drawString( 4, string.Format( def.getString( defText.Type.KAKAO_USER_KEY ), strUserKey ), px+607, py +440, exPlane.Anchor.BotRight, 0 ).setFontSize( 15 );
			}
		}
		
		for( int i = 0; i < 3; i++ )
			cg.draw( IMG.BTNS, "op_icon" + i, px+30 + (i)* 201, py+40 + dyVolume, 0 );

		if( def.bSupportLang )
			cg.draw( IMG.BTNS, "op_lang", px+60, py+340, 0 );
		
		int nLoginState = 0;
		bool bToggled = false;
		// Only providers whose button is present are polled; any difference from nLast sets
		// bToggled.
		for( int i = 0; i < 3; i++ ){
			CtrlButton b = (CtrlButton)getChildByID( 50 + i );
			
			if( b != null ){
				switch( i )
				{
				case 0: nLoginState = MainApp.IsLoggedInGGP() ? 1 : 0; break;
				case 1: nLoginState = FB.IsLoggedIn ? 1 : 0; break;
				case 2: nLoginState = MainApp.IsLoggedInKakao() ? 1 : 0; break;
				}
				
				if( nLoginState != nLast[ i ] )
				{
					nLast[ i ] = nLoginState;
					bToggled = true;
				}
			}
		}
		
		if( !MainApp.bGuest && MainApp.enableSNS )
			imgAuthBG.draw( px+375, py+dyAuth+300 );
		
		// Rebuilding here swaps the buttons before base.onPaint draws the children this frame.
		if( bToggled )
			addAuthBtns();
		
		if( Locale.isKorea() ){
			cg.draw( -1, "rating", px+665, py+150, 0 );
		}
		
		drawVersionInfo( px + 785, py + 385 );
		
		// Called every frame; showGPO itself limits the native call to once per second.
		showGPO( true );
		
		base.onPaint();
		
		procBtnNotification();
	}
	
	private void drawVersionInfo( int x, int y )
	{
		string info = "Ver.";
		
		info += GameManager.CallAndroidFunc<string>( "getVersionName" );
		
		if( def.bEnableTestPageUrl )
		{
			info += "(Test)";
		}
		
		cg.drawString( 1, info, x, y, exPlane.Anchor.TopCenter, 0 ).setFontSize( 14 );
		y += 16;
		cg.drawString( 0, "Copyright 2014-present", x, y, exPlane.Anchor.TopCenter, 0 ).setFontSize( 14 );
		y += 16;
		cg.drawString( 2, "ElroRo,Inc.", x, y, exPlane.Anchor.TopCenter, 0 ).setFontSize( 14 );
	}
	
	/// <summary>
	/// Shows or hides the native plus-one button, but only for MARKET 4 with a GGP login, and not
	/// while the web view is up. A show waits until fGPOTime reaches 1 second and is skipped if the
	/// button is already shown. A hide acts at once and resets the timer.
	/// </summary>
	private void showGPO( bool bShow ){
		
		if( WebView.bShow )
			return;
		
		if( bShow ){
			fGPOTime += Time.deltaTime;
			if( fGPOTime < 1 ) return;
		}
		
		fGPOTime = 0;

		if(def.MARKET == 4 && MainApp.IsLoggedInGGP() ){
			
			if( bShowGPO && bShow ) return;
			
			bShowGPO = bShow;
			
			if( bShow ){
				// The position is given in layout units and scaled to device pixels: with xScale
				// 1.5 the x becomes 60.
				GameManager.CallAndroidFunc( "ShowGooglePlusOneButton", true, (int)(40 * GameManager.xScale), (int)(5 * GameManager.yScale) );
			}
			else{
				GameManager.CallAndroidFunc( "ShowGooglePlusOneButton", false, 0, 0 );
			}
		}
		
	}
	
	/// <summary>
	/// EscapeURL writes spaces as '+'; they become %20, so 'Issue Report' gives 'Issue%20Report'.
	/// </summary>
	private string URLEscape( string url )
	{
		return WWW.EscapeURL(  url ).Replace( "+", "%20" );
	}
	
	public override void procBtnNotification ()
	{
		if( nNotificationID < 0 )
			return;
		
		// Slider ids 1-3: the child with the same id is read back as a CtrlScrollBar.
		if( 1 <= nNotificationID && nNotificationID <= 3 )
		{
			CtrlScrollBar s = (CtrlScrollBar)getChildByID( (int)nNotificationID );
			
			switch( nNotificationID )
			{
			// BGM volume is flushed so the change takes effect now; FX volume is only stored.
			case 1: Ctrl.theSoundMgr.volBGM = (int)s.rate; Ctrl.theSoundMgr.flushBGMVolume(); break;
			case 2: Ctrl.theSoundMgr.volFX = (int)s.rate;break;
			// Snaps the push slider to an end: rate 50 becomes 0, and 51 becomes 100 and turns
			// push on.
			case 3: s.rate = s.rate > 50 ? 100 : 0; Ctrl.theMainApp.bPushNotify = s.rate == 100; break;
			}
			
		}
		else
		{
			// Any press other than a slider hides the plus-one button first; the next
			// showGPO(true) from onPaint brings it back after a second if it still applies.
			showGPO( false );
			
			switch( nNotificationID )
			{
			case 10:
				Ctrl.theMainApp.bDisplayTuto = ((CtrlCheckBox)getChildByID( 10 )).bChecked;
				break;
			case 11:
				Ctrl.theMainApp.bBlockAds = ((CtrlCheckBox)getChildByID( 11 )).bChecked;
				break;
			case 40:
				// Opens the language popup as the focused control while this scene stays
				// underneath.
				Ctrl.theMainApp.focusingCtrl( new CtrlSelLanguage() );
				break;
			case 50:
				// Each login button toggles: if the provider is logged in the press logs out,
				// otherwise it logs in.
				if( MainApp.IsLoggedInGGP() )
					Ctrl.theMainApp.CallGGPlusLogout();
				else
					Ctrl.theMainApp.CallGGPlusLogin();
				break;
			case 51:
				if( !FB.IsLoggedIn )
					Ctrl.theMainApp.CallFBLogin();
				else
					Ctrl.theMainApp.CallFBLogout();
				break;
			case 52:
				if( MainApp.IsLoggedInKakao() )
					Ctrl.theMainApp.CallKakaoLogout();
				else
					Ctrl.theMainApp.CallKakaoLogin();
				break;
			case 70:
				// Opens a mail draft with the game name in the subject and the player's RID and
				// device model in the body, both passed through URLEscape.
				UnityEngine.Application.OpenURL( "mailto:help@elroro.example?subject=" + URLEscape( "Issue Report[" + def.getString( defText.Type.GAMENAME ) + "]" ) + "&body=" + URLEscape( "REG ID:"+MainApp.my.RID + "\r\nH/W:" + SystemInfo.deviceModel + "\r\nS/W:1.02.02\r\n" ) );
				break;
			case 71:
				// Korean locale opens the Korean privacy page and others the English one, both
				// through CallWeb.
				if( Locale.isKorea() )
					Ctrl.theMainApp.CallWeb("http://www.elroro.example/game/cardsam/android/privacy3.html", false );
				else
					Ctrl.theMainApp.CallWeb("http://www.elroro.example/game/cardsam/android/privacy_eng.html", false );
				break;
			case 72:
				if( Locale.isKorea() )Ctrl.theMainApp.CallWeb("http://cafe.naver.com/cardthreekindgoms", false );
				else GameManager.CallAndroidFunc( "goFanBand" );
				break;
			case 73:
				if( def.isBandApp() || def.isKakaoApp() )
				{
					GameManager.CallAndroidFunc( "goFanBand" );
				}
				break;
			default:

				// Ids without a case here, such as 80, 150 and 200, become the next scene number.
				Ctrl.theMainApp.nScene = nNotificationID; break;
			}
		}
		
		// Reset so each press is handled once.
		nNotificationID = -1;
	}
	
	public override bool onPressed (int px, int py)
	{
		
		if( WebView.bShow )
			Ctrl.theMainApp.webView.onPressed( px, py );
		
		return base.onPressed( px, py );
	}
	
	public override bool onDragged (int px, int py)
	{
		return base.onDragged( px, py );
	}
	
	public override bool onReleased (int px, int py)
	{
		// A release the web view reports as handled only closes the view; this scene stays.
		if( WebView.bShow && Ctrl.theMainApp.webView.onReleased( px, py ) )
		{
			Ctrl.theMainApp.CloseWebview();
		}
		
		return base.onReleased(px, py);
	}
}
