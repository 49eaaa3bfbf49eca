/*
 * Builds and draws rows for a multiplayer battle screen. MB_Row reads one opponent record from a
 * TextFile in its constructor and creates all its images and texts up front. draw then lays them
 * out each frame at the row's position, and setAlpha, setLayer, hide and destroy apply to every
 * piece that was created. CtrlMultiBattleTab2 is a scrolling clip scene: prepare requests the
 * battle log, onPaint draws its MB_Row2 list 65 pixels apart, and a press followed by a matching
 * release on a row becomes a replay, revenge or user info request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MB_Row
{
    public bool bPersistent;
    public int RID = -1;
    int x, y;
    Image2D imgFrame;

    /// <summary>
    /// Size of the hit area used by inBound, measured from the row's top-left corner.
    /// </summary>
    int w = 542, h = 35;
    /// <summary>
    /// Slots: 0 row background, 1 coin icon, 2 portrait, 3 grade, 4 and 5 the background pair from
    /// setBG, 6 trophy icon.
    /// </summary>
    Image2D[] imgs = new Image2D[7];
    Image2D[] imgFace = new Image2D[6];
    Image2D[] imgFaceCover = new Image2D[6];
    /// <summary>
    /// Slots: 0 level, 1 nick with ruler name, 2 win/loss, 3 win rate, 4 RP, 5 coins, 6 to 11 the
    /// hero name for face slots 0 to 5, 12 trophy count, 13 win or loss streak.
    /// </summary>
    MSFont[] txts = new MSFont[14];
    string strAuthID = string.Empty;
    int nLastSeasonRank;

    public int nRevealGold;

    /// <summary>
    /// Maps each display slot to the hero slot whose face it shows while the lineup is hidden.
    /// </summary>
    int[] nFaceOrder = new int[6];

    public MB_Row(int x, int y, TextFile txt)
    {
        // The record's int args 0 to 8 hold the row fields, two text lines give the nick and auth
        // ID, and args 9 to 14 hold one hero row per face slot.
        int nRow		= txt.getIntArg(0);
        int nLevel 		= txt.getIntArg(1);
        int nRuler		= txt.getIntArg(2);
        int nRP			= txt.getIntArg(3);
        int nCoin		= txt.getIntArg(4);
        string strNick	= txt.readNextLine();
        strAuthID		= txt.readNextLine();
        int nWin		= txt.getIntArg(5);
        int nLose		= txt.getIntArg(6);
        // Integer percentage, e.g. 7 wins and 3 losses give 700 / 10 = 70; with no games the ratio
        // stays 0 and no division happens.
        int nRatio = 0;
        if (nWin + nLose > 0)
            nRatio		= nWin * 100 / (nWin + nLose);
        int nMyRanking	= txt.getIntArg(7);
        int nGradeLevel = txt.getIntArg(8);

        // Doubles with each level, never below 1000: level 0 gives 1000 and level 3 gives 8000.
        nRevealGold = (int)Mathf.Max(1000, 1000 * Mathf.Pow(2, nLevel));

        // Seeding Unity's global generator from row number plus RP makes the face shuffle repeat
        // for the same record, and it also resets the generator for any later caller.
        UnityEngine.Random.seed = nRow + nRP;

        for (int i = 0; i < 6; i++)
        {
            int nHeroRow = txt.getIntArg(9 + i);

            // Covers exist only for slots 0 to 3, so slots 4 and 5 are never covered.
            if (i < 4)
                imgFaceCover[i] = new Image2D("P/unknown", 55, 67);

            if (nHeroRow > 0)
            {
                imgFace[i] = new Image2D(Ctrl.theMSR.Get(1), (nHeroRow + 499).ToString(), 55, 67);

                // Names are stored 100 heroes per file: hero 150 reads file DN_DicHero1, scene
                // 1149.
                TextFile tf = Ext.readDownTextFile("DN_DicHero" + ((nHeroRow - 1) / 100), true);

                // If the file or scene is missing, the face is shown with an empty name.
                if (tf != null
                    && tf.readScene(999 + nHeroRow))
                {
                    txts[6 + i] = new MSFont(tf.readNextLine());
                }
                else
                    txts[6 + i] = new MSFont(string.Empty);

                // Inside-out shuffle: Range(0, i) excludes i, so for i = 0 it returns 0 and the
                // slot maps to itself. Slots with no hero are skipped and keep 0 in nFaceOrder; a pick
                // that lands on one keeps the slot in place, so only hero slots are exchanged.
                int nPick = UnityEngine.Random.Range(0, i);
                if (imgFace[nPick] == null)
                    nPick = i;

                // Example with heroes only in slots 0 and 1: i = 0 leaves order[0] = 0, then i = 1
                // draws Range(0, 1) = 0, giving order[1] = 0 and order[0] = 1.
                nFaceOrder[i] = nFaceOrder[nPick];
                nFaceOrder[nPick] = i;
            }
        }

        int nTrophy = 0;
        int nSustainedWin = 0;

        // Scene 2000 is optional; without it trophy, last season rank and streak stay 0, so no
        // frame or trophy icon is made and the streak uses the first format part.
        if (txt.readScene(2000))
        {
            nTrophy = txt.getIntArg(0);
            nLastSeasonRank = txt.getIntArg(2);
            nSustainedWin = txt.getIntArg(3);
        }
        else {
            nTrophy = 0;
        }

        RID = nRow;
        this.x = x;
        this.y = y;

        imgs[0] = new Image2D("P/FindOP_BG");
        imgs[1] = new Image2D(IMG.BTNS, "rewardIcon0");

        int wPortrait = 90, hPortrait = 90;

        // With an auth ID the portrait starts as an empty 90x90 image, and LoadPicture is asked
        // for the picture; draw swaps the texture in once friendImages holds it.
        if (strAuthID != null && strAuthID.Length > 0)
        {
            imgs[2] = Image2D.createEmpty(wPortrait, hPortrait);
            Ctrl.theMainApp.g_SceneMainGame.LoadPicture(strAuthID);
        }
        else {
            wPortrait = 88;
            hPortrait = 100;

            imgs[2] = new Image2D(Ctrl.theMSR.Get(1), (def.RULER_ID[nRuler] + 499).ToString(), wPortrait, hPortrait);
        }

        // Frames need level 4 or more and a last-season rank from 1 to 10; other ranks leave
        // imgFrame null.
        if (nLastSeasonRank > 0 && nLevel >= 4)
        {
            if (nLastSeasonRank == 1)
            {
                // Rank 1 gets a larger frame, e.g. a 90x90 portrait gets a 114x116 frame.
                imgFrame = new Image2D("P/RankerFrame0", wPortrait + 24, hPortrait + 26);
            }
            else if (nLastSeasonRank <= 10)
            {
                imgFrame = new Image2D("P/RankerFrame1", wPortrait + 6, hPortrait + 6);
            }
        }
        imgs[3] = new Image2D(IMG.BTNS, "fntGrade_" + nGradeLevel);

        txts[0] = new MSFont(def.getRulerLevel(nLevel));
        txts[1] = new MSFont(strNick+ "(" + def.getStringRulerName(nRuler) + ")");
        txts[2] = new MSFont(string.Format(def.getString(defText.Type.MYBATTLELOG), Ext.convertMoney(nWin), Ext.convertMoney(nLose)));
        txts[3] = new MSFont(string.Format(def.getString(defText.Type.MYWIN_RATE), nRatio));

        // Outside Korea, ranks 1 to 3 get an English ordinal, e.g. rank 2 shows as "RP:<rp>(2nd)".
        if (!Locale.isKorea() && nMyRanking > 0 && nMyRanking < 4)
        {
            string[] strRanking = { "st", "nd", "rd" };
            txts[4] = new MSFont(string.Format("RP:{0}({1}" + strRanking[nMyRanking - 1] + ")", Ext.convertMoney(nRP), Ext.convertMoney(nMyRanking)));
        }
        else
        {
            txts[4] = new MSFont(string.Format(def.getString(defText.Type.MYRP_INFO), Ext.convertMoney(nRP), Ext.convertMoney(nMyRanking)));
        }

        txts[5] = new MSFont(Ext.convertMoney(nCoin));

        if (nTrophy > 0)
        {
            txts[12] = new MSFont(Ext.convertMoney(nTrophy));
            imgs[6] = new Image2D(IMG.BTNS, "iconMine");
        }

        txts[13] = new MSFont(
            string.Format(def.getString(defText.Type.MAX_SUCCESSIVE_WIN).Split('/')[nSustainedWin >= 0 ? 0 : 1], Ext.convertMoney(Mathf.Abs(nSustainedWin))));
    }

    /// <summary>
    /// Replaces the background pair, destroying the previous one first; imgs[5] is created together
    /// with imgs[4], so both exist or neither does.
    /// </summary>
    public void setBG(Image2D bg)
    {
        if (imgs[4] != null)
        {
            imgs[4].destroy();
            imgs[5].destroy();
        }

        imgs[4] = bg;
        // The backdrop is 10 pixels larger in each dimension, and draw places it 5 pixels further
        // out, so it shows a 5-pixel border on every side.
        imgs[5] = Image2D.createEmpty((int)imgs[4].getWidth() + 10, (int)imgs[4].getHeight() + 10);
        imgs[5].setColor(0xF0000000);
    }

    public void destroy()
    {
        if (imgFrame != null)
            imgFrame.destroy();

        for (int i = 0; i < imgFace.Length; i++)
            if (imgFace[i] != null) imgFace[i].destroy();

        for (int i = 0; i < imgFaceCover.Length; i++)
            if (imgFaceCover[i] != null)
                imgFaceCover[i].destroy();

        for (int i = 0; i < imgs.Length; i++)
            if (imgs[i] != null)
                imgs[i].destroy();

        for (int i = 0; i < txts.Length; i++)
            if (txts[i] != null)
                txts[i].destroy();
    }

    public void setAlpha(float a)
    {
        if (imgFrame != null)
            imgFrame.setAlpha(a);

        for (int i = 0; i < imgFace.Length; i++)
            if (imgFace[i] != null) imgFace[i].setAlpha(a);

        for (int i = 0; i < imgFaceCover.Length; i++)
            if (imgFaceCover[i] != null)
                imgFaceCover[i].setAlpha(a);

        for (int i = 0; i < imgs.Length; i++)
            if (imgs[i] != null)
                imgs[i].setAlpha(a);

        for (int i = 0; i < txts.Length; i++)
            if (txts[i] != null)
                txts[i].setAlpha(a);
    }

    public void setLayer(int nLayer)
    {
        if (imgFrame != null)
            imgFrame.obj.layer = nLayer;

        for (int i = 0; i < imgFace.Length; i++)
            if (imgFace[i] != null) imgFace[i].obj.layer = nLayer;

        for (int i = 0; i < imgFaceCover.Length; i++)
            if (imgFaceCover[i] != null)
                imgFaceCover[i].obj.layer = nLayer;

        for (int i = 0; i < imgs.Length; i++)
            if (imgs[i] != null)
                imgs[i].obj.layer = nLayer;

        for (int i = 0; i < txts.Length; i++)
            if (txts[i] != null)
                txts[i].obj.layer = nLayer;
    }

    /// <summary>
    /// Drawing order sets the stacking: backdrop, background, row background, portrait, then frame.
    /// </summary>
    public void draw()
    {
        if (imgs[4] != null)
        {
            imgs[5].draw(x - 15, y - 15);
            imgs[4].draw(x - 10, y - 10);
        }

        imgs[0].draw(x, y);

        if (strAuthID != null && strAuthID.Length > 0
            && Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(strAuthID))
            imgs[2].sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[strAuthID];

        imgs[2].draw(x + 30, y + 25);

        if (imgFrame != null)
        {
            if (nLastSeasonRank == 1)
            {
                // The offsets centre each frame on the portrait: the rank 1 frame is 24 by 26
                // larger, the other frame 6 by 6.
                imgFrame.draw(x + 30 - 11, y + 25 - 12);
            }
            else {
                imgFrame.draw(x + 30 - 3, y + 25 - 3);
            }
        }

        // The first text line starts 150 pixels in; each following text is placed after the
        // previous one's measured width plus a 15-pixel gap.
        int px = x + 150, py = y + 25;

        txts[0].drawString(px, py).setColor(0xFFffff00);
        px += txts[0].getTextWidth() + 15;
        txts[1].drawString(px, py);

        // The grade image is anchored by its top-right corner, so it right-aligns at x + 575.
        imgs[3].draw(x + 575, py, exPlane.Anchor.TopRight);

        txts[4].drawString(x + 150, y + 55);

        px = x + 150;
        py = y + 85;

        txts[2].drawString(px, py);
        px += txts[2].getTextWidth() + 15;
        txts[3].drawString(px, py);

        px += txts[3].getTextWidth() + 15;
        if (txts[13] != null)
        {
            txts[13].drawString(px, py);
        }

        px = x + 145;
        py = y + 120;

        imgs[1].draw(px, py);
        px += 35;
        txts[5].drawString(px, py).setFontSize(MSFont.DEFAULT_SIZE + 3);

        int nCashWidth = txts[5].getTextWidth();
        // The trophy icon and count follow the coin text and appear only when it has width and the
        // record had trophies.
        if (nCashWidth > 0 && imgs[6] != null)
        {
            imgs[6].draw(px + nCashWidth + 15, py);
            txts[12].drawString(px + nCashWidth + 15 + 35, py).setFontSize(MSFont.DEFAULT_SIZE + 3);
        }

        for (int i = 0; i < 6; i++)
        {
            px = x + 42 + i * 90;
            py = y + 166;

            // The static CtrlMultiBattle.nRevealGold decides if the lineup is still hidden; while
            // it is above 0, slots 0 to 3 show only covers.
            if (imgFaceCover[i] != null && CtrlMultiBattle.nRevealGold > 0)
            {
                imgFaceCover[i].draw(px, py);
            }
            else if (imgFace[i] != null)
            {
                if (imgFaceCover[i] != null)
                    imgFaceCover[i].hide();

                // While the lineup is hidden, open slots show faces in shuffled order so their
                // position gives nothing away. Shuffled indices point only at hero slots.
                int nIndex = CtrlMultiBattle.nRevealGold > 0 ? nFaceOrder[i] : i;
                imgFace[nIndex].draw(px, py);

                if (!Locale.isWideChar())
                {
                    txts[6 + nIndex].setFontSize(MSFont.DEFAULT_SIZE - 4);
                }
                // Names are centred under the face, 27 pixels in from its left edge.
                txts[6 + nIndex].drawString(px + 27, py + 72, exPlane.Anchor.TopCenter);
            }
        }
    }

    public bool inBound(int px, int py)
    {
        // Half-open bounds: with x = 0, px from 0 to 541 hits and 542 misses.
        return px >= x && px < x + w && py >= y && py < y + h;
    }

    public void hide()
    {
        if (imgFrame != null)
            imgFrame.hide();

        for (int i = 0; i < imgFace.Length; i++)
            if (imgFace[i] != null) imgFace[i].hide();

        for (int i = 0; i < imgFaceCover.Length; i++)
            if (imgFaceCover[i] != null)
                imgFaceCover[i].hide();

        for (int i = 0; i < imgs.Length; i++)
            if (imgs[i] != null)
                imgs[i].hide();

        for (int i = 0; i < txts.Length; i++)
            if (txts[i] != null)
                txts[i].hide();
    }
}

public class CtrlMultiBattleTab2 : CtrlClipScene
{
    /// <summary>
    /// From its use here, MB_Row2.inBound returns 0 for a miss, 1 for replay, 2 for revenge and 3
    /// for user info.
    /// </summary>
    public List<MB_Row2> list = new List<MB_Row2>();
    public int px, py;

    /// <summary>
    /// Index of the row held down, or -1 when no press is active.
    /// </summary>
    int nPress = -1;
    int nPressType;
    public CtrlMultiBattleTab2(CtrlMultiBattle p)
    {
        parent = p;
        px = p.px;
        py = p.py;
        nSelected = 0;

        setSceneZ(90);
        // The clip area sits 30 pixels right of and 50 pixels below the parent's position and is
        // 575 by 385 pixels.
        setBounds((px + 30), (py + 50), 575, 385);
    }

    public override void prepare()
    {
        scrollMgr = new ScrollMgr();
        scrollMgr.setBounds(this);

        Ctrl.theMainApp.SVR_ReqInfo(MainApp.ReqInfo.BATTLELOGALL);
    }

    public override void release()
    {
        for (int i = 0; i < list.Count; i++)
            list[i].destroy();

        base.release();
    }

    public override void onPaint()
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Rows are 65 pixels apart and move up by the scroll offset.
            list[i].draw(x, y + i * 65 - scrollMgr.yScroll);
        }

        // Max scroll is recomputed each frame from the row count, so rows added later extend the
        // range.
        scrollMgr.recalcMaxScroll(list.Count * 65);
        scrollMgr.proc();

        // Text slot 0 holds the no-log message, hidden once any row exists.
        if (list.Count > 0)
        {
            if (cg.txts[0] != null)
                cg.txts[0].hide();
        }
        else {
            cg.drawString(0, def.getString(defText.Type.NO_BT_LOG), GameManager.cx - 145, GameManager.cy - 45, exPlane.Anchor.TopCenter).setFontSize(MSFont.DEFAULT_SIZE + 5);
        }

        cg.drawString(1, string.Format(def.getString(defText.Type.BT_LOG_INFO), CtrlMultiBattle.nMaxLogCount), px + 700, py + 340).setFontSize(17);

        if (CtrlRanking.userInfo != null)
            CtrlRanking.userInfo.draw();

        base.onPaint();

        procBtnNotification();
    }

    public override bool onPressed(int px, int py)
    {
        // If freeUserInfo returns true, the press stops here: no row is marked and base.onPressed
        // is not called.
        if (CtrlRanking.freeUserInfo())
            return false;

        for (int i = 0; i < list.Count; i++)
        {
            // Only the first row hit is recorded.
            int nType = list[i].inBound(px, py);
            if (nType > 0)
            {
                if (nType == 1)
                {
                    list[i].bPressReplay = true;
                }
                else if (nType == 2)
                {
                    list[i].bPressRevenge = true;
                }

                nPress = i;
                nPressType = nType;
                break;
            }


        }

        return base.onPressed(px, py);
    }

    public override bool onReleased(int px, int py)
    {
        // An action needs a release on the same row and type as the press, with no scroll in
        // between.
        if (nPress >= 0 && !scrollMgr.isScrolled())
        {
            int nType = list[nPress].inBound(px, py);

            if (nType > 0 && nPressType == nType)
            {
                nSelected = nPress;
                // nSelected is updated even when a request is pending, but no new request is sent
                // then.
                if (!Ctrl.theMainApp.isWaitingData())
                {
                    switch (nPressType)
                    {
                        case 1:
                            Ctrl.theMainApp.SVR_ReqInfo(MainApp.ReqInfo.BATTLELOG, list[nSelected].UID);
                            break;

                        case 2:
                            // Revenge stores the log UID and opponent, switches to battle tab 1,
                            // then starts the battle.
                            Ctrl.theMainApp.nRevengeUID = list[nSelected].UID;
                            Ctrl.theMainApp.nBattleTab = 1;
                            Ctrl.theMainApp.nSelectedOP = list[nSelected].nOpRID;
                            Ctrl.theMainApp.SVR_Battle(1, Ctrl.theMainApp.nSelectedOP);
                            break;

                        case 3:
                            Ctrl.theMainApp.SVR_ReqInfo(MainApp.ReqInfo.RANKUSER_INFO, list[nSelected].nOpRID);
                            break;
                    }
                }
            }
        }

        // The pressed look is cleared also when the press turned into a scroll.
        if (nPress >= 0)
            list[nPress].bPressReplay = list[nPress].bPressRevenge = false;

        // Clearing the press state here stops a later release without a press from acting on an
        // old row.
        nPressType = 0;
        nPress = -1;

        return base.onReleased(px, py);
    }
}
