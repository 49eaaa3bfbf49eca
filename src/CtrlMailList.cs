/*
 * Shows mail rows in a scrolling grid inside a clip area and turns touches into notifications. A
 * press and release on the same row with little vertical movement selects that mail. The mail ID
 * goes into a static field and notification 100 is raised. A press and release both outside the
 * window raise 99, and the receive-all button raises 101. The main command bar stays locked from
 * prepare until release.
 */
using System;
using System.Collections.Generic;

public class CtrlMailList : CtrlScene
{
    /// <summary>
    /// Static, so the selected mail ID can be read without a reference to this list.
    /// </summary>
    public static long nSelectedMailID = 0;

    public List<MailRow> list = new List<MailRow>();
    /// <summary>
    /// Set when a press lands outside the window; the window closes only if the release also lands
    /// outside.
    /// </summary>
    private bool bBack = false;

    public bool bDrawArrow = true;  // 글 보여주기 형태에서는 화살표 안출력해야함.   
     
    // 리스트는 스크롤바인데, 움직이는 것은 창전체라서 스크롤, 클립을 따로 가지고 움직이게 한다.
    public CtrlClipScene clipScene = new CtrlClipScene();
    
	/// <summary>
	/// Index of the row under the current press, or -1; yPressed keeps the press height for the tap
	/// check.
	/// </summary>
	private int nPressed = -1;
	private int yPressed;

    //-----------------------------------------------------------
    public CtrlMailList() { }
    ~CtrlMailList() { }
    public override void prepare()
    {        
        int width = 757;
        int height = 446;
        setBounds(GameManager.cx - (width / 2), GameManager.cy - (height / 2) - 10, width, height);
        // The clip area starts 85 below the window top and is 60 narrower and 120 shorter than the
        // window.
        clipScene.setBounds(GameManager.cx - (width / 2), GameManager.cy - (height / 2) - 10 + 85, width - 60, height - 120);
        initScale(new Image2D("P/Mail"), 0.5f, 200L);

        scrollMgr = new ScrollMgr();
        // Scrolling is bounded by the clip area, and the scroll bar drives the same manager.
        scrollMgr.setBounds(clipScene);
        CtrlScrollBar scrollBar = new CtrlScrollBar(new Image2D(IMG.BTNS, "mail_scroll"), new Image2D(IMG.BTNS, "qt_bar"), 0);
        scrollBar.setBounds(x + width - 50, y + 60 + 35 + 15, 32, 278);
        scrollBar.setNotify(new CtrlNotify(this, -1));
        scrollBar.bVertical = true;
        scrollBar.linkScrollMgr(scrollMgr);
        addChild(scrollBar);

        CtrlButton ctrlRcvAll = new CtrlButton(x + 757 - 175, y + 50, new Image2D(IMG.BTNS, "mail_recvAll"));
        ctrlRcvAll.setNotify(new CtrlNotify(this, 101));
        addChild(ctrlRcvAll);

        CtrlButton ctrlBack = new CtrlButton(x + 757 - 50, y + 8, new Image2D(IMG.BTNS, "qt_back"));
        ctrlBack.nExpandArea = 30; 
        ctrlBack.setNotify(new CtrlNotify(this, 99));
        addChild(ctrlBack);

        // Locks the bottom command bar until release unlocks it.
        CtrlMainCmdBtn.bKeyLock = true;
    }
    //-----------------------------------------------------------
    public override void release()
    {
        CtrlMainCmdBtn.bKeyLock = false;
        removeMail();
        clipScene.release();
        base.release();
    }
    //-----------------------------------------------------------
    public void addMail(long nMailID, string strSender, string strContent, int nType, int nReward, int nRead, int nExpiredTime)
    {
        MailRow row = new MailRow(this, nMailID, strSender, strContent, nType, nReward, nRead, nExpiredTime);
        list.Add(row);
    }
    //--------------------------------------------------
    public void removeMail()
    {
        // Clears the clip scene's texts as well as destroying the rows.
        clipScene.clearTexts();
        for (int i = 0; i < list.Count; i++) { list[i].destroy(); }
        list.Clear();
    }
    //--------------------------------------------------
    public override void onPaint()
    {
        if (bPrepare)
        {
            float xOff = this.x + 30;
            float x = xOff, y = clipScene.y;
            int nW = 0, nH = 0;
            for (int i = 0; i < list.Count; i++)
            {
                // Every row is laid out with the first row's size. Rows run left to right 15 apart
                // and wrap when the next would pass the right edge. y grows by the row height plus
                // 10, except after the last row.
                if (i == 0) { nW = list[i].getW(); nH = list[i].getH(); }
                list[i].setAlpha(i == nPressed ? 0.5f : 1f);
                list[i].draw(x, y - scrollMgr.yScroll);
                x += nW + 15;                
                if (x + nW > this.x + this.w) 
                {
                    x = xOff;
                    if (i + 1 != list.Count) y += nH + 10;
                }
            }
            clipScene.onPaint();
            if(list.Count <= 0)
                cg.drawString(0, def.getString(defText.Type.EMPTY), GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter);
            // The scroll range is the last row line's top offset plus one row height.
            scrollMgr.recalcMaxScroll(y - clipScene.y + nH);
            scrollMgr.proc();
            // Receive-all is shown only while there is mail.
            getChildByID(101).bVisible = list.Count > 0;            
        }
        base.onPaint();
        procBtnNotification();        
    }
    //--------------------------------------------------
    public override bool onPressed(int px, int py)
    {
        // A press on a row shown in the clip area dims that row until release; it goes on to the
        // scroll manager and the buttons, so a drag from a row scrolls the list.
        for (int i = 0; i < list.Count; i++) { if (clipScene.inBound(px, py) && list[i].inBound(px, py)) { nPressed = i; yPressed = py; break; } }
        if (clipScene != null && clipScene.onPressed(px, py)) return true;
        if (!inBound(px, py)) bBack = true;
        return base.onPressed(px, py);
    }
    //-----------------------------------------
    public override bool onDragged(int px, int py)
    {
        if (clipScene != null && clipScene.onDragged(px, py)) return true;
        return base.onDragged(px, py);
    }
    //-----------------------------------------
    public override bool onReleased(int px, int py)
    {
		// The pressed row is cleared on every release, matched or not.
		if(nPressed >= 0)
		{
			for(int i=0; i<list.Count; i++)
			{
				// The mail is selected only if the release lands on the same row that was pressed,
				// less than 10 from the press height (a drag scrolls the list instead).
				if(i == nPressed && list[i].inBound(px, py) && Math.Abs(py - yPressed) < 10)
				{
                    nNotificationID = 100;                
					nSelectedMailID = list[i].nMailID;
					nPressed = -1;
					break;
				}
			}
			nPressed = -1;
		}
        if (clipScene != null && clipScene.onReleased(px, py)) return true;  //이 줄의 하단에는 onRelease가 클립영역 안인경우 반영되도록..
        // Reached only when the clip scene did not consume the release.
        if (bBack)
        {
            bBack = false;
            if (!inBound(px, py)) { nNotificationID = 99; return true; }
        }
        return base.onReleased(px, py);
    }
}
