/*
 * Runs the fusion tab of hero management, where the player sets three material cards and sends
 * them to the server. Cards reach the three slots by a drag from the hero list, by a popup
 * material list, or from the static UID array that prepare reads back. Each frame onPaint draws
 * the slots and writes their UIDs into that array. It also adds up the gold cost, draws any
 * dragged card and handles one pending button notification. While the popup is open, painting and
 * all input go only to the popup.
 */
using System;

//Draw UI Class
public class CtrlHeroManageTab3 : CtrlScene
{
	/// <summary>
	/// Origin copied from the parent CtrlHeroManage; every layout position below is an offset from
	/// it.
	/// </summary>
	private int px, py;
	private CtrlHeroListSimple ctrlList;
	private CtrlMaterialPopList ctrlMaterialList = null;
	
	/// <summary>
	/// Set to the fusion notification ID minus 10 (button 10 gives 0); Upgrade adds nForce to it
	/// and sends the sum with the request.
	/// </summary>
	private long nLastNoti = 0L;
	private int needGold = 0;
	
	/// <summary>
	/// Tracks press and drag of cards in the material slots; the hero list keeps its own pickMgr
	/// for cards dragged out of it.
	/// </summary>
	public PickMgr<CtrlViewDetailCard> pickMgr = new PickMgr<CtrlViewDetailCard>();			
	/// <summary>
	/// Drag image of a card picked from the hero list; drawPickHero creates it lazily and
	/// onReleased destroys it when the gesture ends.
	/// </summary>
	private HeroCardS pickHero = null;							
	/// <summary>
	/// Three material slots kept packed from the left; nCount holds how many are filled.
	/// </summary>
	private CtrlViewDetailCard[] arrMaterial = new CtrlViewDetailCard[3];
	/// <summary>
	/// Drag image of a slot card, created in drawPickHero and released in onReleased.
	/// </summary>
	private CtrlViewDetailCard pickCard = null;
	private int nCount = 0;
	/// <summary>
	/// Static, so it outlives this control; onPaint writes each slot's UID (0 when empty) and
	/// prepare rebuilds the slots from it.
	/// </summary>
	private static long[] uidMaterial = new long[3];
	//----------------------------------------------
	public CtrlHeroManageTab3(CtrlHeroManage p) { parent = p; px = p.px; py = p.py;}
	~CtrlHeroManageTab3() {}
	//----------------------------------------------
    public override void prepare()
	{		
		setBounds(px + 20, py + 60, 215, 400);
		
		ctrlList = new CtrlHeroListSimple();
		// Sets the list's nEnablePick to 1. Per the existing note, cards of a kind that can be a
		// material cannot be picked.
		ctrlList.nEnablePick = 1;	// 1은 재료가 가능한 종류의 카드는 선택불가라는 의미임.
		ctrlList.bDrawMaterial = false;
		ctrlList.setBounds(px + 35, py + 117, 190, 322);
		addChild(ctrlList);					
		
		CtrlButton btnFusion = new CtrlButton(px+775, py+395, new Image2D(IMG.BTNS, "btnFusion0"));
		btnFusion.setNotify(new CtrlNotify(this, 10));
		addChild(btnFusion);
		
		// The sort button is added only when the hero list has entries at preparation time.
		if(ctrlList.hList.Count > 0)
		{
			CtrlButton btnSort = new CtrlButton(px + 182, py + 62, new Image2D(IMG.BTNS, "btnListSort"));
			btnSort.setNotify(new CtrlNotify(this, 1002));
			addChild(btnSort);
		}
		
		// 재료카드 추가 버튼
		for(int i=0; i<2; i++)
		{					
			// For i = 0 and 1 this makes mat_btn2 at x+540 with ID 1011, which opens the popup,
			// and mat_btn3 at x+720 with ID 1010, which clears the slots.
			CtrlButton btnMat = new CtrlButton(px + 540 + (i* 180), py + 335, new Image2D(IMG.BTNS, "mat_btn"+(2+i)));
			btnMat.setNotify(new CtrlNotify(this, 1011-i));
			addChild(btnMat);
		}
		
		///////////////////////////////////////////////////////////////////////
		// 재료 카드 보여주기.
		///////////////////////////////////////////////////////////////////////		
		resetMaterials();
		// nCount advances only when createTempCard returns a card, so restored cards pack left;
		// saved UIDs {0, a, b} fill slots 0 and 1.
		for(int i=0; i<3; i++) 		
		{
			if(uidMaterial[i] != 0)
			{
				arrMaterial[nCount] = CtrlHeroManage.createTempCard(xGetSlotPos(nCount), yGetSlotPos(nCount), uidMaterial[i], 0.6f);				
				
				if(arrMaterial[nCount] != null)
				{
					nCount++;
					// Restored cards are flagged as material again.
					HeroCard hc = Ctrl.theMainApp.findHeroCard(uidMaterial[i]);
					hc.bMaterial = true;
				}
			}
		}
		
		///////////////////////////////////////////////////////////////////////
		// Tutorial
		///////////////////////////////////////////////////////////////////////
		Ctrl.theMainApp.LoadTutorial(e_Tutorial.Step5);
    }	
	//-----------------------------------------
	public override void release()
	{			
		Ctrl.theMainApp.heroCardInit();
		for(int i=0; i<arrMaterial.Length; i++)
		{
			if(arrMaterial[i] != null)
			{
				arrMaterial[i].release();
				arrMaterial[i] = null;
			}
		}				
		// The slot array itself is dropped after its cards are released.
		arrMaterial = null;
		if(pickHero != null) pickHero.destroy();
		pickHero = null;
		closePopup();
		base.release();
	}
	//-----------------------------------------
	public void rebuild()
	{
		// Unlike resetMaterials, this frees the slot cards without clearing their cards' bMaterial
		// flags.
		nCount = 0;
		ctrlList.rebuild(false);
		for(int i=0; i<arrMaterial.Length; i++)
		{
			if(arrMaterial[i] != null)
			{					
			    arrMaterial[i].release();
			    arrMaterial[i] = null;
			}
		}
	}
	//-----------------------------------------
	public void onSelHero(HeroCardS h)
	{
		// 현재 재료선택화면에서 재료선택에 들어감.
		if(h.hc.getIsRuler() == false)		// 리더가 아닌 카드만..
		{
			// Toggles the check, then toggles it back if more than three are checked, so the popup
			// never holds more than three; leader cards get a warning instead.
			h.onCheck();
			if(ctrlMaterialList.ctrlList.countChecked() > 3)
			{
				h.onCheck();
				Ctrl.theMainApp.warningWnd(def.getString(defText.Type.MAXCARD_FUSION), 2);
			}
		}else
			Ctrl.theMainApp.warningWnd(def.getString(defText.Type.CANNOTSOLD), 2);				
	}		
	//-----------------------------------------
	public void closePopup()
	{
		Graphics2D.clear();
		if(ctrlMaterialList != null)
			ctrlMaterialList.release();
		ctrlMaterialList = null;
		CtrlHeroManage.bKeyLock = false;
	}
	//-----------------------------------------
	public void setMaterials()
	{		
		// 선택된 재료들...		
		string strUID = ctrlMaterialList.ctrlList.getCheckedList();
		// With nothing checked, a warning shows and the popup stays open.
		if(strUID.Length <= 0)
		{
			Ctrl.theMainApp.warningWnd(def.getString(defText.Type.SELECT_MATERIALCARD), 2);
			return;
		}
		
		// Checked UIDs come joined by '^'. resetMaterials first empties the slots and clears their
		// flags, then each token fills the next slot. onSelHero caps the checks at three, so the
		// tokens fit the slots.
		string[] token = strUID.Split(new char[]{'^'});
		resetMaterials();
		for(int i=0; i<token.Length; i++)
		{
			HeroCard hc = Ctrl.theMainApp.findHeroCard(long.Parse(token[i]));
			hc.bMaterial = true;
			
			arrMaterial[nCount] = CtrlHeroManage.createTempCard(xGetSlotPos(nCount), yGetSlotPos(nCount), hc.UID, 0.6f);			
			nCount++;
		}
		closePopup();
	}
	//-----------------------------------------
	public void Upgrade(int nForce)
	{				
		// 합성하기..
		long nOkNoti = nLastNoti + nForce;		
		// Builds the request string as each UID followed by '^', for example "a^b^c^".
		string strUID = string.Empty;
		int nCount = 0;
		for(int i=0; i<arrMaterial.Length; i++)
		{
			if(arrMaterial[i] != null){ strUID += arrMaterial[i].hc.UID + "^"; nCount++; }
		}
		
		// With three slots, nCount > 2 means the request is sent only when every slot is filled.
		if(nCount > 2)
			Ctrl.theMainApp.SVR_UpdateCard(MainApp.UpdateCard.FUSION, nOkNoti, strUID);		
		else
			Ctrl.theMainApp.warningWnd(def.getString(defText.Type.MIN_FUSIONCNT), 2);		
	}
	//-----------------------------------------
	public void resetMaterials()
	{
		// Clears bMaterial so the cards count as free again; nCount is set to 0 even when no slot
		// was filled.
		if(nCount > 0)
		{
			for(int i=0; i<arrMaterial.Length; i++)
			{
				if(arrMaterial[i] != null)
				{
					arrMaterial[i].hc.bMaterial = false;
					arrMaterial[i].release();
					arrMaterial[i] = null;
				}
			}
		}
		nCount = 0;
	}
	//-----------------------------------------
    public override void procBtnNotification()
	{        
		// A negative ID means no notification is pending.
		if(nNotificationID < 0) return;
		long nNoti = nNotificationID;		
		// IDs 10 and 11 set nLastNoti to 0 and 1, so Upgrade(0) sends 0 or 1.
		if(nNoti == 10 || nNoti == 11)
		{
			nLastNoti = nNotificationID - 10;
			Upgrade(0);  			
		}else if(nNoti == 1010) resetMaterials();
		else if(nNoti == 1011)
		{
			// The popup opens only when a slot is free and no card is being dragged from the list
			// or a slot.
			if(nCount >= 3)
			{
				Ctrl.theMainApp.warningWnd(def.getString(defText.Type.FULL_MATERIAL), 2);
				return;
			}			
			if(ctrlList.pickMgr.pPick == null && pickMgr.pPick == null)
			{
				// Dims the screen behind the popup; CtrlHeroManage.bKeyLock is set while it is
				// open and cleared in closePopup.
				Graphics2D.fillScreen(0x80000000, -9);
				ctrlMaterialList = new CtrlMaterialPopList(this);
				ctrlMaterialList.setBounds(GameManager.cx-200, GameManager.cy-277, 400, 300);
				CtrlHeroManage.bKeyLock = true;
			}
		}else Ctrl.theMainApp.nScene = nNotificationID;
		// Cleared so each notification is handled once.
		nNotificationID = -1;
        
    }	
	//--------------------------------------------------
	public override void onPaint()
	{	
		///////////////////////////////////////////////////
		if(ctrlMaterialList != null) { ctrlMaterialList.onPaint(); return; }	// 아이템 선택화면이 있으니 그리지 말것..
		
		// A slot card being dragged is hidden; each other card is drawn pressed or not, and its
		// UID is saved for prepare.
		for(int i=0; i<arrMaterial.Length; i++)
		{
			if(arrMaterial[i] != null)
			{
				if(pickMgr.pPick != null && pickMgr.pPick.Data == arrMaterial[i])
						arrMaterial[i].hide();
				else 
				{
					arrMaterial[i].bPress = (pickMgr.pPress != null && arrMaterial[i] == pickMgr.pPress.Data);
					arrMaterial[i].onPaint();
					uidMaterial[i] = arrMaterial[i].hc.UID;
				}
			}else uidMaterial[i] = 0;		// 빈 자리..
		}				
		
		// 합성때 필요한 Gold계산...
		needGold = 0;
		// The cost is looked up by grade minus one, so a grade 1 card reads FUSION_NEEDGOLD[0]; a
		// card being dragged adds no cost.
		if(nCount > 0)
		{ 
			for(int i=0; i<arrMaterial.Length; i++)
			{
				if(arrMaterial[i] != null) 
				{
					if(pickMgr.pPick != null && pickMgr.pPick.Data == arrMaterial[i])
						arrMaterial[i].hide();
					else
					{
						arrMaterial[i].bPress = (pickMgr.pPress != null && arrMaterial[i] == pickMgr.pPress.Data);
						arrMaterial[i].onPaint();
						int nGrade = arrMaterial[i].hc.getGrade() - 1;
						needGold += def.FUSION_NEEDGOLD[nGrade];
					}
				}
			}
		}
		
		
		///////////////////////////////////////////////////
		drawPickHero();
		///////////////////////////////////////////////////
		cg.drawString(0, string.Format(def.getString(defText.Type.FUSION_CARDCOUNT), ctrlList.hList.Count), GameManager.cx-170, GameManager.ASH-137, exPlane.Anchor.TopLeft, 0);
		// The cost text shows only while a slot is filled; otherwise text slots 3 and 4 are
		// hidden.
		if(nCount > 0)
			cg.drawString(3, Ext.convertMoney(needGold), 600, 437, exPlane.Anchor.TopRight);
		else { if(cg.txts[3] != null) cg.txts[3].hide(); if(cg.txts[4] != null) cg.txts[4].hide(); }
		///////////////////////////////////////////////////
		base.onPaint();
		// Button notifications are handled after drawing, once per frame.
		procBtnNotification();
		///////////////////////////////////////////////////
		
	}		
	//------------------------------------------------
	public void drawPickHero()
	{
		// A card dragged from the hero list gets one drag image per gesture, drawn at the list's
		// pick position.
		if(ctrlList.pickMgr.pPick != null)
		{
			if(pickHero == null)					// Make Pick Image..
			{
				pickHero = new HeroCardS(ctrlList.pickMgr.pPick.Data);
				pickHero.makePopLayer();
				pickHero.setZ(0);
			}
			pickHero.drawPick(ctrlList.pickMgr.xPick, ctrlList.pickMgr.yPick);   // Show Pick Image..
		}

		// A slot card being dragged is drawn as a slightly larger temporary card, centred on the
		// pointer.
		if(pickMgr.pPick != null)
		{
			if(pickCard == null)
			{
				pickCard = CtrlHeroManage.createTempCard(pickMgr.xPick, pickMgr.yPick, pickMgr.pPick.Data.hc.UID, 0.65f, -3);
				pickCard.makePopLayer();
			}
			pickCard._onPaintCenter(pickMgr.xPick, pickMgr.yPick);			
		}
	}						
	//--------------------
	public void recalcPos()
	{
		// Checks the first two slots only; for each empty one, the cards after it shift left, so
		// {A, null, B} becomes {A, B, null}.
		for(int i=0; i<arrMaterial.Length-1; i++)
		{
			if(arrMaterial[i] == null) _shiftL(i);
		}
	}
	//--------------------
	private void _shiftL(int pos)
	{		
		// Each later card moves on screen by the gap to its new slot position, then shifts one
		// index down; the last slot ends empty.
		int MAX = arrMaterial.Length-1;
		if(pos < MAX)
		{			
			for(int i=pos; i<MAX; i++)
			{
				if(arrMaterial[i+1] != null) arrMaterial[i+1].move(xGetSlotPos(i) - arrMaterial[i+1].x, yGetSlotPos(i) - arrMaterial[i+1].y);
				arrMaterial[i] = arrMaterial[i+1]; arrMaterial[i+1] = null;
			}			
		}
	}
	//--------------------
	private int xGetSlotPos(int i)
	{				
		// Slot 0, 1 and 2 sit at x 305, 512 and 719, all at y 95.
		return 305 + i*207;
	}	
	private int yGetSlotPos(int i)
	{
		return 95;
	}	
	
