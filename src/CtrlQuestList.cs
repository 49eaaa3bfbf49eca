/*
 * Shows a popup with a scrollable list of quest rows. Each row is built from an ID, a title, a
 * subtitle and the first six integer arguments of a TextFile. Callers refresh the list by calling
 * beginAdd, then addQuest for each quest, then endAdd, which drops every row that was not touched
 * in between. onPaint stacks the rows 85 pixels apart, shifted by the scroll offset. onPressed and
 * onReleased share nPressed to turn a tap into a notification: 100 plus the quest ID for a row's
 * button, 10000 plus its hotkey for its objective, or 99 for a tap outside the margin.
 * CtrlMainCmdBtn.bKeyLock stays true from prepare until release.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CtrlQuestList : CtrlScene
{
	public int nType;
	private bool bBack;
	List<QuestRow> list = new List<QuestRow>();
	public CtrlClipScene clipScene = new CtrlClipScene();
	
	/// <summary>
	/// Captured when the object is constructed, so it starts equal to the focus quest at that
	/// moment.
	/// </summary>
	public int nNewFocusQuest = MainApp.my.nFocusQuest;

	public CtrlQuestList(int nType)
	{
		this.nType = nType;

	}
	
	~CtrlQuestList() {
	}

	private Rect margin = Rect.MinMaxRect(0,0, 0,0);
	
	public override void prepare()
	{
		// The panel is 840 by 400 and centred horizontally. The row area starts 50 in and 100 down
		// from its corner and is 757 by 340, and the clip scene is 80 shorter, giving 260.
		int w = 840-83, h = 340;
		setBounds(GameManager.cx - 420, GameManager.cy - 225, 840, 400);
		margin.Set(x + 50, y + 100, w, h);
		clipScene.setBounds((int)margin.x, (int)margin.y, (int)margin.width, (int)margin.height - 80);

		imgBG = new Image2D("P/cr1").forceSize(840, 400);
		
		// The scroll track is 120 shorter than the margin, which makes it 220 tall.
		addScroll((int)margin.width, (int)margin.height - 120);
		CtrlMainCmdBtn.bKeyLock = true;
	}
	
	public virtual void addScroll(int pw, int ph)
	{
		scrollMgr = new ScrollMgr();
		scrollMgr.setBounds(clipScene);
		
		CtrlScrollBar scrollBar = new CtrlScrollBar(Image2D.createEmpty(8, ph).setColor(0x80000000), new Image2D(IMG.BTNS, "qt_bar"), 0);
		scrollBar.setBounds((int)margin.xMax - 50, (int)margin.y + 15, 8, ph);
		scrollBar.setNotify(new CtrlNotify(this, -1));
		scrollBar.bVertical = true;
		scrollBar.linkScrollMgr(scrollMgr);
		addChild(scrollBar);
	}
	
	public void addQuest(int nID, string strTitle, string subTitle, TextFile txt)
	{
		// A row with the same ID is rebuilt in place and moved to the end, so display order
		// follows the order of the latest adds rather than the order first seen.
		QuestRow qr = list.Find(delegate(QuestRow obj) {return obj.nID == nID;});
		if (qr != null) {
			qr.Rebuild(nID, strTitle, subTitle, txt.getIntArg(0), txt.getIntArg(1), txt.getIntArg(2), txt.getIntArg(3), txt.getIntArg(4), txt.getIntArg(5));
			list.Remove(qr);
			list.Add(qr);
		}
		else
			list.Add(new QuestRow(this, nID, strTitle, subTitle, txt.getIntArg(0), txt.getIntArg(1), txt.getIntArg(2), txt.getIntArg(3), txt.getIntArg(4), txt.getIntArg(5)));
	}

	public void beginAdd()
	{
		// Clears the flag on every row so that endAdd can tell which rows this batch re-added.
		foreach (QuestRow qr in list)
			if (qr != null)
				qr.bModified = false;
	}
	
	public void endAdd()
	{
		// Iterates over a copy, because removing from the list inside a foreach over the list
		// itself would throw.
		foreach (QuestRow qr in list.ToArray())
			if (qr != null && qr.bModified == false)
			{
				list.Remove(qr);
				qr.destroy();
			}
	}
	
	public void removeQuest()
	{
		for (int i = 0;i < list.Count;i++)
		{
			if (list[i] != null)
				list[i].destroy();
			
			list[i] = null;
		}
		list.Clear();
	}
	
	public override void release()
	{
		CtrlMainCmdBtn.bKeyLock = false;
		// Rows are destroyed before the clip scene and the base class are released.
		removeQuest();
		clipScene.release();
		base.release();
	}
	
	public override void onPaint()
	{
		cg.fillScreen(0xc0000000);
		
		// draw quest
		
		float xx = margin.x + 15, yy, by = yy = clipScene.y;
		// Row i is drawn at clipScene.y + 85*i minus the scroll, and the pressed row is drawn at
		// half alpha. For example, three rows give a content height of 255 for recalcMaxScroll.
		for (int i = 0;i < list.Count;i++)
		{
			list[i].setAlpha(i == nPressed ? 0.5f : 1f);
			if (scrollMgr != null)
				list[i].draw(xx, yy - scrollMgr.yScroll);
			else
				list[i].draw(xx, yy);
			yy += 85;
		}
		clipScene.onPaint();

		if (scrollMgr != null)
		{
			scrollMgr.recalcMaxScroll(yy - by);
			scrollMgr.proc();
		}

		base.onPaint();
		procBtnNotification();
	}

	public override bool inBound(int px, int py)
	{
		return margin.Contains(new Vector2(px, py));
	}

	private int nSelTab = -1;
	private int nPressed = -1;
	public override bool onPressed(int px, int py)
	{
		int nHit = 0;
		
		// A nonzero hit records the row. A positive hit consumes the press at once, while a
		// negative hit records it and then lets the clip scene and the base class see the press.
		for (int i = 0;i < list.Count;i++)
			if ((nHit = list[i].inBound(px, py)) != 0)
			{
				nPressed = i;

				if (nHit > 0)
					return true;	// quest info

				break;
			}
		
		if (clipScene != null && clipScene.onPressed(px, py))
			return true;
		
		// A press outside the margin arms bBack. The popup closes only if the release is also
		// outside the margin.
		if (!inBound(px, py) && nSelTab < 0)
			bBack = true;
		

		return base.onPressed(px, py);
	}
	
	public override bool onDragged(int px, int py)
	{
		if (clipScene != null && clipScene.onDragged(px, py))
			return true;

		return base.onDragged(px, py);
	}
	
	public override bool onReleased(int px, int py)
	{
		if(nPressed >= 0)
		{
			for (int i = 0;i < list.Count;i++)
			{
				int nHit = list[i].inBound(px, py);
				// Only a release on the same row that was pressed counts. Hit 1 is the button, hit
				// 2 is the objective, and -1 stops the search.
				if( i == nPressed )				// 눌린 퀘스트
				{
					if (nHit == 1) 				// 버튼 누름
					{
						nNotificationID = 100 + list[i].nID;
						MainApp.refreshQuest();
						break;
					}
					else if (nHit == 2) 			// 퀘스트 목표 누름
					{
						MyDebug.Log("[DEBUG] CtrlQuestList >> onReleased() >> hotkey >> " + list[i].nHotKey);
						// Type 0 uses the raw quest ID, and any other type adds 100000, so ID 42
						// in type 1 becomes 100042. Tapping the current focus again sends -99 and
						// leaves nFocusQuest unchanged.
						nNewFocusQuest = nType == 0 ? list[i].nID : list[i].nID + 100000;
						nNotificationID = 10000 + list[i].nHotKey;
						
						if( nNewFocusQuest != MainApp.my.nFocusQuest ) {
							MainApp.my.nFocusQuest = nNewFocusQuest;
							theMainApp.SVR_ReqQuest(MainApp.ReqQuest.FOCUS, MainApp.my.nFocusQuest);
						}
						else {
							theMainApp.SVR_ReqQuest(MainApp.ReqQuest.FOCUS, -99);
						}
						break;
					}
					else if (nHit == -1)
						break;
				}
			}
			
			nPressed = -1;
		}
		if (clipScene != null && clipScene.onReleased(px, py))
			return true;
		
		if (bBack)
		{
			bBack = false;
			if (!inBound(px, py))
			{
				nNotificationID = 99;
				return true;
			}
		}

		return base.onReleased(px, py);
	}
}
