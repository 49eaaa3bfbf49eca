/*
 * Shows five training-room buttons that slide into place and marks which rooms are open from
 * server scene records 1000–1004, creating a trainer for each open room. It also loads the
 * per-level time and fame tables from records 2001 and 2002. Button presses arrive as notification
 * IDs: 10–14 pick an open room, 20–24 open the slot-purchase confirm, and 10000 and up pack a
 * trainer index with a command. onPaint runs a small step machine that slides the buttons away and
 * then switches scenes once every button has stopped, and it handles pending notifications each
 * frame.
 */
using System;
using UnityEngine;

public class CtrlTraining : CtrlScene
{
    /// <summary>
    /// Button n sits at x = 25 + n*185, so button 2 is at x = 395.
    /// </summary>
    const int nSpace = 185;
    const int px = 25;
    const int py = 22;

    /// <summary>
    /// Static and allocated once, so every instance shares the same tables.
    /// </summary>
    public static int[] TRAINING_TIME;
    public static int[] TRAINING_NEEDFAME;

    private CtrlOnOffButton[] btns = new CtrlOnOffButton[5];
    private CtrlButton[] btnAdd = new CtrlButton[5];

    public _Trainer selectedTrainer;
    public _Trainer[] trainer = new _Trainer[5];

    /// <summary>
    /// 0 means idle, 1 starts the slide-out, and 2 waits for the buttons to settle before switching
    /// scene.
    /// </summary>
    int nOpenStep = 0;
    /// <summary>
    /// Holds the chosen room's notification ID (10–14), which becomes the next scene number.
    /// </summary>
    int nSaveNoti = -1;
    public static int TRAININGROOM_CNT = 2;
    public long nSelectedTrainerIndex = 0;

    public CtrlTraining()
    {

    }

    ~CtrlTraining()
    {

    }

    public override void prepare()
    {
        // 열린 훈련실 개수
        TRAININGROOM_CNT = 0;

        for (int n = 0; n < 5; n++)
        {
            btns[n] = new CtrlOnOffButton(px + n * nSpace, -400, new Image2D("P/tr0"), new Image2D("P/tr1"));
            btns[n].bReaction = false;
            // The last argument grows by 40 per button, staggering the buttons as they arrive.
            btns[n].prepareMove(0, py + 435, 0, -35, 1550, n * 40);
            // Every later getLongArg and getIntArg call reads arguments from the record just read,
            // so these calls must stay in this order.
            btns[n].bOn = Ctrl.theMainApp.SvrText.readScene(1000 + n);

            if (btns[n].bOn)
            {
                TRAININGROOM_CNT++;

                // Argument 1 holds the card ID and is passed to the trainer again below.
                long nTrainingCardID = Ctrl.theMainApp.SvrText.getLongArg(1);
                HeroCard hc = null;
                if (nTrainingCardID > 0)
                {
                    hc = Ctrl.theMainApp.findHeroCard(nTrainingCardID);
                }
                if (hc != null)
                {
                    hc.setIsTraining(1);
                }
                trainer[n] = new _Trainer(n, px + n * nSpace + 9, py + 60, this,
                    (hc == null ? null : new HeroCardS(null, hc, false)), Ctrl.theMainApp.SvrText.getLongArg(0),
                    Ctrl.theMainApp.SvrText.getLongArg(1), Ctrl.theMainApp.SvrText.getLongArg(2),
                    Ctrl.theMainApp.SvrText.getIntArg(3));

                // A room with a card in training is not selectable.
                if (trainer[n].nTrainingCard > 0 && hc != null)
                {
                    btns[n].bEnabled = false;
                }
            }
            else
            {
                // A closed room stays disabled, and onPaint gives it an add button instead.
                btns[n].bEnabled = false;
            }
            btns[n].setNotify(new CtrlNotify(this, 10 + n));
            addChild(btns[n]);
        }

        // Both arrays share the length def.MAX_TR_LV, which lets the fame loop be bounded by
        // TRAINING_TIME.Length.
        if (TRAINING_TIME == null)
        {
            TRAINING_TIME = new int[def.MAX_TR_LV];
            TRAINING_NEEDFAME = new int[def.MAX_TR_LV];
        }

        // 레벨업의 요구 시간 체크
        if (Ctrl.theMainApp.SvrText.readScene(2001))
        {
            for (int i = 0; i < TRAINING_TIME.Length; ++i)
            {
                TRAINING_TIME[i] = Ctrl.theMainApp.SvrText.getIntArg(i);
            }
        }

        // 레벨업의 요구 명성치
        if (Ctrl.theMainApp.SvrText.readScene(2002))
        {
            for (int i = 0; i < TRAINING_TIME.Length; ++i)
            {
                TRAINING_NEEDFAME[i] = Ctrl.theMainApp.SvrText.getIntArg(i);
            }
        }
    }

    public override void release()
    {
        for (int n = 0; n < 5; ++n)
        {
            if (trainer[n] != null)
            {
                trainer[n].destroy();
            }
        }

        base.release();
    }

