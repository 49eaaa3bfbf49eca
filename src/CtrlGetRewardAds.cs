/*
 * Shows the message given to the constructor in a popup with one OK button whose notify ID 100
 * makes procBtnNotification close it through Ctrl.theMainApp.unfocusingCtrl.
 */
using SmoothMoves;
using UnityEngine;

public class CtrlGetRewardAds : CtrlScene
{
	private int px, py;
	private float          nImgZ = -2;
	private string strMsg;

	public CtrlGetRewardAds(string strMessage) {
		strMsg = strMessage; 
		MyDebug.Log(">>>>> s:"+strMessage);
	}

	public override void release() {
		base.release();
	}

	public override void prepare() {
		Image2D imgBack = cg.find(IMG.BTNS, "ConfirmPopup");
		px = GameManager.cx - (int)imgBack.getOrgWidth() / 2;
		py = GameManager.cy - (int)imgBack.getOrgHeight() / 2;

		Image2D img = new Image2D(IMG.BTNS, "cr_btnOK");
		img.setZ(nImgZ - 1);
		
		// The OK button sits at px + 210, py + 210 from the popup's centred top-left corner, with
		// its image one Z step below nImgZ.
		CtrlButton btn = new CtrlButton(px + 210, py + 210, img);
		btn.setNotify(new CtrlNotify(this, 100));
		base.addChild(btn);
	}

	public override void onPaint()
	{
		cg.fillScreen(0x80000000u, nImgZ);
		cg.draw(IMG.BTNS, "ConfirmPopup", GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, 0).setZ(nImgZ-0.1f);
		cg.drawString(23, strMsg, GameManager.cx, GameManager.cy-70, exPlane.Anchor.TopCenter, 0).setZ(nImgZ-0.2f);

		base.onPaint();

		procBtnNotification();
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