	//--------------------------------------------------
	public override bool onPressed(int px, int py)
	{
		// The popup takes every press while open; otherwise a press on a filled slot starts a pick
		// if none is pressed.
		if(ctrlMaterialList != null) return ctrlMaterialList.onPressed(px, py);
		else if(pickMgr.pPress == null)
		{			
			for(int i=0; i<arrMaterial.Length; i++)
			{
				if(arrMaterial[i] != null && arrMaterial[i].inBound(px, py)) { pickMgr.onPressed(arrMaterial[i]);  break;}
			}
		}
		return base.onPressed(px, py);
	}
	//--------------------------------------------------
	public override bool onDragged(int px, int py)
	{
		if(ctrlMaterialList != null) return ctrlMaterialList.onDragged(px, py);
		pickMgr.onDragged(px, py);
		return base.onDragged(px, py);
	}
	//--------------------------------------------------
	public override bool onReleased(int px, int py)
	{
		if(ctrlMaterialList != null) return ctrlMaterialList.onReleased(px, py);
		
		// A list card dropped outside this control's bounds, which prepare sets around the hero
		// list, goes into the next free slot.
		if(ctrlList.pickMgr.pPick != null && inBound(px, py) == false)		// 피킹된상태에서 떼었을경우 영역검출..
		{					
			if(nCount < 3)
			{
				ctrlList.pickMgr.pPick.Data.hc.bMaterial = true;
				arrMaterial[nCount] = CtrlHeroManage.createTempCard(xGetSlotPos(nCount), yGetSlotPos(nCount), ctrlList.pickMgr.pPick.Data.hc.UID, 0.6f);			
				nCount++;
			}else Ctrl.theMainApp.warningWnd(def.getString(defText.Type.MAX_FUSIONCNT), 2);
							
		}			
			
		// A slot card dropped on the hero list is removed, its flag is cleared and the remaining
		// slots are packed left.
		if(pickMgr.pPick != null && ctrlList.inBound(px, py))
		{
			for(int i=0; i<arrMaterial.Length; i++)
			{
				if(arrMaterial[i] == pickMgr.pPick.Data)
				{							
					arrMaterial[i].hc.bMaterial = false;
					arrMaterial[i].release();
					arrMaterial[i] = null;
					nCount--;
					recalcPos();
					break;
				}	
			}
		}
		
		// Drag images exist only after a drag has been drawn, so this path is a plain tap on a
		// slot; it queues 10000 plus the card UID.
		if(pickHero == null && pickCard == null)
		{
			for(int i=0; i<arrMaterial.Length; i++)
			{
				if(arrMaterial[i] != null && arrMaterial[i].inBound(px, py))
				{
					nNotificationID = 10000L + arrMaterial[i].hc.UID;
					pickMgr.onReleased();
					return true;
				}
			}
		}
		/////////////////////		
		if(pickHero != null) pickHero.destroy();
		pickHero = null;
		if(pickCard != null) pickCard.release();
		pickCard = null;
		pickMgr.onReleased();
		/////////////////////
		return base.onReleased(px, py);
	}
}
