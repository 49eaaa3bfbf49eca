/*
 * Shows a NO/OK popup carrying DEL_USERACCOUNT_MSG when the constructor's type is 0 and
 * KAKAO_WITHDRAW_MSG otherwise. prepare moves the popup, both buttons and cg.bg to the popup layer
 * and locks CtrlMainCmdBtn keys until release unlocks them. onPaint draws the background, overlay,
 * popup and message, then the children and notifications.
 */
using System;
using System.IO.Compression;
using UnityEngine;

public class CtrlConfirmDelUserAccount : CtrlScene
{
	int		px, py;
	public int nType;
	public string str;

	public CtrlConfirmDelUserAccount(int type) {
		nType = type;
	}
    
	private int zBase=-10;
	public override void prepare() {
		setBounds(0, 0, GameManager.ASW,GameManager.ASH);
		//==== popup
		Image2D backImg = cg.find(IMG.BTNS, "ConfirmPopup");
	    MainApp.change2PopLayer(backImg);

		px = GameManager.cx-(int)backImg.getOrgWidth()/2;
		py = GameManager.cy-(int)backImg.getOrgHeight()/2;
		
		CtrlMainCmdBtn.bKeyLock = true;
		//==== btn
		for (int i=0; i<2; i++) {
			string resStr = i==0 ? "cr_btnNO" : "cr_btnOK";
			Image2D img = new Image2D( IMG.BTNS, resStr);
			MainApp.change2PopLayer(img);
			img.setZ(zBase-0.2f);
			// i = 0 gives NO at px + 50 with id 10; i = 1 gives OK at px + 370 with id 11.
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
		Ctrl.theMainApp.drawBG(0);
        

		cg.fillScreen(0x80000000, zBase);
		cg.draw(IMG.BTNS, "ConfirmPopup",      px, py, MainApp.POPUP_LAYER).setZ(zBase-0.1f);

		if (nType == 0) {
			cg.drawString(0,def.getString(defText.Type.DEL_USERACCOUNT_MSG),  GameManager.cx, py+60, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(zBase-0.2f);
		} 
		else {
			cg.drawString(0,def.getString(defText.Type.KAKAO_WITHDRAW_MSG),  GameManager.cx, py+60, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(zBase-0.2f);
		}

		base.onPaint();
		procBtnNotification();
		
	}
    

}