    public override void procBtnNotification()
    {
        // A value of -1 means nothing is pending.
        if (nNotificationID < 0)
        {
            return;
        }
        if (nNotificationID >= 10 && nNotificationID <= 14)
        {
            // Selecting a room only sets step 1; the scene switch happens later in onPaint.
            if (btns[nNotificationID - 10].bOn == true)
            {
                selectedTrainer = trainer[nNotificationID - 10];
                nSaveNoti = (int)nNotificationID;
                nOpenStep = 1;
            }
        }
        else if (nNotificationID >= 20 && nNotificationID <= 24)
        {
            // Every ID from 20 to 24 opens the same purchase confirm, and the slot index is not
            // passed on.
            CtrlConfirmTraining ctrl = new CtrlConfirmTraining(this, (int)CtrlConfirmTraining.WORK.BUY_TRAINING_SLOT, 0);
            Ctrl.theMainApp.focusingCtrl(ctrl);
        }
        else if (nNotificationID >= 10000 && nNotificationID < 20000)
        {
            // For example, 10201 gives ID 201, which is index 2 and command 1.
            long ID = nNotificationID - 10000;
            long index = ID / 100;
            long command = ID % 100;

            if (trainer[index] != null)
            {
                CtrlConfirmTraining ctrl;

                switch (command)
                {
                    // 훈련을 완료시킨다
                    case 0:
                    // Commands 0 and 1 share this path: the command becomes the confirm's work
                    // type, and the trainer's remaining time is passed with it.
                    case 1:
                        nSelectedTrainerIndex = index;
                        ctrl = new CtrlConfirmTraining(this, (int)command, trainer[index].nLeftTime);
                        Ctrl.theMainApp.focusingCtrl(ctrl);
                        break;

                    case 2: // 훈련 완료 버튼
                        MainApp.refreshQuest();
                        Ctrl.theMainApp.SVR_UpdateCard(MainApp.UpdateCard.TRAININGDONE, trainer[index].nID, "");
                        break;
                }
            }
        }

        // Clearing the ID here keeps the same press from being handled again on the next frame.
        nNotificationID = -1;
    }

    public void closeConfirmScene(bool bMoveShop = false)
    {
        // The confirm is unfocused first, and only then, if asked, does the app go to the shop.
        Ctrl.theMainApp.unfocusingCtrl();
        if (bMoveShop)
        {
            // 상점 탭
            Ctrl.theMainApp.returnState();
            Ctrl.theMainApp.nGoShop = 2;
            Ctrl.theMainApp.callState(def.State.SHOP, true);
        }
    }

    public override void onPaint()
    {
        // bSettled stays true only when no room button is still moving.
        bool bSettled = true;

        for (int n = 0; n < 5; n++)
        {
            if (btns[n].isMoving() == true)
            {
                bSettled = false;
                break;
            }
        }

        switch (nOpenStep)
        {
            case 1:
                for (int n = 0; n < 5; n++)
                {
                    // Delays run in reverse, so button 4 leaves at once and button 0 leaves after
                    // 120.
                    btns[n].prepareMove(0, -400, 0, 0, 2500, (5 - 1 - n) * 30);


                    if (trainer[n] != null)
                    {
                        trainer[n].hide();
                    }

                    if (btnAdd[n] != null)
                    {
                        btnAdd[n].hide();
                    }
                }

                nOpenStep = 2;
                break;
            case 2:
                // 이동
                if (bSettled == true)
                {
                    // The scene changes only after every button has stopped moving.
                    Ctrl.theMainApp.nScene = nSaveNoti;
                }
                break;
        }

        base.onPaint();

        if (bSettled == true)
        {
            if (nOpenStep == 0)
            {
                for (int n = 0; n < 5; n++)
                {
                    if (trainer[n] != null)
                    {
                        trainer[n].drawCard();
                    }

                    // Child ID 20+n is checked so that each closed room gets its add button only
                    // once.
                    if (btns[n].bOn == false && getChildByID(20 + n) == null)
                    {
                        btnAdd[n] = new CtrlButton(btns[n].x + 48, btns[n].y + 115 + 35, new Image2D(IMG.BTNS, "tr_add"));
                        btnAdd[n].setNotify(new CtrlNotify(this, 20 + n));
                        addChild(btnAdd[n]);
                    }
                }
            }
            // The tutorial loads only when no button is moving.
            Ctrl.theMainApp.LoadTutorial((int)Tutorial.Location.LANGLEY_TRAINING);
        }

        cg.draw(IMG.BTNS, "text_popup", GameManager.cx, GameManager.ASH - 168, exPlane.Anchor.TopCenter, 0);
        cg.drawString(0, def.getString(defText.Type.TRAINING_INFO), 150, GameManager.ASH - 160, exPlane.Anchor.TopLeft, 0);
        // Notifications are handled after drawing, so a press takes effect from the next frame's
        // step machine.
        procBtnNotification();
    }

    public override bool onPressed(int px, int py)
    {
        // Pass-through handlers.
        return base.onPressed(px, py);
    }

    public override bool onDragged(int px, int py)
    {
        return base.onDragged(px, py);
    }

    public override bool onReleased(int px, int py)
    {
        return base.onReleased(px, py);
    }
}
