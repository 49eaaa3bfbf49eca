/*
 * Holds and draws one ranking row: rank, ruler level, name, optional band name, ruler name, RP and
 * grade badge. It also shows a 40x40 ruler image that is swapped for a profile picture once that
 * loads. The constructor makes each element and registers it with the parent's clip. draw lays the
 * elements out from x, y plus a scroll offset, and destroy and setAlpha apply to every element
 * made.
 */
using UnityEngine;

public class _RANK {
	public int x;
	public int y;
	private string strBandName;
	private string strImageURL;
	private bool bLoadedProfileImg;
	public int heroFaceCnt;
	public int RID = -1;
	public Image2D[] imgs = new Image2D[4];
	private MSFont[] txts = new MSFont[6];
	private string strAuthID = "";
	public int[] heroIDX = new int[6];
	private bool bLoadPic = true;
	
	public _RANK(CtrlClipScene p, int x, int y, int rid, int rank, int lv, string name, int rulerType, int rp, int grade, string authID, string bandName, string url){
		RID = rid;
		this.x = x;
		this.y = y;
		strAuthID = authID;
		strBandName = bandName;
		strImageURL = url;
		// A picture from a URL is keyed per row as WWW_ plus the row ID, replacing the auth ID,
		// and draw looks it up under that key.
		if(url != null && url.Length > 0)	strAuthID = "WWW_" + rid;
		
		imgs[0] = new Image2D(IMG.BTNS, CtrlRanking.bBandApp ? "rank_bar_band" : "rank_bar");
		imgs[1] = Image2D.createEmpty(40, 40);
		imgs[1].setTexture(Ctrl.theMSR.Get(1), (499 + def.RULER_ID[rulerType]).ToString());
		
		txts[0] = new MSFont(rank.ToString());
		txts[1] = new MSFont(def.getRulerLevel(lv));
		txts[2] = new MSFont(name);
		// Locale 1 uses the short English ruler name.
		if(Locale.getLocale() != 1)	txts[3] = new MSFont(def.getStringRulerName(rulerType));
		else						txts[3] = new MSFont(defText.strRulerShortName_en[rulerType]);
		txts[4] = new MSFont(rp.ToString());
		if(bandName != null && bandName.Length > 0)	txts[5] = new MSFont("(" + bandName + ")");
		
		// A grade of 0 or less falls back to the grade 1 badge.
		if(grade > 0)	imgs[2] = new Image2D(IMG.BTNS, "fntGrade_" + grade);
		else			imgs[2] = new Image2D(IMG.BTNS, "fntGrade_1");
		
		for(int i=0;i<imgs.Length;i++){
			if(imgs[i]!=null)p.add2Clip(imgs[i]);
		}
		for(int i=0;i<txts.Length;i++){
			if(txts[i]!=null)p.add2Clip(txts[i]);
		}
	}
	
	public void destroy(){
		for(int i=0;i<imgs.Length;i++){
			if(imgs[i]!=null)imgs[i].destroy();
		}
		for(int i=0;i<txts.Length;i++){
			if(txts[i]!=null)txts[i].destroy();
		}
	}
	
	public void setAlpha(float a){
		for(int i=0;i<imgs.Length;i++){
			if(imgs[i]!=null)imgs[i].setAlpha(a);
		}
		for(int i=0;i<txts.Length;i++){
			if(txts[i]!=null)txts[i].setAlpha(a);
		}
	}
	
	public void draw(float sy){
		// The picture is requested only on the first draw, from the URL when one is given,
		// otherwise by auth ID.
		if(bLoadPic){
			if(strImageURL != null && strImageURL.Length > 0){
				Ctrl.theMainApp.g_SceneMainGame.LoadPicture(strAuthID, strImageURL);
			} else if(strAuthID != null && strAuthID.Length > 0){
				Ctrl.theMainApp.g_SceneMainGame.LoadPicture(strAuthID);
			}
			bLoadPic = false;
		}
		
		imgs[0].draw(x, y+sy, 0);
		
		float px = x + 45;
		float py = y + 12 + sy;
		if(CtrlRanking.bBandApp)	py += 18;
		
		txts[0].drawString(px, py, exPlane.Anchor.TopCenter, 0).setColor(0xFF00FF00);
		// Example with x = 0 and a ruler image: rank at 45, level at 108, name at 270, image at
		// 143, ruler name at 389, RP at 450 and grade at 520.
		px += 63;
		txts[1].drawString(px, py+10, exPlane.Anchor.MidCenter, 0).setColor(0xFFFFFF00).setFontSize(14);
		px += 142;
		if(imgs[1]!=null)	px += 20;
		
		if(CtrlRanking.bBandApp && strBandName != null && strBandName.Length > 0){
			txts[2].drawString(px, py-16, exPlane.Anchor.TopCenter, 0);
			txts[5].drawString(px, py+10, exPlane.Anchor.TopCenter, 0);
		} else {
			txts[2].drawString(px, py, exPlane.Anchor.TopCenter, 0);
		}
		
		if(imgs[1]!=null){
			// Until the picture is loaded, each draw checks friendImages for the key and swaps the
			// texture in. With no key, the ruler image stays.
			if(!bLoadedProfileImg){
				if(strAuthID != null && strAuthID.Length > 0){
					if(Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(strAuthID)){
						imgs[1].sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[strAuthID];
						bLoadedProfileImg = true;
					}
				} else {
					bLoadedProfileImg = true;
				}
			}
			imgs[1].draw(px-127, py-9, 0);
			px -= 20;
		}
		
		px += 139;
		txts[3].drawString(px, py, exPlane.Anchor.TopCenter, 0).setColor(0xFFFFFF00);
		px += 61;
		txts[4].drawString(px, py, 0);
		px += 70;
		if(imgs[2]!=null)	imgs[2].draw(px, py, 0);
	}
	
	/// <summary>
	/// Hit-testing uses only the bar image.
	/// </summary>
	public bool inBound(int px, int py){
		return imgs[0].inBound(px, py);
	}
}
