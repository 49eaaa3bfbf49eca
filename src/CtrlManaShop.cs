/*
 * Builds a full-screen shop scene that shows four packs side by side, each with its own buy
 * button. It adds a back button only when the app's last state is not 11. Badge images are created
 * lazily while painting and kept in imgs until release destroys them.
 */
using LitJson;
using UnityEngine;

public class CtrlManaShop : CtrlScene
{
    int px = 80;
    int py = 120;
    Image2D[] imgs = new Image2D[4];

    public CtrlManaShop()
    {

    }

    public override void release()
    {
        // Destroys each badge image created in onPaint and clears its slot, so a later paint would
        // recreate it.
        for (int i = 0; i < imgs.Length; i++)
        {
            if (imgs[i] != null)
                imgs[i].destroy();
            imgs[i] = null;
        }
        base.release();
    }

    public override void prepare()
    {
        setBounds(0, 0, GameManager.ASW, GameManager.ASH);

        if (Ctrl.theMainApp.getLastState() != 11L)
        {
            CtrlButton btn;
            btn = new CtrlButton(25, 8, new Image2D(IMG.BTNS, "btnBack"));
            btn.setNotify(new CtrlNotify(this, 999L));
            addChild(btn);
        }

        int nPackCnt = 4;
        for (int i = 0; i < nPackCnt; i++)
        {
            CtrlButton btn;
            // Buttons sit 190 pixels apart, matching the pack artwork step in onPaint, so pack 0
            // is at x = 80 + 40 = 120 and pack 3 at 690; the notification IDs are 10 to 13.
            btn = new CtrlButton(px + 40 + i * 190, py + 250, new Image2D(IMG.BTNS, "shop_btnBuy"));
            btn.setNotify(new CtrlNotify(this, 10 + i));
            addChild(btn);
        }
        Ctrl.theSoundMgr.playBG("BGM_dictionary");
    }

    public override void onPaint()
    {
        int nPackCnt;
        int i;

        cg.draw(-1, "shop/bg", px, py);
        cg.draw(-1, "shop/title_ms", px, py - 50);
        nPackCnt = 4;
        for (i = 0; i < nPackCnt; i++)
        {
            cg.draw(-1, "shop/ms" + i, px + 25 + i * 190, py + 30);

            // The badge is drawn only for these two market values and only while bPurchased is
            // false, 70 right of and 133 below the pack image.
            if (def.MARKET == 4 || def.MARKET == 8)
            {
                if (!MainApp.my.bPurchased)
                {
                    if (imgs[i] == null)
                        imgs[i] = new Image2D("P/AdFree");

                    imgs[i].draw(px + 25 + i * 190 + 70, py + 30 + 133);
                }
            }
        }

        Ctrl.theMainApp.drawUserStatus(ref cg, GameManager.cx - 107, 15, 1);

        base.onPaint();
        // Button notifications are handled after the base paint, on every frame.
        procBtnNotification();
    }
}
