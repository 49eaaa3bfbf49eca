/*
 * Shows the same centred 759 by 448 invite popup, but with a single wider friend list and no band
 * list. The background image is loaded on the first paint and destroyed on release. Main command
 * buttons stay locked while the popup is open. A press that starts and ends outside the popup
 * raises the back button's ID 9999.
 */
using System;
using LitJson;
using UnityEngine;

using Random = UnityEngine.Random;

public class CtrlKakaoInvite : CtrlScene 
{
	CtrlBandFriendList	fList;

	public bool	bKeyLock;
	bool	bBack;
	private Image2D	img			= null;

	public override void prepare()
	{
		int w = 759, h = 448;
		setBounds(GameManager.cx-w/2, GameManager.cy-h/2, w, h);

		CtrlButton btnBack = new CtrlButton((int)x+757-50, (int)y+8, new Image2D(IMG.BTNS, "qt_back"));
		btnBack.setNotify(new CtrlNotify(this, 9999));
		btnBack.nExpandArea = 30;
		addChild(btnBack);
		
		fList = new CtrlBandFriendList();
		fList.setBounds((int)x+350, (int)y+105, 392, 300);
		addChild(fList);
		
		CtrlMainCmdBtn.bKeyLock = true;
	}
	
	public		void	refresh()
	{
	}
	
	public override void release()
	{
		if (img != null)		img.destroy();
		
		CtrlMainCmdBtn.bKeyLock = false;
		base.release();
	}

	public override void onPaint() 
	{ 
		// The background is created once, on the first paint, and kept until release destroys it.
		if (img == null) img = new Image2D(Ctrl.theMSR.Get(7), "invite_bg");
		
		img.draw(x, y);
		cg.drawString(0, Ctrl.theMainApp.nBandInvitation.ToString(), x+220, y+392, exPlane.Anchor.MidCenter);
		
		// The friend list is painted only when the app is not waiting for data.
		if (Ctrl.theMainApp.isWaitingData() == false)
		{
			base.onPaint();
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
