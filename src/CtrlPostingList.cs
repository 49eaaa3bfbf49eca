/*
 * Shows failed posts as a scrollable list of 70-pixel rows in the middle of the game view, and
 * routes taps on it. prepare builds the scroll manager, the vertical scroll bar and the back
 * button, and locks the main command buttons. release frees the images and unlocks those buttons.
 * A press outside the background returns to scene 99. A press and release on the same row remaps
 * that row's ID and opens state 61.
 */
using UnityEngine;
using System.Collections.Generic;



public class CtrlPostingList : CtrlClipScene
{
	public bool	bRefresh;

	public List<_FailedPost>	fList = new List<_FailedPost>();

	bool				bBack					= false;
	/// <summary>
	/// Index of the row under the last press, or -1 for none; that row is drawn at half alpha while
	/// held.
	/// </summary>
	int					nPressed				= -1;


	public CtrlPostingList()
	{
	}

	~CtrlPostingList()
	{
	}

	public override void prepare()
	{
		// 게임뷰의 중앙에 배치한다
		setBounds(GameManager.cx - 355, GameManager.cy - 50 - 85, 690, 280);

		scrollMgr			= new ScrollMgr();
		scrollMgr.setBounds(x, y, w, h);

		CtrlScrollBar	ctrl_scroll_bar			= new CtrlScrollBar(new Image2D(IMG.BTNS, "qt_scroll"), new Image2D(IMG.BTNS, "qt_bar"));
		ctrl_scroll_bar.setBounds(x + w, y + 45, 32, 201);
		ctrl_scroll_bar.setNotify(new CtrlNotify(this, -1));
		ctrl_scroll_bar.bVertical	= true;
		ctrl_scroll_bar.linkScrollMgr(scrollMgr);
		addChild(ctrl_scroll_bar);

		CtrlButton	ctrl_back			= new CtrlButton(x + 690, y - 45, new Image2D(IMG.BTNS, "qt_back"));
		ctrl_back.nExpandArea			= 30;
		ctrl_back.setNotify(new CtrlNotify(this, 99));
		addChild(ctrl_back);

		// 다른 버튼들의 입력을 막는다
		CtrlMainCmdBtn.bKeyLock			= true;
	}

	public void add(TextFile txt)
	{
		fList.Add(new _FailedPost(this, txt.getIntArg(0), txt.readWholeSceneText()));
	}

	public override void release()
	{
		imgBG.destroy();

		for (int i = 0; i < fList.Count; i++)
		{
			fList[i].destroy();
		}
		fList.Clear();

		// 다른 버튼들이 반응하도록한다
		CtrlMainCmdBtn.bKeyLock = false;

		base.release();
	}

	public override void onPaint()
	{
		if (imgBG == null)
		{
			imgBG = new Image2D("P/Band/postinglist");
		}

		imgBG.draw(GameManager.cx - (int)imgBG.getWidth() / 2, GameManager.cy - (int)imgBG.getHeight() / 2, 0);

		{
			float dx, dy;

			dx = x;
			dy = y;

			for (int i = 0; i < fList.Count; i++)
			{
				// 보류된 게시물 그림
				fList[i].setAlpha(i == nPressed ? 0.5f : 1.0f);
				fList[i].draw(dx, dy - scrollMgr.yScroll);

				dy += 70;
			}

			// number of items
			scrollMgr.recalcMaxScroll(fList.Count * 70);
			scrollMgr.proc();
		}

		// scroll bar
		base.onPaint();

		procBtnNotification();
	}

	public override bool onPressed(int px, int py)
	{
		// imgBG is only created in onPaint, so a paint must run before the first press.
		if (imgBG.inBound(px, py) == false)
		{
			bBack		= true;
		}

		// 리스트가 눌려졌는지 검사
		for (int i = 0; i < fList.Count; i++)
		{
			if (fList[i].inBound(px, py))
			{
				nPressed	= i;
				break;
			}
		}

		return base.onPressed(px, py);
	}

	public override bool onReleased(int px, int py)
	{
		if (bBack)
		{
			// back to main
			Ctrl.theMainApp.nScene	= 99;
			bBack					= false;

			return true;
		}


		// 리스트가 눌려졌는지 검사
		if (nPressed >= 0)
		{
			for (int i = 0; i < fList.Count; i++)
			{
				if (i == nPressed)
				{
					if (fList[i].inBound(px, py))
					{
						// IDs at or above T_CBT shift by T_CBT + 1, IDs from T_LEVEL up to T_CBT
						// shift by T_CBT - T_LEVEL + 1, and lower IDs shift by 1; the row keeps
						// the shifted value.
						if	(fList[i].nID >= _FailedPost.T_CBT)
						{
							fList[i].nID	+= (_FailedPost.T_CBT + 1);
						}
						else if (fList[i].nID >= _FailedPost.T_LEVEL)
						{
							fList[i].nID	+= (_FailedPost.T_CBT - _FailedPost.T_LEVEL + 1);
						}
						else
						{
							fList[i].nID	+= 1;
						}

						CtrlConfirmFBShare.nType		= fList[i].nID;
						CtrlConfirmFBShare.bChangeBG	= false;
						Ctrl.theMainApp.callState(61);

						break;
					}
				}
			}

			// Cleared whether or not the release landed on the pressed row.
			nPressed		= -1;
		}

		return base.onReleased(px, py);
	}

}
