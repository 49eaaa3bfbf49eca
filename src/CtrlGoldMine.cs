/*
 * Runs the gold mine screen: five slots built from server scene records, each either an active
 * mine or a disabled slot that later gets an add button. prepare reads slot records 1000 to 1004
 * and the shared level tables from records 2000 to 2002. Button presses set nNotificationID, which
 * procBtnNotification decodes once per paint into confirm dialogs or server update calls. Choosing
 * an unguarded mine opens a hero list that takes over painting and all pointer input until it is
 * closed. Closing goes through bClose, so the list is freed at the start of the next paint, not
 * during its own selection callback.
 */
using System;
using UnityEngine;

public class CtrlGoldMine : CtrlScene
{
    /// <summary>
    /// Horizontal pitch between slots: slot i's mine sits at px + i × 185 + 9, so slot 2 is at 25 +
    /// 370 + 9 = 404.
    /// </summary>
    private const int nSpace = 185;
    public const int MAX_GM_LV = 12;
    /// <summary>
    /// Static per-level tables shared by every instance; they are allocated once with MAX_GM_LV
    /// entries and refilled whenever records 2000 and 2001 are present.
    /// </summary>
    public static int[] GOLDMINE_TIME;
    public static int[] GOLDMINE_NEEDGOLD;

    private CtrlGoldMineHeroList heroList;
    private int px = 25;
    private int py = 22;
    private int nOpenStep;
    /// <summary>
    /// Set by onSelHero and not cleared anywhere in this class, so only one guard assignment is
    /// sent per instance.
    /// </summary>
    private bool bWork;
    private CtrlOnOffButton[] btns = new CtrlOnOffButton[5];
    private CtrlButton[] btnAdd = new CtrlButton[5];
    public _GoldMine[] goldmine = new _GoldMine[5];
    /// <summary>
    /// Default that record 2002 overwrites when present.
    /// </summary>
    public static int MAX_TIME = 240;
    public static int GOLDMINE_CNT = 2;
    public long nSelectedGoldMineIndex;
    /// <summary>
    /// Notification ID (10 to 14) of the slot whose guard is being chosen, or -1 when none; it also
    /// stops a second selection from starting.
    /// </summary>
    private int nSaveNoti = -1;
    private bool bClose;
    /// <summary>
    /// Armed by a press outside the hero list; a release outside it then closes the list.
    /// </summary>
    private bool bBack;

    public CtrlGoldMine() { }

    ~CtrlGoldMine() { }

    public override void prepare()
    {
        // The count is static, so it is rebuilt from zero here instead of adding onto a previous
        // screen's total.
        GOLDMINE_CNT = 0;
        for (int i = 0; i < 5; i++)
        {
            btns[i] = new CtrlOnOffButton(px - 250 + 50, py,
                new Image2D("P/mine"), new Image2D("P/tr1"));
            btns[i].bReaction = false;
            // The fifth argument grows by 200 per slot, so slot 4 gets 2350 against slot 0's 1550.
            btns[i].prepareMove(250f + i * nSpace, 0f, -50f, 0f, 1550 + i * 200, 0f);
            // The argument reads that follow rely on the record loaded by this readScene call, so
            // they must stay after it.
            btns[i].bOn = Ctrl.theMainApp.SvrText.readScene(1000 + i);
            if (btns[i].bOn)
            {
                GOLDMINE_CNT++;
                // Argument 5 is the guard's UID; a value of 0 or less, or a UID with no matching
                // card, leaves the mine unguarded.
                long nGuardUID = Ctrl.theMainApp.SvrText.getLongArg(5);
                HeroCard card = null;
                if (nGuardUID > 0L)
                {
                    card = Ctrl.theMainApp.findHeroCard(nGuardUID);
                }
                if (card != null)
                {
                    card.setGuarder(1);
                }
                goldmine[i] = new _GoldMine(i,
                    px + i * nSpace + 9, py + 60,
                    this,
                    Ctrl.theMainApp.SvrText.getIntArg(0),
                    Ctrl.theMainApp.SvrText.getIntArg(1),
                    Ctrl.theMainApp.SvrText.getLongArg(2),
                    Ctrl.theMainApp.SvrText.getLongArg(3) == 1L,
                    Ctrl.theMainApp.SvrText.getLongArg(4),
                    Ctrl.theMainApp.SvrText.getLongArg(6),
                    Ctrl.theMainApp.SvrText.getIntArg(7),
                    (card == null) ? null : new HeroCardS((CtrlClipScene)null, card, false));
            }
            else
            {
                // A slot with no record gets a disabled button; onPaint later adds an add button
                // for it.
                btns[i].bEnabled = false;
            }
            // Slot buttons report IDs 10 to 14, which procBtnNotification maps back to slot index
            // by subtracting 10.
            btns[i].setNotify(new CtrlNotify(this, 10 + i));
            addChild(btns[i]);
        }
        // Allocated only once because the arrays are static; later instances reuse and overwrite
        // them.
        if (GOLDMINE_TIME == null)
        {
            GOLDMINE_TIME = new int[MAX_GM_LV];
            GOLDMINE_NEEDGOLD = new int[MAX_GM_LV];
        }
        if (Ctrl.theMainApp.SvrText.readScene(2000))
        {
            for (int i = 0; i < GOLDMINE_TIME.Length; i++)
            {
                GOLDMINE_TIME[i] = Ctrl.theMainApp.SvrText.getIntArg(i);
            }
        }
        // The gold table is filled using the time table's length, which equals MAX_GM_LV because
        // both arrays are allocated together.
        if (Ctrl.theMainApp.SvrText.readScene(2001))
        {
            for (int i = 0; i < GOLDMINE_TIME.Length; i++)
            {
                GOLDMINE_NEEDGOLD[i] = Ctrl.theMainApp.SvrText.getIntArg(i);
            }
        }
        if (Ctrl.theMainApp.SvrText.readScene(2002))
        {
            MAX_TIME = Ctrl.theMainApp.SvrText.getIntArg(0);
        }
    }

