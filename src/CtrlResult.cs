/*
 * Shows the end-of-battle screen. Results are read from the static fields, which must be filled
 * before prepare runs. prepare picks a win or lose banner effect and sound, starts a timer and
 * makes the bonus icons. onPaint draws rewards in one of two layouts by play mode. Modes after
 * Single list fame, gold, experience and RP with optional bonuses; Single lists gold, experience,
 * the card won and timed star effects. release frees what prepare and onPaint created.
 */
using UnityEngine;

/// <summary>
/// Battle result screen. nReward, bIsWin and nStar are static and filled in before this screen
/// opens; they are read here.
/// </summary>
public class CtrlResult : CtrlScene
{
	CtrlBattle parent;
    public static int[] nReward = new int[8];
    public static bool bIsWin = false;
    public static int nStar = 0;
    CtrlBattle.BtType  nPlayType;
    EffectParticle eff;
    string strImgBGName;
    /// <summary>
    /// Time taken in prepare; star effects appear relative to it.
    /// </summary>
    long tm;
    
    EffectParticle[] effStar = new EffectParticle[3];
    Image2D[] imgBonus = new Image2D[3];
	HeroCardS hs;
	
	public CtrlResult() {
		
	}
	
	public CtrlResult(CtrlBattle p){
		parent = p;
		nPlayType = p.nPlayType;
	}

    public override void prepare()
    {
        setBounds(0, 0, GameManager.ASW, GameManager.ASH);
        
        CtrlButton ctrl = new CtrlButton(GameManager.cx - 43, GameManager.cy + 187, new Image2D(IMG.BTNS, "bt_btnResult3"));
        ctrl.setNotify(new CtrlNotify(this, 10));
        addChild(ctrl);
        
        // Log replays take the outcome from the static bIsWin, other modes from the parent
        // battle's nIsWin == 1.
        if(parent.nPlayType == CtrlBattle.BtType.Log){
            strImgBGName = bIsWin ? "btResultWin" : "btResultLose";    
        } else {
            strImgBGName = parent.nIsWin == 1 ? "btResultWin" : "btResultLose";    
        }
        
        
        if(Locale.isKorea() == false)        strImgBGName += "_en";
        // Testing the name prefix rather than the full name keeps the sound right after the _en
        // suffix is added.
        if(strImgBGName.StartsWith("btResultW"))    Ctrl.theSoundMgr.playFX(SoundManager.SND_RESULT_WIN);
        else Ctrl.theSoundMgr.playFX(SoundManager.SND_RESULT_LOSE);
        eff = new EffectParticle(strImgBGName);
        eff.setPosition(GameManager.cx + 120, GameManager.cy - 218);
        eff.play();
        
        tm = def.getSystemTime();
        
        for(int i = 0; i < imgBonus.Length; i++) {
            imgBonus[i] = new Image2D(IMG.BTNS, "bt_bonus");
        }
    }

    public override void release()
    {
        // A single battle that gave a card (nReward[2] > 0) re-sorts the card list on leaving.
        if(nPlayType == CtrlBattle.BtType.Single && nReward[2] > 0) {
            Ctrl.theMainApp.sortCard(MainApp.my.nSortingType);
        }

        // imgBonus entries are made in prepare, so release expects prepare to have run.
        for(int i = 0; i < imgBonus.Length; i++) {
            imgBonus[i].destroy();
        }
        
        for(int i = 0; i < effStar.Length; i++) {
            if(effStar[i] != null) effStar[i].destroy();
        }
        
        if(eff != null) 	eff.destroy();
        eff = null;
        
        if(hs != null)		hs.destroy();
        
        base.release();
    }
  
