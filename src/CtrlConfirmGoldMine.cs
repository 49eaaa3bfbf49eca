/*
 * Asks for confirmation of one of several gold-mine actions, chosen by nType, for the parent
 * CtrlGoldMine. prepare gives the NO and OK buttons ids 10 + 2·nType and 11 + 2·nType, and
 * prepares the amount text for types 1 and 4. onPaint draws the text and icon for that type.
 * procBtnNotification calls parent.closeConfirmScene(false) and sends the matching server update
 * for the OK buttons.
 */
using System;
using System.IO.Compression;
using UnityEngine;

public class CtrlConfirmGoldMine : CtrlScene
{
    int		px, py;
    CtrlGoldMine    parent;
    public int      nType, nParam;

    public CtrlConfirmGoldMine(CtrlGoldMine parent, int type, int param) {
        this.parent = parent;
        nParam = param;
        nType = type;
    }
	public override void prepare() {
        setBounds(0, 0, GameManager.ASW,GameManager.ASH);
        //==== popup
        Image2D backImg = cg.find(IMG.BTNS, "ConfirmPopup");
        px = GameManager.cx- (int)backImg.getOrgWidth()/2;
        py = GameManager.cy-(int)backImg.getOrgHeight()/2;

		CtrlMainCmdBtn.bKeyLock = true;
        //==== btn
        for (int i=0; i<2; i++) {
            CtrlButton btn = new CtrlButton(px+50+i*320, py+210, new Image2D(IMG.BTNS, i==0?"cr_btnNO" : "cr_btnOK"));
            // Each type gets its own pair of ids, so odd offsets from 10 are OK and even ones are
            // NO; nType 4 gives ids 18 and 19.
            btn.setNotify(new CtrlNotify(this, 10+nType*2+i));
            addChild(btn);
        }
        
        MyDebug.Log(">>>>>>>"+nParam);
		switch ( nType ) {
			case 1:
				// By precedence this is (nParam / GM_NEEDSTONE) + 1.
				cg.txts[0] = new MSFont((nParam/def.GM_NEEDSTONE+1).ToString());
				break;
			case 4: // 업그레이드
				// nParam counts from 1 here, so nParam 1 reads GOLDMINE_NEEDGOLD[0].
				cg.txts[0] = new MSFont( Ext.convertMoney( CtrlGoldMine.GOLDMINE_NEEDGOLD[nParam-1])); 
				break;

		}
	}

	public override void release() {
		CtrlMainCmdBtn.bKeyLock = false;
		base.release();
	}
	