    public override void release()
    {
        freeHeroList();
        for (int i = 0; i < goldmine.Length; i++)
        {
            if (goldmine[i] != null)
            {
                goldmine[i].destroy();
            }
        }
        base.release();
    }

    public override void procBtnNotification()
    {
        // -1 means no press is pending.
        if (nNotificationID < 0L) return;

        // IDs 10 to 14 are slot buttons, 20 to 24 are add buttons, and 10000 to 19999 encode 10000
        // + mine × 100 + action.
        if (nNotificationID >= 10L && nNotificationID <= 14L)
        {
            // Ignored while a guard choice is already in progress or when the slot is off.
            if (nSaveNoti == -1 && btns[nNotificationID - 10L].bOn)
            {
                nSaveNoti = (int)nNotificationID;
                // An unguarded mine opens the hero picker; a guarded one instead opens confirm
                // dialog type 6.
                if (goldmine[nSaveNoti - 10].hc == null)
                {
                    if (heroList == null)
                    {
                        heroList = new CtrlGoldMineHeroList();
                        // Heroes already guarding any slot are excluded by hero ID; a slot without
                        // a guard, or whose card can't be found, contributes 0.
                        int[] arrGuardHeroID = new int[5];
                        for (int i = 0; i < 5; i++)
                        {
                            if (goldmine[i] != null && goldmine[i].hc != null)
                            {
                                HeroCard card = Ctrl.theMainApp.findHeroCard(goldmine[i].hc.hc.UID);
                                arrGuardHeroID[i] = (card != null) ? card.heroID : 0;
                            }
                            else
                            {
                                arrGuardHeroID[i] = 0;
                            }
                        }
                        heroList.setExcludeCards(arrGuardHeroID);
                        heroList.bDrawArrow = false;
                        heroList.setBounds(GameManager.cx - 305f, GameManager.cy - 220f, 615f, 390f);
                        heroList.setSelHeroCB(onSelHero);
                        // Stays locked until freeHeroList clears it.
                        CtrlMainCmdBtn.bKeyLock = true;
                    }
                }
                else
                {
                    // nSaveNoti is cleared at once here, so the slot can be pressed again after
                    // the dialog.
                    nSelectedGoldMineIndex = (nSaveNoti - 10);
                    nSaveNoti = -1;
                    Ctrl.theMainApp.focusingCtrl(new CtrlConfirmGoldMine(this, 6, 0));
                }
            }
        }
        else if (nNotificationID >= 20L && nNotificationID <= 24L)
        {
            // Every add button opens the same type 5 dialog, whichever slot it belongs to.
            Ctrl.theMainApp.focusingCtrl(new CtrlConfirmGoldMine(this, 5, 0));
        }
        else if (nNotificationID >= 10000L && nNotificationID < 20000L)
        {
            // For example, 10203 gives code 203, mine 2 and action 3, which sends a MINING update
            // for mine 2.
            long nCode = nNotificationID - 10000L;
            long nMine = nCode / 100L;
            int nAction = (int)(nCode % 100L);
            if (goldmine[nMine] != null)
            {
                nSelectedGoldMineIndex = nMine;
                // Actions 0 and 4 pass the mine level and action 1 passes the remaining time cut
                // to int. Actions 2 and 3 go to the server without a dialog, and any other value
                // does nothing.
                switch (nAction)
                {
                    case 0:
                        Ctrl.theMainApp.focusingCtrl(new CtrlConfirmGoldMine(this, nAction, goldmine[nMine].nLv));
                        break;
                    case 1:
                        Ctrl.theMainApp.focusingCtrl(new CtrlConfirmGoldMine(this, nAction, (int)goldmine[nMine].nLeftTime));
                        break;
                    case 2:
                        Ctrl.theMainApp.SVR_UpdateGoldMine(MainApp.UpdateGoldMine.UP_COMPLETED, goldmine[nMine].nID, string.Empty);
                        break;
                    case 3:
                        Ctrl.theMainApp.SVR_UpdateGoldMine(MainApp.UpdateGoldMine.MINING, goldmine[nMine].nID, string.Empty);
                        break;
                    case 4:
                        Ctrl.theMainApp.focusingCtrl(new CtrlConfirmGoldMine(this, nAction, goldmine[nMine].nLv));
                        break;
                }
            }
        }
        // Marks the notification as consumed so it is handled once.
        nNotificationID = -1L;
    }

