/*
 * Builds a centered rank-reward popup in one of two layouts chosen by nType. Type 0 shows last and
 * current season rank lines over a scrollable text block, and gets a button that requests type 1
 * data. Type 1 shows a title over a scrollable list grouped by ruler-level range. The constructor
 * builds every image and text and adds a RankRewordExplain child for the body. onPaint draws
 * everything and handles the button, and a tap outside the bounds closes the popup.
 */
using UnityEngine;

public class CtrlRankRewardInfo : CtrlClipScene {
	public int nType;
	
	/// <summary>
	/// imgs[0] and imgs[1] are the full 645x446 frame, with imgs[0] tinted dark. imgs[2] is a
	/// smaller half-transparent yellow panel drawn inset at x+22, y+70.
	/// </summary>
	public Image2D[] imgs = new Image2D[3];
	public MSFont[] txts = new MSFont[2];
	
	public CtrlRankRewardInfo(TextFile tf, int nType){
		this.nType = nType;
		nScrollCamDepth=1;
		nCamDepth = 20;
		
		for(int i=0;i<imgs.Length;i++){
			if(i==2) {
				imgs[i]=new Image2D(3, "ConfirmPopup").forceSize(600,360);
				imgs[i].setAlpha(0.5f);
				imgs[i].setColor(0xFFFFFF00);
			} else {
				imgs[i]=new Image2D(3, "ConfirmPopup").forceSize(645,446);
				if(i==0)	imgs[i].setColor(0xFF303030);
			}
		}
		// Bounds come from imgs[0], so the popup is centered on screen and raised 20 px. The child
		// bodies below are placed from these x, y, w and h.
		setBounds((int)(GameManager.cx - imgs[0].getWidth()/2), (int)(GameManager.cy - imgs[0].getHeight()/2)-20, (int)imgs[0].getWidth(), (int)imgs[0].getHeight());	
		
		if(nType == 0) {
			txts[0] = new MSFont(string.Format(def.getString(defText.Type.LAST_SEASON_RANK), def.getRankText(MainApp.my.nLastSeasonRank)));
			txts[1] = new MSFont(string.Format(def.getString(defText.Type.CUR_SEASON_RANK), def.getRankText(MainApp.my.nRank)));
			txts[0].setFontSize(MSFont.DEFAULT_SIZE+2);
			txts[1].setFontSize(MSFont.DEFAULT_SIZE+2);
			txts[0].setColor(0xFFFFFF00);
			txts[1].setColor(0xFF00FF00);
			
			addChild(new RankRewordExplain(tf, x+30, y+80, w-60, h-80-20));
		} else if(nType == 1){
			txts[0] = new MSFont(def.getString(defText.Type.LAST_SEASON_RANK_INFO));
			txts[0].setFontSize(MSFont.DEFAULT_SIZE+2);
			txts[0].setColor(0xFFFFFF00);
			
			int 	i=0;
			int 	cntStr=0;
			// First pass only counts lines so the string array can be sized exactly. It must count
			// the same cases as the fill loop below, or strLines overflows or keeps null slots.
			for(int nStep=0;nStep<3;nStep++){
				cntStr++;			// 타이틀
				for(;tf.readScene(30000-nStep*10000+i);i++){
					cntStr++;			// 등수
				}
				if(i==0)cntStr++;	// 없을때
				i=0;						// i초기화
				if(nStep!=2)cntStr++;		// 한줄 띄기
				tf.refresh();
			}
			tf.refresh();
			
			string[] strLines=new string[cntStr];
			int[] nHighlight = new int[3];
			int cnt=0;
			int cntH=0;
			for(int nStep=0;nStep<3;nStep++){
				// Steps 0, 1 and 2 read scene groups 30000, 20000 and 10000, titled with ruler
				// levels 4-5, 2-3 and 0-1. Example: with 2, 0 and 1 entries the groups take 4, 3
				// and 2 lines, 9 in all.
				strLines[cnt++]="["+def.getRulerLevel((2-nStep)*2)+"-"+def.getRulerLevel((2-nStep)*2+1)+"]";  // 타이틀
				// Records each title's index so RankRewordExplain can enlarge it; the three titles
				// fill nHighlight exactly.
				nHighlight[cntH++]=cnt-1;
				for(;tf.readScene(30000-nStep*10000+i);i++){
					strLines[cnt++]=string.Format(def.getString(defText.Type.LAST_SEASON_RANK_INFO2), 
												def.getRankText(tf.getIntArg(0)), tf.readNextLine());			// 등수
				}
				if(i==0)	strLines[cnt++]="----------------";	// 없을때
				i=0;						// i초기화
				if(nStep!=2)strLines[cnt++]="\n";					// 한줄 띄기
				tf.refresh();
			}
			addChild(new RankRewordExplain(strLines, nHighlight, x+40, y+80, w-80, h-80-20));
		}
		
		for(int i=0;i<imgs.Length;i++){
			if(imgs[i]!=null)add2Clip(imgs[i]);
		}
		for(int i=0;i<txts.Length;i++){
			if(txts[i]!=null)add2Clip(txts[i]);
		}
	}
	
	public override void release(){
		for(int i=0;i<imgs.Length;i++){
			if(imgs[i]!=null)imgs[i].destroy();
		}
		for(int i=0;i<txts.Length;i++){
			if(txts[i]!=null)txts[i].destroy();
		}
		
		base.release();
    }
	
	public override void onPaint(){
		for(int i=0;i<2;i++)	imgs[i].draw(x, y, 0); 
		if(imgs[2]!=null)		imgs[2].draw(x+22, y+70, 0);
		
		if(txts[0]!=null){
			if(nType == 0)	txts[0].drawString(x+25, y+15, 0);
			else 			txts[0].drawString(x+w/2, y+25, exPlane.Anchor.TopCenter, 0);	
		}
		if(txts[1]!=null)txts[1].drawString(x+25, y+40, 0);
				
		// Created lazily during painting while no child with ID 100 is found; its notify ID 100 is
		// handled in procBtnNotification.
		if(nType == 0 && getChildByID(100)==null) {
			Image2D img = Image2D.createEmpty(172, 40);
			img.setTexture("P/myButton");
			img.setColor(0xffff0000);
			CtrlButton cb = new CtrlButton(x+450, y+18, img);
			cb.setText(def.getString(defText.Type.LAST_SEASON_RANK_BTN), 0xFFFDAD02);
			cb.setNotify(new CtrlNotify(this, 100));
			
			add2Clip(cb);
			addChild(cb);
		}
		base.onPaint();
		procBtnNotification();
	}
	
	public override void procBtnNotification()
	{
		if(nNotificationID<0)	return;
		
		if(nNotificationID==100) {
			Ctrl.theMainApp.unfocusingCtrl();
			Ctrl.theMainApp.wait4Data(true);
			Ctrl.theMainApp.net.ReqURL("RankRewardText.asp?nType=1");
		}
		
		// Clearing the ID makes each notification act once.
		nNotificationID=-1;
	}
	
	private bool bBack;
	public override bool onPressed(int px, int py) {
		// The popup closes only when both press and release land outside its bounds. bBack is
		// cleared on every release.
		if(!inBound(px, py))		bBack = true;
		return base.onPressed(px, py);
	}
    
	public override bool onReleased(int px, int py) {
    	if(bBack && !inBound(px, py)) {
			Ctrl.theMainApp.unfocusingCtrl();
		}
		bBack = false;
    	
		return base.onReleased(px, py);
    }
	
}
