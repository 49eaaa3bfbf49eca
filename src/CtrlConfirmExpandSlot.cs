/*
 * Confirms buying more inventory slots. prepare builds NO/OK buttons on the popup layer with ids
 * 10 and 11 and locks CtrlMainCmdBtn keys. onPaint shows the price from SLOTEXPAND_AMOUNT beside
 * an icon. procBtnNotification calls unfocusingCtrl for either button and, for OK, sends a
 * BUY_SLOT account update.
 */
using System;
using System.IO.Compression;
using UnityEngine;

public class CtrlConfirmExpandSlot : CtrlScene
{
	int		px, py;
    private int zBase=-10;

	public CtrlConfirmExpandSlot() {
	}
	public override void prepare()
	{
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
		
		cg.draw(IMG.BTNS, "ConfirmTxt_buy",      GameManager.cx, py+20, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(zBase-0.2f);
		// The price text is built once; the index is nMaxInven / 5 - 8, so 40 slots picks entry 0
		// and 45 picks entry 1.
		if ( cg.txts[1] == null ) cg.txts[1] = new MSFont( Ext.convertMoney( def.SLOTEXPAND_AMOUNT[MainApp.my.nMaxInven/5-8] ) );
		cg.drawString(2,def.getString(defText.Type.BUY_SLOT),  GameManager.cx, py+80, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(zBase-0.2f);
		// Centres the icon and text together: the 35 units hold the icon, and the text starts
		// right after it.
		int txtX  = GameManager.cx - (cg.txts[1].getTextWidth()+35)/2;
		cg.draw(IMG.BTNS, "rewardIcon0",      txtX, py+140, exPlane.Anchor.MidLeft, MainApp.POPUP_LAYER).setZ(zBase-0.2f);
		txtX += 35;
		cg.drawString(1,txtX,  py+140, exPlane.Anchor.MidLeft, MainApp.POPUP_LAYER).setZ(zBase-0.2f);
		
		
		base.onPaint();
		procBtnNotification();
		
	}   

	public override void procBtnNotification() {
		if(nNotificationID< 0 ) return;
		if (nNotificationID>=10) {
			// Button ids 10 and 11 map to 0 (NO) and 1 (YES).
			long btnId = nNotificationID - 10;
			switch ((int)btnId) {
				case 0:	//====NO
						Ctrl.theMainApp.unfocusingCtrl();		
						break;
				case 1: //==== YES
						Ctrl.theMainApp.unfocusingCtrl();		
						// Sends nMaxInven - 40, e.g. 0 when there are 40 slots.
						Ctrl.theMainApp.SVR_UpdateUserAccount(MainApp.UpdateAccountInfo.BUY_SLOT, MainApp.my.nMaxInven-40,string.Empty, null);
						break;
			}
		}
	}
	
}