    public void onSelHero(HeroCardS h)
    {
        if (!bWork)
        {
            // The argument string is the hero UID followed by "^1", and the target mine is the
            // slot saved in nSaveNoti.
            Ctrl.theMainApp.SVR_UpdateGoldMine(MainApp.UpdateGoldMine.SET_GUARDER,
                goldmine[nSaveNoti - 10].nID,
                h.hc.UID + "^1");
            h.hc.setGuarder(1);
            // The list is not freed here; onPaint frees it on the next frame.
            bClose = true;
            MyDebug.Log("onSelHero >>> " + h.hc.UID);
            bWork = true;
        }
    }

    public void closeConfirmScene(bool bMoveShop = false)
    {
        Ctrl.theMainApp.unfocusingCtrl();
        if (bMoveShop)
        {
            // With bMoveShop the current state is returned from and state 32 is called, with
            // nGoShop set to 2 beforehand.
            Ctrl.theMainApp.returnState();
            Ctrl.theMainApp.nGoShop = 2;
            Ctrl.theMainApp.callState(32, true);
        }
    }

    public override void onPaint()
    {
        if (bClose)
        {
            freeHeroList();
            bClose = false;
        }
        // While the picker is open it replaces all drawing, and procBtnNotification at the end is
        // skipped, so slot presses wait until it closes.
        if (heroList != null)
        {
            heroList.onPaint();
            return;
        }
        // True only when none of the five buttons is still animating.
        bool bSettled = true;
        for (int i = 0; i < 5; i++)
        {
            if (btns[i].isMoving())
            {
                bSettled = false;
                break;
            }
        }
        // Step 1 starts the exit slide and moves to step 2, which waits for every button to stop
        // and then hands nSaveNoti to the app as the scene number.
        switch (nOpenStep)
        {
            case 1:
                for (int i = 0; i < 5; i++)
                {
                    // Buttons slide up with the last one leaving first: the delay is (4 − i) × 30,
                    // so button 0 waits 120 and button 4 waits 0.
                    btns[i].prepareMove(0f, -400f, 0f, 0f, 2500f, (4 - i) * 30);
                    if (goldmine[i] != null)
                    {
                        goldmine[i].hide();
                    }
                    if (btnAdd[i] != null)
                    {
                        btnAdd[i].hide();
                    }
                }
                nOpenStep = 2;
                break;
            case 2:
                if (bSettled)
                {
                    Ctrl.theMainApp.nScene = nSaveNoti;
                    nSaveNoti = -1;
                }
                break;
        }
        base.onPaint();
        // Mines and add buttons are drawn only when the screen is idle: no button moving and no
        // exit step under way.
        if (bSettled && nOpenStep == 0)
        {
            for (int i = 0; i < 5; i++)
            {
                if (goldmine[i] != null)
                {
                    goldmine[i].draw();
                }
                // An add button is created only when no child with ID 20 + i exists, so repeated
                // frames do not stack them.
                if (!btns[i].bOn && getChildByID(20 + i) == null)
                {
                    btnAdd[i] = new CtrlButton(btns[i].x + 48f, btns[i].y + 150f, new Image2D(IMG.BTNS, "tr_add"));
                    btnAdd[i].setNotify(new CtrlNotify(this, 20 + i));
                    addChild(btnAdd[i]);
                }
            }
        }
        cg.draw(-1, "cr2", GameManager.cx, GameManager.ASH - 168f, exPlane.Anchor.TopCenter, 0).forceSize(713f, 83f);
        cg.drawString(0, def.getString(defText.Type.GOLDMINE_TIP), 150f, GameManager.ASH - 160f, exPlane.Anchor.TopLeft, 0);
        // Presses are handled after drawing, within the same paint call that saw them.
        procBtnNotification();
    }

    public override bool onPressed(int px, int py)
    {
        // While the picker is open it gets all input; bBack records whether this press began
        // outside it.
        if (heroList != null)
        {
            if (!heroList.inBound(px, py))
            {
                bBack = true;
            }
            return heroList.onPressed(px, py);
        }
        return base.onPressed(px, py);
    }

    public override bool onDragged(int px, int py)
    {
        if (heroList != null)
        {
            return heroList.onDragged(px, py);
        }
        return base.onDragged(px, py);
    }

    public override bool onReleased(int px, int py)
    {
        if (heroList != null)
        {
            bool bHandled = heroList.onReleased(px, py);
            // The picker closes only when both the press and the release fall outside its bounds.
            if (!heroList.inBound(px, py) && bBack)
            {
                bClose = true;
            }
            bBack = false;
            return bHandled;
        }
        return base.onReleased(px, py);
    }

    /// <summary>
    /// Works with or without an open list; it always clears the key lock and the pending slot,
    /// which lets slot presses through again.
    /// </summary>
    private void freeHeroList()
    {
        if (heroList != null)
        {
            heroList.release();
        }
        CtrlMainCmdBtn.bKeyLock = false;
        heroList = null;
        nSaveNoti = -1;
    }
}
