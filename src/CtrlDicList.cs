/*
 * Builds a scrollable accordion list from the downloaded text file DN_DicList: each category is a
 * header image over a set of named rows, and one category is open at a time. CtrlDicList owns the
 * _DicData headers, each of which owns its _DicSubData rows; headers and rows record where they
 * were last drawn so presses can be hit-tested against those positions. A press marks the touched
 * header or row, the release selects it if still inside, and the registered callback then gets the
 * choice as category*1000 + row.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SmoothMoves;
using UnityEngine;

public class CtrlDicList : CtrlScene
{
	private _DicData   curD;
	private _DicSubData curSD;
	cb_Select  cb;

	public List<_DicData> list = new List<_DicData>();

	public CtrlDicList() {
	}
	public override void setBounds(float x, float y, float w, float h) {
		base.setBounds(x, y, w, h);
		scrollMgr = new ScrollMgr();
		scrollMgr.setBounds(x, y, w, h);
		// Building the list needs scrollMgr, created just above, because it ends by setting the
		// scroll range.
		_prepare();
	}
	void _prepare() {
		TextFile tf = Ext.readDownTextFile("DN_DicList", true);
		int i = 0;
		nSelected = 0;
		// Categories come from scenes 10, 11, ... until one is missing; each scene's first line
		// names the header image (with a '0' suffix for its open look) and the rest is a
		// comma-separated list of row names.
		while(tf.readScene(10+i)) {
			string strImg = tf.readNextLine().Trim();

			string strSubs = tf.readWholeSceneText();
			if(strSubs != null) strSubs = strSubs.Trim();

			Image2D img  = new Image2D(IMG.BTNS, strImg);
			Image2D imgH = new Image2D(IMG.BTNS, strImg+"0");
			_DicData d = new _DicData(this, i, strSubs, img, imgH);
			list.Add(d);
			// The first category starts open, matching nSelected = 0.
			if(i == 0) d.open = true;

			i ++;
		}

		scrollMgr.recalcMaxScroll(recalcH());
	}
	public override void onPaint() {
		float x = this.x;
		// y starts above the bounds by the scroll offset, and each header's draw advances it past
		// itself.
		float y = this.y - scrollMgr.yScroll;

		for(int i=0; i<list.Count; i++) {
			list[i].draw(ref x, ref y, i == list.Count-1);
		}

		base.onPaint();
	}
	public int recalcH() {
		// Height of all the headers, the open header's 8 extra pixels and the rows of the open
		// category; list must not be empty.
		int h = list.Count * list[0].getH() + 8;
		if(list[nSelected].list.Count > 0) {
			// For example, 5 headers with the open one holding 3 rows of height 30 give 5*43 + 8 +
			// 90 = 313.
			h += list[nSelected].list.Count * list[nSelected].list[0].getH();
		}
		return h;
	}

	public override void release() 
	{
		for(int i=0; i<list.Count; i++) {
			list[i].destroy();
		}
		list.Clear();
		list = null;
		base.release();
	}

	public int getSelect() {
		int nSel = 0;
		for(int i=0; i<list.Count; i++) {
			if(list[i].open) {
				// Category 2 with row 3 on returns 2003; an open category with no row on returns
				// just i*1000, and no open category returns 0.
				nSel = i * 1000;
				for(int j=0; j<list[i].list.Count; j++) {
					if(list[i].list[j].on)  return nSel + j;
				}
			}
		}
		return nSel;
	}

	public override bool onPressed(int px, int py)
	{
		if (!inBound(px, py)) return false;
		int ox = 0, oy = 0;

		// Headers are tested before the open category's rows; the hit item is kept so onReleased
		// can finish it, and its press flag draws it at half alpha.
		for(int i=0; i<list.Count; i++) {
			if(list[i].inRect(px+ox, py+oy)) {
				curD = list[i];
				curD.press = true;
				return true;
			}
		}
		if(nSelected >= 0) {
			for(int i=0; i<list[nSelected].list.Count; i++) {
				if(list[nSelected].list[i].inRect(px+ox, py+oy)) {
					curSD = list[nSelected].list[i];
					curSD.press = true;
					return true;
				}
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
		int ox = 0, oy = 0;

		if(curD != null) {
			// Selection changes only if the release is still inside the pressed header. Scrolling
			// to nSelected*43 puts the new header at the top, since every header above it is
			// closed and 43 px tall; the range is then recomputed for the new open rows and
			// clamped.
			if(curD.inRect(px+ox, py+oy)) {
				list[nSelected].open = false;
				curD.open = true;
				nSelected = curD.idx;
				scrollMgr.yScroll = nSelected * list[nSelected].getH();
				scrollMgr.recalcMaxScroll(recalcH());
				scrollMgr.scrollLimit();
			}
			curD.press = false;
			curD = null;

			// The callback runs after every header release, even if the release moved off the
			// header and nothing changed.
			if(cb != null) cb(getSelect());
		}

		if(curSD != null) {
			if(curSD.inRect(px+ox, py+oy)) {
				// Only one row in the open category stays on.
				foreach(_DicSubData sub in list[nSelected].list) {
					sub.on = false;
				}
				curSD.on = true;
			}
			curSD.press = false;
			curSD = null;

			if(cb != null) cb(getSelect());
		}
		return base.onReleased(px, py);
	}

	public void setSelectedCallback(cb_Select cb) {
		this.cb = cb;
	}
}



public class _DicData  {
	private Image2D img;
	private Image2D imgH;

	private bool bOpen;
	private bool bPress;
	private int nCnt;

	public float dx, dy, dw, dh;
	public CtrlDicList parent;

	public List<_DicSubData> list = new List<_DicSubData>();
	public int idx = -1;

	public _DicData(CtrlDicList parent, int idx, string strSubs, Image2D img, Image2D imgH) 
	{
		this.parent = parent;
		this.idx  = idx;
		this.img  = img;
		this.imgH = imgH;

		if(strSubs != null) {
			string[] strSubNames = System.Text.RegularExpressions.Regex.Split(strSubs, ",");
			for(int i=0; i<strSubNames.Length; i++) {
				_DicSubData sub = new _DicSubData(strSubNames[i]);
				// The first row of each category starts on.
				if(i == 0) sub.on = true;
				list.Add(sub);
				nCnt ++;
			}
		}
		// Hit size comes from the closed header image; inRect uses it with the position stored by
		// the last draw.
		dw = (int)img.getWidth();
		dh = (int)img.getHeight();
	}
	public void destroy() {
		for(int i=0; i<list.Count; i++) {
			list[i].destroy();
		}
		list.Clear();
		list = null;
		if(img != null) img.destroy();
		img = null;
		if(imgH != null) imgH.destroy();
		imgH = null;
	}

	public bool open { 
		get { return bOpen;  } 
		set { bOpen = value; }
	}
	public bool press { 
		get { return bPress;  } 
		set { bPress = value; }
	}
	public int getH() {
		return 43;
	}

	public void draw(ref float x, ref float y, bool bLast)
	{
		dx = x;
		dy = y;

		// An open header adds 8 px below itself and places its rows 32 px in; the last row of the
		// last category and a closed last header do not advance y, so the caller's y ends at the
		// top of the final item.
		if(open) {
			img.hide();

			imgH.setAlpha(press ? 0.5f : 1);
			imgH.draw(x, y, 0);
			y += getH() + 8;
			for(int i=0; i<list.Count; i++) {
				list[i].draw(x+32, y);
				if(!bLast || i != list.Count-1)
					y += list[i].getH();
			}
		} else {
			imgH.hide();

			img.setAlpha(press ? 0.5f : 1);
			img.draw(x, y, 0);
			for(int i=0; i<list.Count; i++) {
				list[i].hide();
			}
			if(!bLast) y += getH();
		}
	}
	
	public bool inRect(int px, int py) {
		return px > dx && px < dx + dw && py > dy && py < dy+dh;
	}
}

public class _DicSubData  {
	public MSFont txt;
	
	public Image2D[] img = new Image2D[2];
	
	private bool bOn;
	private bool bPress;
	
	private float dx, dy, dw, dh; 

	public _DicSubData(string strName)
	{
		txt = new MSFont(strName);
		for(int i=0; i<2; i++) {
			img[i] = new Image2D(IMG.BTNS, "dic_s" + i);
		}
		dw = (int)img[0].getWidth();
		dh = (int)img[0].getHeight();
	}
	public void destroy() 
	{
		for(int i=0; i<2; i++) {
			img[i].destroy();
			img[i] = null;
		}
		img = null;

		if(txt != null) txt.destroy();
		txt = null;
	}
	public int getH() {
		// One pixel of spacing is added to each row's image height.
		return 1 + (int)img[0].getHeight();
	}

	public bool on { 
		get { return bOn;  } 
		set { bOn = value; }
	}
	public bool press { 
		get { return bPress;  } 
		set { bPress = value; }
	}
	
	public bool draw(float x, float y)
	{
		dx = x;
		dy = y;
		
		// Image 1 is shown when on and image 0 when off, with the other hidden; the name is
		// centred on the image.
		int nState = bOn ? 1 : 0;

		img[(nState+1)%2].hide();
		img[nState].setAlpha(press ? 0.5f : 1);
		img[nState].draw(x, y, 0);
		
		txt.drawString((int)(x + img[0].getWidth() / 2), (int)(y + img[0].getHeight() / 2), exPlane.Anchor.MidCenter, 0);

		return true;
	}
	public void hide() {
		for(int i=0; i<2; i++) {
			img[i].hide();			
		}
		if(txt != null) txt.hide();
	}
	public bool inRect(int px, int py) {
		return px > dx && px < dx + dw && py > dy && py < dy+dh;
	}
}
