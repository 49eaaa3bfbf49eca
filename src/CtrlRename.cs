/*
 * Runs a rename popup whose name box, NO button and OK button are built in prepare() on the pop-up
 * layer. Tapping the name box (id 1) opens the touch keyboard, and onGUI later copies the finished
 * text into txtName, which onPaint draws or replaces with a grey prompt. NO sets the main app's
 * scene to 10 at once, while OK sets it to 20 only when a name has been entered and otherwise
 * shows a warning.
 */
using UnityEngine;

/// <summary>
/// Rename popup: tapping the name box opens the on-screen keyboard, OK (20) needs a non-empty name,
/// and NO (10) leaves.
/// </summary>
public class CtrlRename : CtrlScene
{
	int px,  py;
    string strTxt;
    /// <summary>
    /// With nImgZ at -2, the buttons get z -3, the panel -2.1, the title and body text -2.2 and the
    /// name or prompt -7.
    /// </summary>
    float nImgZ = -2;
	TouchScreenKeyboard mKeyboard;
	public MSFont txtName = new MSFont("");

	public CtrlRename(){
	}
    
    public override void release()
    {
        // 주의. shop과 공유하고 있음
        CtrlMainCmdBtn.bKeyLock = false;

		txtName.destroy();
        base.release();
    }

    public override void prepare()
    {
        Image2D img = cg.find(IMG.BTNS, "ConfirmPopup");
        MainApp.change2PopLayer(img);
		
		// px and py are the popup's top-left corner: the screen centre minus half the image's
		// original size. The NO and OK buttons are placed relative to them.
		px = GameManager.cx - ((int) img.getOrgWidth()) / 2;
		py = GameManager.cy - ((int) img.getOrgHeight()) / 2;
		
		img = new Image2D(IMG.BTNS, "cr_btnNO");
        MainApp.change2PopLayer(img);
        img.setZ(nImgZ - 1);

        CtrlButton btn = new CtrlButton(px + 50, py + 210, img);
        btn.setNotify(new CtrlNotify(this, 10));
        addChild(btn);

		img = new Image2D("p/shop/btn5OK");
        MainApp.change2PopLayer(img);
        img.setZ(nImgZ - 1);

        btn = new CtrlButton(px + 370, py + 210, img);
        btn.setNotify(new CtrlNotify(this, 20));
        addChild(btn);
		
		img = new Image2D("P/shop/name_box");
        MainApp.change2PopLayer(img);
        img.setZ(nImgZ - 1);
		
		btn = new CtrlButton(GameManager.cx - 150, GameManager.cy - 20, img);
		btn.setNotify(new CtrlNotify(this, 1));
		addChild(btn);
		
		// Scene 80 of the ConfirmShop text is read once here, and strTxt is then drawn as the body
		// text every frame.
		Ctrl.theText.open("ConfirmShop");
        Ctrl.theText.readScene(80);
        strTxt = Ctrl.theText.readWholeSceneText();

        // Locks the main command buttons while the popup is open; release() must unlock them.
        CtrlMainCmdBtn.bKeyLock = true;

        MainApp.change2PopLayer(cg.bg);
    }

    public override void onPaint()
    {
        // Dims the whole screen behind the popup with half-transparent black.
        cg.fillScreen(0x80000000, nImgZ);

        cg.draw(IMG.BTNS, "ConfirmPopup", GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, 0).setZ(nImgZ - 0.1f);

		cg.draw(-1, "shop/txt_nc", GameManager.cx, py + 20, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(nImgZ - 0.2f);
		cg.drawString(1, strTxt, GameManager.cx, py + 70, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(nImgZ - 0.2f);

		if(txtName.getText().Length > 0) {
			txtName.drawString(GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, MainApp.POPUP_LAYER).setZ(nImgZ - 5);
		} else {
			cg.drawString(0, def.getString(defText.Type.INPUT_NAME), GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, MainApp.POPUP_LAYER).setColor(0xff808080).setZ(nImgZ - 5);
		}
       

        base.onPaint();
        procBtnNotification();
    }
	
	public override void onGUI() {
		// Only a finished, non-empty entry is taken; a cancelled or empty entry keeps the previous
		// name, and the keyboard stays referenced.
		if(mKeyboard != null && mKeyboard.done && mKeyboard.text.Length > 0) {
			txtName.setText(mKeyboard.text);
			cg.txts[0].hide();
			mKeyboard=null;
		}
	}

    public override void procBtnNotification()
    {
        if (nNotificationID < 0) return;
		
		if(nNotificationID==1) {
			mKeyboard = TouchScreenKeyboard.Open("",TouchScreenKeyboardType.Default);
		} else if(nNotificationID==10) {
			Ctrl.theMainApp.nScene=nNotificationID;
		} else if(txtName.getText().Length <= 0) {
			Ctrl.theMainApp.warningWnd(def.getString(defText.Type.INPUT_RULERNAME), 2);
		} else {
			Ctrl.theMainApp.nScene=nNotificationID;
		}

        nNotificationID = -1;
    }
}
