/*
 * Shows a modal popup with four reset option buttons and a cancel button over a dimmed screen.
 * prepare lays out the buttons relative to the centered popup frame. onPaint redraws the frame
 * each frame and then handles any pending button notification. Choosing an option closes this
 * scene and opens CtrlConfirmResetTR2 for the same card.
 */
using UnityEngine;

public class CtrlConfirmResetTR : CtrlScene
{
	int	px, py, zBase = -30;
	HeroCard	hc;
	
	public CtrlConfirmResetTR(HeroCard hc) { this.hc = hc; }
	public override void prepare()
	{
		setBounds(0, 0, GameManager.ASW, GameManager.ASH);
		
		Image2D	popup = cg.find(IMG.BTNS, "ConfirmPopup");
		// px and py are the popup's top-left corner, found by subtracting half the image's
		// original size from the screen center.
		px = GameManager.cx - (int)popup.getOrgWidth() / 2;
		py = GameManager.cy - (int)popup.getOrgHeight() / 2;

		// Option i uses notify ID 1+i and text RESET_TR_BTN0+i, so IDs 1..4 map to option
		// indexes 0..3.
		for (int i = 0; i < 4; ++i)
		{
			// The first option uses the qt_bar3 image and the others qt_bar0, each forced to a
			// width of 500.
			popup = new Image2D(3, "qt_bar" + (i == 0 ? 3 : 0)).forceSize(500,-1);
			popup.setZ(zBase - 1);
			CtrlButton	btnOption = new CtrlButton(px + 22, py + 25 + i * 65, popup);

			btnOption.setText(def.getString(defText.Type.RESET_TR_BTN0 + i), 0xffffffff);
			MainApp.change2PopLayer(btnOption);
			btnOption.setNotify(new CtrlNotify(this, 1 + i));
			addChild(btnOption);
		}
		
		popup = new Image2D(IMG.BTNS, "btnCancel");
		MainApp.change2PopLayer(popup);
		popup.setZ(zBase - 0.5f);
		CtrlButton	btnCancel = new CtrlButton(px+530, py - 10, popup);
		
		btnCancel.setNotify(new CtrlNotify(this, 99));
		addChild(btnCancel);
	}
	public override void onPaint()
	{
		cg.bg.setZ(zBase);
		MainApp.change2PopLayer(cg.bg);
		cg.fillScreen(0x80000000);
		cg.draw(IMG.BTNS, "ConfirmPopup", px, py, MainApp.POPUP_LAYER).setZ(zBase - 0.1f);
		base.onPaint();
		procBtnNotification();
	}
	public override void procBtnNotification()
	{
		if (nNotificationID < 0)
			return;
		
		switch((int)nNotificationID)
		{
		case 1: case 2: case 3: case 4:
			Ctrl.theMainApp.unfocusingCtrl();
			Ctrl.theMainApp.focusingCtrl(new CtrlConfirmResetTR2(hc, (int)nNotificationID -1));
			break;
		case 99:
			Ctrl.theMainApp.unfocusingCtrl();
			break;
		}
		// Cleared after any ID so that a single press is acted on only once.
		nNotificationID = -1;
	}
}