    public override void onPaint()
    {
        // Background key is bt_result0 for Single and bt_result1 otherwise.
        cg.draw(-1, "bt_result" + (nPlayType == CtrlBattle.BtType.Single ? 0 : 1), GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, 0);
        
        // Non-normal modes show four rows, nReward[0..3]. Rows 0 to 2 also show a bonus from
        // nReward[5..7] when it is positive. The draw slot idx depends on how many bonuses appear,
        // so the labels take the slots after the values.
        if(nPlayType > CtrlBattle.BtType.Single) {
            // Example: bonuses on rows 0 and 2 give row 0 slots 0 and 1, row 1 slot 2, row 2 slots
            // 3 and 4, and row 3 slot 5. The labels then take slots 6 to 9.
            int idx = 0; 
            for(int j = 0; j < 4; j++) {
                
                int px = GameManager.cx;
                int py = GameManager.cy - 140 + j * 94;
                // With a bonus, the value is right-aligned 10 px left of center, the icon sits at
                // center and the yellow bonus follows at +54. Without one, the value is centered.
                if(j < 3 && nReward[j+5]>0){
                    cg.drawString(idx++, Ext.convertMoney(nReward[j]), px-10, py, exPlane.Anchor.TopRight, 0);
                    imgBonus[j].draw(px, py - 8, exPlane.Anchor.TopLeft, 0);
                    cg.drawString(idx++, "+" + Ext.convertMoney(nReward[j+5]), px+54, py, exPlane.Anchor.TopLeft, 0).setColor(0xffffff00);
                }else{
                    cg.drawString(idx++, Ext.convertMoney(nReward[j]), px, py, exPlane.Anchor.TopCenter, 0);
                }
            }
            
            int pxR = GameManager.cx;
            // Labels start 40 px above their value rows and step by the same 94 px. They name rows
            // 0 to 3 fame, gold, experience and RP.
            int pyR = GameManager.cy - 180;
            cg.drawString(idx++, def.getString(defText.Type.RESULT_REWARD_FAME), pxR, pyR, exPlane.Anchor.TopCenter, 0);
            pyR += 94;
            cg.drawString(idx++, def.getString(defText.Type.RESULT_REWARD_GOLD), pxR, pyR, exPlane.Anchor.TopCenter, 0).setColor(0xffffff00);
            pyR += 94;
            cg.drawString(idx++, def.getString(defText.Type.RESULT_REWARD_EXP), pxR, pyR, exPlane.Anchor.TopCenter, 0).setColor(0xff00ff00);
            pyR += 94;
            cg.drawString(idx++, def.getString(defText.Type.RESULT_REWARD_RP), pxR, pyR, exPlane.Anchor.TopCenter, 0).setColor(0xffff0000);
        } else {
            for(int i = 0; i < 2; i++) {
                cg.drawString(i, nReward[i].ToString(), GameManager.cx, GameManager.cy - 140 + i * 80, exPlane.Anchor.TopCenter, 0);
            }
            
            if(nReward[2] > 0) {
            	// The card view is built once from the last hero card and kept in hs until
            	// release.
            	if(hs==null)	hs = new HeroCardS((CtrlClipScene)null, Ctrl.theMainApp.findLastHeroCard(), false);
				hs.draw(GameManager.cx - 92, GameManager.cy + 27);
		  	} else {
                cg.drawString(2, def.getString(defText.Type.NO_REWARD), GameManager.cx, GameManager.cy + 20, exPlane.Anchor.TopCenter, 0);
        	}
        
            // Star i appears once 300 + i*100 units of def.getSystemTime have passed since
            // prepare, is made once and is then left playing. Example: nStar 2 shows stars at
            // cx-70 and cx-1, the second 100 units after the first. nStar is expected in 0 to 3,
            // the size of effStar.
            if(tm + 300 < def.getSystemTime()) {
                for(int i = 0; i < nStar; i++) {
                    if(effStar[i] == null && tm + 300 + i * 100 < def.getSystemTime()) {
                        effStar[i] = new EffectParticle("btResultStar");
                        effStar[i].setPosition(GameManager.cx - 70 + i * 69, GameManager.cy + 143);
                        effStar[i].play();
                    }
                }
            }
            
            cg.draw(IMG.BTNS, "3star_0", GameManager.cx, GameManager.cy + 115, exPlane.Anchor.TopCenter, 0);
            
            int px = GameManager.cx - 35;
            int py = GameManager.cy - 175;
            // Slots 3 to 5 label the gold and experience values in slots 0 and 1, and the card
            // row.
            cg.drawString(3, def.getString(defText.Type.RESULT_REWARD_GOLD), px, py, exPlane.Anchor.TopLeft, 0).setColor(0xffffff00);
            py += 80;
            cg.drawString(4, def.getString(defText.Type.RESULT_REWARD_EXP), px, py, exPlane.Anchor.TopLeft, 0).setColor(0xff00ff00);
            py += 80;
            cg.drawString(5, def.getString(defText.Type.RESULT_REWARD_CARD), px, py, exPlane.Anchor.TopLeft, 0);
        }
        
        base.onPaint();
        procBtnNotification();
    }
}
