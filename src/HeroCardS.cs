/*
 * Shows one HeroCard on screen as up to seven Image2D layers and five MSFont texts, which init
 * creates and draw places each frame. init builds the portrait, status badge, title and combat
 * power line, grade frame, type icon and sell check from the card, and registers them with a
 * CtrlClipScene when one is given. _draw positions every layer relative to the frame, scaled by
 * fScale. move stores a start point and timer, and draw interpolates the position over that time
 * before calling _draw. Passive buff icons live in the HeroCard's arrays, are added by
 * applyPassiveIcon and drawn through a CacheGraphics made on first use, which destroy releases.
 */
using UnityEngine;
using System;

//presenter
//필요에 따라, 스킨 자체를 상속해서 새로만들 수 있다.
public class HeroCardS {
	public HeroCard hc;

	//카드 이미지
	public Image2D[] imgs = new Image2D[7]; //인식. 하위 이미지 6개.	
	public MSFont[] txts = new MSFont[5];	//이름, 스텟, 
	public Image2D pBG; //카드 배경 전체(30픽셀경계)
	public bool bDead;
	public bool bShowStatus;
	public float fScale = 1f;
	public bool bShowEntryInfo = true;
	public bool bChecked;
	public bool bShowTacticsIcon;
	public bool bShowGuarder = true;

	float fBaseZ;
	int nLastState;
	public float dx, dy;
	CacheGraphics cg;


	//이동시 필요 변수.
	public int nMove;
	long tmMove;
	long tmMaxMove;
	float xDestMove, yDestMove;
	float xOrg, yOrg;


