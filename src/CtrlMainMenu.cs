/// <summary>
/// Builds and runs the main menu scene. prepare loads three images and adds the info button and
/// three notification icons that slide in from the right. It then adds a row of feature buttons
/// that slide in from the left, and that row grows with MainApp.my.nSirTitle. Each onPaint redraws
/// the city background and status, refreshes badges, draws the protection indicator and adds or
/// removes buttons whose conditions change, then calls procBtnNotification. Buttons and press
/// handlers only record an ID in nNotificationID, which procBtnNotification acts on once and resets
/// to -1, most IDs becoming the next MainApp scene number. The static fields keep their values when
/// the menu is rebuilt.
/// </summary>
public class CtrlMainMenu : CtrlScene
{
    public CtrlMainMenu()
    {
    }

    const int IMGS_PRTN = 0;
    const int IMGS_PRTN_BG = 1;
    const int IMGS_PROMOTION_BTN = 2;
    const int IMGS_TMP = 3;

    /// <summary>
    /// Only slots 0 to 2 are filled, by prepare; release destroys every non-null slot and clears
    /// it.
    /// </summary>
    Image2D[] imgs = new Image2D[6];
    /// <summary>
    /// Static, so a banner closed with button 708 stays closed when the menu is rebuilt, and button
    /// 707 is then created at its shifted position.
    /// </summary>
    static bool bPromotionHide;
    /// <summary>
    /// Last quest counts seen by onPaint; starting at -1 makes the first paint send a quest request
    /// unless the counts are also -1.
    /// </summary>
    public static long nNotiQuest = -1;
    public static long nNotiDailyQuest = -1;

    /// <summary>
    /// Offset that button 707 slides by when the banner is hidden and slides back by when it is
    /// shown; with dx 0 it moves only along y, by -140.
    /// </summary>
    int dyPromotion = -140;
    int dxPromotion = 0;


    /// <summary>
    /// Set when a press lands on the protection icon or the focus quest, so the release can be
    /// matched and the element drawn at half alpha meanwhile.
    /// </summary>
    bool bProtectionPress = false;
    bool bTargetQuestPressed = false;
    ~CtrlMainMenu()
    {
    }

    public override void release()
    {
        base.release();

        for (int i = 0; i < imgs.Length; i++)
        {
            if (imgs[i] != null)
                imgs[i].destroy();
            imgs[i] = null;
        }

        // The focus quest is held by MainApp, so it is only hidden here, not destroyed.
        if (MainApp.myFocusQuest != null)
            MainApp.myFocusQuest.show(false);
    }

