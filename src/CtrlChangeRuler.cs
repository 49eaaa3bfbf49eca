/*
 * Popup that lets the player pick a ruler other than the current one. Portraits and names of the
 * other rulers appear in a row, tapping one moves a selection box, and the NO and OK buttons set
 * theMainApp.nScene to 10 or 20. getIndex returns the chosen ruler's index in def.RULER_ID.
 */
using UnityEngine;

public class CtrlChangeRuler : CtrlScene
{
	private int px;

	private int py;

	private string strTxt;

	private float nImgZ = -2f;

	private int[] idx = new int[4];

	private Image2D[] imgs = new Image2D[4];

	private MSFont[] txts = new MSFont[4];

	public CtrlChangeRuler()
	{
	}

	public override void prepare()
	{
		setBounds(0f, 0f, GameManager.ASW, GameManager.ASH);
		Image2D img = cg.find(IMG.BTNS, "ConfirmPopup");
		MainApp.change2PopLayer(img);
		// Centers the popup from its image size.
		px = GameManager.cx - (int)img.getOrgWidth() / 2;
		py = GameManager.cy - (int)img.getOrgHeight() / 2;
		CtrlMainCmdBtn.bKeyLock = true;
		img = new Image2D(IMG.BTNS, "cr_btnNO");
		MainApp.change2PopLayer(img);
		img.setZ(nImgZ - 1f);
		CtrlButton btn = new CtrlButton(px + 50, py + 220, img);
		btn.setNotify(new CtrlNotify(this, 10L));
		addChild(btn);
		img = new Image2D("p/shop/btn25OK");
		MainApp.change2PopLayer(img);
		img.setZ(nImgZ - 1f);
		btn = new CtrlButton(px + 370, py + 220, img);
		btn.setNotify(new CtrlNotify(this, 20L));
		addChild(btn);
		// k counts only the rulers that are listed, and idx maps each shown slot back to its ruler
		// index; e.g. with nType 1 and five rulers, idx is 0, 2, 3, 4.
		int k = 0;
		for (int i = 0; i < def.RULER_ID.Length; i++)
		{
			if (MainApp.my.nType != i)
			{
				idx[k] = i;
				imgs[k] = new Image2D(Ctrl.theMSR.Get(1), (499 + def.RULER_ID[i]).ToString(), 60, 75);
				txts[k] = new MSFont(def.getStringRulerName(i));
				MainApp.change2PopLayer(imgs[k]);
				MainApp.change2PopLayer(txts[k]);
				k++;
			}
		}
		theText.open("ConfirmShop");
		theText.readScene(82);
		strTxt = theText.readWholeSceneText();
		MainApp.change2PopLayer(cg.bg);
		nSelected = 0;
	}

	public override void release()
	{
		for (int i = 0; i < imgs.Length; i++)
		{
			imgs[i].destroy();
		}
		for (int j = 0; j < txts.Length; j++)
		{
			txts[j].destroy();
		}
		CtrlMainCmdBtn.bKeyLock = false;
		base.release();
	}

	public override void onPaint()
	{
		// Layers move toward smaller z from nImgZ -2: dimmed screen at -2, popup at -2.1, text at
		// -2.2, portraits at -3 and the selection box at -4.
		cg.fillScreen(0x80000000, nImgZ);
		cg.draw(IMG.BTNS, "ConfirmPopup", px, py, MainApp.POPUP_LAYER).setZ(nImgZ - 0.1f);
		cg.draw(-1, "shop/txt_rc", GameManager.cx, py + 20, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(nImgZ - 0.2f);
		cg.drawString(1, strTxt, GameManager.cx, py + 60, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(nImgZ - 0.2f);
		for (int i = 0; i < imgs.Length; i++)
		{
			imgs[i].draw(px + 76 + i * 110, py + 100).setZ(nImgZ - 1f);
			// The name is centered under its portrait, 10 px past the image's height.
			txts[i].drawString((float)(px + 76) + imgs[i].getWidth() / 2f + (float)(i * 110), (float)py + 100f + imgs[i].getHeight() + 10f, exPlane.Anchor.TopCenter).setZ(nImgZ - 1f);
			if (nSelected == i)
			{
				cg.draw(-1, "shop/box_rc", px + 76 + i * 110 - 8, py + 100 - 8, MainApp.POPUP_LAYER).setZ(nImgZ - 2f);
			}
		}
		base.onPaint();
		procBtnNotification();
	}

	public override void procBtnNotification()
	{
		if (nNotificationID >= 0)
		{
			// The button id itself becomes the scene number, and the id is then reset so it acts
			// only once.
			theMainApp.nScene = nNotificationID;
			nNotificationID = -1L;
		}
	}

	public int getIndex()
	{
		return idx[nSelected];
	}

	public override bool onReleased(int px, int py)
	{
		for (int i = 0; i < imgs.Length; i++)
		{
			// A tap on a portrait only changes the selection, and it is consumed before the
			// buttons see it.
			if (imgs[i].inBound(px, py))
			{
				nSelected = i;
				return true;
			}
		}
		return base.onReleased(px, py);
	}
}