	//constructor
	public HeroCardS () {}
	public HeroCardS(CtrlClipScene p, HeroCard hc, bool bShowStat=false) {
		this.hc = hc;
		this.bShowStatus = bShowStat;
		init(p);
	}
	public HeroCardS (HeroCardS h) {
		this.hc = h.hc;
		init(null);
		this.setZ(1f);
	}
	/// <summary>
	/// Each layer gets a depth 0.01 below the one before, images first and then texts, so z 1 gives
	/// the portrait 0.99; fBaseZ ends at the last value given out.
	/// </summary>
	public void setZ(float z) {
		fBaseZ = z;
		for (int i = 0; i < this.imgs.Length; i++)
			if (this.imgs[i] != null) this.imgs [i].setZ (fBaseZ -= 0.01f);
		for (int i = 0; i < this.txts.Length; i++)
			if (this.txts[i] != null) this.txts [i].setZ (fBaseZ -= 0.01f);
	}
	/// <summary>
	/// Training outranks guard duty, which outranks entry: 3, 2 or 1, and 0 when none is set. init
	/// uses the value to index the job label and the colour table.
	/// </summary>
	int getState () {
		int st = 0;
		if (hc.getIsTraining() != 0) st = 3;
		else if (hc.getGuarder() != 0) st = 2;
		else if (hc.getEntry() != 0) st = 1;
		return st;
	}
	public virtual void init(CtrlClipScene p)
	{	
		imgs [0]= new Image2D(Ctrl.theMSR.Get(1), hc.heroID.ToString(),60,70);
		nLastState = getState();
		if (nLastState > 0 && this.bShowEntryInfo) {
			// Colours are indexed by state minus one (entry red, guard yellow, training green),
			// and the label is the state-th '/' part of CARD_JOBTYPE, so that string needs at
			// least four parts.
			Color[] cs = new Color[] { Color.red, Color.yellow, Color.green };
			imgs [1] = Image2D.createEmpty(60, 20);
			txts[4] = new MSFont(def.getString(defText.Type.CARD_JOBTYPE).Split('/')[nLastState]).setColor(cs[nLastState-1]);
			if (nLastState == 3)imgs[0].setColor(0x80808080);	//수련중이면 반투명으로.
		}
		txts [0]= new MSFont(getSirTitle()+"("+def.getShortNumber( hc.getCombatPower ())+")");
		txts [0].setColor(0xffffff00);
		// The grade frame doubles as pBG, which supplies position, size, hit testing and
		// visibility for the whole card; over-levelled cards swap its texture.
		pBG = imgs [2] = new Image2D(Ctrl.theMSR.Get(1), "tier"+hc.getGrade());
		if(hc.getOverLv()>0)
			pBG.setTexture(Ctrl.theMSR.Get(5),"s_frame");
		imgs [3]= new Image2D(IMG.BTNS, "cardType"+ hc.getCType());
		imgs [4]= new Image2D(IMG.BTNS, "Sell_Check");
		string name = hc.strName;
		txts [1] = new MSFont(name);
		txts [2] = new MSFont(String.Empty);
		txts [3] = new MSFont(String.Empty);
		// With no scene the layers are built but added to no clip, as in the copy constructor.
		if (p != null) {
			for (int i = 0; i < imgs.Length; i++)
				if (this.imgs [i] != null) p.add2Clip (imgs [i]);
			for (int i = 0; i < this.txts.Length; i++)
				if (this.txts [i] != null) p.add2Clip (txts [i]);
		}

		//이건 디버깅용으로만 사용할 것.
		this.imgs[2].obj.name = this.txts[0].getText(); 
	}
	public void makePopLayer() {
		for (int i = 0; i < imgs.Length; i++) 
			if (this.imgs [i] != null) this.imgs[i].obj.layer=MainApp.POPUP_LAYER;
		for (int i = 0; i < this.txts.Length; i++) 
			if (this.txts [i] != null)txts[i].obj.layer = MainApp.POPUP_LAYER;
	}
	public string getSirTitle() {
		return hc.getIsRuler()? def.getRulerLevel(hc.getLV()):def.getHeroLevel(hc.getLV());
	}
	public virtual void destroy()
	{	
		if(cg!=null)
			cg.release();
		for (int i = 0; i < this.imgs.Length; i++) 
			if (this.imgs [i] != null)this.imgs [i].destroy ();
		for (int i = 0; i < this.txts.Length; i++)  
			if(this.txts[i]!=null)this.txts [i].destroy ();
	}
	public virtual void setAlpha (float a) {
		for (int i = 0; i < this.imgs.Length; i++)  
			if(this.imgs[i]!=null) this.imgs [i].setAlpha (a); 
		for (int i = 0; i < this.txts.Length; i++) 
			if(this.txts[i]!=null) this.txts [i].setAlpha (a);
	}
	public virtual void draw(float x, float y) {
		this.setScale (1f);
		//이동효과.
		if (this.isMove ()) {
			// The offset grows linearly with elapsed time, e.g. 150 into a 300 move over 100 px
			// gives 50 px; tmMaxMove shrinks by 5 on each frame, so the move speeds up and ends
			// sooner than tm.
			long tm = def.getSystemTime() - this.tmMove;
			if (tm < this.tmMaxMove) {
				x = this.xOrg + (int)(this.xDestMove * tm / this.tmMaxMove);
				y = this.yOrg + (int)(this.yDestMove * tm / this.tmMaxMove);
				tmMaxMove-=5;
			} else {
				// At the end only type 2 snaps to the full offset; type 1, which move uses, is
				// drawn at the x and y passed in.
				if (nMove == 2) {
					x = this.xOrg + (int)this.xDestMove;
					y = this.yOrg + (int)this.yDestMove;
				}
				nMove = 0;
			}
		}
	
		//겉으로 드러나게 그리기.
		this._draw (x, y);
	}
	public virtual void _draw(float x, float y)
	{	
		// dx and dy keep the last drawn position.
		dx = x;dy=y;
		//z를 이렇게 설정없이 사용한다면, maxstack이 너무 큰 문제가 발생할 수 있을까?
		this.imgs [0].draw(x + 5 * this.fScale, y + 5 * this.fScale, 0);
		
		// The badge shows only while getState is non-zero at draw time, but its layers exist only
		// if the card had a state when init ran.
		if (this.txts [4] != null && this.bShowEntryInfo) {
			if(this.getState()==0) {	//평상시
				this.imgs [1].hide ();
				this.txts [4].hide ();
			} else {
				this.imgs [1].draw(x + 5 * this.fScale, y + 75 * this.fScale, exPlane.Anchor.BotLeft, 0)
					.setColor (0xC0000000);
				this.txts[4].drawString(x + 35 * this.fScale, y + 74 * this.fScale, exPlane.Anchor.BotCenter, 0)
					.setFontSize(18*this.fScale);
			}
		}
		this.imgs[2].draw(x, y , 0);
		this.imgs[3].setTexture(IMG.BTNS, "cardType" + this.hc.getCType());
		this.imgs[3].draw(x + (this.getW() - 30 * this.fScale), y + 5 * this.fScale,0);
		if (Locale.isWideChar())	
			this.txts[0].drawString (x + 72 * fScale, y + 27 * this.fScale, exPlane.Anchor.TopLeft, 0).setFontSize (15 * this.fScale);
		else
			this.txts[0].drawString (x + 68 * fScale, y + 27 * this.fScale, exPlane.Anchor.TopLeft, 0).setFontSize (13 * this.fScale);
		string name = this.hc.strName;
		int tlv = hc.getTrainingLv ();
		// The training level is appended to the shown name only, e.g. level 2 shows "Name+2";
		// strName is unchanged.
		if (tlv > 0)
			name += "+" + tlv;
		if (Locale.isWideChar ())	
			this.txts [1].drawString (name, x + 72 * fScale, y + 7 * this.fScale, exPlane.Anchor.TopLeft, 0).setFontSize (15 * this.fScale);
		else
			this.txts [1].drawString (name
			                          , x + 68 * fScale, y + 7 * this.fScale, exPlane.Anchor.TopLeft, 0).setFontSize (13 * this.fScale);

		// A debug line shows live attack, remaining HP and the three total stats.
		if (def.bEnableTestPageUrl) {
			this.txts [3].setFontSize (15);
			this.txts [3].drawString ("" + this.hc.nAtkPower + "," + this.hc.nLeftHP + " :  " + this.hc.getSA () + "," + this.hc.getIA () + "," + this.hc.getCA (), x + 1 * this.fScale, y + 77 * this.fScale, exPlane.Anchor.TopLeft, 0);
		}
		
		// The same text slot shows either the three total stats or the selected tactic's display
		// name, fetched with the index plus one.
		if (this.bShowStatus) {
			this.txts [2].drawString (string.Format (def.getString(defText.Type.CARD_STAT)
				, this.hc.getSA (), this.hc.getIA (), this.hc.getCA ()), x + 121 * fScale, y + 60 * this.fScale
				, exPlane.Anchor.MidCenter, 0)
				.setFontSize (MSFont.DEFAULT_SIZE - 5);
		}
		else {
		
			txts[2].setFontSize(Locale.isWideChar()? MSFont.DEFAULT_SIZE: MSFont.DEFAULT_SIZE - 2);
			this.txts [2].drawString (def.getStringTacticsDisplay(this.hc.getSelTactics()+1), x + 121 * fScale, y + 60 * this.fScale
				, exPlane.Anchor.MidCenter, 0)
				.forceWidth(100*this.fScale);
		}

		if (this.bChecked) {
			imgs [4].draw (x + 62 * fScale, y + 5 * fScale, 0);
		}
		else imgs [4].hide ();
		// The dead mark is created on first need and kept in slot 5.
		if (this.bDead) {
			if (this.imgs [5] == null)
				this.imgs [5] = new Image2D (2, "x");
			imgs [5].draw (x + 7 * fScale, y + 6 * fScale, 0);
		}

		this.drawPassive (x, y);

	}
	public void onCheck () { this.bChecked = !this.bChecked; }
	public void resetCheck () { this.bChecked = false; }

