/*
 * Lists the game scene's bands as rows, 80 pixels apart vertically or 100 horizontally, and draws
 * a highlight image over each row whose bOn is set. Building the list selects the first band and
 * raises bRefreshFriends. The next paint that reaches the highlighted row then sets
 * CtrlBandFriendList to its loading state, asks the app for that band's friends, and stores the
 * band key in the static strLastBandKey. Tapping a row clears every highlight and calls that row's
 * onSelect. The list is filled inside setBounds, so each call to setBounds appends the bands
 * again.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

using Random = UnityEngine.Random;

public class CtrlBandList : CtrlClipScene 
{
	public		bool				bRefreshFriends;
	public		static	string		strLastBandKey		= "";
	public 		List<_Band>			bandList			= new List<_Band>();
	/// <summary>
	/// Shared highlight drawn over whichever rows are flagged bOn.
	/// </summary>
	public 		Image2D				imgOn				= new Image2D("P/Band/list_band_on");
	int			nPressed			= -1;
		
	public override void setBounds(float _x, float _y, float _w, float _h) 
	{
		nScrollCamDepth = 1;
		base.setBounds(_x, _y, _w, _h);
		
		scrollMgr = new ScrollMgr();
		scrollMgr.setBounds(_x, _y, _w, _h);

		_prepareList();
				                      
		imgOn.sprite.gameObject.layer = LayerMask.NameToLayer("scroll1");
	}

	/// <summary>
	/// This overload sets the scroll direction before the list is built, because _prepareList reads
	/// bHorizontal to size the scroll range.
	/// </summary>
	public void setBounds(float _x, float _y, float _w, float _h, bool bHorizontal) 
	{
		nScrollCamDepth = 1;
		base.setBounds(_x, _y, _w, _h);
		
		this.scrollMgr			= new ScrollMgr();
		this.scrollMgr.bHorizontal = bHorizontal;
		this.scrollMgr.setBounds(_x, _y, _w, _h);

		this._prepareList();
				                      
		this.imgOn.sprite.gameObject.layer = LayerMask.NameToLayer("scroll1");
	}
	
	public virtual void _prepareList() 
	{
		for (int i=0; i<Ctrl.theMainApp.g_SceneMainGame.bandList.Count; i++)
			bandList.Add ( new _Band(this, Ctrl.theMainApp.g_SceneMainGame.bandList[i]) );
		
		// With no bands nothing is highlighted and no friend request is made.
		if (Ctrl.theMainApp.g_SceneMainGame.bandList.Count > 0)
		{
			bandList[0].bOn = true;
			bRefreshFriends = true;

			if (this.scrollMgr.bHorizontal)
			{
				// For example, 4 bands give a range of 400 horizontally or 320 vertically.
				scrollMgr.recalcMaxScroll(bandList.Count * 100);
			}
			else
			{
				scrollMgr.recalcMaxScroll(bandList.Count * 80);
			}
		}
	}
	
	public override void release() 
	{ 
		for (int i=0; i<bandList.Count; i++)			bandList[i].destroy();
		bandList.Clear();

		imgOn.destroy();
		
		base.release(); 
	}
	
	
	public override void onPaint() 
	{ 
		float xx = x, yy = y;
		
		for (int i=0; i<bandList.Count; i++)
		{
			bandList[i].setAlpha(i == nPressed ? 0.5f : 1f);

			if (this.scrollMgr.bHorizontal)
			{
				// In horizontal mode the scroll offset, still held in yScroll, shifts rows along
				// x.
				bandList[i].draw(xx-scrollMgr.yScroll, yy);
			}
			else
			{
				bandList[i].draw(xx, yy-scrollMgr.yScroll);
			}
			
			if (bandList[i].bOn)
			{
				if (this.scrollMgr.bHorizontal)
				{
					imgOn.draw(xx-scrollMgr.yScroll, yy);
				}
				else
				{
					imgOn.draw(xx, yy-scrollMgr.yScroll);
				}
				
				// The request fires once per raised flag, for whichever row is highlighted when
				// the paint loop reaches it.
				if (bRefreshFriends)
				{
					CtrlBandFriendList.nUpdate = 1;
					Ctrl.theMainApp.CallBandFriends(bandList[i].bandKey);
					strLastBandKey = bandList[i].bandKey;
					                                          
					bRefreshFriends = false;
				}
			}
			if (this.scrollMgr.bHorizontal)
			{
				xx += 100;
			}
			else
			{
				yy += 80;
			}
		}
		
		scrollMgr.proc();
		
		base.onPaint();
		procBtnNotification();
	}
	
	
	public override bool onPressed(int px, int py)
	{
		for (int i = 0; i < bandList.Count; i++)
		{
			if (bandList[i].inBound(px, py))
			{
				nPressed = i;
				break;
			}
		}
		return base.onPressed(px, py);
	}
	
	public override bool onDragged(int px, int py)
	{
		return base.onDragged(px, py);
	}
	
	public override bool onReleased(int px, int py)
	{
		if (nPressed >= 0)
		{
			for (int i = 0; i < bandList.Count; i++)
			{
				if (i == nPressed && bandList[i].inBound(px, py))
				{
					// All highlights are cleared before the tapped row's onSelect runs.
					for (int n = 0; n < bandList.Count; n++)
					{
						bandList[n].bOn = false;
					}
					bandList[i].onSelect();
					
					nPressed = -1;
					break;
				}
			}
			nPressed = -1;
		}
		return base.onReleased(px, py);
	}
}
