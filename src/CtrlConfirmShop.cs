/*
 * Shows a centred buy-confirmation popup whose message is chosen by Ctrl.theMainApp.nBuyItem, with
 * a NO and an OK button that notify IDs 10 and 11. prepare builds the buttons, locks
 * CtrlMainCmdBtn keys and loads the text once; onPaint draws the popup each frame and then handles
 * notifications; release unlocks the keys.
 */
using SmoothMoves;
using UnityEngine;

public class CtrlConfirmShop : CtrlScene {
	private int px, py;
	public string strTxt = string.Empty;
	public string strTxt2 = string.Empty;

	public CtrlConfirmShop() {
		MainApp.refreshQuest();
	}

	public override void prepare()
	{
		setBounds(0, 0, GameManager.ASW, GameManager.ASH);

		Image2D imgBack = cg.find(IMG.BTNS, "ConfirmPopup");
		// px and py are the popup's top-left corner, found by centring its original size on the
		// screen centre; the buttons are placed relative to it.
		px = GameManager.cx - (int)imgBack.getOrgWidth() / 2;
		py = GameManager.cy - (int)imgBack.getOrgHeight() / 2;
		MainApp.change2PopLayer(imgBack);

		for (int i = 0; i < 2; i++) {
			Image2D img;
			if(i == 0)	img = new Image2D(IMG.BTNS, "cr_btnNO");
			else {
				if(Ctrl.theMainApp.nBuyItem == 81){
					img = new Image2D("P/shop/btn25OK");
				}else{
					img = new Image2D(IMG.BTNS, "cr_btnOK");
				}
			}
			MainApp.change2PopLayer(img);
			// Buttons sit 320 px apart: i = 0 (NO) at px + 50 with notify ID 10, i = 1 (OK) at px
			// + 370 with ID 11.
			CtrlButton btn = new CtrlButton(px + 50 + i * 320, py + 210, img);
			btn.setNotify(new CtrlNotify(this, i + 10));
			base.addChild(btn);
		}
		CtrlMainCmdBtn.bKeyLock = true;

		Ctrl.theText.open("ConfirmShop");
		// When def.isKakaoApp() is true, items 74 to 77 read their text from scene nBuyItem +
		// 1000, so item 75 reads scene 1075; every other case reads scene nBuyItem.
		if (def.isKakaoApp() && (Ctrl.theMainApp.nBuyItem >= 74 && Ctrl.theMainApp.nBuyItem <= 77)) {
			Ctrl.theText.readScene((int)Ctrl.theMainApp.nBuyItem + 1000);
		} else {
			Ctrl.theText.readScene((int)Ctrl.theMainApp.nBuyItem);
		}
		MyDebug.Log(">>>>>>>>>>>>>>>>> theMainApp.nBuyItem:"+Ctrl.theMainApp.nBuyItem);
		strTxt = Ctrl.theText.readWholeSceneText();
		// Items 42 and 45 add a second line from scene 1000, which onPaint draws below the first
		// in smaller yellow text; otherwise strTxt2 stays empty and that line is skipped.
		if(Ctrl.theMainApp.nBuyItem == 42 || Ctrl.theMainApp.nBuyItem == 45) {
			Ctrl.theText.readScene(1000);
			strTxt2 = Ctrl.theText.readWholeSceneText();		
		}

		MainApp.change2PopLayer(cg.bg);
	}

	public override void release()
	{
		CtrlMainCmdBtn.bKeyLock = false;
		base.release();
	}

	public override void onPaint()
	{
		cg.fillScreen(0x80000000u);
		cg.draw(IMG.BTNS, "ConfirmPopup", px, py, MainApp.POPUP_LAYER);
		cg.draw(IMG.BTNS, "ConfirmTxt_buy", GameManager.cx, py + 20, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER);
		cg.drawString(0, strTxt, GameManager.cx, GameManager.cy - 30, exPlane.Anchor.MidCenter, MainApp.POPUP_LAYER);
		if(strTxt2.Length > 0) {
			cg.drawString(1, strTxt2, GameManager.cx, GameManager.cy + 15, exPlane.Anchor.MidCenter, MainApp.POPUP_LAYER).setColor(0xFFF0F000).setFontSize(MSFont.DEFAULT_SIZE - 2);			
		}

		base.onPaint();

		procBtnNotification();
	}
}
