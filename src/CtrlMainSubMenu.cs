/// <summary>
/// Shows one submenu chosen by the constructor's type, reading the button count and each button's
/// image name from scene nType of the "SubMenu" text. prepare picks the music, lays the buttons 300
/// apart and slides them up with staggered delays. Once the last one stops, onPaint tries the
/// type's tutorial, and otherwise shows a banner ad once on markets 4 and 8 for users without a
/// purchase; release hides it again. A click sets MainApp.nScene to the button's ID and clears
/// nMainSubMenu.
/// </summary>
public class CtrlMainSubMenu : CtrlScene
{
    int nType;
    int nBtnCnt;
    int nBtnIDBase;
    bool bShowADS = true;

    public CtrlMainSubMenu(int type)
    {
        nType = type;
    }
    ~CtrlMainSubMenu()
    {
    }

    public override void prepare()
    {
        setBounds(0, 0, GameManager.ASW, GameManager.ASH);

        int indent = 0;

        Ctrl.theText.open("SubMenu");
        Ctrl.theText.readScene(nType);

        // The first argument is the count, and each button then reads the next line as its image
        // name. For 3 buttons, indent is (900 - 50) / 2 = 425, so x runs cx - 425, cx - 125, cx +
        // 175.
        nBtnCnt = Ctrl.theText.getIntArg(0);
        indent = nBtnCnt * 300 - 50;
        indent /= 2;

        // IDs are (nType + 1) * 100 plus the index, for example 300 to 302 for type 2, and they
        // become scene numbers.
        nBtnIDBase = (nType + 1) * 100;

        switch (nType)
        {
            case 2:
            case 3:
                Ctrl.theSoundMgr.playBG("BGM_dictionary");
                break;
            default:
                Ctrl.theMainApp.playBG();
                break;
        }

        Ctrl.theMainApp.drawCityBG();

        if (def.MARKET == 4 && MainApp.my.bPurchased == false)
        {
            for (int i = 0; i < nBtnCnt; i++)
            {
                Image2D pImg = Image2D.createEmpty(280, 400);
                pImg.setZ(153.0f);
                pImg.setTexture(Ctrl.theMSR.Get(MSR.S_2), Ctrl.theText.readNextLine().Trim());
                CtrlButton pBtn = new CtrlButton(GameManager.cx - indent + i * 300, y + 85 + 500, pImg);
                pBtn.prepareMove(0, -550, 0, 35, 1550, i * 40);
                pBtn.setNotify(new CtrlNotify(this, nBtnIDBase + i));
                addChild(pBtn);
            }
        }
        else
        {

            for (int i = 0; i < nBtnCnt; i++)
            {
                CtrlButton pBtn = new CtrlButton(GameManager.cx - indent + i * 300, y + 85 + 500, new Image2D(Ctrl.theMSR.Get(MSR.S_2), Ctrl.theText.readNextLine().Trim()));
                pBtn.prepareMove(0, -535, 0, 35, 1550, i * 40);
                pBtn.setZ(153.0f);
                pBtn.setNotify(new CtrlNotify(this, nBtnIDBase + i));
                addChild(pBtn);
            }
        }

        onPaint();
    }


    public override void release()
    {
        if (def.MARKET == 4 || def.MARKET == 8)
        {
            if (!MainApp.my.bPurchased)
            {
                GameManager.CallAndroidFunc("ShowBanner", new object[] { false, (int)(75 * GameManager.yScale) });
            }
        }

        base.release();
    }


    public override void onPaint()
    {
        Ctrl.theMainApp.drawCityBG();
        Ctrl.theMainApp.drawMyStatus();

        // Waits on the last button, which starts last; the cast needs at least one button.
        if (!((CtrlButton)getChildByID(nBtnIDBase + nBtnCnt - 1)).isMoving())
        {
            // tutorial
            bool bShow = false;
            if (nType < 2)
                bShow = Ctrl.theMainApp.LoadTutorial(nType + 1);
            if (!bShow && bShowADS)
            {
                if (def.MARKET == 4 || def.MARKET == 8)
                {
                    if (!MainApp.my.bPurchased)
                    {
                        GameManager.CallAndroidFunc("ShowBanner", new object[] { true, (int)(75 * GameManager.yScale) });
                    }
                }
                // Cleared even when no banner applies, so the ad is tried only once; while a
                // tutorial shows, the attempt repeats on later paints.
                bShowADS = false;
            }
        }
        base.onPaint();

        procBtnNotification();
    }

    public override void procBtnNotification()
    {
        if (nNotificationID < 0) return;
        if (nNotificationID != 10) Ctrl.theMainApp.hideMyStatus(false);

        Ctrl.theMainApp.nScene = nNotificationID;
        Ctrl.theMainApp.nMainSubMenu = -1;
        nNotificationID = -1L;
    }

}
