
/// <summary>
/// Lays out five main command buttons across a bar at the bottom of the screen and reports the
/// chosen one. Button IDs 1000 to 1004 are copied into nCmd and the main app's nMainCmd. A
/// highlight is drawn at the selected button unless the ID is 1000. While the static bKeyLock is
/// set, for example by an open mail list, every press, drag and release is refused.
/// </summary>
public class CtrlMainCmdBtn : CtrlScene
{    
    private float nImgZ = 150f;

    public long nCmd = -1;
    public CtrlMainCmdBtn() { }
	public static bool bKeyLock = false;
    ~CtrlMainCmdBtn() { }

    public override void prepare()
    {
        setBounds(0, GameManager.ASH-75, GameManager.ASW, 75);        
                
        int px = 0;
        for (int i = 0; i < 5; i++)  /* px 조정하면서 하드코딩으로 넣음*/
        {            
            Image2D img = new Image2D(IMG.BTNS, "mBtn" + i);
            // Each button image gets a z slightly lower than the last; the background sits 1 above
            // the final value and the highlight just below it.
            img.setZ(nImgZ -= 0.00001f);
            CtrlButton btn = new CtrlButton(x + 20 + px, y + 5, img);
            // Buttons sit at x+20, +250, +410, +570 and +730, since the first gap is 230 and the
            // rest are 160.
            px +=  (i == 0 ? 230: 160);
            btn.setNotify(new CtrlNotify(this, 1000 + i));
            addChild(btn);
        }        
    }    
    public override void onPaint()
    {
        Image2D imgBg = cg.find(IMG.BTNS, "mBtnBG");
        imgBg.draw(x, y , 0).setZ(nImgZ + 1);

        // Every button's y is reset to the bar's y plus 5 on each frame.
        foreach (Ctrl c in child) c.y = y + 5;
        /////////////////////////////////////////////////////////////
        base.onPaint();
        /////////////////////////////////////////////////////////////
        if (nCmd >= 1000)
        {
            Image2D imgEff = cg.find(IMG.BTNS, "mBtnEff");
            if (nCmd == 1000)
            {
                imgEff.hide();
            }
            else
            {
                CtrlButton ctrl = (CtrlButton)getChildByID((int)nCmd);
                // The highlight is drawn only while the button is at full scale, not during its
                // press scale.
                if (ctrl != null && ctrl.fBtnScale == 1.0f)
                    imgEff.draw(ctrl.x + ctrl.w / 2, ctrl.y + ctrl.h / 2, exPlane.Anchor.MidCenter).setZ(nImgZ - 0.00001f);
            }
        }
        /////////////////////////////////////////////////////////////
        procBtnNotification();
        /////////////////////////////////////////////////////////////
    }
    public override void procBtnNotification()
    {
        if (nNotificationID < 0) return;
        // Each notification sets both the local and the app-wide command, then is cleared.
        Ctrl.theMainApp.nMainCmd = nCmd = nNotificationID;
        nNotificationID = -1;
    }
    ////////////////////////////////////////////////
    public override bool onPressed(int px, int py) { if (bKeyLock) return false; return base.onPressed(px, py); }
    public override bool onDragged(int px, int py) { if (bKeyLock) return false; return base.onDragged(px, py); }
    public override bool onReleased(int px, int py) { if (bKeyLock) return false; return base.onReleased(px, py); }
    ////////////////////////////////////////////////    
}