	public override void onPaint() {
        cg.fillScreen(0x80000000);
		
		
		cg.draw(IMG.BTNS, "ConfirmPopup",      px, py, 0);

		int txtX = 0;
		
		switch ( nType ) {
			case 0:
				
				cg.draw(IMG.BTNS, "ConfirmTxt_warning",      GameManager.cx, py+20, exPlane.Anchor.TopCenter);
				cg.drawString(0,  def.getString(defText.Type.UP_GOLDMINE_CANCEL),   GameManager.cx, GameManager.cy-30, exPlane.Anchor.MidCenter);
				
				break;
			case 1:
				
				cg.draw(IMG.BTNS, "ConfirmTxt_warning",      GameManager.cx, py+20, exPlane.Anchor.TopCenter);
				// Relies on cg.txts[0] set in prepare for this type. The icon and amount are
				// centred together, with 35 units holding the icon.
				txtX = GameManager.cx - (cg.txts[0].getTextWidth()+35)/2;
				cg.draw(IMG.BTNS, "rewardIcon2",      txtX, py+140, exPlane.Anchor.MidLeft);
				txtX += 35;
				cg.drawString(0,txtX,  py+140, exPlane.Anchor.MidLeft);
				cg.drawString(1,  def.getString(defText.Type.UP_GOLDMINE_NOWFINISH),   GameManager.cx, py+80, exPlane.Anchor.TopCenter);
				
				break;
			case 4:	// 업그레이드 
				txtX = GameManager.cx - (cg.txts[0].getTextWidth()+35)/2;
				cg.draw(IMG.BTNS, "rewardIcon1",      txtX-10, py+150, exPlane.Anchor.MidLeft);
				txtX += 35;
				cg.drawString(0,txtX-10,  py+150, exPlane.Anchor.MidLeft);
				cg.drawString(1,  string.Format( def.getString(defText.Type.UPGRADE_GOLDMINE), nParam),   GameManager.cx, py+70, exPlane.Anchor.TopCenter);
				break;
			case 5: // 금광구입 
				
				cg.draw(IMG.BTNS, "ConfirmTxt_buy",      GameManager.cx, py+20, exPlane.Anchor.TopCenter);
				// Built once, priced from GOLDMINE_AMOUNT at GOLDMINE_CNT - 2, the same value that
				// is sent on purchase.
				if ( cg.txts[1] == null ) cg.txts[1] = new MSFont( Ext.convertMoney( def.GOLDMINE_AMOUNT[CtrlGoldMine.GOLDMINE_CNT-2] ) );
				cg.drawString(2,def.getString(defText.Type.BUY_GOLDMINE),  GameManager.cx, py+80, exPlane.Anchor.TopCenter);
				txtX = GameManager.cx - (cg.txts[1].getTextWidth()+35)/2;
				cg.draw(IMG.BTNS, "rewardIcon0",      txtX, py+140, exPlane.Anchor.MidLeft);
				txtX += 35;
				cg.drawString(1,txtX,  py+140, exPlane.Anchor.MidLeft);
				break;
            case 6: // 수호신 해제
                
                cg.draw(IMG.BTNS, "ConfirmTxt_warning",      GameManager.cx, py+20, exPlane.Anchor.TopCenter);
                cg.drawString(0,  def.getString(defText.Type.GM_GUARDER_CANCEL),   GameManager.cx, GameManager.cy-30, exPlane.Anchor.MidCenter);
                
                break;

		}
		
		base.onPaint();
		procBtnNotification();
		
	}
	
	public override void procBtnNotification() {
		if(nNotificationID< 0 ) return;
		if (nNotificationID>=10) {
			long btnId = nNotificationID - 10;
			// Runs before the switch, so either button closes through the parent first.
			parent.closeConfirmScene(false);
			// btnId is the id minus 10. The OK buttons are 1 for nType 0, 3 for type 1, 9 for type
			// 4, 11 for type 5 and 13 for type 6. The even values are NO and do nothing more, and
			// types 2 and 3 (4 to 7) do nothing.
			switch ((int)btnId) {
				case 0:		break;
                case 1:
                        // nSelectedGoldMineIndex picks which of the parent's mines the update
                        // targets.
                        Ctrl.theMainApp.SVR_UpdateGoldMine( MainApp.UpdateGoldMine.UP_CANCEL, parent.goldmine[parent.nSelectedGoldMineIndex].nID, "");
                        break;
                case 2:		break;
                case 3:
					Ctrl.theMainApp.SVR_UpdateGoldMine( MainApp.UpdateGoldMine.UP_NOWFINISH, parent.goldmine[parent.nSelectedGoldMineIndex].nID, "");
                    break;
                case 4:		break;
                case 5:		break;
                case 6:		break;
                case 7:		break;
                case 8:		break;
                case 9:
					Ctrl.theMainApp.SVR_UpdateGoldMine( MainApp.UpdateGoldMine.UPGRADE, parent.goldmine[parent.nSelectedGoldMineIndex].nID, "");
                    break;
                case 10:		break;
                case 11: //============================ 금광 구입		
					Ctrl.theMainApp.SVR_UpdateUserAccount(MainApp.UpdateAccountInfo.BUY_GOLDMINE, CtrlGoldMine.GOLDMINE_CNT-2, "",null);
                    break;
                case 12:		break;
                case 13: 
                    // Sends the UID from the selected mine's hc.hc followed by ^0, and sets its
                    // guarder to 0 locally in the same step.
                    Ctrl.theMainApp.SVR_UpdateGoldMine( MainApp.UpdateGoldMine.SET_GUARDER, parent.goldmine[parent.nSelectedGoldMineIndex].nID, parent.goldmine[parent.nSelectedGoldMineIndex].hc.hc.UID+"^0");
                    parent.goldmine[parent.nSelectedGoldMineIndex].hc.hc.setGuarder(0);
                    break;
			}

		}
	}
	

}