    public override void prepare()
    {
        // Images are loaded before the onPaint call at the end of prepare, which reads these
        // slots.
        imgs[IMGS_PRTN] = new Image2D(IMG.BTNS, "iconProtection");
        imgs[IMGS_PRTN_BG] = new Image2D(IMG.BTNS, "bgProtection").forceSize(150, -1);
        imgs[IMGS_PROMOTION_BTN] = new Image2D(IMG.BTNS, "ConfirmPopup").forceSize(-1, 188);

        setBounds(0, 0, GameManager.ASW, GameManager.ASH);

        CtrlButton pBtn;
        pBtn = new CtrlButton(202, 10, new Image2D(IMG.BTNS, "btnMyInfo"));
        // Buttons only report their ID through CtrlNotify; IDs without a case of their own in
        // procBtnNotification become MainApp scenes, so 10 opens scene 10.
        pBtn.setNotify(new CtrlNotify(this, 10));
        addChild(pBtn);

        string[] arrIcons = { "iconWarLog", "iconJob", "iconMail" };

        for (int i = 0; i < arrIcons.Length; i++)
        {
            // Icons start at x = ASW, 90 apart from y 80, and slide left by 130, each starting 40
            // later; their IDs 30 to 32 are the ones whose badges onPaint updates.
            CtrlNotiButton notiBtn = new CtrlNotiButton(GameManager.ASW, 80 + i * 90, new Image2D(IMG.BTNS, arrIcons[i]).forceSize(80, 80), new Image2D("P/main_infoNoti"));
            notiBtn.prepareMove(-130, 0, 25, 0, 420, i * 40);
            notiBtn.setNotify(new CtrlNotify(this, 30 + i));
            addChild(notiBtn);
        }

        // All feature buttons start at the same point (-110, ySub), left of x = 0, and end up in a
        // row only through their different slide distances.
        int ySub = 180;
        int xSub = -110;
        int indent = 135, delay = 0;

        // Without the extra icon at y 90, the row moves up from y 180 into the slot that icon
        // would have used.
        if (MainApp.bGuest || (!def.isBandApp() && !def.isKakaoApp()))
            ySub -= 90;
        else
        {
            pBtn = new CtrlButton(-150, 90, new Image2D("p/Band/icon_band"));
            pBtn.prepareMove(190, 0, -20, 0, 420, 0);
            pBtn.setNotify(new CtrlNotify(this, 42));
            addChild(pBtn);
        }

        // 전략
        pBtn = new CtrlButton(xSub, ySub, new Image2D("P/tactics_7").forceSize(-1, 72));
        pBtn.prepareMove(indent + 20, 0, -20, 0, 960, delay);
        pBtn.setNotify(new CtrlNotify(this, 3000));
        addChild(pBtn);
        // Each added button slides 77 or 80 further and starts 50 later: the first moves 155 with
        // delay 0, the next 235 with delay 50, a third 312 with delay 100.
        indent += 80; delay += 50;

        // Buttons appear by rank: nSirTitle 1 adds ID 50 here and reward button 91 below; 2 also
        // adds IDs 67 and 90, plus 62 on market 4.
        if (MainApp.my.nSirTitle >= 1)
        {
            CtrlNotiButton notiBtn = new CtrlNotiButton(xSub, ySub, new Image2D("P/tactics_14").forceSize(-1, 72), new Image2D("P/main_infoNoti"));
            notiBtn.prepareMove(indent + 20, 0, -20, 0, 960, delay);
            notiBtn.setNotify(new CtrlNotify(this, 50));
            addChild(notiBtn);

            indent += 77; delay += 50;
        }

        if (MainApp.my.nSirTitle >= 2)
        // 특별과제
        {
            pBtn = new CtrlButton(xSub, ySub, new Image2D("P/tactics_18").forceSize(-1, 72));
            pBtn.prepareMove(indent + 20, 0, -20, 0, 960, delay);
            pBtn.setNotify(new CtrlNotify(this, 67));
            addChild(pBtn);

            indent += 77; delay += 50;
        }

        if (MainApp.my.nSirTitle >= 2)
        {
            // 미니 게임
            CtrlNotiButton notiBtn = new CtrlNotiButton(xSub, ySub, new Image2D("P/tactics_13").forceSize(-1, 72), new Image2D("P/main_infoNoti"));
            notiBtn.setZ(101.0f);
            notiBtn.prepareMove(indent + 20, 0, -20, 0, 960, delay);
            notiBtn.setNotify(new CtrlNotify(this, 90));
            addChild(notiBtn);

            indent += 77; delay += 50;
        }

        if (def.MARKET == 4 && MainApp.my.nSirTitle >= 2)
        {
            pBtn = new CtrlButton(xSub, ySub, new Image2D("P/TKG"));
            pBtn.setZ(101.0f);
            pBtn.prepareMove(indent + 20, 0, -20, 0, 960, delay);
            pBtn.setNotify(new CtrlNotify(this, 62));
            addChild(pBtn);

            indent += 77; delay += 50;
        }

        if (MainApp.my.nSirTitle >= 1)
        {
            // Placed from yNews here, but onPaint sets its y to yNews - 75 on every paint.
            pBtn = new CtrlButton(GameManager.ASW - 100, Ctrl.theMainApp.yNews - 100, new Image2D(3, "iconBox").forceSize(64, 64).setColor(0xffe9292e));
            pBtn.setText(def.REWARD_ADS_MSG, 0xffffffff);
            pBtn.setNotify(new CtrlNotify(this, 91));
            addChild(pBtn);
        }

        // Runs a first paint at once, so badges and the conditional buttons are set up straight
        // away.
        onPaint();
    }

    /// <summary>
    /// Sets a badge only if the child exists, since several of these IDs depend on rank; the cast
    /// requires any child with that ID to be a CtrlNotiButton.
    /// </summary>
    void SafeUpdateNoti(int id, bool bNoti)
    {
        CtrlNotiButton p = (CtrlNotiButton)getChildByID(id);
        if (p != null)
            p.bNoti = bNoti;
    }