	public void drawPassive(float x, float y) {
		if (this.hc == null || this.hc.nPassiveIconCount <= 0)	return;

		if (cg == null) 
			cg = new CacheGraphics ();
		//아이콘
		float bx = x + 15f;
		float by = y;
		for (int i = 0; i < this.hc.nPassiveIconCount; i++) {
			Image2D p = cg.find (2, "buff_"+this.hc.nPassiveIcon[i]);

			// A new icon starts at scale 3 and shrinks by 10 per second of frame time until
			// clamped at 1, reaching it after 0.2 s; icons sit 30 px apart starting 15 px in.
			if (this.hc.nPassiveIconScale [i] > 1f)
				this.hc.nPassiveIconScale [i] -= Time.deltaTime * 10f;
			if (this.hc.nPassiveIconScale [i] < 1f)
				this.hc.nPassiveIconScale [i] = 1f;
			p.setScale (this.hc.nPassiveIconScale [i]);
			p.setZ (-50f);

			p.draw(bx, by + 14, exPlane.Anchor.MidCenter, 0);
			bx += 30f;
		}

	}

	/// <summary>
	/// Negative ids are ignored and an id already shown is not added again; a new one is appended
	/// at scale 3 so drawPassive animates it down.
	/// </summary>
	public void applyPassiveIcon(int passiveIcon) {
		if (passiveIcon < 0)	return;
		int i = 0;
		for (i=0; i < hc.nPassiveIconCount; i++)
			if (hc.nPassiveIcon [i] == passiveIcon)	break;

		if (i == hc.nPassiveIconCount) {
			hc.nPassiveIconScale[hc.nPassiveIconCount] = 3f;
			hc.nPassiveIcon [hc.nPassiveIconCount++] = passiveIcon;
		}
	}
	public virtual void drawCenter(int x, int y) {x -= (int)getW () / 2; y -= (int)getH () /2; this.draw(x, y); }
	/// <summary>
	/// Drag preview at half alpha and 0.9 scale, centred on the point; it calls _draw, so a running
	/// move is not applied, and the next draw resets scale to 1.
	/// </summary>
	public virtual void drawPick(int x, int y) {this.setAlpha (0.5f); this.setScale (0.9f);
		x -= (int)getW () / 2; y -= (int)getH () /2; this._draw (x, y); }
	/// <summary>
	/// Every text gets the default font size times s; _draw then sets its own sizes on the texts it
	/// draws.
	/// </summary>
	public void setScale (float s) {
		fScale = s;
		for (int i = 0; i < this.imgs.Length; i++) 
			if(this.imgs[i]!=null)this.imgs[i].setScale(s);
		for (int i = 0; i < this.txts.Length; i++) 
			if(this.txts[i]!=null)this.txts [i].setFontSize(MSFont.DEFAULT_SIZE * s);
	}
	
