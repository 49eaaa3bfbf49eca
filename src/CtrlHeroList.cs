/*
 * Shows the app's hero cards as a scrolling grid and turns taps on them into selection or pick
 * callbacks. Each entry of Ctrl.theMainApp.heroList is wrapped in a HeroCardS, and the wrappers
 * are kept in hList. onPaint lays the cards out in rows, hides the filtered ones and gives the
 * resulting content height to scrollMgr. A tap is recorded by onPressed, cancelled by vertical
 * drag in onDragged, and turned into a selection in onReleased. setBounds has to be called before
 * painting or input, because it creates scrollMgr and fills the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CtrlHeroList : CtrlClipScene
{
	public bool bDrawArrow = true;

	public bool bDrawEntry = true;

	public bool bDrawMaterial = true;

	/// <summary>
	/// When nonzero, a drag that pickMgr reports as a pick fires cbPick; when zero, picks are never
	/// reported.
	/// </summary>
	public int nEnablePick;

	/// <summary>
	/// Seconds into the half-second blink cycle of the scroll arrows.
	/// </summary>
	private float fTm;

	public List<HeroCardS> hList = new List<HeroCardS>();

	public HeroCardS pCur;

	public PickMgr<HeroCardS> pickMgr = new PickMgr<HeroCardS>();

	/// <summary>
	/// Y of the last press, so onDragged can tell a scroll drag from a tap.
	/// </summary>
	private int oy;

	private cb_onSelHero cbSel;

	private cb_onPickHero cbPick;

	public CtrlHeroList()
	{
	}

	~CtrlHeroList()
	{
	}

	public override void setBounds(float x, float y, float w, float h)
	{
		base.setBounds(x, y, w, h);
		// A new ScrollMgr is created on every call, which discards any previous scroll position.
		this.scrollMgr = new ScrollMgr();
		this.scrollMgr.setBounds(x, y, w, h);
		// _prepareList appends to hList without clearing it; rebuild clears the list before
		// calling it.
		this._prepareList();
	}

	public void preSorting()
	{
		// The app's hero list is sorted only when a refresh was requested and a sort type is set.
		// The flag is cleared afterwards, so each request sorts once.
		if (MainApp.bRefreshSorting && MainApp.my.nSortingType >= 0)
		{
			MyDebug.Log(">>>>> preSorting:" + MainApp.my.nSortingType);
			Ctrl.theMainApp.sortCard(MainApp.my.nSortingType);
			MainApp.bRefreshSorting = false;
		}
	}

	public virtual void _prepareList()
	{
		this.preSorting();
		for (int i = 0; i < Ctrl.theMainApp.heroList.Count; i++)
		{
			this.hList.Add(new HeroCardS(this, Ctrl.theMainApp.heroList[i], false));
		}
	}

	public void selectedCurCard(long UID)
	{
		// Only the first card with a matching UID is selected. If no card matches, pCur is left
		// unchanged.
		for (int i = 0; i < this.hList.Count; i++)
		{
			if (this.hList[i].hc.UID == UID)
			{
				this.pCur = this.hList[i];
				break;
			}
		}
	}

	public void removeCard(long UID)
	{
		for (int i = 0; i < this.hList.Count; i++)
		{
			if (this.hList[i].hc.UID == UID)
			{
				this.hList[i].destroy();
				this.hList.RemoveAt(i);
				break;
			}
		}
	}

	public void resetChecked()
	{
		for (int i = 0; i < this.hList.Count; i++)
		{
			this.hList[i].resetCheck();
		}
	}

	public int countChecked()
	{
		int nCount = 0;
		for (int i = 0; i < this.hList.Count; i++)
		{
			if (this.hList[i].bChecked)
			{
				nCount++;
			}
		}
		return nCount;
	}

	public string getCheckedList()
	{
		string strList = string.Empty;
		for (int i = 0; i < this.hList.Count; i++)
		{
			if (this.hList[i].bChecked)
			{
				object objList = strList;
				// Each checked UID is appended with a trailing "^". For example, checked UIDs 5
				// and 9 give "5^9^", which is trimmed to "5^9" below. With nothing checked the
				// result stays empty.
				strList = string.Concat(new object[]
				{
					objList,
					this.hList[i].hc.UID,
					"^"
				});
			}
		}
		if (strList.Length > 0)
		{
			strList = strList.Substring(0, strList.Length - 1);
		}
		return strList;
	}

	public int getSellPrice()
	{
		int nPrice = 0;
		for (int i = 0; i < this.hList.Count; i++)
		{
			if (this.hList[i].bChecked)
			{
				nPrice += Ext.getCardSellPrice(this.hList[i].hc);
			}
		}
		return nPrice;
	}

	public virtual void rebuild(bool bPreserve)
	{
		// uid stays -1 when the selection is not preserved, so the search after rebuilding is
		// skipped.
		long uid = -1;
		if (bPreserve && this.pCur != null)
		{
			uid = this.pCur.hc.UID;
		}
		for (int i = 0; i < this.hList.Count; i++)
		{
			this.hList[i].destroy();
		}
		this.hList.Clear();
		this._prepareList();
		bool bFound = false;
		if (uid >= 0L)
		{
			for (int j = 0; j < this.hList.Count; j++)
			{
				if (uid == this.hList[j].hc.UID)
				{
					this.pCur = this.hList[j];
					bFound = true;
					break;
				}
			}
		}
		// If the old card is gone, or preservation was not asked for, selection falls back to the
		// first card.
		if (!bFound && this.hList.Count > 0)
		{
			this.pCur = this.hList[0];
		}
	}

	public override void release()
	{
		for (int i = 0; i < this.hList.Count; i++)
		{
			this.hList[i].destroy();
		}
		this.hList.Clear();
		base.release();
	}

	public override void onPaint()
	{
		float xStart = this.x + 2f;
		float yStart = this.y;
		float yRow = yStart;
		float xCell = xStart;
		int nCardW = 0;
		int nCardH = 0;
		int nShown = 0;
		int nCol = 0;
		int i = 0;
		while (i < this.hList.Count)
		{
			if (i == 0)
			{
				// Every cell uses the first card's size, even when that card is filtered out.
				nCardW = (int)this.hList[i].getW();
				nCardH = (int)this.hList[i].getH();
			}
			float alpha = (this.pickMgr.pPress != null && this.hList[i] == this.pickMgr.pPress.Data) ? 0.5f : 1f;
			this.hList[i].setAlpha(alpha);
			// Cards filtered out by bDrawEntry or bDrawMaterial take no cell. The card being
			// dragged keeps its cell but is hidden.
			if (!this.bDrawEntry && this.hList[i].hc.getEntry() > 0)
			{
				this.hList[i].hide();
			}
			else if (!this.bDrawMaterial && this.hList[i].hc.bMaterial)
			{
				this.hList[i].hide();
			}
			else
			{
				if (this.pickMgr.pPick == null || this.pickMgr.pPick.Data != this.hList[i])
				{
					this.hList[i].draw(xCell, yRow - this.scrollMgr.yScroll);
				}
				else
				{
					this.hList[i].hide();
				}
				xCell += (float)nCardW + 20f;
				// Wrap example: with x=0, w=500 and cards 100 wide, the cells sit at 2, 122, 242
				// and 362. After the fourth, xCell becomes 482, and 482+100 exceeds 500, so the
				// row wraps.
				if (xCell + (float)nCardW > this.x + this.w)
				{
					nCol = 0;
					xCell = xStart;
					// No new row is started after the last card, so the height is not padded.
					if (i + 1 != this.hList.Count)
					{
						yRow += (float)nCardH + 10f;
					}
				}
				else
				{
					nCol++;
				}
				nShown++;
			}
			i++;
		}
		// If the last card is hidden and an earlier visible card already wrapped the row, that
		// empty trailing row is taken back out of the height.
		if (this.hList.Count > 0 && !this.hList[this.hList.Count - 1].isShow() && nCol == 0 && this.pickMgr.pPick == null)
		{
			yRow -= (float)nCardH + 10f;
		}
		this.scrollMgr.recalcMaxScroll(yRow - yStart + (float)nCardH);
		this.scrollMgr.proc();
		this.drawArrow();
		base.onPaint();
		this.procBtnNotification();
	}

	private void drawArrow()
	{
		if (!this.bDrawArrow)
		{
			return;
		}
		this.fTm += Time.deltaTime;
		// Across the 0.5 s cycle, the arrows show for the first 0.25 s and are hidden for the next
		// 0.25 s, which makes them blink. Each arrow is shown only when scrolling in its direction
		// is possible.
		if (this.fTm < 0.5f)
		{
			Image2D imgUp = this.cg.find(IMG.BTNS, "up");
			imgUp.setZ(this.z - 1f);
			Image2D imgDown = this.cg.find(IMG.BTNS, "down");
			imgDown.setZ(this.z - 1f);
			if (this.fTm < 0.25f)
			{
				if (this.scrollMgr.isTop())
				{
					imgUp.hide();
				}
				else
				{
					imgUp.draw(this.x + this.w / 2f, this.y - 5f, exPlane.Anchor.BotCenter, 0);
				}
				if (this.scrollMgr.isBottom())
				{
					imgDown.hide();
				}
				else
				{
					imgDown.draw(this.x + this.w / 2f, this.y + this.h + 5f, exPlane.Anchor.TopCenter, 0);
				}
			}
			else
			{
				imgUp.hide();
				imgDown.hide();
			}
		}
		else
		{
			this.fTm = 0f;
		}
	}

	/// <summary>
	/// Hook for subclasses. Returning true stops a press on that card from registering.
	/// </summary>
	public virtual bool isSelectedHero(HeroCardS h)
	{
		return false;
	}

	public override bool onPressed(int px, int py)
	{
		if (this.inBound(px, py))
		{
			for (int i = 0; i < this.hList.Count; i++)
			{
				// Only the first visible card under the point is pressed. oy is recorded even for
				// presses outside the list.
				if (this.hList[i].inBound(px, py) && this.hList[i].isShow())
				{
					if (!this.isSelectedHero(this.hList[i]))
					{
						this.pickMgr.onPressed(this.hList[i]);
					}
					break;
				}
			}
		}
		this.oy = py;
		return base.onPressed(px, py);
	}

	public override bool onDragged(int px, int py)
	{
		// Moving more than 10 px vertically cancels the tap, so scrolling does not select a card.
		if (Mathf.Abs(this.oy - py) > 10)
		{
			this.pickMgr.pPress = null;
		}
		if (this.nEnablePick != 0 && this.pickMgr.onDragged(px, py) && this.cbPick != null)
		{
			this.cbPick(this.pickMgr.pPick.Data);
		}
		// While a card is being picked, the drag is consumed and the base drag handling is
		// skipped.
		if (this.pickMgr.pPick != null)
		{
			return true;
		}
		return base.onDragged(px, py);
	}

	public override bool onReleased(int px, int py)
	{
		// A card is selected only if the release lands inside the same card that was pressed.
		if (this.pickMgr.pPress != null && this.pickMgr.pPress.Data.inBound(px, py))
		{
			this.pCur = this.pickMgr.pPress.Data;
			if (this.cbSel != null)
			{
				this.cbSel(this.pCur);
			}
		}
		this.pickMgr.onReleased();
		return base.onReleased(px, py);
	}

	public void setSelHeroCB(cb_onSelHero cbSel)
	{
		this.cbSel = cbSel;
	}

	public void setPickHeroCB(cb_onPickHero cbPick)
	{
		this.cbPick = cbPick;
	}
}
