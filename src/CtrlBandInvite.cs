/*
 * Builds a 759 by 448 popup centred on screen, with a band list on the left, the selected band's
 * friends on the right, and a back button. While it is open, main command buttons are locked
 * through CtrlMainCmdBtn.bKeyLock, and release unlocks them. The child lists are painted only when
 * the app is not waiting for data. A press that starts outside the popup and is also released
 * outside it raises 9999, the same notification ID the back button uses.
 */
using System;
using LitJson;
using UnityEngine;

using Random = UnityEngine.Random;

public class CtrlBandInvite : CtrlScene 
{
	CtrlBandList		bandList;
	CtrlBandFriendList	fList;

	public bool	bKeyLock;
	bool	bBack;

	public override void prepare()
	{
		int w = 759, h = 448;
		setBounds(GameManager.cx-w/2, GameManager.cy-h/2, w, h);
		
		CtrlButton btnBack = new CtrlButton((int)x+757-50, (int)y+8, new Image2D(IMG.BTNS, "qt_back"));
		btnBack.setNotify(new CtrlNotify(this, 9999));
		btnBack.nExpandArea = 30;
		addChild(btnBack);

		
		bandList = new CtrlBandList();
		bandList.setBounds((int)x+340, (int)y+105, 90, 300);
		addChild(bandList);

		fList = new CtrlBandFriendList();
		fList.setBounds((int)x+450, (int)y+105, 282, 300);
		addChild(fList);
		
		CtrlMainCmdBtn.bKeyLock = true;
	}
	
	public		void	refresh()
	{
		// The band list's next paint then reloads the friends of its highlighted band.
		bandList.bRefreshFriends = true;
	}
	
	public override void release()
	{
		CtrlMainCmdBtn.bKeyLock = false;
		base.release();
	}

	public override void onPaint() 
	{ 
		cg.draw(-1, "Band/band_bg", x, y);
		cg.drawString(0, Ctrl.theMainApp.nBandInvitation.ToString(), x+196, y+392, exPlane.Anchor.MidCenter);
		

		if (Ctrl.theMainApp.isWaitingData() == false)
		{
			base.onPaint();
			// Shown when the game scene holds no bands at all.
			if (Ctrl.theMainApp.g_SceneMainGame.bandList.Count <= 0)
			{
				cg.drawString(0, "가입중인 밴드가 없습니다.", x+530, y+240, exPlane.Anchor.MidCenter);
			}
		}
		procBtnNotification();
	}
	
	
	public override bool onPressed(int px, int py)
	{
		// Only a press that begins outside the popup can close it.
		if (!inBound(px, py))	bBack = true;
	
		return base.onPressed(px, py);
	}
	
	public override bool onReleased(int px, int py)
	{
		if (bBack)
		{
			bBack = false;
			if (!inBound(px, py))
			{
				// Reusing the back button's ID makes a tap outside the popup behave like Back.
				nNotificationID = 9999L;
				return true;
			}
		}
		
		return base.onReleased(px, py);
	}
}