    public override void onPaint()
    {
        Ctrl.theMainApp.drawCityBG();
        Ctrl.theMainApp.drawMyStatus();

        SafeUpdateNoti(30, (MainApp.my.nNotiBattle > 0));
        SafeUpdateNoti(31, (MainApp.my.nNotiQuest > 0));
        SafeUpdateNoti(32, (MainApp.my.nNotiMail > 0));
        SafeUpdateNoti(50, (MainApp.my.nNotiDailyQuest > 0));
        SafeUpdateNoti(90, (MainApp.my.nNotiMine > 0));

        // Re-requests quests only when either count differs from the last one seen; as the fields
        // are static, returning to the menu with the same counts sends nothing.
        if (MainApp.my.nNotiQuest != nNotiQuest || MainApp.my.nNotiDailyQuest != nNotiDailyQuest)
        {
            nNotiQuest = MainApp.my.nNotiQuest;
            nNotiDailyQuest = MainApp.my.nNotiDailyQuest;
            Ctrl.theMainApp.SVR_ReqQuest(22, -100);
        }

        // 보호막
        int x = 60, y = (int)Ctrl.theMainApp.yNews - 85;

        if (MainApp.my.nStatus == (int)CtrlMyInfo.STATUS.PROTECTION)
        {
            imgs[IMGS_PRTN_BG].setColor(0xffa00000).draw(-2, y, 190.0f);
            imgs[IMGS_PRTN].setZ(imgs[IMGS_PRTN_BG].getPosZf() - 0.001f);
            imgs[IMGS_PRTN].draw(x, y, exPlane.Anchor.TopCenter, 0).setAlpha(bProtectionPress ? 0.5f : 1.0f).forceSize(-1, 60);

            if (MainApp.my.nLeftProtection > 0)
            {
                // Both times are in milliseconds: the difference is divided by 1000 and then shown
                // as hours, minutes and seconds.
                long nLeft = MainApp.my.nLeftProtection - def.getSystemTime();
                nLeft /= 1000;

                // Once the end time has passed, the status is switched locally and the timer is
                // cleared, so the next paint takes the last branch.
                if (nLeft < 0)
                {
                    MainApp.my.nLeftProtection = 0;
                    MainApp.my.nStatus = (int)CtrlMyInfo.STATUS.HUNTER;
                }
                else
                {
                    // The background shifts from red at 0 seconds to green at 1800 or more, since
                    // Color.Lerp clamps its factor; 900 seconds left gives the midpoint.
                    imgs[IMGS_PRTN_BG].setColor(UnityEngine.Color.Lerp(CacheGraphics.getColor(0xffa00000), CacheGraphics.getColor(0xff00a000), nLeft / 1800f));
                    // For example, 3725 seconds shows as 01:02:05.
                    cg.drawString(0, string.Format("{0:00}:{1:00}:{2:00}", nLeft / 3600, (nLeft % 3600) / 60, nLeft % 60), x, y + 80, exPlane.Anchor.BotCenter, 0).setColor(0xffffffff).setZ(imgs[IMGS_PRTN].getPosZf() - 1);
                }
            }
        }
        else if (MainApp.my.nStatus == (int)CtrlMyInfo.STATUS.PROTECTION_USER)
        {
            // 초보자 보호기간
            imgs[IMGS_PRTN_BG].setColor(0xff00a000).draw(-2, y, 190.0f);
            imgs[IMGS_PRTN].setZ(imgs[IMGS_PRTN_BG].getPosZf() - 0.001f);
            imgs[IMGS_PRTN].draw(x, y, exPlane.Anchor.TopCenter, 0).setAlpha(bProtectionPress ? 0.5f : 1.0f).forceSize(-1, 60);
            cg.drawString(0, def.getString(defText.Type.PROTECTED_BEGINNER), x, y + 80, exPlane.Anchor.BotCenter, 0).setColor(0xffffffff).setZ(imgs[IMGS_PRTN].getPosZf() - 1);
        }
        else 
        {
            // Without protection only the icon is shown, larger, and the background and text slot
            // 0 drawn by the other branches are hidden.
            imgs[IMGS_PRTN].draw(x, y, exPlane.Anchor.TopCenter, 0).setAlpha(bProtectionPress ? 0.5f : 1.0f).forceSize(-1, 80);
            imgs[IMGS_PRTN_BG].hide();
            if (cg.txts[0] != null)
                cg.txts[0].hide();
        }

        // 교육체험
        if (MainApp.my.nLeftTrainingNoti > 0)
        {
            // A positive value is an end time; once it passes, the value becomes -1, and the next
            // paint adds button 33 with its badge on. Any other value, such as 0, removes that
            // button.
            long nLeftTraining = MainApp.my.nLeftTrainingNoti - def.getSystemTime();
            if (nLeftTraining <= 0)
                MainApp.my.nLeftTrainingNoti = -1;
        }
        else if (MainApp.my.nLeftTrainingNoti == -1)
        {
            if (getChildByID(33) == null)
            {
                CtrlNotiButton pBtn = new CtrlNotiButton(GameManager.ASW, 350, new Image2D(IMG.BTNS, "iconGeneral").forceSize(-1, 80), new Image2D("P/main_infoNoti"));

                pBtn.bNoti = true;
                pBtn.prepareMove(-130, 0, 25, 0, 420, 120);
                pBtn.setNotify(new CtrlNotify(this, 33));
                addChild(pBtn);
            }
        }
        else
            removeChild(33);

        if (MainApp.my.nBlockLvup > 0)
        {
            // 승급 버튼
            int nBlockLvupPoint = 1000;
            // The point cost doubles per level: nBlockLvup 1 gives 1000, and 3 gives 1000 << 2 =
            // 4000.
            if (MainApp.my.nBlockLvup > 1)
                nBlockLvupPoint <<= MainApp.my.nBlockLvup - 1;

            // The banner is drawn only while button 707 does not exist yet or is at rest, not
            // during its slide.
            if (getChildByID(707) == null || !getChildByID(707).isMoving())
            {
                imgs[IMGS_PROMOTION_BTN].draw(GameManager.cx, GameManager.cy - 60, exPlane.Anchor.MidCenter, 0);
                // The rank name is taken from defText.txtRulerLevel at index nBlockLvup and passed
                // through Ext.AddTailEx with two suffix choices before formatting.
                cg.drawString(1, string.Format(def.getString(defText.Type.PROMOTION_MSG), Ext.AddTailEx(defText.txtRulerLevel[MainApp.my.nBlockLvup], "으로", "로"), nBlockLvupPoint), GameManager.cx, GameManager.cy - 120, exPlane.Anchor.TopCenter, 0);

                // The close button 708 exists only while the banner is shown; onPromotionHide
                // removes it when hiding.
                if (!bPromotionHide && getChildByID(708) == null)
                {
                    CtrlButton pBtn = new CtrlButton(GameManager.cx + 134, GameManager.cy - 142, new Image2D(IMG.BTNS, "btnCancel"));
                    pBtn.setNotify(new CtrlNotify(this, 708));
                    addChild(pBtn);
                }
            }

            // While hidden, the banner text and image are hidden on each paint, because the draw
            // above still runs once 707 is at rest.
            if (bPromotionHide)
            {
                if (cg.txts[1] != null)
                    cg.txts[1].hide();

                if (imgs[IMGS_PROMOTION_BTN] != null)
                    imgs[IMGS_PROMOTION_BTN].hide();
            }

            if (getChildByID(707) == null)
            {
                Image2D img = new Image2D(IMG.BTNS, "bt_promotion").forceSize(-1, 51);
                int x2 = GameManager.cx - 70;
                int y2 = GameManager.cy - 50;
                // A recreated button, as after a rebuild with the static flag still set, is placed
                // straight at the hidden spot, cy - 190, instead of sliding there.
                if (bPromotionHide)
                {
                    x2 += dxPromotion;
                    y2 += dyPromotion;
                }

                CtrlButton pBtn = new CtrlButton(x2, y2, img);
                pBtn.setNotify(new CtrlNotify(this, 707));
                addChild(pBtn);
            }
        }
        else
        {
            // Without a pending promotion, both promotion buttons are removed.
            removeChild(707);
            removeChild(708);
        }

        if (def.isBandApp())
        {
            // 밴드 글쓰기 알림
            if (MainApp.my.nPosting > 0)
            {
                if (getChildByID(60) == null)
                {
                    CtrlButton pBtn = new CtrlButton(-150, 260, new Image2D("P/Band/icon_posting"));
                    pBtn.prepareMove(198, 0, -20, 0, 420, 80);
                    pBtn.setNotify(new CtrlNotify(this, 60));
                    addChild(pBtn);
                }
            }
            else
                removeChild(60);
        }

        if (def.MARKET == 4 && MainApp.IsLoggedInGGP())
        {
            // Adds IDs 51 and 52 once each, 80 apart, the second starting 40 later.
            for (int i = 0; i < 2; i++)
            {
                if (getChildByID(51 + i) == null)
                {
                    CtrlButton pBtn = new CtrlButton(-110, 170 + i * 80, new Image2D("P/ggp" + i));
                    pBtn.prepareMove(155, 0, -20, 0, 420, (i + 1) * 40);
                    pBtn.setNotify(new CtrlNotify(this, 51 + i));
                    addChild(pBtn);
                }
            }
        }

        // The roulette popup (and the attendance popup over it, when the login gave one) waits for
        // all slide-ins to finish. Zeroing the first entry means it opens only once.
        if (!isAnyChildMoving() && Ctrl.theMainApp.nRouletteBonus[0] > 0)
        {
            Ctrl.theMainApp.focusingCtrl(new CtrlRouletteBonus(Ctrl.theMainApp.nRouletteBonus));
            if (Ctrl.theMainApp.nAttendanceBonus > 0)
                Ctrl.theMainApp.focusingCtrl(new CtrlDailyBonus(Ctrl.theMainApp.nAttendanceBonus, Ctrl.theMainApp.strDailyBonusMsg));
            Ctrl.theMainApp.nRouletteBonus[0] = 0;
        }

        // Keeps the reward button 75 above yNews, following that value as it changes.
        Ctrl c = getChildByID(91);
        if (c != null)
            c.y = (int)(Ctrl.theMainApp.yNews - 75);

        if (MainApp.myFocusQuest != null)
        {
            MainApp.myFocusQuest.setAlpha(bTargetQuestPressed ? 0.5f : 1.0f);
            // Centered horizontally, with its bottom 5 above yNews.
            MainApp.myFocusQuest.draw(GameManager.ASW / 2 - MainApp.myFocusQuest.getW() / 2, Ctrl.theMainApp.yNews - MainApp.myFocusQuest.getH() - 5);
        }

        base.onPaint();

        procBtnNotification();
    }

