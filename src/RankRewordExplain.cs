using UnityEngine;

/// <summary>
/// Shows a vertically scrolling stack of text lines inside the given bounds. It holds either one
/// MSFont per string with up to three highlighted indices, or a whole TextFile scene as one block.
/// </summary>
public class RankRewordExplain : CtrlClipScene {
	public MSFont[] txt;
	public int[] nHighlight;
	

	public RankRewordExplain(string[] s, int[] n, float ix, float iy, float iw, float ih){
		nHighlight=n;
		nScrollCamDepth=2;
		nCamDepth = 21;
		setBounds(ix,iy,iw,ih);
		
		scrollMgr = new ScrollMgr();
		scrollMgr.setBounds(x, y, w, h);
		
		if(s.Length>0){
			txt = new MSFont[s.Length];
			for(int i=0; i<s.Length; i++){
				txt[i] = new MSFont(s[i]);
				add2Clip(txt[i]);
			}
		}
	}

	public RankRewordExplain(TextFile tf, float ix, float iy, float iw, float ih){
		nScrollCamDepth=2;
		nCamDepth = 21;
		setBounds(ix,iy,iw,ih);
		
		scrollMgr = new ScrollMgr();
		scrollMgr.setBounds(x, y, w, h);
		
		txt = new MSFont[1];
		txt[0] = new MSFont(tf.readWholeSceneText());
		add2Clip(txt[0]);
	}
	
	public override void release() {
		for(int i=0; i<txt.Length; i++){
			txt[i].destroy();
			txt[i]=null;
		}
		base.release();
    }
	
	public override void onPaint(){
		int hSum = 0;
		int idxHighlight = 0;
		for(int i=0; i<txt.Length;i++){
			txt[i].drawString(x, y+hSum+5-scrollMgr.yScroll, 0);
			// nHighlight must be ascending, because the cursor advances only on a match. The
			// matched line is enlarged and recolored, and its new height counts toward hSum, which
			// sets the scroll range.
			if(nHighlight!=null && idxHighlight<3 && i==nHighlight[idxHighlight]){
				txt[i].setColor(0xFFFFFF00);
				txt[i].setFontSize(MSFont.DEFAULT_SIZE+5);
				idxHighlight++;
			}
			hSum+=txt[i].getTextHeight()+5;
		}
		scrollMgr.recalcMaxScroll(hSum);
		scrollMgr.proc();
		base.onPaint();
	}
}
