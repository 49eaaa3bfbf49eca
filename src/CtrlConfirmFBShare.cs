/*
 * Offers a share popup whose message is picked by the static nType. prepare builds a NO button and
 * a share button with ids 10 and 11; the share button's texture switches to btnShare2 when
 * MainApp.IsLoggedInBand() is true. onPaint draws the background only while the static bChangeBG
 * is set, builds the message text once and draws it over the popup.
 */
using System;
using System.IO.Compression;
using UnityEngine;

public class CtrlConfirmFBShare : CtrlScene
{
	int		px, py;
    public static int nType;
	public string  str, str2;
	public static bool bChangeBG = true;
    private int zBase=-10;

	public CtrlConfirmFBShare() {
	}
	public override void prepare() {
		setBounds(0, 0, GameManager.ASW,GameManager.ASH);
		//==== popup
		Image2D backImg = cg.find(IMG.BTNS, "ConfirmPopup");
	    MainApp.change2PopLayer(backImg);
		px = GameManager.cx- (int)backImg.getOrgWidth()/2;
		py = GameManager.cy-(int)backImg.getOrgHeight()/2;

	    CtrlMainCmdBtn.bKeyLock = true;
		//==== btn
		for (int i=0; i<2; i++) {
			string resStr = i==0 ? "cr_btnNO" : "btnShare";
			
			Image2D img = new Image2D( IMG.BTNS, resStr);
			if ( i == 1 && MainApp.IsLoggedInBand() ) img.setTexture(IMG.BTNS, "btnShare2");
		    MainApp.change2PopLayer(img);
			img.setZ(zBase-0.2f);
			CtrlButton btn = new CtrlButton(px+50+i*320,py+210,img);
			btn.setNotify(new CtrlNotify(this, 10+i));
			addChild(btn);
		}
	    MainApp.change2PopLayer(cg.bg);
		
	}
	
	public override void release() {
		CtrlMainCmdBtn.bKeyLock = false;
		base.release();
	}

	public override void onPaint() {
		if ( bChangeBG )
			Ctrl.theMainApp.drawBG(0);

		cg.fillScreen(0x80000000, zBase);
		
		
		cg.draw(IMG.BTNS, "ConfirmPopup",      px, py, MainApp.POPUP_LAYER).setZ(zBase-0.1f);

		// The text is built on the first paint and kept. An nType outside the three ranges leaves
		// str null, so nothing is drawn and the switch runs again on the next paint.
		if ( str == null ) {		
			switch ( nType ) {
				case 1: case 2: case 3: case 4: case 5:
					// nType itself indexes txtRulerLevel here.
					str = string.Format(def.getString(defText.Type.FB_SHARE_MSG0), Ext.AddTailEx( defText.txtRulerLevel[nType], "으로", "로"));
					str2 = string.Format(def.getString(defText.Type.POSTING_MSG0), GameManager.CallAndroidFunc<string>("GetBandUserName"), Ext.AddTailEx( defText.txtRulerLevel[nType], "으로", "로"));
					break;
				case 11: case 12: case 13: case 14: case 15:
					// The tens give multiples of ten, e.g. nType 13 shows 30.
					str = string.Format(def.getString(defText.Type.FB_SHARE_MSG1), (nType-10)*10);
					str2 = string.Format(def.getString(defText.Type.POSTING_MSG1), GameManager.CallAndroidFunc<string>("GetBandUserName"), (nType-10)*10);
					break;
				case 21: case 22: case 23: case 24: case 25:
					// The twenties give multiples of five, e.g. nType 23 shows 15.
					str = string.Format(def.getString(defText.Type.FB_SHARE_MSG2), (nType-20)*5);
					str2 = string.Format(def.getString(defText.Type.POSTING_MSG2), GameManager.CallAndroidFunc<string>("GetBandUserName"), (nType-20)*5);
					break;
			}
		}
		if ( str != null )	cg.drawString(0, str,  GameManager.cx, py+60, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(zBase-0.2f);
		
		
		base.onPaint();
		procBtnNotification();
		
	}
}