    bool isAnyChildMoving()
    {
        // Holds the bonus popups until every slide-in has ended, including late ones such as
        // button 33 with delay 120.
        foreach (Ctrl c in child)
        {
            if (c != null && c.isMoving())
                return true;
        }

        return false;
    }

    void onPromotionHide(bool bHide)
    {
        bPromotionHide = bHide;

        if (bHide == true)
        {
            // Hiding slides 707 by the offset and drops the close button; showing slides it back
            // by the negated offset, and later paints redraw the banner and re-add 708.
            getChildByID(707).prepareMove(dxPromotion, dyPromotion, 0, 0, 420, 0);
            removeChild(708);
        }
        else
            getChildByID(707).prepareMove(-dxPromotion, -dyPromotion, 0, 0, 420, 0);
    }

    public override void procBtnNotification()
    {
        if (nNotificationID < 0) return;

        switch (nNotificationID)
        {
            case 707:
                // While the banner is hidden, 707 only brings it back; otherwise it asks the
                // server for the level-up.
                if (bPromotionHide == true)
                    onPromotionHide(false);
                else
                    Ctrl.theMainApp.SVR_UpdateUserAccount(MainApp.UpdateAccountInfo.LV_UP, 0, string.Empty, null);
                break;

            case 708:
                onPromotionHide(true);
                break;

            case 91:
                // The reward button opens scene 100, not scene 91.
                Ctrl.theMainApp.nScene = 100;
                break;

            case 100:   // 공지사항
                break;

            case 3000:
                // The web page parameter joins two fixed fields, the RID, the user name and the
                // language with backspace characters, then Base64-URL encodes them.
                Ctrl.theMainApp.CallWeb("https://elroro.com/MobileBBS/Login.asp?param=" + TextFile.StringToBase64URLSafe("100" + "\b" + "0" + "\b" + MainApp.my.RID + "\b" + MainApp.my.strUserName + "\b" + Locale.getLanguage()), false);
                break;

            default:
                // IDs 200 and 201, set by the release handler, also land here as scene numbers.
                Ctrl.theMainApp.nScene = nNotificationID;
                break;
        }
        // Reset so each click acts only once.
        nNotificationID = -1L;
    }

