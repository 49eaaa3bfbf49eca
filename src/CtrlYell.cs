using UnityEngine;

/// <summary>
/// Popup for entering a short cheer message with the on-screen keyboard.
/// </summary>
public class CtrlYell : CtrlScene
{
	private int px;

	private int py;

	private string strTxt;

	private TouchScreenKeyboard mKeyboard;

	private float nImgZ = -2f;

	public MSFont strName = new MSFont(string.Empty);

	public override void release()
	{
		// Undoes the key lock set in prepare, so the main command buttons accept input again once
		// this closes.
		CtrlMainCmdBtn.bKeyLock = false;
		strName.destroy();
		base.release();
	}

	public override void prepare()
	{
		Image2D image2D = cg.find(2, "ConfirmPopup");
		MainApp.change2PopLayer(image2D);
		px = GameManager.cx - (int)(image2D.getOrgWidth() / 2f);
		py = GameManager.cy - (int)(image2D.getOrgHeight() / 2f);
		image2D = new Image2D(2, "cr_btnNO");
		MainApp.change2PopLayer(image2D);
		image2D.setZ(nImgZ - 1f);
		CtrlButton ctrlButton = new CtrlButton(px + 50, py + 210, image2D);
		ctrlButton.setNotify(new CtrlNotify(this, 10L));
		addChild(ctrlButton);
		image2D = new Image2D("p/shop/btn5OK");
		MainApp.change2PopLayer(image2D);
		image2D.setZ(nImgZ - 1f);
		ctrlButton = new CtrlButton(px + 370, py + 210, image2D);
		ctrlButton.setNotify(new CtrlNotify(this, 20L));
		addChild(ctrlButton);
		image2D = new Image2D("P/shop/name_box").forceSize(400f, 0f);
		MainApp.change2PopLayer(image2D);
		image2D.setZ(nImgZ - 1f);
		ctrlButton = new CtrlButton(GameManager.cx - 200, GameManager.cy - 20, image2D);
		// Tapping the name box sends id 1, which opens the keyboard. Every other id is passed on
		// as a scene number.
		ctrlButton.setNotify(new CtrlNotify(this, 1L));
		addChild(ctrlButton);
		// Locks the main command buttons while this popup is open. release() clears the lock.
		CtrlMainCmdBtn.bKeyLock = true;
		MainApp.change2PopLayer(cg.bg);
	}

	public override void onPaint()
	{
		cg.fillScreen(2147483648u, nImgZ);
		cg.draw(2, "ConfirmPopup", GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, 0).setZ(nImgZ - 0.1f);
		cg.drawString(1, def.getString(defText.Type.YELL), GameManager.cx, py + 70, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(nImgZ - 0.2f);
		if (strName.getText().Length > 0)
		{
			// Nothing is drawn for an empty message.
			strName.drawString(GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, MainApp.POPUP_LAYER).setZ(nImgZ - 5f);
		}
		base.onPaint();
		procBtnNotification();
	}

	public override void onGUI()
	{
		// Input is taken once the keyboard is done with non-empty text. Clearing mKeyboard stops
		// the same text from being read again.
		if (mKeyboard != null && mKeyboard.done && mKeyboard.text.Length > 0)
		{
			string text = mKeyboard.text.Trim();
			// Trimmed text is cut to 24 characters, e.g. a 30-character entry keeps its first 24.
			if (text.Length > 24)
			{
				text = text.Substring(0, 24);
			}
			strName.setText(text);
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
