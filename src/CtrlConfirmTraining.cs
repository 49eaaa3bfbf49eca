/*
 * Shows a confirmation popup for the training action chosen by nType: 0 cancels a training, 1
 * finishes it at once for a cost, 2 buys another training slot. Each of the two buttons gets a
 * notify ID derived from nType, and procBtnNotification turns that ID back into a command. For
 * each known command it closes the popup through the parent CtrlTraining and, for an OK, then
 * sends the matching server update. prepare locks CtrlMainCmdBtn keys and release unlocks them.
 */
using System;
using SmoothMoves;
using UnityEngine;

public class CtrlConfirmTraining : CtrlScene
{
	/// <summary>
	/// Values of nType; 0 and 1 are cancelling and finishing a training.
	/// </summary>
	public enum WORK { BUY_TRAINING_SLOT = 2 }

	private int px, py;
	public int nType;
	CtrlTraining  parent;

	public int nNeedElroro;

	public CtrlConfirmTraining(CtrlTraining parent, int type, long leftTime) {
		MainApp.refreshQuest();
		this.parent = parent;
		nType = type;

		if(leftTime > 0) {
			// Cost is leftTime divided by def.TR_NEEDSTONE with integer division, plus one, so a
			// partial unit still costs a whole one: leftTime 250 with a divisor of 100 gives 3.
			// With leftTime zero or less it stays 0.
			nNeedElroro = (int)(leftTime / def.TR_NEEDSTONE) + 1; 
		}
	}

	public override void prepare()
	{
		setBounds(0, 0, GameManager.ASW, GameManager.ASH);

		Image2D imgBack = cg.find(IMG.BTNS, "ConfirmPopup");
		px = GameManager.cx - (int)imgBack.getOrgWidth() / 2;
		py = GameManager.cy - (int)imgBack.getOrgHeight() / 2;
		CtrlMainCmdBtn.bKeyLock = true;
		for (int i = 0; i < 2; i++) {
			CtrlButton btn = new CtrlButton(px + 50 + i * 320,
			                                py + 210,
			                                new Image2D(IMG.BTNS, i == 0 ? "cr_btnNO" : "cr_btnOK"));
			// IDs are 10 + nType*2 + i, so each type gets its own pair: type 0 gives 10/11, type 1
			// gives 12/13, type 2 gives 14/15, with NO even and OK odd.
			btn.setNotify(new CtrlNotify(this, 10+nType*2 + i));
			base.addChild(btn);
		}

		// Slot 0 holds the cost text that case 1 of onPaint measures and draws beside its icon.
		cg.txts[0] = new MSFont(nNeedElroro.ToString()); 
	}

	public override void release()
	{
		CtrlMainCmdBtn.bKeyLock = false;
		base.release();
	}

	public override void onPaint()
	{
		cg.fillScreen(0x80000000u);
		cg.draw(IMG.BTNS, "ConfirmPopup", px, py, 0);
		int xCur;
		switch(nType) {
		case 0:
			cg.draw(IMG.BTNS, "ConfirmTxt_warning",GameManager.cx,py+20,exPlane.Anchor.TopCenter,0);
			cg.drawString(0,def.getString(defText.Type.TRAINING_CANCEL),GameManager.cx,GameManager.cy-30,exPlane.Anchor.MidCenter,0);
			break;
		case 1:
			cg.draw(IMG.BTNS, "ConfirmTxt_warning",GameManager.cx,py+20,exPlane.Anchor.TopCenter,0);
			// Centres the 35 px icon plus the cost text as one group: text width 45 on a centre of
			// 400 puts the icon at 360 and the text at 395.
			xCur = GameManager.cx - (cg.txts[0].getTextWidth() + 35) / 2;
			cg.draw(IMG.BTNS, "rewardIcon2", xCur,py + 140, exPlane.Anchor.MidLeft, 0);
			xCur += 35;
			cg.drawString(0, xCur, py + 140, exPlane.Anchor.MidLeft,0);
			cg.drawString(1,def.getString(defText.Type.TRAINING_NOWFINISH),GameManager.cx,py+80,exPlane.Anchor.TopCenter,0);
			break;

		case 2:
			cg.draw(IMG.BTNS, "ConfirmTxt_buy",GameManager.cx,py+20,exPlane.Anchor.TopCenter,0);
			// The price text is built once, on first paint, from the same TRAININGROOM_AMOUNT
			// index that the buy request in procBtnNotification sends.
			if(cg.txts[1] == null)	cg.txts[1] = new MSFont(Ext.convertMoney(def.TRAININGROOM_AMOUNT[CtrlTraining.TRAININGROOM_CNT-2]));
			cg.drawString(2,def.getString(defText.Type.BUY_TRAININGROOM),GameManager.cx,py+80,exPlane.Anchor.TopCenter,0);
			xCur = GameManager.cx - (cg.txts[1].getTextWidth() + 35) / 2;
			cg.draw(IMG.BTNS, "rewardIcon0", xCur,py + 140, exPlane.Anchor.MidLeft, 0);
			xCur += 35;
			cg.drawString(1, xCur, py + 140, exPlane.Anchor.MidLeft,0);
			break;
		}

		base.onPaint();

		procBtnNotification();
	}

	public override void procBtnNotification()
	{
		if(nNotificationID < 0) return;
		if(nNotificationID >= 10) {
			// nCmd is the ID minus 10, so even values are a NO button and odd values an OK: type
			// 1's OK (13) gives 3, finish now.
			long nCmd = nNotificationID - 10;
			switch(nCmd) {
			case 0:
			case 2:
			case 4:
				parent.closeConfirmScene(false);
				break;
			case 1:     // TRAININGCANCEL Confirm OK
			 	parent.closeConfirmScene(false);
                Ctrl.theMainApp.SVR_UpdateCard(MainApp.UpdateCard.TRAININGCANCEL, parent.trainer[parent.nSelectedTrainerIndex].nID, string.Empty);
				break;
			case 3:    	// TRAINGFINISHNOW Confirm OK
				parent.closeConfirmScene(false);
				Ctrl.theMainApp.SVR_UpdateCard(MainApp.UpdateCard.TRAININGFINISHNOW, parent.trainer[parent.nSelectedTrainerIndex].nID, string.Empty);
				break;
			case 5:    // BUYTRAININGROOM Confirm
				parent.closeConfirmScene(false);
				Ctrl.theMainApp.SVR_UpdateUserAccount(MainApp.UpdateAccountInfo.BUYTRAININGROOM, CtrlTraining.TRAININGROOM_CNT - 2, string.Empty, null);
				break;
			}
		}
	}
}
