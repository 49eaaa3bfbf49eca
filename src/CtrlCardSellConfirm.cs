/*
 * Shows a modal sell-confirmation popup over the hero management tab, with the sale price fetched
 * once from that tab's hero list when constructed. prepare centres the popup, adds a cancel button
 * (ID 1) and a sell button (ID 2), and locks the main command buttons until release clears the
 * lock. Each onPaint draws the dimmed backdrop and texts, then handles any pending button press:
 * cancel closes the parent's popup and sets scene 1, sell calls the parent's Upgrade(0).
 */
using UnityEngine;
using System;

public class CtrlCardSellConfirm : CtrlScene
{
    private int px, py;
    int nPrice;
    CtrlHeroManageTab1 parent;
    CtrlHeroList hList;

    public CtrlCardSellConfirm() {}
    public CtrlCardSellConfirm(CtrlHeroManageTab1 p)
    {
        parent = p;
        hList = p.ctrlHeroList;
        // The price is stored here and never reassigned, so the displayed amount stays fixed while
        // the popup is open.
        nPrice = hList.getSellPrice();
    }
   
	public override void prepare()
	{
        setBounds(0, 0, GameManager.ASW, GameManager.ASH);
        Image2D img = cg.find(IMG.BTNS, "ConfirmPopup");
        // The cast binds before the division, so half the width is integer-divided and the frame
        // is centred on the screen centre.
        px = GameManager.cx - (int)img.getOrgWidth() / 2;
        py = GameManager.cy - (int)img.getOrgHeight() / 2;

        for (int i = 0; i < 2; i++)
        {
            img = new Image2D(IMG.BTNS, (i == 0 ? "cr_btnNO" : "btnSell"));
            MainApp.change2PopLayer( img );
            img.setZ(-30.3f);

            // The buttons share one row at py + 210, at px + 50 and px + 370, and notify IDs 1 and
            // 2.
            CtrlButton btn = new CtrlButton(px + 50 + (i * 320), py + 210, img);
            btn.setNotify(new CtrlNotify(this, 1 + i));
            addChild(btn);
        }

        CtrlMainCmdBtn.bKeyLock = true;
	}
    public override void release()
    {
        CtrlMainCmdBtn.bKeyLock = false;
        base.release();
    }

	public override void onPaint()
	{
        // The z values step from -30 down to -30.3 so backdrop, frame, texts and buttons keep a
        // fixed stacking order.
        cg.bg.setZ(-30f); MainApp.change2PopLayer(cg.bg); cg.fillScreen(0x80000000);
        cg.draw(IMG.BTNS, "ConfirmPopup"  , px, py    , MainApp.POPUP_LAYER).setZ(-30.1f);
        cg.draw(IMG.BTNS, "ConfirmTxt_sell", GameManager.cx, py + 20, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(-30.2f);

        cg.drawString(TXT.BTNS, String.Format(def.getString(defText.Type.SALE_AMOUNT), Ext.convertMoney(nPrice)),
                        GameManager.cx, py + 85, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(-30.2f);
        cg.drawString(TXT.CAPTION, def.getString(defText.Type.CONFIRM_SELLING), GameManager.cx, py + 85 + 25, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(-30.2f); 
		
		base.onPaint();
		procBtnNotification();
	}

    public override void procBtnNotification()
    {
        // A negative ID means no press is pending; it is reset to -1 below so each press is
        // handled once.
        if (nNotificationID < 0) return;

        switch (nNotificationID)
        {
            case 1L :
                parent.closePopup();
                Ctrl.theMainApp.unfocusingCtrl();
                Ctrl.theMainApp.nScene = 1L;
                break;
            case 2L :
                parent.Upgrade(0);
                break;
            // Any other ID is taken as a scene number.
            default :
                Ctrl.theMainApp.nScene = nNotificationID;
                break;
        }
        nNotificationID = -1L;
    }
}
