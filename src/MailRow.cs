/// <summary>
/// Builds and draws one row of the mail list: a bar, a receive button, a reward icon chosen by
/// type, and labels for the sender, the content, the reward amount and, for expiring mail, the time
/// left. The constructor creates these pieces and registers them with the parent's clip scene. draw
/// lays them out relative to the bar each frame, and destroy releases them.
/// </summary>
public class MailRow {
    private CtrlMailList parent;
    private Image2D[] imgs = new Image2D[3];
    private MSFont[] txts = new MSFont[4];
    public long nMailID = -1;
    public long nTM = 0;

    public MailRow(CtrlMailList p, long nID, string strSender, string strContent, int nType, int nRewardCnt, int nRead, int nExpiredTime) {
        parent  = p;
        nMailID = nID;
        imgs[0] = new Image2D(IMG.BTNS, "mail_bar");
        imgs[1] = new Image2D(IMG.BTNS, "mail_recv");
        imgs[2] = new Image2D(IMG.BTNS, "rewardIcon" + nType);
        txts[0] = new MSFont(strSender.Trim());
        txts[1] = new MSFont(strContent.Trim());

        if(nExpiredTime > 0) {
            // nExpiredTime is in minutes at 60000 ms each, so 90 minutes puts the expiry 5,400,000
            // ms after now. The time-left label exists only in this case.
            nTM = def.getSystemTime() + nExpiredTime * 60000L;
            txts[3] = new MSFont(string.Empty);
        }

        // Type 4 shows the count followed by the star text, while every other type formats the
        // count as money.
        if(nType == 4) txts[2] = new MSFont(nRewardCnt + def.getString(defText.Type.STAR));
        else txts[2] = new MSFont(Ext.convertMoney(nRewardCnt).Trim());

        // With a parent, each created image and label goes into its clip scene. A row built with a
        // null parent registers nothing.
        if(p != null) {
            for(int i=0; i<imgs.Length; ++i) {
                if(imgs[i] != null) parent.clipScene.add2Clip(imgs[i]);
            }
            for(int i=0; i<txts.Length; ++i) {
                if(txts[i] != null) parent.clipScene.add2Clip(txts[i]);
            }
        }
    }

    public void destroy() {
        for(int i=0; i<imgs.Length; ++i) {
            if(imgs[i] != null) imgs[i].destroy();
        }
        for(int i=0; i<txts.Length; ++i) {
            if(txts[i] != null) txts[i].destroy();
        }
    }

    public void setAlpha(float a) {
        if(imgs[1] != null) imgs[1].setAlpha(a);
    }

    public int getW() {
        if(imgs[0] == null) return 0;
        return (int) imgs[0].getWidth();
    }

    public int getH() {
        if(imgs[0] == null) return 0;
        return (int) imgs[0].getHeight();
    }

    public void draw(float x, float y) {
        imgs[0].draw(x, y, 0, 0);
        imgs[1].draw(x + getW() - 65, y + 8, 0, 0);
        txts[0].drawString(x + 58, y + 23, exPlane.Anchor.TopCenter, 0);
        if(txts[3] != null) {
            // Remaining seconds pick the unit. 90000 gives nH 25, shown as 1 day. 5400 gives 1
            // hour. 1800 gives nH 0, shown as 30 minutes.
            long nLeftSec = (nTM - def.getSystemTime()) / 1000L;

            long nH = nLeftSec / 3600L;
            long nM = nLeftSec % 3600L / 60;
            string str = string.Empty;
            if(nH > 0) {
                if(nH >= 24) {
                    str = string.Format(def.getString(defText.Type.EXPIRED_MAILTM0), nH / 24L);
                }
                else {
                    str = string.Format(def.getString(defText.Type.EXPIRED_MAILTM1), nH);
                }
            } else {
                str = string.Format(def.getString(defText.Type.EXPIRED_MAILTM2), nM);
            }
            txts[3].setFontSize(MSFont.DEFAULT_SIZE-5).setColor(0xFF808080);
            txts[3].drawString(str, x + 8, y + 70, exPlane.Anchor.BotLeft, 0);
        }

        // Content longer than 32 characters gets its font set 4 below the default size.
        if(txts[1].getText().Length > 32) {
            txts[1].drawString(x + 340, y + 13, exPlane.Anchor.TopCenter, 0).setFontSize(MSFont.DEFAULT_SIZE - 4);
        } else {
            txts[1].drawString(x + 340, y + 13, exPlane.Anchor.TopCenter, 0);
        }
        imgs[2].draw(x + 340 - 2, y + 50, exPlane.Anchor.MidRight, 0);
        txts[2].drawString(x + 340 + 2, y + 50, exPlane.Anchor.MidLeft, 0);
    }

    /// <summary>
    /// Hit testing uses only the receive button image, not the whole bar.
    /// </summary>
    public bool inBound(int px,  int py) {            
        return imgs[1].inBound (px, py);
    }
}