    public override bool onPressed(int px, int py)
    {
        // While the web view is shown, it takes the press alone and no press flags are set.
        if(WebView.bShow == true)
        {
            return Ctrl.theMainApp.webView.onPressed(px, py);
        }
        if (imgs[IMGS_PRTN].inBound(px, py))
            bProtectionPress = true;

        if (MainApp.myFocusQuest != null && MainApp.myFocusQuest.inBodyBound(px, py))
            bTargetQuestPressed = true;

        return base.onPressed(px, py);
    }

    public override bool onReleased(int px, int py)
    {
        // The release also goes to the web view, closing it when it returns true, and then
        // continues to the checks below.
        if (WebView.bShow == true)
        {
            if(Ctrl.theMainApp.webView.onReleased(px, py) == true)
            {
                Ctrl.theMainApp.CloseWebview();
            }
        }

        if (bProtectionPress)
        {
            // Only a release inside the icon after a press inside it yields 200; a drag out just
            // clears the flag.
            if (imgs[IMGS_PRTN].inBound(px, py))
                nNotificationID = 200;
            bProtectionPress = false;
        }

        if (bTargetQuestPressed)
        {
            if (MainApp.myFocusQuest != null && MainApp.myFocusQuest.inBodyBound(px, py))
                nNotificationID = 201;
            bTargetQuestPressed = false;
        }
        return base.onReleased(px, py);
    }
}
