/*
 * Shows the ALREADY_AUTHID message in a warning popup with NO and OK buttons. prepare places the
 * buttons from the popup's centred top-left and gives them ids 10 and 20. On each paint, onPaint
 * redraws the overlay, popup, header and message, then paints the children and handles button
 * notifications.
 */
using System;
using System.IO.Compression;
using UnityEngine;

public class CtrlConfirmAuthID : CtrlScene
{
	int		px,py;

	private float	nImgZ = -2;

	public CtrlConfirmAuthID() {
	}
	
	public override void release() {
		base.release();
	}
	public override void prepare() {
		Image2D backImg = cg.find(IMG.BTNS, "ConfirmPopup");
		px = GameManager.cx- (int)backImg.getOrgWidth()/2;
		py = GameManager.cy-(int)backImg.getOrgHeight()/2;
		
		//==== NO
		backImg = new Image2D( IMG.BTNS, "cr_btnNO" );
		// Buttons sit at nImgZ - 1, apart from the popup at -2.1 and the text at -2.2.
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

	public override void onPaint() {
		cg.fillScreen(0x80000000, nImgZ);
		

		cg.draw(IMG.BTNS, "ConfirmPopup",      GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter).setZ(nImgZ-0.1f);

		cg.draw(IMG.BTNS, "ConfirmTxt_warning",      GameManager.cx, py+20, exPlane.Anchor.TopCenter).setZ(nImgZ-0.2f);




		int txtY = GameManager.cy-70;
		cg.drawString(0,def.getString(defText.Type.ALREADY_AUTHID),  GameManager.cx, txtY, exPlane.Anchor.TopCenter).setZ(nImgZ-0.2f);
		base.onPaint();
		procBtnNotification();
		
	}
    
    

}
