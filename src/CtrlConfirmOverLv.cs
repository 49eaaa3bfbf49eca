/// <summary>
/// Popup for an OVER_LV update of a hero card. It holds a CtrlOverLvList whose current entry, pCur,
/// supplies the second card. With no pCur, only an OK button and the DONOT_OVER_LV text are shown;
/// otherwise NO and OK buttons and the OVER_LV_TXT text appear. Confirming with a selection sends
/// both card UIDs to the server, and each handled press closes the popup.
/// </summary>
public class CtrlConfirmOverLv : CtrlScene
{
	private int px;

	private int py;

	private CtrlOverLvList ctrlList;

	private HeroCard hc;

	private float zBase = -30f;

	public CtrlConfirmOverLv(HeroCard hc)
	{
		this.hc = hc;
	}

	public override void prepare()
	{
		// The list is built first because its pCur, read below, decides which buttons get added.
		ctrlList = new CtrlOverLvList(hc);
		ctrlList.nScrollCamDepth = 1;
		ctrlList.setSceneZ(zBase - 1f);
		ctrlList.nCamDepth = 20;
		ctrlList.setBounds(GameManager.cx - 300, GameManager.cy - 80, 600f, 180f);
		addChild(ctrlList);
		setBounds(0f, 0f, GameManager.ASW, GameManager.ASH);
		Image2D image2D = cg.find(-1, "shop/bg").forceSize(645f, 446f);
		MainApp.change2PopLayer(image2D);
		px = GameManager.cx - (int)(image2D.getOrgWidth() / 2f);
		py = GameManager.cy - (int)(image2D.getOrgHeight() / 2f) - 20;
		if (ctrlList.pCur == null)
		{
			image2D = new Image2D(IMG.BTNS, "cr_btnOK");
			MainApp.change2PopLayer(image2D);
			image2D.setZ(zBase - 0.5f);
			// With no selection the lone OK button sends notification 1, which only closes the
			// popup.
			CtrlButton ctrlButton = new CtrlButton(px + 255, py + 360, image2D);
			ctrlButton.setNotify(new CtrlNotify(this, 1L));
			addChild(ctrlButton);
		}
		else
		{
			for (int i = 0; i < 2; i++)
			{
				image2D = new Image2D(IMG.BTNS, (i != 0) ? "cr_btnOK" : "cr_btnNO");
				MainApp.change2PopLayer(image2D);
				image2D.setZ(zBase - 0.5f);
				CtrlButton ctrlButton = new CtrlButton(px + 105 + i * 300, py + 360, image2D);
				ctrlButton.setNotify(new CtrlNotify(this, 1 + i));
				addChild(ctrlButton);
			}
		}
	}

	public override void onPaint()
	{
		cg.bg.setZ(zBase);
		MainApp.change2PopLayer(cg.bg);
		cg.fillScreen(0x80000000);
		cg.draw(-1, "shop/bg", px, py, MainApp.POPUP_LAYER).forceSize(645f, 446f).setZ(zBase - 0.1f);
		if (ctrlList.pCur != null)
		{
			cg.drawString(0, def.getString(defText.Type.OVER_LV_TXT), x + w / 2f - 5f, py + 15, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(zBase - 0.2f);
		}
		else
		{
			cg.drawString(0, def.getString(defText.Type.DONOT_OVER_LV), x + w / 2f - 5f, py + 180, exPlane.Anchor.MidCenter, MainApp.POPUP_LAYER).setZ(zBase - 0.2f);
		}
		base.onPaint();
		procBtnNotification();
	}

	public override void procBtnNotification()
	{
		if (nNotificationID >= 0)
		{
			// While CtrlViewDetailCard.nAniOverLv is above zero, a press is dropped and cleared
			// without closing the popup or sending anything.
			if (CtrlViewDetailCard.nAniOverLv > 0)
			{
				nNotificationID = -1L;
				return;
			}
			switch (nNotificationID)
			{
			case 1L:
				Ctrl.theMainApp.unfocusingCtrl();
				break;
			case 2L:
				// With no pCur, a warning shows for 2 seconds instead of the update, and the popup
				// still closes.
				if (ctrlList.pCur == null)
				{
					Ctrl.theMainApp.warningWnd(def.getString(defText.Type.DONOT_OVER_LV), 2f);
				}
				else
				{
					Ctrl.theMainApp.SVR_UpdateCard(MainApp.UpdateCard.OVER_LV, hc.UID, ctrlList.pCur.hc.UID.ToString());
				}
				Ctrl.theMainApp.unfocusingCtrl();
				break;
			default:
				Ctrl.theMainApp.nScene = nNotificationID;
				break;
			}
			nNotificationID = -1L;
		}
	}
}
