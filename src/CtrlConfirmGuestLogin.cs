/*
 * Shows the GUESTLOGIN message in a NO/OK popup on the popup layer. prepare centres it, builds the
 * two buttons with ids 10 and 11, moves them and cg.bg to the popup layer and locks CtrlMainCmdBtn
 * keys; release unlocks them. onPaint redraws the overlay, popup and message on each paint, then
 * paints the children and handles notifications.
 */
using System;
using System.IO.Compression;
using UnityEngine;

public class CtrlConfirmGuestLogin : CtrlScene
{
	int		px, py;
	public string  str;
    public static int nType = 0;
    private int zBase=-10;
	
	public CtrlConfirmGuestLogin() {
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
			string resStr = i==0 ? "cr_btnNO" : "cr_btnOK";
			Image2D img = new Image2D( IMG.BTNS, resStr);
		    MainApp.change2PopLayer(img);
			// Buttons at zBase - 0.2 share the text's depth, with the popup at zBase - 0.1.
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
	public override void onPaint()
	{
		cg.fillScreen(0x80000000, zBase);
		cg.draw(IMG.BTNS, "ConfirmPopup",      px, py, MainApp.POPUP_LAYER).setZ(zBase-0.1f);
		
		cg.drawString(0,def.getString(defText.Type.GUESTLOGIN),  GameManager.cx, py+80, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(zBase-0.2f);
		
		base.onPaint();
		procBtnNotification();
		
	}
	
	
	
}
