/*
 * Shows a modal popup that asks whether to raise a hero card by one level, naming the current and
 * next levels and showing a cost. prepare centres the popup, adds NO (ID 1) and OK (ID 2) buttons,
 * and computes the cost from the card's remaining experience. onPaint redraws everything each
 * frame and then dispatches any pending press; OK sends a DIRECT_STR card update with the card's
 * UID before unfocusing, while NO only unfocuses.
 */
using UnityEngine;

/// <summary>
/// Popup confirming a direct strengthening of a hero card to the next level for a elroro cost.
/// </summary>
public class CtrlDirectStrConfirm : CtrlScene
{
    private int px, py;
    HeroCard hc;
    int nElroro;
    /// <summary>
    /// Every layer's z is offset from this base so the whole popup stacks as one group.
    /// </summary>
    private float zBase = -30f;

    public CtrlDirectStrConfirm(HeroCard hc) {
        this.hc = hc;
    }
	
	public override void prepare()
	{
        setBounds(0, 0, GameManager.ASW, GameManager.ASH);
        Image2D img = cg.find(IMG.BTNS, "ConfirmPopup");
        px = GameManager.cx - (int)img.getOrgWidth() / 2;
        py = GameManager.cy - (int)img.getOrgHeight() / 2;

        for (int i = 0; i < 2; i++)
        {
            img = new Image2D(IMG.BTNS, (i == 0 ? "cr_btnNO" : "cr_btnOK"));
            MainApp.change2PopLayer(img);
            img.setZ(zBase-0.5f);

            CtrlButton btn = new CtrlButton(px + 50 + (i * 320), py + 210, img);
            btn.setNotify(new CtrlNotify(this, 1 + i));
            addChild(btn);
        }

        // Cards with an over level pay one unit per 10 missing experience, others one per 20; e.g.
        // next 500, current 300, no over level gives 200 / 20 = 10.
        int denominator = hc.getOverLv() > 0 ? 10 : 20;
        nElroro = (hc.getNextLvExp() - hc.getCurExp()) / denominator;
        // Integer division truncates, so a gap under the divisor, or no gap at all, would cost 0;
        // the minimum is forced to 1.
        if (nElroro <= 0)
            nElroro = 1;
	}
	
	public override void onPaint()
	{
        cg.bg.setZ(zBase); MainApp.change2PopLayer(cg.bg); cg.fillScreen(0x80000000);
        cg.draw(IMG.BTNS, "ConfirmPopup"  , px, py, MainApp.POPUP_LAYER).setZ(zBase-0.1f);
        int y = py + 60;
        // Level names are looked up for both the current level and the one above it, so the table
        // needs an entry past the current level.
        cg.drawString( TXT.CAPTION, string.Format(def.getString(defText.Type.DIRECT_STR_CONFIRM),
                        defText.txtHeroLevel[hc.getLV()],
                        defText.txtHeroLevel[hc.getLV()+1]),
                        GameManager.cx, y + 10, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(zBase - 0.5f);
        // The icon is anchored bottom-right at the centre and the number bottom-left two pixels
        // right of it, so they sit side by side.
        cg.draw(IMG.BTNS, "rewardIcon2", GameManager.cx, y + 90, exPlane.Anchor.BotRight, MainApp.POPUP_LAYER).setZ(zBase - 0.5f);
        cg.drawString(TXT.MAIN_MENU, nElroro.ToString(), GameManager.cx + 2, y + 90, exPlane.Anchor.BotLeft, MainApp.POPUP_LAYER).setZ(zBase - 0.5f);

		base.onPaint();
		procBtnNotification();
	}

    public override void procBtnNotification()
    {
        if (nNotificationID < 0) return;
            switch (nNotificationID)
            {
                case 1L : // NO
                    Ctrl.theMainApp.unfocusingCtrl();
                    break;
                case 2L : // OK
                    Ctrl.theMainApp.SVR_UpdateCard(MainApp.UpdateCard.DIRECT_STR, hc.UID);
                    Ctrl.theMainApp.unfocusingCtrl(); 
                    break;
                default :
                    Ctrl.theMainApp.nScene = nNotificationID;
                    break;
            }
        nNotificationID = -1L;
    }
}
