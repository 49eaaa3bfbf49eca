/*
 * Runs a bonus roulette: the first press of the start button spins the wheel up, the second starts
 * a slow-down that stops it on slot nV, and the result is then requested from the server. nStep
 * drives it frame by frame in onPaint: 0 idle, 1 speeding up, 2 working out the stopping distance,
 * 3 slowing down, 4 waiting for the reply, after which any release closes the popup.
 * CtrlMainCmdBtn keys stay locked from prepare to release.
 */
using System;
using SmoothMoves;
using UnityEngine;

/// <summary>
/// Bonus roulette. arrBonus[0] is offset by 100 to give the winning slot nV, and the wheel has 45-degree
/// slots.
/// </summary>
public class CtrlRouletteBonus : CtrlScene
{
	private float nImgZ = -100;
	private int px, py;
	private int nV;
	private int nV2;

	private Image2D[] imgs = new Image2D[2];
	DateTime date;
	DateTime date2;

	private float fRotate;
	private long  nTm;
	private int   nStep;
	private float nSum;
	private int   nResult;

	public CtrlRouletteBonus(int[] arrBonus) {
		nV = arrBonus[0] - 100;
		nV2 = arrBonus[1];
	}

	public override void release() {
		CtrlMainCmdBtn.bKeyLock = false;
		for(int i=0; i<imgs.Length; i++) {
			if(imgs[i] != null)
				imgs[i].destroy();
			imgs[i] = null;
		}
		base.release();
	}

	public override void prepare() {
		CtrlMainCmdBtn.bKeyLock = true;

		imgs[0] = Image2D.createEmpty(400, 400);
		imgs[0].setTexture(def.isKakaoApp() ? "P/Roulette_fk" : "P/Roulette");
		imgs[0].setZ(nImgZ - 1);

		Image2D img = Image2D.createEmpty(120, 120);
		img.setTexture("P/RouletteBtnStart");
		img.setZ(nImgZ - 2);

		CtrlButton btn = new CtrlButton(GameManager.cx - 60, GameManager.cy - 60, img);
		btn.nExpandArea = 1000;
		btn.setNotify(new CtrlNotify(this, 100));
		base.addChild(btn);
	}

	public override void onPaint()
	{
		cg.fillScreen(0x80000000u, nImgZ);

		if (nStep > 0 && nStep<4) {
			if(nStep == 1) {
				// Speed rises by 1 a frame to at most 16, and nSum keeps the total turned.
				fRotate ++;
				if(fRotate > 16) fRotate = 16;
				nSum += fRotate;
				imgs[0].setRotate(-fRotate);
			} else if(nStep == 2) {
				// Slow-down distance is what is left of the current turn plus nV slots of 45
				// degrees: with nSum 1000 and nV 2, 1000 % 360 = 280, so 180 - 280 + 180 + 90 =
				// 170.
				nResult = 180 - (int)nSum % 360 + 180 + nV*45;
				nSum = 0;
				nStep = 3;
				// The slow-down counts nSum again from 0.
				fRotate = -5;
			} else if(nStep == 3) {
				if(nSum >= nResult) {
					Ctrl.theMainApp.wait4Data(true);
					Ctrl.theMainApp.net.ReqURL("RewardDailyRoulette.asp?n="+nV+"&n2="+nV2);
					nStep = 4;
				}else{
					// Speed eases from 5 toward 1 by 0.02 a frame, then holds at 1 until nSum
					// reaches nResult.
					fRotate += 0.02f;
					if(fRotate > -1)       fRotate = -1;
					nSum += Math.Abs(fRotate);
					imgs[0].setRotate(fRotate);
				}
			}
		}



		imgs[0].draw(GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, 0);

		base.onPaint();

		procBtnNotification();
	}

	public override bool onReleased(int px, int py)
	{
		if(nStep == 4) {
			Ctrl.theMainApp.unfocusingCtrl();
			return false;
		}
		
		return base.onReleased(px, py);
	}

	public override void procBtnNotification()
	{
		if(nNotificationID < 0) return;
		if(nNotificationID == 100) {
			// Only steps 0 and 1 react: the first press swaps in the stop image, and the second
			// disables the button so it cannot be pressed again.
			if(nStep == 0) {
				CtrlButton btn = (CtrlButton)(getChildByID(100));
				btn.imgBtn.setTexture("P/RouletteBtnStop");
				nStep = 1;
			} else if(nStep == 1) {
				nStep = 2;
				CtrlButton btn = (CtrlButton)(getChildByID(100));
				btn.bEnabled = false;
			}
		}
		nNotificationID = -1;
	}
}
