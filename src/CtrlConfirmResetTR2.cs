/*
 * Asks the player to confirm the reset option picked in CtrlConfirmResetTR, whose index arrives as
 * nType. prepare places NO and OK buttons along the bottom of the centered popup. onPaint draws
 * the warning, the confirmation text and an amount line each frame, then handles any pending
 * press. OK sends the card update request for that option before closing, while NO only closes.
 */
using UnityEngine;

public class CtrlConfirmResetTR2 : CtrlScene
{
	int	px, py, zBase = -30;
	HeroCard	hc;
	int		nType;
	
	public CtrlConfirmResetTR2(HeroCard hc, int type) { this.hc = hc; nType = type; }
	public override void prepare()
	{
		setBounds(0, 0, GameManager.ASW, GameManager.ASH);
		
		Image2D	popup = cg.find(IMG.BTNS, "ConfirmPopup");
		px = GameManager.cx - (int)popup.getOrgWidth() / 2;
		py = GameManager.cy - (int)popup.getOrgHeight() / 2;

		for (int i = 0; i < 2; ++i)
		{
			popup = new Image2D(IMG.BTNS, i == 0 ? "cr_btnNO" : "cr_btnOK");
			MainApp.change2PopLayer(popup);
			popup.setZ(zBase - 0.5f);
			// NO sits at px+50 and OK at px+370, both 210 below the popup top, with notify IDs 1
			// and 2 respectively.
			CtrlButton	btn = new CtrlButton(px + 50 + i * 320, py + 210, popup);
			
			btn.setNotify(new CtrlNotify(this, 1 + i));
			addChild(btn);
		}
	}
	public override void onPaint()
	{
		cg.bg.setZ(zBase);
		MainApp.change2PopLayer(cg.bg);
		cg.fillScreen(0x80000000);
		cg.draw(IMG.BTNS, "ConfirmPopup", px, py, MainApp.POPUP_LAYER).setZ(zBase - 0.1f);
		cg.draw(IMG.BTNS, "ConfirmTxt_warning", GameManager.cx, py +20, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(zBase - 0.2f);
		int	yText = py + 60;
		
		cg.drawString(1, def.getString(defText.Type.RESET_CONFIRM_TR), GameManager.cx, yText + 30, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(zBase - 0.5f);
		// Option 0 shows the amount "0" beside rewardIcon0. Every other option shows "10,000",
		// with the icon and text shifted about 20 pixels left to fit the longer string.
		if (nType == 0)
		{
			cg.draw(IMG.BTNS, "rewardIcon0", GameManager.cx, yText + 90, exPlane.Anchor.MidRight, MainApp.POPUP_LAYER).setZ(zBase - 0.5f);
			cg.drawString(2, "0", GameManager.cx + 2, yText + 90, exPlane.Anchor.MidLeft, MainApp.POPUP_LAYER).setZ(zBase - 0.5f);
		}
		else
		{
			cg.draw(IMG.BTNS, "rewardIcon0", GameManager.cx - 22, yText + 90, exPlane.Anchor.MidRight, MainApp.POPUP_LAYER).setZ(zBase - 0.5f);
			cg.drawString(2, "10,000", GameManager.cx - 20, yText + 90, exPlane.Anchor.MidLeft, MainApp.POPUP_LAYER).setZ(zBase - 0.5f);
		}
		base.onPaint();
		procBtnNotification();
	}
	public override void procBtnNotification()
	{
		if (nNotificationID < 0)
			return;
		
		switch((int)nNotificationID)
		{
		case 1:
			Ctrl.theMainApp.unfocusingCtrl();
			break;
		case 2:
			// The request code is RESET_TR_ALL offset by the option index, so option order
			// must match the server's codes.
			Ctrl.theMainApp.SVR_UpdateCard(MainApp.UpdateCard.RESET_TR_ALL + nType, hc.UID, null);
			Ctrl.theMainApp.unfocusingCtrl();
			break;
		}
		// Reset after every handled or unmatched ID so the same press is not processed again on
		// the next frame.
		nNotificationID = -1;
	}
}
