/// <summary>
/// Modal popup that confirms changing a hero card's type. prepare centres the popup and adds a NO
/// button and a buy button. onPaint draws the dimmed backdrop, the title, both prompt texts and a
/// cost of 10, then handles any pending press. NO only closes the popup; buy sends a CHANGE_TYPE
/// card update for the card's UID and then closes it.
/// </summary>
public class CtrlChangeTypeConfirm : CtrlScene
{
	private int px;

	private int py;

	private HeroCard hc;

	private float zBase = -30f;

	public CtrlChangeTypeConfirm(HeroCard hc)
	{
		this.hc = hc;
	}

	public override void prepare()
	{
		setBounds(0f, 0f, GameManager.ASW, GameManager.ASH);
		Image2D image2D = cg.find(IMG.BTNS, "ConfirmPopup");
		// px and py are the popup's top-left corner, shared by the buttons here and the text in
		// onPaint, so prepare must run before painting.
		px = GameManager.cx - (int)(image2D.getOrgWidth() / 2f);
		py = GameManager.cy - (int)(image2D.getOrgHeight() / 2f);
		for (int i = 0; i < 2; i++)
		{
			image2D = new Image2D(IMG.BTNS, (i != 0) ? "shop_btnBuy" : "cr_btnNO");
			MainApp.change2PopLayer(image2D);
			image2D.setZ(zBase - 0.5f);
			// Index 0 gives NO with notification 1 at px+50; index 1 gives buy with notification
			// 2, 320 pixels further right.
			CtrlButton ctrlButton = new CtrlButton(px + 50 + i * 320, py + 210, image2D);
			ctrlButton.setNotify(new CtrlNotify(this, 1 + i));
			addChild(ctrlButton);
		}
	}

	public override void onPaint()
	{
		cg.bg.setZ(zBase);
		MainApp.change2PopLayer(cg.bg);
		cg.fillScreen(0x80000000);
		cg.draw(IMG.BTNS, "ConfirmPopup", px, py, MainApp.POPUP_LAYER).setZ(zBase - 0.1f);
		cg.draw(IMG.BTNS, "ConfirmTxt_buy", GameManager.cx, py + 20, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(zBase - 0.2f);
		int yText = py + 60;
		cg.drawString(0, def.getString(defText.Type.CHANGE_TYPE), GameManager.cx, yText, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setColor(0xFFFFFF00).setZ(zBase - 0.5f);
		cg.drawString(1, def.getString(defText.Type.CHANGE_TYPE_CONFIRM), GameManager.cx, yText + 30, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(zBase - 0.5f);
		cg.draw(IMG.BTNS, "rewardIcon2", GameManager.cx, yText + 90, exPlane.Anchor.MidRight, MainApp.POPUP_LAYER).setZ(zBase - 0.5f);
		cg.drawString(2, "10", GameManager.cx + 2, yText + 90, exPlane.Anchor.MidLeft, MainApp.POPUP_LAYER).setZ(zBase - 0.5f);
		base.onPaint();
		procBtnNotification();
	}

	public override void procBtnNotification()
	{
		if (nNotificationID >= 0)
		{
			switch (nNotificationID)
			{
			case 1L:
				Ctrl.theMainApp.unfocusingCtrl();
				break;
			case 2L:
				Ctrl.theMainApp.SVR_UpdateCard(MainApp.UpdateCard.CHANGE_TYPE, hc.UID);
				Ctrl.theMainApp.unfocusingCtrl();
				break;
			default:
				Ctrl.theMainApp.nScene = nNotificationID;
				break;
			}
			// Clearing to -1 makes each press act once, since this runs on every paint.
			nNotificationID = -1L;
		}
	}
}
