/*
 * Shows a tinted title and SHARING_INFO_TEXT with AGREE and WITHDRAW buttons on the popup layer.
 * prepare builds each button from an empty 130 by 58 image with a texture, colour and label, gives
 * them ids 10 and 11, and locks CtrlMainCmdBtn keys until release. onPaint draws the background,
 * overlay, popup and both texts.
 */
using System;
using System.IO.Compression;
using UnityEngine;

public class CtrlConfirmSharingInfo : CtrlScene
{
	int		px, py;
	public string  str;
    public static int nType = 0;
    private int zBase=-10;

	public CtrlConfirmSharingInfo() {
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
			// arrBtnText[i] picks the label, so i = 0 is AGREE with id 10 and i = 1 is WITHDRAW
			// with id 11.
			defText.Type[] arrBtnText = new defText.Type [] {defText.Type.AGREE, defText.Type.WITHDRAW};
			Image2D img = Image2D.createEmpty(130,58);
			img.setTexture("P/myButton");
			img.setColor(0xFFFF0000);
		    MainApp.change2PopLayer(img);

		    CtrlButton btn = new CtrlButton(px+50+i*320,py+210,img);
			btn.setText(def.getString( arrBtnText[i]), 0xFFFFFFFF);
			btn.setZ(zBase-0.2f);
			MainApp.change2PopLayer(btn);
		    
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
		Ctrl.theMainApp.drawBG(0);
		
		cg.fillScreen(0x80000000, zBase);
		cg.draw(IMG.BTNS, "ConfirmPopup",      px, py, MainApp.POPUP_LAYER).setZ(zBase-0.1f);
		
		// Title and text share zBase - 0.2, with the title 40 units higher.
		cg.drawString(0,def.getString(defText.Type.SHARING_INFO_TITLE),  GameManager.cx, py+50, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setColor(0xFFFFFF00).setZ(zBase-0.2f);
		cg.drawString(1,def.getString(defText.Type.SHARING_INFO_TEXT),  GameManager.cx, py+90, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(zBase-0.2f);
		
		base.onPaint();
		procBtnNotification();
		
	}
	
	
	
}
