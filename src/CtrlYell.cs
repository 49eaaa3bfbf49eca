/*
 * Popup where the player types a message on the on-screen keyboard. Tapping the name box opens the
 * keyboard, onGUI copies the finished text into txtYell, and onPaint draws it. The NO and OK
 * buttons send 10 and 20, which are handed to the main app as the next scene.
 * CtrlMainCmdBtn.bKeyLock is set in prepare and cleared in release.
 */
using UnityEngine;

public class CtrlYell : CtrlScene
{
	private int px;

	private int py;

	private string strTxt;

	private TouchScreenKeyboard mKeyboard;

	private float nImgZ = -2f;

	public MSFont txtYell = new MSFont(string.Empty);

	public override void release()
	{
		CtrlMainCmdBtn.bKeyLock = false;
		txtYell.destroy();
		base.release();
	}

	public override void prepare()
	{
		Image2D img = cg.find(IMG.BTNS, "ConfirmPopup");
		MainApp.change2PopLayer(img);
		px = GameManager.cx - (int)(img.getOrgWidth() / 2f);
		py = GameManager.cy - (int)(img.getOrgHeight() / 2f);
		img = new Image2D(IMG.BTNS, "cr_btnNO");
		MainApp.change2PopLayer(img);
		img.setZ(nImgZ - 1f);
		CtrlButton btn = new CtrlButton(px + 50, py + 210, img);
		btn.setNotify(new CtrlNotify(this, 10L));
		addChild(btn);
		img = new Image2D("p/shop/btn5OK");
		MainApp.change2PopLayer(img);
		img.setZ(nImgZ - 1f);
		btn = new CtrlButton(px + 370, py + 210, img);
		btn.setNotify(new CtrlNotify(this, 20L));
		addChild(btn);
		img = new Image2D("P/shop/name_box").forceSize(400f, 0f);
		MainApp.change2PopLayer(img);
		img.setZ(nImgZ - 1f);
		btn = new CtrlButton(GameManager.cx - 200, GameManager.cy - 20, img);
		btn.setNotify(new CtrlNotify(this, 1L));
		addChild(btn);
		CtrlMainCmdBtn.bKeyLock = true;
		MainApp.change2PopLayer(cg.bg);
	}

	public override void onPaint()
	{
		cg.fillScreen(0x80000000u, nImgZ);
		cg.draw(IMG.BTNS, "ConfirmPopup", GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, 0).setZ(nImgZ - 0.1f);
		cg.drawString(1, def.getString(defText.Type.YELL), GameManager.cx, py + 70, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(nImgZ - 0.2f);
		// Nothing is drawn in the box until some text has been entered.
		if (txtYell.getText().Length > 0)
		{
			txtYell.drawString(GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, MainApp.POPUP_LAYER).setZ(nImgZ - 5f);
		}
		base.onPaint();
		procBtnNotification();
	}

	public override void onGUI()
	{
		// Only a finished, non-empty entry is taken. The text is trimmed and cut to 24 characters,
		// so a 30-character entry keeps characters 0 to 23.
		if (mKeyboard != null && mKeyboard.done && mKeyboard.text.Length > 0)
		{
			string strInput = mKeyboard.text.Trim();
			if (strInput.Length > 24)
			{
				strInput = strInput.Substring(0, 24);
			}
			txtYell.setText(strInput);
			// Dropping the keyboard reference stops the same text from being applied again on
			// later GUI passes.
			mKeyboard = null;
		}
	}

	public override void procBtnNotification()
	{
		if (nNotificationID >= 0)
		{
			if (nNotificationID == 1)
			{
				mKeyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
			}
			else
			{
				Ctrl.theMainApp.nScene = nNotificationID;
			}
			nNotificationID = -1L;
		}
	}
}
