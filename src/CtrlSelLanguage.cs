/*
 * Shows a modal language picker over the current scene. prepare centres the popup image, moves it
 * and every button to the popup layer, locks the main command keys and gives each language button
 * the id of its list index plus one; release unlocks the keys. Choosing a language sets the
 * locale, clears CtrlOption.bSend, disconnects with a language-change message, clears the news
 * list and closes the popup. A release outside the popup bounds just closes it.
 */
using System;
using UnityEngine;

public class CtrlSelLanguage : CtrlScene
{
	public static int nType = 0;
	
	private int px, py;
	
	public string str;
	
	private int zBase = -10;
	
	public CtrlSelLanguage ()
	{
	}
	
	public override void prepare ()
	{
		Image2D img = cg.find( IMG.BTNS, "ConfirmPopup" );
		MainApp.change2PopLayer( img );
		
		px = GameManager.cx - (int)img.getOrgWidth()/2;
		py = GameManager.cy - (int)img.getOrgHeight()/2;
		
		setBounds( px, py, (int)img.getOrgWidth(), (int)img.getOrgHeight() );
		
		// Cleared again in release, so the two must stay paired.
		CtrlMainCmdBtn.bKeyLock = true;
		
		string[] lang = new string[]{ "한국어", "English", "日本語", "中文(简体)", "中文(繁體)" };
		
		// isKakaoApp builds offer only the first two entries of lang.
		int nLangCnt = def.isKakaoApp() ? 2 : 5;
		
		int nCol = 0, yRow = 0;
		for( int i = 0; i < nLangCnt; i++ ){
			Image2D img2 = Image2D.createEmpty( 130, 58 );
			img2.setTexture( "P/myButton" );
			img2.setColor( 0xFFA0A000 );
			MainApp.change2PopLayer( img2 );
			
			// Buttons wrap after three per row, each row 60 below the last. A final short row starts
			// at 130 instead of 50 so it sits roughly centred.
			CtrlButton b = new CtrlButton( px+ (( nLangCnt -i >=3 ? 50 : 130) + nCol * 162 ), py+190+yRow, img2 );
			
			nCol ++;
			
			if( nCol >= 3 )
			{
				yRow += 60;
				nCol = 0;
			}
			
			b.setText( lang[ i ], 0xFFFFFFFF );
			b.setZ( zBase - 0.2f );
			MainApp.change2PopLayer( b );
			b.setNotify( new CtrlNotify( this, 1 + i ) );
			addChild( b );
		}
		
		MainApp.change2PopLayer( cg.bg );
	}
	
	public override void release ()
	{
		CtrlMainCmdBtn.bKeyLock = false;
		base.release ();
	}

	public override void onPaint ()
	{
		cg.fillScreen( 0x80000000, zBase );
		
		cg.draw( IMG.BTNS, "ConfirmPopup", px, py, MainApp.POPUP_LAYER ).setZ( zBase-0.1f );
		
		cg.drawString( 0, def.getString( defText.Type.SELECT_LANGUAGE ), GameManager.cx, py+40, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER ).setColor( 0xFFFFFF00 ).setZ( zBase-0.2f );
		
		base.onPaint ();
		
		procBtnNotification();
	}
	
	public override void procBtnNotification ()
	{
		if( nNotificationID < 0 )
			return;
		
		// Button ids are index plus one, so id 1 gives locale 0, the first entry of lang.
		Locale.setLocale( (int)nNotificationID - 1 );
		// Makes CtrlOption.release set bSendPushUpdate instead of sending the push setting at
		// once.
		CtrlOption.bSend = false;

		Ctrl.theMainApp.disconnected( def.getString( defText.Type.CHANGE_LANG ) );
		
		Ctrl.theMainApp.newsList.Clear();
		
		Ctrl.theMainApp.unfocusingCtrl();
		
		nNotificationID = -1;
	}
	
	public override bool onReleased (int px, int py)
	{
		if( !inBound( px, py ) )
		{
			Ctrl.theMainApp.unfocusingCtrl();
			
			return true;
		}
		return base.onReleased (px, py);
	}
}
