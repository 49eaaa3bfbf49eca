/*
 * Runs the in-game dictionary screen: a category list on the right (CtrlDicList) and a content
 * pane that is rebuilt only when the selection changes. The list's callback stores the selection
 * and sets bDirty, and each onPaint calls updateContent, which rebuilds only while bDirty is set.
 * The content is text rows for categories 0 and 1, an icon grid with a description for tactics (2)
 * and heroes (3), and help text (4). Hero records load one per updateContent call, and the hero
 * category forces the rest to load at once. Press, drag and release pick which icon's description
 * is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class CtrlDictionary : CtrlClipScene
{
	#region   
	/// <summary>
	/// Text rows for categories 0 and 1; clearScreen destroys and empties them.
	/// </summary>
	public List<_RowDic> rList     = new List<_RowDic>();
	/// <summary>
	/// Hero records filled by _readHeroList and re-sorted each time the hero category is rebuilt.
	/// </summary>
	public List<HeroCard> heroList = new List<HeroCard>();
	#endregion
	
	#region   
	/// <summary>
	/// Left and top of the two background panels drawn in onPaint.
	/// </summary>
	private const int px = 25;
	private const int py = 40;
	
	private CtrlDicList ctrlDicList;
	/// <summary>
	/// One text file per block of 100 hero indices, read in _readHeroList as heroText[idx / 100].
	/// </summary>
	private TextFile[] heroText = new TextFile[3];
	private int nSel;
	private int nCount;
	private int nCategory;
	private int nSub;
	private string[] strTitle;
	private string[] strDescription;
	private Image2D[] imgs;
	private Image2D[] popBG = new Image2D[3];
	private Image2D imgTitle;
	private MSFont[] txts;
	
	private bool bReadHeroList;
	/// <summary>
	/// Total hero count read from argument 3 of scene 0 in the first hero file.
	/// </summary>
	private int  nHeroCount;
	/// <summary>
	/// Next hero index to read; it only grows, one step per readHeroList call.
	/// </summary>
	private int  nReadHeroCount;
	
	/// <summary>
	/// Icon under the current press; it is drawn half transparent and becomes the selection on
	/// release.
	/// </summary>
	private Image2D pressImg;	
	/// <summary>
	/// Selected icon; its extraID indexes the description or hero to show.
	/// </summary>
	private Image2D curSelImg;
	/// <summary>
	/// Y of the last press, used to tell a tap from a scroll drag.
	/// </summary>
	private int oy;
	
	private int nLastSel = -1;
	private bool bDirty = true;
	private CtrlDescription ctrlDescription;
	
	private MSFont txtDescription = new MSFont(string.Empty);
	#endregion
	
	#region   
	public CtrlDictionary() : base() {}
	
	public override void prepare()
	{
		setBounds(0, 0, GameManager.ASW, GameManager.ASH);
		scrollMgr = new ScrollMgr();
		ctrlDicList = new CtrlDicList();
		ctrlDicList.setBounds(690, 90, 235, 385);
		addChild(ctrlDicList);
		
		for (int i = 0; i < 3; i ++)
		{
            heroText[i] = Ext.readDownTextFile("DN_DicHero" + i, true);
		}
		
		ctrlDicList.setSelectedCallback(onSelected);
		updateContent();
	}
	public override void release()
	{
		heroList.Clear();
		heroList = null;
		
		for (int i = 0; i < popBG.Length; i ++)
		{
			popBG[i].destroy();
		}
		
		popBG = null;
		
		txtDescription.destroy();
		
		clearScreen();
		
		base.release();
		removeAllChild();
	}
	/// <summary>
	/// The selection ID packs the category in the thousands and the sub-entry in the last two
	/// digits. For example, 3002 gives category 3 and sub 2, the intelligence sort. Only a change
	/// of ID marks the content for a rebuild.
	/// </summary>
	public void onSelected(int nSelID)
	{
		nSel = nSelID;
		nCategory = nSel / 1000;
		nSub = nSel % 100;
		
		if (nLastSel != nSel)
			bDirty = true;
		
		nLastSel = nSel;
	}
	
	/// <summary>
	/// Destroys every object built for the current category and resets scrolling, so updateContent
	/// can build a new category from empty.
	/// </summary>
	public void clearScreen()
	{
		if (strTitle != null)
			strTitle	= null;
		
		if (strDescription != null)
			strDescription = null;
		
		if (imgs	!= null)
		{
			for (int i = 0; i < imgs.Length; i ++)
			{
				imgs[i].destroy();
			}
		}
		
		imgs = null;
		
		if (txts	!= null)
		{		
			for (int i = 0; i < txts.Length; i ++)
			{
				txts[i].destroy();
			}		
		}
		
		txts = null;
		
		if (imgTitle != null)
			imgTitle.destroy();
		
		imgTitle = null;
		
		if (ctrlDescription != null)
			ctrlDescription.release();
		
		ctrlDescription = null;
		
		txtDescription.hide();
		cg.releaseImageCache();
		cg.releaseStringCache();
		
		for (int i = 0; i < rList.Count; i ++)
		{
			rList[i].destroy();
		}
		
		rList.Clear();
		
		scrollMgr.init();
	}
	
	/// <summary>
	/// Runs every frame from onPaint. It first advances the hero loading by one record, then
	/// rebuilds only while bDirty is set.
	/// </summary>
	public void updateContent()
	{
		readHeroList();
		
		if (!bDirty)
			return;
		TextFile tf = null;
		
		clearScreen();
		
		// Reads the selection from the list again, so the rebuild uses its current state and not
		// only the last callback value.
		nSel = ctrlDicList.getSelect();
		
		txtDescription.setZ(-1);
		
		int nEntry = 0;
		nCategory = nSel / 1000;
		nSub = nSel % 100;
		switch (nCategory)
		{
        case 0: //關於遊戲
			setBounds(40, 55, 620, 415);
			scrollMgr.setBounds(x, y, w, h);
			
            tf = Ext.readDownTextFile("DN_DicRuler", true);        
			
            // Scenes 10, 11 and so on are read until one is missing. The first line names the row
            // image, and the rest of the scene is the row text.
            for (; tf.readScene(10 + nEntry); nEntry ++)
			{
				_RowDicHero row = new _RowDicHero(this, new Image2D(IMG.BTNS, tf.readNextLine()), new Image2D(IMG.BTNS, "bgProtection").forceSize(614, 244).setColor(0xff000000), new MSFont(tf.readWholeSceneText()));
				rList.Add(row);
			}	
			
			// The scroll range is the row count times the first row's height, which is its
			// background height plus 5. With the 244-high background, three rows give 3 * 249 =
			// 747.
			scrollMgr.recalcMaxScroll(rList.Count * rList[0].getH());
			break;
		case 1: //軍階
			setBounds(40, 55, 620, 415);
			scrollMgr.setBounds(x, y, w, h);
		    
            tf = Ext.readDownTextFile("DN_DicSirTitle", true);
			
			// Rank scenes are numbered (nSub + 1) * 1000 + nEntry; for example, sub-entry 1 reads 2000,
			// 2001 and so on.
			for (; tf.readScene((nSub + 1) * 1000 + nEntry); nEntry ++)
			{
				_RowDic row = new _RowDic(this, null, new Image2D(IMG.BTNS, "bgProtection").forceSize(614, 161).setColor(0xff000000), new MSFont(tf.readWholeSceneText()));
				rList.Add(row);
			}
			
			scrollMgr.recalcMaxScroll(rList.Count * rList[0].getH());
			break;
		case 2://戰術載具
            tf = Ext.readDownTextFile("DN_DicTactics", true);
			
			for (; tf.readScene((nSub + 1) * 1000 + nEntry); nEntry ++)
			{
				if (nEntry == 0)
				{
					// The first scene's argument 0 sizes all four arrays, and argument 1 of each
					// scene picks the tactics image.
					nCount  = tf.getIntArg(0);
					imgs    = new Image2D[nCount];
					txts    = new MSFont[nCount];
					strTitle = new string[nCount];
					strDescription = new string[nCount];
				}
				
				imgs[nEntry] = new Image2D("P/tactics_" + tf.getIntArg(1));
				strTitle[nEntry] = tf.readNextLine();
				txts[nEntry] = new MSFont(strTitle[nEntry]);
				strDescription[nEntry] = tf.readWholeSceneText();
			}
			break;
		case 3://英雄
			setBounds(40, 58, 620, 240);
			scrollMgr.setBounds(x, y, w, h);
			
			// Blocks until every hero record is read, so the sort and grid see the full list.
			while (!bReadHeroList)
			{
				readHeroList();
			}
			
			switch (nSub)
			{
			case 0:
				heroList.Sort();
				break;
			case 1:
                heroList.Sort(HeroCard.sortStrAsc());
				break;
			case 2:
                heroList.Sort(HeroCard.sortIntAsc());
				break;
			case 3:
                heroList.Sort(HeroCard.sortCharmAsc());
				break;
			}
			
			imgs = new Image2D[heroList.Count];
			txts = new MSFont[heroList.Count];
			
			// Only the first icon is built here; onPaint builds the others on its first pass.
			imgs[0] = new Image2D(Ctrl.theMSR.Get(1), heroList[0].heroID + "", 55, 69);
			txts[0] = new MSFont (heroList[0].strName);
			
			add2Clip(imgs[0]);
			add2Clip(txts[0]);
			break;
        case 4:
            tf = Ext.readDownTextFile("DN_DicHelp", true);
				
            if (tf.readScene(0))
            {
                txtDescription.setText(tf.readWholeSceneText());
            }
			break;
		}

		bDirty = false;
	}
	
	public void readHeroList()
	{
		if (bReadHeroList)
			return;
		
		_readHeroList(nReadHeroCount ++);
	}
	
	/// <summary>
	/// Reads hero record idx from scene 1000 + idx of file idx / 100. For example, idx 150 reads
	/// scene 1150 of heroText[1]. Index 0 also reads the header for the total.
	/// </summary>
	public void _readHeroList(int idx)
	{
		TextFile tf = heroText[idx / 100];
		
		if (idx == 0)
		{
			tf.readScene(0);
			nHeroCount = tf.getIntArg(3);
		}

		if (tf.readScene(1000 + idx))
		{
			HeroCard hero = new HeroCard();
			hero._setText(tf, idx);
			
			heroList.Add(hero);
		}
		
		// A record with no scene adds nothing, so the count may never reach the total; loading
		// then stops after the last index the files can hold.
		bReadHeroList = heroList.Count == nHeroCount || idx + 1 == heroText.Length * 100;
	}
	
	/// <summary>
	/// Draws the panels, advances and rebuilds content through updateContent, then lays out the
	/// current category.
	/// </summary>
	public override void onPaint()
	{
        cg.draw(IMG.BTNS, "txtDic", 805, 85, exPlane.Anchor.BotCenter, 0).setZ(90);
		
		// The backgrounds are created on the first paint and kept until release.
		if (popBG[0] == null)
		{
			popBG[0] = new Image2D("P/shop/bg").forceSize(645, 446);
			popBG[1] = new Image2D("P/tr1").forceSize(254, 446);
			popBG[2] = new Image2D("P/shop/bg").forceSize(614, 161);
		}	
		
		for (int i = 0; i < 2; i ++)
		{
			// Draws the two panels at x 25 and x 680.
			popBG[i].draw(px + i * 655, py, 0);
		}
		
		updateContent();
		
		// The lower description panel is hidden each frame and drawn again only for the icon
		// categories.
		popBG[2].hide();
		switch (nCategory)
		{
		case 0:
		case 1:
			scrollMgr.proc();
			
			for (int i = 0; i < rList.Count; i ++)
			{
				rList[i].draw(x, y + i * rList[0].getH() - scrollMgr.yScroll);
			}
			break;
		case 2:
		case 3:
			popBG[2].draw(40, 308, 0);
			
			float posx = 60;
			float posy = 75 - scrollMgr.yScroll;
			// Tracks the bottom of the grid; each row wrap adds a row height, and the hero path
			// passes it to the scroller as the content height.
			float oldy = y - py + (int) (imgs[0].getHeight() + 35);
			
			if (nCategory == 2)
			{
				Image2D imgSel;
				
				for (int i = 0; i < nCount; i ++)
				{
					Image2D img = imgs[i];
					
					// An empty slot is created and registered this frame but not drawn until the
					// next frame.
					if (img == null)
					{
						imgs[i] = new Image2D(Ctrl.theMSR.Get(1), (500 + i) + "", 55, 69);
						txts[i] = new MSFont(strTitle[i]);
						
						if (imgs[i].extraID == -1)
							add2Clip(imgs[i]);
		
						imgs[i].extraID = i;
					}
					else
					{
						// The code treats an extraID of -1 as an icon not yet laid out, so the
						// first icon becomes the default selection only on its first draw.
						// Afterwards extraID holds the icon's index.
						if (i == 0 && img.extraID == -1)
							curSelImg = img;
						
						int wid = (int) img.getWidth(); 
						int hei = (int) img.getHeight();
						
						img.setAlpha(pressImg == img ? 0.5f : 1f);
						
						img.draw(posx, posy, 0);
						txts[i].drawString(posx + wid / 2, posy + hei + 5, exPlane.Anchor.TopCenter, 0);
		
						posx += (int) (img.getWidth() + (Locale.isWideChar() ? 22 : 46));
											
						// Wraps to a new row when the next icon would cross the right edge less
						// 20. With bounds x 40, w 620 and 55-wide icons stepping 85, the limit is
						// 585, so the row wraps after the icon at 570.
						if (posx > x + w - img.getWidth() - 20)
						{
							posx = 60;
							int nY = (int) (img.getHeight() + 35);
							posy += nY;
							oldy += nY;
						}

						img.extraID = i;
					}
				}
				
				imgSel = cg.find(IMG.BTNS, "dic_sel0");
				
				// An extraID of 10000 marks the highlight frame as already registered, so it is
				// added to the clip only once.
				if (imgSel.extraID == -1)
				{
					add2Clip(imgSel);
					imgSel.extraID = 10000;
				}
				
				// The tactics path reads curSelImg, which stays unset until an icon is drawn.
				imgSel.draw(curSelImg.getPosX() - 6, curSelImg.getPosY() - 7, 0);
				txtDescription.drawString(strDescription[curSelImg.extraID], 60, 323, exPlane.Anchor.TopLeft, 0).setFontSize(18);
			}
			else
			{
				Image2D imgSel;
				
				for (int i = 0; i < heroList.Count; i ++)
				{
					Image2D img = imgs[i];
					
					if (img == null)
					{
						imgs[i] = new Image2D(Ctrl.theMSR.Get(1), heroList[i].heroID + "", 55, 69);
						txts[i] = new MSFont(heroList[i].strName);
						
						if (imgs[i].extraID == -1)
						{
							add2Clip(imgs[i]);
							add2Clip(txts[i]);
						}
		
						imgs[i].extraID = i;
					}
					else
					{
						if (i == 0 && img.extraID == -1)
							curSelImg = img;
						
						int wid = (int) img.getWidth(); 
						int hei = (int) img.getHeight();
						
						img.setAlpha(pressImg == img ? 0.5f : 1f);
						
						img.draw(posx, posy, 0);
						
						// Wide-character locales keep the default font and use a narrower step
						// than other locales.
						if (Locale.isWideChar())
						{
							txts[i].drawString(posx + wid / 2, posy + hei + 5, exPlane.Anchor.TopCenter, 0);
							posx += (int) (img.getWidth() + 30);
						}
						else
						{
							txts[i].drawString(posx + wid / 2, posy + hei + 5, exPlane.Anchor.TopCenter, 0).setFontSize(MSFont.DEFAULT_SIZE - 1);						
							posx += (int) (img.getWidth() + 49);					
						}
						
						if (posx > x + w - img.getWidth() - 20)
						{
							posx = 60;
							int nY = (int) (img.getHeight() + 35);
							posy += nY;
							oldy += nY;
						}

						img.extraID = i;
					}
				}
				
				imgSel = cg.find(IMG.BTNS, "dic_sel1");
				
				if (imgSel.extraID == -1)
				{
					add2Clip(imgSel);
					imgSel.extraID = 10000;
				}
				
				imgSel.draw(curSelImg.getPosX() - 6, curSelImg.getPosY() - 6, 0);
					
				
				// The selected icon's extraID indexes heroList and picks the portrait and the
				// description text.
				string strHeroID = heroList[curSelImg.extraID].heroID + "";
				if (imgTitle == null)
					imgTitle = new Image2D(Ctrl.theMSR.Get(1), strHeroID, 92, 120);
				else
					imgTitle.setTexture(Ctrl.theMSR.Get(1), strHeroID);
				imgTitle.draw(59, 325, 0);
				
				if (ctrlDescription == null)
				{
					ctrlDescription = new CtrlDescription();
				}
				
				ctrlDescription.onPaint(heroList[curSelImg.extraID].strDescription);
				scrollMgr.recalcMaxScroll(oldy);
			}
			
			scrollMgr.proc();
			break;
		case 4:
			if (ctrlDescription == null)
			{
				// The help category uses the subclass with its own bounds and scroll depth.
				ctrlDescription = new CtrlDescription2();
			}
			
			ctrlDescription.onPaint(txtDescription.getText());
			break;
		}
		
		base.onPaint();
		procBtnNotification();
	}
	/// <summary>
	/// Here px and py are the touch point and hide the layout constants of the same name. A press
	/// counts only if it falls inside both an icon and this control.
	/// </summary>
	public override bool onPressed(int px, int py)
	{
		oy = py;
		
		if (nCategory == 2 || nCategory == 3)
		{
			for (int i = 0; i < imgs.Length; i ++)
			{
				Image2D img = imgs[i];
				
				if (img != null && img.inBound(px, py) && inBound(px, py))
				{
					pressImg = img;
					break;
				}
			}
		}
		
		if (ctrlDescription != null)
			ctrlDescription.onPressed(px, py);
		
		return base.onPressed(px, py);
	}
	
	public override bool onDragged(int px, int py)
	{
		// A vertical move of more than 10 pixels is taken as scrolling, so the pending icon press
		// is dropped.
		if (Mathf.Abs(oy - py) > 10)
			pressImg = null;
		
		if (ctrlDescription != null)
			ctrlDescription.onDragged(px, py);
		
		return base.onDragged(px, py);
	}
	
	public override bool onReleased(int px, int py)
	{
		// The selection changes only if the release ends on the same icon that was pressed.
		if (pressImg != null && pressImg.inBound(px, py))
			curSelImg = pressImg;
		
		pressImg = null;
		
		if (ctrlDescription != null)
			ctrlDescription.onReleased(px, py);
		
		return base.onReleased(px, py);
	}
	#endregion
}

/// <summary>
/// Full-screen description pane for the help category, with fixed bounds and its own scroller at
/// camera depth 1.
/// </summary>
public class CtrlDescription2 : CtrlDescription
{
	public CtrlDescription2() : base(){}
	public override void init()
	{
		nScrollCamDepth = 1;
		
		setBounds(50,80,600,380);
		scrollMgr = new ScrollMgr();
		scrollMgr.setBounds(x,y,w,h);
		txt = new MSFont("test");
		add2Clip(txt);		
	}
}

/// <summary>
/// One dictionary row made of an optional image, a background and text, all registered with the
/// parent's clip when the row is built.
/// </summary>
public class _RowDic
{
	public Image2D img;
	public Image2D imgBG;
	public MSFont txt;
	
	public _RowDic() {}
	
	public _RowDic(CtrlDictionary parent, Image2D _img, Image2D _imgBG, MSFont _txt)
	{
		img = _img;
		txt = _txt;
		imgBG = _imgBG;
		
		parent.add2Clip(imgBG);
		parent.add2Clip(img);
		parent.add2Clip(txt);
	}
	
	/// <summary>
	/// Row pitch is the background height plus a 5-pixel gap, used both for the scroll range and
	/// for row placement.
	/// </summary>
	public int getH()
	{
		return (int) (imgBG.getHeight() + 5);
	}
	
	public void destroy()
	{
		if (img != null)
			img.destroy();
		
		if (imgBG != null)
			imgBG.destroy();
		
		if (txt != null)
			txt.destroy();
	}
	
	/// <summary>
	/// Draws the background at the row origin and the text inset 15 pixels; the image field is not
	/// drawn here.
	/// </summary>
	public virtual void draw(float x, float y)
	{
		if (imgBG != null)
			imgBG.draw(x, y, 0);
		
		if (txt != null)
			txt.drawString(x + 15, y + 15, 0);
	}
}
