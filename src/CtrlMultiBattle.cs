/*
 * A two-tab multiplayer battle screen. CtrlMultiBattle draws the tab strip, a background and the
 * player's face and info, and hosts one child scene, which rebuild replaces with
 * CtrlMultiBattleTab1 or CtrlMultiBattleTab2. Opponent rows arrive through AddList into the static
 * btList, which Tab1 uses as its own list, so rows outlive a tab switch until release clears them.
 * A press that starts inside the tab strip belongs to the parent, and its release picks a tab;
 * other input goes to the child. Tab1 turns its button notifications into server calls for
 * attacking, revealing, viewing troops and searching again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CtrlMultiBattle : CtrlScene
{
    public static int nMaxLogCount = 10;
    /// <summary>
    /// Cost shown on the reveal button. Each row passed to AddList overwrites it, and a successful
    /// gold spend sets it to zero.
    /// </summary>
    public static int nRevealGold = 1000;
    /// <summary>
    /// Static, so it is shared by every instance, and Tab1's list refers to this same object.
    /// </summary>
    public static List<MB_Row> btList = new List<MB_Row>();
    Image2D imgMyInfoBG;
    Image2D imgMyFace;
    Image2D imgTabBG;
    Image2D imgMyFaceFrame;
    public CtrlScene curScene;
    /// <summary>
    /// Stays false until a friend texture is found, so drawMyInfo retries the lookup on every
    /// paint.
    /// </summary>
    bool bLoadedProfileImg = false;
    /// <summary>
    /// Marks a press that began inside the tab strip bounds, so the matching release switches tabs
    /// instead of reaching the child scene.
    /// </summary>
    bool bPress = false;
    public int px = 30;
    public int py = 35;
    /// <summary>
    /// Starts at -1 so the first rebuild always builds a scene, even for tab 0.
    /// </summary>
    public int nCurTab = -1;
    public List<MB_Row2> btLogList = new List<MB_Row2>();

    ~CtrlMultiBattle() { }

    /// <summary>
    /// Rows are deduplicated by RID, but nRevealGold is still taken from a duplicate. When tab 0 is
    /// active, the reveal button text is refreshed through the Tab1 scene.
    /// </summary>
    public void AddList(MB_Row mb)
    {
        if (btList.Exists(delegate(MB_Row row) { return mb.RID == row.RID; }) == false)
        {
            btList.Add(mb);
        }
        nRevealGold = mb.nRevealGold;

        if (nCurTab == 0)
        {
            CtrlMultiBattleTab1 tab1 = (CtrlMultiBattleTab1)curScene;
            tab1.onEnemyFound(mb);
        }
    }

    public override void prepare()
    {
        // These 348x40 bounds are the tab strip that onPressed and onReleased test.
        setBounds(px, py, 348f, 40f);

        // Reopens the last tab remembered in nBattleTab.
        rebuild(Ctrl.theMainApp.nBattleTab);

        Ctrl.theMainApp.LoadTutorial(9);
    }

    public override void release()
    {
        if (imgMyFace != null) imgMyFace.destroy();
        imgMyFace = null;

        if (imgMyFaceFrame != null) imgMyFaceFrame.destroy();
        imgMyFaceFrame = null;

        if (imgMyInfoBG != null) imgMyInfoBG.destroy();
        imgMyInfoBG = null;

        if (imgTabBG != null) imgTabBG.destroy();
        imgTabBG = null;

        curScene.release();

        // Rows marked bPersistent are left undestroyed but are still dropped from the list. Tab1
        // keeps such a row in lastSearched while the troop screen is open.
        for (int i = 0; i < btList.Count; i++)
        {
            if (btList[i].bPersistent == false) btList[i].destroy();
        }
        btList.Clear();
        
        base.release();
    }

    /// <summary>
    /// Stores idx before the early return, so the choice is remembered even when the tab is
    /// unchanged. Index 0 builds Tab1 and index 1 builds Tab2.
    /// </summary>
    public void rebuild(int idx)
    {
        Ctrl.theMainApp.nBattleTab = idx;

        if (nCurTab == idx) return;

        nCurTab = idx;

        if (curScene != null)
        {
            curScene.release();
        }

        switch (idx)
        {
            case 0:
                curScene = new CtrlMultiBattleTab1(this);
                break;
            case 1:
                curScene = new CtrlMultiBattleTab2(this);
                break;
        }

        curScene.prepare();
    }

    /// <summary>
    /// Reads scenes 1000, 1001 and so on until readScene returns false, and adds one MB_Row2 per
    /// scene with its index. The cast needs curScene to be Tab2, otherwise it throws
    /// InvalidCastException.
    /// </summary>
    public void addBattleLog(TextFile txt)
    {
        int i = 0;

        nMaxLogCount = txt.getIntArg(2);

        for (; txt.readScene(1000 + i); i++)
        {
            ((CtrlMultiBattleTab2)curScene).list.Add(new MB_Row2(curScene, i, txt));
        }
    }

    public override void onPaint()
    {
        Ctrl.theMainApp.drawBG(0);

        if (imgTabBG == null)
        {
            // The texture name follows the tab, for example "P/mb1" for tab 1.
            imgTabBG = new Image2D("P/mb" + nCurTab);
        }
        else
        {
            imgTabBG.setTexture("P/mb" + nCurTab);
        }

        imgTabBG.draw(px, py);

        if (imgTabBG.isShow() == true)
        {
            // Drawn 40 below the strip's top, directly under the 40-high tab strip, and only once
            // the tab image is showing.
            cg.draw(-1, "shop/bg", px, py + 40).forceSize(633f, 408f).setZ(110);
        }

        Ctrl.theMainApp.drawUserStatus(ref cg, GameManager.cx - 97, 15, 1, 10);

        drawMyInfo();

        if (curScene != null) curScene.onPaint();
    }

    public void drawMyInfo()
    {
        float x = base.x + 415f + 285f;
        float y = base.y + 115;

        if (imgMyInfoBG == null)
        {
            imgMyInfoBG = new Image2D(IMG.BTNS, "mb_MyInfo");
        }

        if (imgMyFace == null)
        {
            int ix = 50;
            int iy = 50;

            // With a social sign-in the face starts as an empty 50x50 image that the lookup below
            // fills. Otherwise a card image sized 50x60 is used.
            if (FB.IsLoggedIn || MainApp.IsLoggedInGGP() || MainApp.IsLoggedInKakao() || MainApp.IsLoggedInBand())
            {
                imgMyFace = Image2D.createEmpty(ix, iy);
            }
            else
            {
                iy = 60;

                imgMyFace = new Image2D(Ctrl.theMSR.Get(1), MainApp.my.nCardIndex + "", ix, iy);
            }

            // Inside the creation block, so the frame is chosen once. Rank 1 gets RankerFrame0, 10
            // wider and 15 taller, and ranks 2 to 10 get RankerFrame1. Ranks above 10, or
            // nSirTitle below 4, get no frame.
            if (MainApp.my.nLastSeasonRank > 0 && MainApp.my.nSirTitle >= 4)
            {
                if (MainApp.my.nLastSeasonRank == 1) imgMyFaceFrame = new Image2D("P/RankerFrame0", ix + 10, iy + 15);
                else if (MainApp.my.nLastSeasonRank <= 10) imgMyFaceFrame = new Image2D("P/RankerFrame1", ix, iy);
            }
        }

        if (!bLoadedProfileImg)
        {
            // Accounts are tried in order: Facebook, GGP, Kakao, then Band. The first whose id is
            // in friendImages supplies the texture.
            if (FB.IsLoggedIn && Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(FB.UserId))
            {
                imgMyFace.sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[FB.UserId];
                bLoadedProfileImg = true;
            }
            else if (MainApp.IsLoggedInGGP() && Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(MainApp.GGP_Account))
            {
                imgMyFace.sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[MainApp.GGP_Account];
                bLoadedProfileImg = true;
            }
            else if (MainApp.IsLoggedInKakao() && Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(MainApp.KakaoID))
            {
                imgMyFace.sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[MainApp.KakaoID];
                bLoadedProfileImg = true;
            }
            else if (MainApp.IsLoggedInBand() && Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(MainApp.BandID))
            {
                imgMyFace.sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[MainApp.BandID];
                bLoadedProfileImg = true;
            }
        }

        imgMyInfoBG.draw(x - 35, base.y + 40);

        x += 20;

        imgMyFace.draw(x - 15, y + 42);
        if (imgMyFaceFrame != null) 
        {
            // The larger rank-1 frame is shifted 5 left and 7 up to surround the face.
            if (MainApp.my.nLastSeasonRank == 1)
            {
                imgMyFaceFrame.draw(x - 15 - 5, y + 42 - 7); // 1위 보상 이펙트
            }
            else
            {
                imgMyFaceFrame.draw(x - 15, y + 42); // 10위까지 보상 이펙트
            }
        }

        x += 60;

        Ctrl.theMainApp._drawMyInfo(cg, x, y);
    }

    public override void updateData(int nType)
    {
    }

    /// <summary>
    /// The child always receives the press too, and the event is always reported as handled.
    /// </summary>
    public override bool onPressed(int px, int py)
    {
        if (inBound(px, py) == true)
        {
            bPress = true;
        }

        if (curScene != null) curScene.onPressed(px, py);

        return true;
    }
    public override bool onDragged(int px, int py)
    {
        if (curScene != null) curScene.onDragged(px, py);

        return true;
    }
    public override bool onReleased(int px, int py)
    {
        if (bPress && inBound(px, py) == true)
        {
            bPress = false;

            // Splits the strip into two halves. With w = 348, a release 200 past x gives 200 / 174
            // = 1.15, truncated to tab 1.
            int nTab = (int)((px - x) / (w / 2));

            rebuild(nTab);
        }
        else if (bPress)
        {
            bPress = false;
        }
        else
        {
            if (curScene != null) curScene.onReleased(px, py);
        }

        return true;
    }
}

public class CtrlMultiBattleTab1 : CtrlScene
{
    int px;
    int py;
    public List<MB_Row> list = new List<MB_Row>();
    static MB_Row lastSearched = null;

    public CtrlMultiBattleTab1(CtrlMultiBattle p)
    {
        parent = p;

        px = p.px;
        py = p.py;

        // Aliases the static btList, so rows added by AddList appear here, and clearing either
        // list clears both.
        list = CtrlMultiBattle.btList;
    }

    ~CtrlMultiBattleTab1() { }

    /// <summary>
    /// Notification ids: 100 is refresh, 110 attack, 111 reveal and 112 troop info, all handled in
    /// procBtnNotification.
    /// </summary>
    public override void prepare()
    {
        CtrlButton btnRefresh = new CtrlButton(px + 708, py + 362, new Image2D(IMG.BTNS, "mb_Retry"));
        btnRefresh.setNotify(new CtrlNotify(this, 100));

        addChild(btnRefresh);

        CtrlButton btnAttack = new CtrlButton(px + 232, py + 350, new Image2D(IMG.BTNS, "btnBattle"));
        btnAttack.setNotify(new CtrlNotify(this, 110));

        addChild(btnAttack);

        CtrlButton btnReveal = new CtrlButton(px + 23, py + 350, new Image2D("P/myButton").forceSize(167, 70));
        // The cost is shown negated, so 1000 is displayed as -1000.
        btnReveal.setText(string.Format(def.getString(defText.Type.SHOW_ALL_INFO), -CtrlMultiBattle.nRevealGold), 0xFFFFFF00);
        btnReveal.setNotify(new CtrlNotify(this, 111));

        addChild(btnReveal);

        CtrlButton btnInfo = new CtrlButton(px + 444, py + 350, new Image2D(IMG.BTNS, "sbt_btnInfo0"));
        btnInfo.setNotify(new CtrlNotify(this, 112));

        addChild(btnInfo);
    }

    public override void release()
    {
        // Rows are only hidden here; destroying them is left to the parent's release or a refresh.
        for (int i = 0; i < list.Count; i++)
        {
            list[i].hide();
        }

        base.release();
    }

    public override void onPaint()
    {
        Ctrl ctrl = null;

        if (list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i].draw();
            }

            // With rows present, the search prompts in text slots 0 and 2 are hidden and child 120
            // is removed.
            if (cg.txts[0] != null) cg.txts[0].hide();
            if (cg.txts[2] != null) cg.txts[2].hide();

            ctrl = getChildByID(120);
            if (ctrl != null) removeChild(120);
        }
        else
        {
            cg.drawString(0, def.getString(defText.Type.BT_SEARCH), GameManager.cx - 145, GameManager.cy - 55, exPlane.Anchor.TopCenter).setFontSize(MSFont.DEFAULT_SIZE + 5);
            cg.drawString(2, def.getString(defText.Type.BT_SEARCH2), GameManager.cx - 145, GameManager.cy, exPlane.Anchor.TopCenter).setColor(0xFFA0A0A0);
        }

        ctrl = getChildByID(110);
        if (ctrl != null)
        {
            // The attack button and its glow appear only when a row exists. The reveal button also
            // needs nRevealGold above zero, so it vanishes after a successful purchase.
            ctrl.bVisible = list.Count > 0;

            cg.draw(3, "mBtnEff", ctrl.x - 8, ctrl.y - 8).forceSize(183, 86).show(list.Count > 0);

            Ctrl ctrlReveal = getChildByID(111);
            if (ctrlReveal != null)
            {
                if (list.Count > 0)
                {
                    ctrlReveal.bVisible = CtrlMultiBattle.nRevealGold > 0;
                }
                else                    
                {
                    ctrlReveal.bVisible = false;
                }
            }
        }

        cg.draw(IMG.BTNS, "rewardIcon0", px + 740 - 5, py + 346, exPlane.Anchor.MidRight);
        // The search cost is looked up by title rank in FIND_OP_AMOUNT and shown as a negative
        // amount.
        cg.drawString(1, Ext.convertMoney(-def.FIND_OP_AMOUNT[MainApp.my.nSirTitle]), px + 740, py + 346, exPlane.Anchor.MidLeft); 

        cg.draw(IMG.BTNS, "rewardIcon5", px + 830 - 5, py + 346, exPlane.Anchor.MidRight);
        cg.drawString(3, "-1", px + 830, py + 346, exPlane.Anchor.MidLeft).setColor(0xFFFFFFFF);
        base.onPaint();

        // Button notifications are handled during paint, after the frame is drawn.
        procBtnNotification();
    }

    public void ChangedCB(int n)
    {
        // Sends n + 1, so a zero-based choice reaches the server one-based.
        Ctrl.theMainApp.SVR_UpdateUserAccount(MainApp.UpdateAccountInfo.SET_PROTECT_TIME, n + 1, "", null);
    }

    public void onEnemyFound(MB_Row mb)
    {
        CtrlButton ctrl = (CtrlButton)getChildByID(111);
        if (ctrl != null)
        {
            ctrl.setText(string.Format(def.getString(defText.Type.SHOW_ALL_INFO), -mb.nRevealGold), 0xFFFFFF00);
        }
    }

    public override void procBtnNotification()
    {
        // -1 means nothing is pending. The reset at the end ensures each notification is handled
        // once.
        if (nNotificationID < 0) return;

        switch (nNotificationID)
        {
            case 110:
                // 공격하기
                Ctrl.theMainApp.nRevengeUID = -1;
                // Targets the first row. The attack button is visible only when the list is
                // non-empty.
                Ctrl.theMainApp.nSelectedOP = list[0].RID;
                Ctrl.theMainApp.SVR_Battle(1, list[0].RID, null, null);
                break;
            case 111:
                // 재경 확인하기
                Ctrl.theMainApp.SVR_UpdateUserAccount(MainApp.UpdateAccountInfo.USE_GOLD, CtrlMultiBattle.nRevealGold, null, delegate(bool bResult)
                {
                    // Zeroed only on server success, which hides the reveal button on the next
                    // paint.
                    if (bResult)
                    {
                        CtrlMultiBattle.nRevealGold = 0;
                    }
                });
                break;
            case 112:
                // 출진정보 확인
                if (list.Count > 0)
                {
                    // The first row is marked persistent so the parent's release does not destroy
                    // it while the troop screen, state 6, is open.
                    lastSearched = list[0];
                    lastSearched.bPersistent = true;
                }
                else
                {
                    lastSearched = null;
                }

                CtrlTroopManage.onContinue =  delegate(bool bContinue)
                {
                    // Continuing puts the kept row back into btList, which release emptied.
                    // Declining destroys it and clears the list.
                    if (bContinue)
                    {
                        if (lastSearched != null)
                        {
                            lastSearched.bPersistent = false;
                            CtrlMultiBattle.btList.Add(lastSearched);
                        }
                    }
                    else
                    {
                        if (lastSearched != null)
                        {
                            lastSearched.bPersistent = false;
                            lastSearched.destroy();
                        }
                        lastSearched = null;
                        CtrlMultiBattle.btList.Clear();
                    }

                    // The callback clears itself so it runs only once.
                    CtrlTroopManage.onContinue = null;
                };

                Ctrl.theMainApp.callState(6, true);
                break;
            case 100:
                // 새로운 적 찾기

                for(int i = 0; i < list.Count; i++)
                {
                    list[i].destroy();
                }
                list.Clear();

                Ctrl.theMainApp.SVR_ReqInfo(MainApp.ReqInfo.FINDOPPONENT_USETURN, MainApp.my.nSirTitle);
                break;
            default:
                // Any other id is used directly as a scene number.
                Ctrl.theMainApp.nScene = nNotificationID;
                break;
        }

        nNotificationID = -1;
    }
}