	public virtual void hide() {
		for (int i = 0; i < this.imgs.Length; i++) 
			if(this.imgs[i]!=null)this.imgs [i].hide(); 
		for (int i = 0; i < this.txts.Length; i++) 
			if(this.txts[i]!=null)this.txts [i].hide();
	}
	
	public virtual bool inBound(int px, int py) { return this.pBG.inBound(px, py); }
	public virtual bool isShow () { return pBG != null && pBG.isShow (); }


	/**
	 * 카드 이동효과.
	 * 이동 살짝 움직였다가 튕기며 되돌아오는 효과.
	 * 이동 천천히 넘어오며 튕기는 효과.
	 */
	public void move (float mx, float my) {this._move(mx, my, 1, 300);}
	/// <summary>
	/// The start point is the frame's current position; mx and my are offsets from it, not absolute
	/// targets, and tm is the duration in getSystemTime units.
	/// </summary>
	public void _move (float mx, float my, int move_type, long tm) {
		this.xOrg = this.getX(); this.yOrg = this.getY(); //초기지점 기억.
		tmMaxMove = tm;
		nMove = move_type;
		tmMove = def.getSystemTime();
		xDestMove = mx;
		yDestMove = my;
	}
	public bool isMove () {return nMove>0;}
	
	/// <summary>
	/// Position and size come from pBG, so they work only after init has run.
	/// </summary>
	public float getX() { return pBG.getPosX(); }
	public float getY() { return pBG.getPosY(); }
	public float getW() {return pBG.getWidth ();}
	public float getH() {return pBG.getHeight ();}
}
