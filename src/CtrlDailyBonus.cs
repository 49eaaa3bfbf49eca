/*
 * Shows an attendance popup that stamps the first nCnt of seven day slots and gives the reward
 * text and how long the event has left. The constructor works out both strings once; prepare sizes
 * the control to the popup and makes the OK button and stamp images; release destroys the stamps.
 * Pressing OK or releasing outside the popup closes it through Ctrl.theMainApp.unfocusingCtrl.
 */
using System;
using SmoothMoves;
using UnityEngine;

public class CtrlDailyBonus : CtrlScene
{
	private float      nImgZ = -2;
	private int px, py;
	private int nCnt;
	private string[] strReward = new string[2];
	private Image2D[] imgs = new Image2D[7];
	DateTime dateEnd;
	DateTime dateNow;

	public CtrlDailyBonus(int nStampCnt, string strInfo) {
		nCnt = nStampCnt;
		// strInfo must look like "reward/date"; the event ends 6 days after that date.
		string[] arrPart = strInfo.Split(new char[]{'/'});
		strReward[0] = arrPart[0];
		dateEnd = Convert.ToDateTime(arrPart[1]);
		dateEnd = dateEnd.AddDays(6);

		dateNow = DateTime.Now;
		// day counts whole calendar days to the end date; hour and min are what is left of today,
		// so at 21:15 they are 2 and 44.
		int day = (dateEnd.Date - dateNow.Date).Days;
		int hour = 23 - dateNow.Hour;
		int min  = 59 - dateNow.Minute;

		// The template is split on '/': part 0 is the lead-in, parts 1, 2 and 3 format days, hours
		// and minutes. The end day shows hours and minutes, or only minutes in its last hour;
		// earlier days show days and hours.
		arrPart = def.getString(defText.Type.LEFT_ATTENDANCE_EVT).Split(new char[]{'/'});
		if(day == 0){
			if(hour == 0){
				strReward[1] = arrPart[0] + string.Format(arrPart[3], min);
			}else{
				strReward[1] = arrPart[0] + string.Format(arrPart[2], hour) + string.Format(arrPart[3], min);
			}
		}else{
			strReward[1] = arrPart[0] + string.Format(arrPart[1], day) + string.Format(arrPart[2], hour);
		}

		MyDebug.Log("date:"+dateEnd);
	}

	public override void release() {
		for(int i=0; i<imgs.Length; i++) {
			if(imgs[i] != null)
				imgs[i].destroy();
			imgs[i] = null;
		}
		base.release();
	}

	public override void prepare() {
		Image2D imgBack = cg.find(IMG.BTNS, "ConfirmPopup");
		px = GameManager.cx - (int)imgBack.getOrgWidth() / 2;
		py = GameManager.cy - (int)imgBack.getOrgHeight() / 2;

		// Bounds cover only the popup, so onReleased treats any release outside it as a request to
		// close.
		setBounds(px, py, (int)imgBack.getOrgWidth(), (int)imgBack.getOrgHeight());

		Image2D img = new Image2D(IMG.BTNS, "cr_btnOK");
		img.setZ(nImgZ - 1);

		CtrlButton btn = new CtrlButton(px + 210, py + 210, img);
		btn.setNotify(new CtrlNotify(this, 100));
		base.addChild(btn);

		for (int i = 0; i < imgs.Length; i++) {
			imgs[i] = new Image2D("P/dailycheck");
		}
	}

	public override void onPaint()
	{
		cg.fillScreen(0x80000000u, nImgZ);

		cg.draw(IMG.BTNS, "ConfirmPopup", GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, 0)
			.setZ(nImgZ-0.1f);
		cg.drawString(22, "Attendance Bonus", GameManager.cx, py + 20, exPlane.Anchor.TopCenter, 0)
			.setColor(0xFFFFFF00)
				.setZ(nImgZ-0.2f);

		cg.draw(-1, def.isKakaoApp() ? "dailyitems_fk" : "dailyitems", GameManager.cx, py + 70, exPlane.Anchor.TopCenter, 0)
			.setZ(nImgZ-0.2f);

		int[] arrShiftX = new int[]{ 0,0,0,2,2,2,2 };

		// nCnt must not exceed 7, the length of imgs and arrShiftX. Slot i sits at px + 28 + i*71,
		// with 2 px extra from slot 3 on, so slot 4 is at px + 314.
		for (int i = 0; i < nCnt; i++) {
			imgs[i].draw(px + 28 + i*71 + arrShiftX[i], py + 70, 0).setZ(nImgZ-0.3f);
		}
		cg.drawString(23, string.Format(def.getString(defText.Type.ATTENDANCE_BONUS_MSG), strReward[0]), 
		              GameManager.cx, py + 155, exPlane.Anchor.TopCenter, 0).setZ(nImgZ-0.2f);
		cg.drawString(21, strReward[1], GameManager.cx, py + 130, exPlane.Anchor.TopCenter, 0)
			.setFontSize(MSFont.DEFAULT_SIZE - 5).setColor(0xFFA0A0A0).setZ(nImgZ-0.2f);

		base.onPaint();

		procBtnNotification();
	}

	public override bool onReleased(int px, int py)
	{
		if (!inBound(px, py)) {
			Ctrl.theMainApp.unfocusingCtrl();
			return false;
		}

		return base.onReleased(px, py);
	}

	public override void procBtnNotification()
	{
		if(nNotificationID < 0) return;
		if(nNotificationID == 100) {
			Ctrl.theMainApp.unfocusingCtrl();
		}
		// Clearing the ID after each pass keeps one press from being handled twice.
		nNotificationID = -1;
	}
}
