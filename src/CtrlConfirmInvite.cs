/*
 * Asks whether to invite the friend named in the constructor, with NO and OK buttons sending ids
 * 10 and 20. prepare centres the popup and moves it and both button images to the popup layer.
 * onPaint fills in the friend's name, using INVITE_KAKAO_MSG when def.isKakaoApp() is true and
 * INVITE_FRIEND otherwise, then paints the children and handles notifications.
 */
using System;
using System.IO.Compression;
using UnityEngine;

public class CtrlConfirmInvite : CtrlScene
{
	int		px,py;

	private string strFriend;
	
	private float	nImgZ = -2;

	public CtrlConfirmInvite(string strFriendName) {
		strFriend = strFriendName;
	}
	
	public override void release() {
		base.release();
	}
	public override void prepare()
	{
		Image2D backImg = cg.find(IMG.BTNS, "ConfirmPopup");
		px = GameManager.cx- (int)backImg.getOrgWidth()/2;
		py = GameManager.cy-(int)backImg.getOrgHeight()/2;
	    MainApp.change2PopLayer(backImg);

		//==== NO
		backImg = new Image2D( IMG.BTNS, "cr_btnNO" );
		backImg.setZ(nImgZ-1);
		CtrlButton btnNo = new CtrlButton(px+50,py+210,backImg);
		btnNo.setNotify(new CtrlNotify(this, 10));
		addChild(btnNo);
	    MainApp.change2PopLayer(backImg);
		
		//==== OK
		backImg = new Image2D( IMG.BTNS, "cr_btnOK" );
		backImg.setZ(nImgZ-1);
		CtrlButton btnOk = new CtrlButton(px+370,py+210,backImg);
		btnOk.setNotify(new CtrlNotify(this, 20));
		addChild(btnOk);
	    MainApp.change2PopLayer(backImg);
		
	}

	public override void onPaint()
	{
		cg.fillScreen(0x80000000, nImgZ);
		

		// Drawn centred on (cx, cy), which matches the px, py worked out in prepare.
		cg.draw(IMG.BTNS, "ConfirmPopup",      GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, MainApp.POPUP_LAYER).setZ(nImgZ-0.1f);

		// The message starts 70 units above the screen centre.
		int txtY = GameManager.cy-70;
		if ( def.isKakaoApp() )
		cg.drawString(0,string.Format(def.getString(defText.Type.INVITE_KAKAO_MSG), strFriend), GameManager.cx, txtY, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(nImgZ-0.2f);
		else 
		cg.drawString(0,string.Format(def.getString(defText.Type.INVITE_FRIEND), strFriend), GameManager.cx, txtY, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(nImgZ-0.2f);
		base.onPaint();
		procBtnNotification();
		
	}
    
    

}
