/*
 * Shows a confirmation popup with the ruler type and name from MainApp.my and the CONFIRM_CREATE
 * message. prepare positions NO and OK buttons from the popup's size and gives them ids 10 and 20.
 * onPaint redraws the overlay, popup and texts on each paint, then paints the children and handles
 * any button notification.
 */
using System;
using System.IO.Compression;
using UnityEngine;

public class CtrlConfirmAccount : CtrlScene
{
	int		px,py;

	private float	nImgZ = -2;

	public CtrlConfirmAccount() {
	}
	
	public override void release() {
		base.release();
	}
	public override void prepare()
	{
		Image2D backImg = cg.find(IMG.BTNS, "ConfirmPopup");
		// px, py is the popup's top-left when it is centred at (cx, cy); both buttons are placed
		// from it.
		px = GameManager.cx- (int)backImg.getOrgWidth()/2;
		py = GameManager.cy-(int)backImg.getOrgHeight()/2;

		//==== NO
		backImg = new Image2D( IMG.BTNS, "cr_btnNO" );
		backImg.setZ(nImgZ-1);
		CtrlButton btnNo = new CtrlButton(px+50,py+210,backImg);
		btnNo.setNotify(new CtrlNotify(this, 10));
		addChild(btnNo);
		
		//==== OK
		backImg = new Image2D( IMG.BTNS, "cr_btnOK" );
		backImg.setZ(nImgZ-1);
		CtrlButton btnOk = new CtrlButton(px+370,py+210,backImg);
		btnOk.setNotify(new CtrlNotify(this, 20));
		addChild(btnOk);
		
	}

	public override void onPaint()
	{
		// By z: overlay -2, popup -2.1, texts -2.2, buttons -3.
		cg.fillScreen(0x80000000, nImgZ);
		

		cg.draw(IMG.BTNS, "ConfirmPopup",      GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter).setZ(nImgZ-0.1f);
		cg.draw(IMG.BTNS, "ConfirmTxt_make",      GameManager.cx, py+20, exPlane.Anchor.TopCenter).setZ(nImgZ-0.2f);


		int txtY = GameManager.cy-70;
		cg.drawString(0,def.getString(defText.Type.RULER)+" : "+def.getStringRulerName(MainApp.my.nType),  GameManager.cx, txtY, exPlane.Anchor.TopCenter).setZ(nImgZ-0.2f);
		cg.drawString(1,def.getString(defText.Type.RULERNAME)+" : "+MainApp.my.strName,     GameManager.cx, txtY+22, exPlane.Anchor.TopCenter).setZ(nImgZ-0.2f);
		cg.drawString(2,def.getString(defText.Type.CONFIRM_CREATE),    GameManager.cx, txtY+65, exPlane.Anchor.TopCenter).setZ(nImgZ-0.2f);
		base.onPaint();
		procBtnNotification();
		
	}
    
    

}
