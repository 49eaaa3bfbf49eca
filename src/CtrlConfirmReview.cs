/*
 * Shows REVIEW_TXT with three buttons textured review0 to review2, sending ids 10 to 12. Unlike
 * the popups above it, it draws on layer 0 and sets no z.
 */
using System;
using System.IO.Compression;
using UnityEngine;

public class CtrlConfirmReview : CtrlScene
{
    int		px, py;
	public string  strTxt = "";
	
	public CtrlConfirmReview() {
	}
	public override void prepare()
	{
		setBounds(0, 0, GameManager.ASW,GameManager.ASH);
		//==== popup
		Image2D backImg = cg.find(IMG.BTNS, "ConfirmPopup");
		px = GameManager.cx- (int)backImg.getOrgWidth()/2;
		py = GameManager.cy-(int)backImg.getOrgHeight()/2;

		//==== btn
		for (int i=0; i<3; i++) {
			// Spaced 178 apart: px + 30, px + 208 and px + 386.
			CtrlButton btn = new CtrlButton(px+30+i*178,py+210,new Image2D( IMG.BTNS, "review"+i));
			btn.setNotify(new CtrlNotify(this, 10+i));
			addChild(btn);
		}
		// Set after the buttons are built; release clears it.
		CtrlMainCmdBtn.bKeyLock = true;
	}
	
	public override void release() {
		CtrlMainCmdBtn.bKeyLock = false;
		base.release();
	}
	public override void onPaint()
	{
		Ctrl.theMainApp.drawBG(0);
		
		cg.fillScreen(0x80000000);
		
		
		cg.draw(IMG.BTNS, "ConfirmPopup",      px, py, 0);

		cg.drawString(0,def.getString(defText.Type.REVIEW_TXT),  GameManager.cx, GameManager.cy-35, exPlane.Anchor.MidCenter);
		
		base.onPaint();
		procBtnNotification();
		
	}
	
	
	
}
