/*
 * Shows a scrollable list of the selected band's friends at 65 pixels per row, and turns a tap on
 * a row into an invite. The static nUpdate drives painting. At 1 the list draws only a dimmed
 * overlay with an animated "Loading" label. At 2 it rebuilds its rows from the game scene's
 * bandFriends on the next paint and resets the flag to 0. One more row becomes visible each frame
 * through nCount. A press records the row under the finger, and the release acts only if it ends
 * on that same row.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Random = UnityEngine.Random;

public class CtrlBandFriendList : CtrlClipScene
{
	public		bool				bRefreshFriends;
	public		static int			nUpdate			= 0;
	public		List<_BandFriend>	fList			= new List<_BandFriend>();
	/// <summary>
	/// Number of rows drawn so far; it grows by one each paint until it reaches fList.Count, and
	/// touches are tested only against these rows.
	/// </summary>
	int			nCount;
	Image2D		imgWait;
	MSFont		txtWait			= new MSFont("");
	float tm;
	/// <summary>
	/// Index of the row under the current press, or -1 when no press is pending.
	/// </summary>
	int			nPressed		= -1;

	public override void setBounds(float _x, float _y, float _w, float _h)
	{
		nScrollCamDepth = 2;
		base.setBounds(_x, _y, _w, _h);

		scrollMgr = new ScrollMgr();
		scrollMgr.setBounds(_x, _y, _w, _h);
	}
	
	public virtual void _prepareList() 
	{
		// Resetting to zero makes a rebuilt list appear again one row per frame.
		nCount = 0;
		
		// In the band app only friends who are not yet app members are listed; otherwise every
		// friend is.
		if (def.isBandApp())
		{
			for (int i = 0; i < Ctrl.theMainApp.g_SceneMainGame.bandFriends.Count; i++)
			{
				if (Ctrl.theMainApp.g_SceneMainGame.bandFriends[i].bIsAppMember == false) 
				{
					fList.Add ( new _BandFriend(this, Ctrl.theMainApp.g_SceneMainGame.bandFriends[i]) );
				}
			}
		}
		else
		{
			for (int i=0; i<Ctrl.theMainApp.g_SceneMainGame.bandFriends.Count; i++)
				fList.Add ( new _BandFriend(this, Ctrl.theMainApp.g_SceneMainGame.bandFriends[i]) );
		}
				
		// The scroll range follows the 65-pixel row height, so 10 friends give 650.
		scrollMgr.recalcMaxScroll(fList.Count * 65);
		
		// Clearing the flag stops onPaint from rebuilding again on the next frame.
		nUpdate = 0;
	}
	
	public		void	_release()
	{
		for (int i=0; i<fList.Count; i++) {
			if (fList[i] == null)	continue;
			fList[i].destroy();
			fList[i] = null;
		}
		fList.Clear();
		
		// The overlay pieces are only hidden here so a rebuild can reuse them; release destroys
		// them.
		if (imgWait != null)			imgWait.hide();
		if (txtWait != null)			txtWait.hide();
	}
	
	public override void release() 
	{ 
		_release();

		if (imgWait != null)			imgWait.destroy();
		if (txtWait != null)			txtWait.destroy();
		
		base.release(); 
	}
	
	
	public override void onPaint() 
	{
		if (nUpdate == 1)
		{
			if (imgWait == null)		imgWait = Image2D.createEmpty((int)w, (int)h);
			imgWait.setColor(0x80000000);
			
			add2Clip(imgWait);
			add2Clip(txtWait);

			imgWait.draw(x, y, 0).setZ(-2);

			tm += Time.deltaTime*2;
			// tm grows by 2 per second, so nDots cycles through 0 to 3 dots every 2 seconds.
			int nDots = (int) (tm % 4);
			
			string strLoading = "Loading";
			for( int i = 0 ; i < nDots ; i++ )
				strLoading += ".";

			txtWait.drawString(strLoading, x+w/2, y+h/2, exPlane.Anchor.MidCenter).setZ(-2.1f);
			return;
		}
		else if (nUpdate == 2)
		{
			// Old rows are destroyed first because _prepareList appends to fList.
			_release();
			_prepareList();
		}

		float xx = x,
			  yy = y;

		if (nCount < fList.Count) nCount++;

		for (int i = 0; i < nCount; i++)
		{
			// The pressed row is drawn at half alpha as press feedback.
			fList[i].setAlpha(i == nPressed ? 0.5f : 1f);
			fList[i].draw(xx, yy - scrollMgr.yScroll);
			yy += 65;	
		}
		
		scrollMgr.proc();
		base.onPaint();
		procBtnNotification();
	}
	
	
	public override bool onPressed(int px, int py)
	{
		for (int i = 0; i < nCount; i++)
		{
			if (fList[i].inBound(px, py))
			{
				nPressed = i;
				break;
			}
		}
		
		return base.onPressed(px, py);
	}
	
	public override bool onReleased(int px, int py)
	{
		if (nPressed >= 0)
		{
			for (int i = 0; i < fList.Count; i++)
			{
				// The invite proceeds only if the release lands on the pressed row and that row
				// allows messages.
				if (i == nPressed && fList[i].bMsgAllowed && fList[i].inBound(px, py))
				{
					nSelected = nPressed;

					Ctrl.theMainApp.callState(71,false);
					Ctrl.theMainApp.strInviteName = fList[i].strName;
					if (def.isBandApp())
					{
						// The band app drops a five-character prefix from the key, other builds
						// drop three.
						Ctrl.theMainApp.strInviteUserKey = fList[i].userKey.Substring(5);
					}
					else
					{
						Ctrl.theMainApp.strInviteUserKey = fList[i].userKey.Substring(3);
					}
					
					nPressed = -1;
					
					break;
				}
			}
			// Also cleared when the release misses, so the press highlight never lingers.
			nPressed = -1;
		}
		return base.onReleased(px, py);
	}
}
