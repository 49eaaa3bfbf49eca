/*
 * Runs a troop setup screen where heroes from a scrolling list are placed into six entry slots
 * laid out as a grid of two columns and three rows. Dragging from the list drops a clone into a
 * slot. Dragging a slot card onto the list removes it, and dragging between slots swaps the two
 * cards. Buttons auto-fill the slots, clear them or toggle status display. A hero's entry number
 * mirrors its slot: resetEntry renumbers the filled slots 1..nEntryCount in array order, and
 * recalcEntry rebuilds the slots from the list's entry numbers. Button presses queue an ID in
 * nNotificationID, which is handled at the end of every onPaint.
 */
using UnityEngine;

public delegate void cb_onSelHero(HeroCardS h);
public delegate void cb_onPickHero(HeroCardS h);
public delegate void cb_onResult(bool bResult);
public delegate void cb_Select(int n);
public delegate void cb_Changed(int n);

public class CtrlTroopManage : CtrlScene
{
	public const int BTNID_CARDINFO = 100;
	public const int BTNID_MGR = 200;
	private CtrlTroopsList ctrlHeroList;
	/// <summary>
	/// Set by release to whether the entries changed during this scene.
	/// </summary>
	public static bool bSendEntryInfo = false;
	private bool _bUpdate;
	private HeroCardS pickHero;
	/// <summary>
	/// Tracks presses and drags that start on a slot card; drags that start in the list use the
	/// list's own pickMgr.
	/// </summary>
	public PickMgr<HeroCardS> pickMgr = new PickMgr<HeroCardS>();	// 선택된거
	/// <summary>
	/// When set before prepare, a continue button is added; release invokes it with false and then
	/// clears it.
	/// </summary>
	public static cb_onResult onContinue = null;
	private int nEntryCount = 0;
	private int px = 18;
	private int py = 7;
	/// <summary>
	/// Slots 0..5 in grid order; filled slots are kept packed at the front, and nEntryCount of them
	/// are filled.
	/// </summary>
	private HeroCardS[] arrEntry = new HeroCardS[6];
	
	/// <summary>
	/// Slot index where the current slot press began, or -1; onReleased uses it to swap slots.
	/// </summary>
	private int nPressIdx=-1;
	public override void prepare()
	{
		// The scene bounds cover only the slot grid, so inBound, x, y, w and h in the drop
		// handling all refer to the grid.
		setBounds(px+445, py+42, 472, 360);
		
		CtrlButton btn0 = new CtrlButton(px+362, py+6, new Image2D(IMG.BTNS, "btnListSort"));
		btn0.setNotify(new CtrlNotify(this, 20));
		addChild(btn0);
		
		CtrlButton btnR = new CtrlButton(px+449, py+6, new Image2D(IMG.BTNS, "btn_TM0" ));
		btnR.setNotify(new CtrlNotify(this, 21));
		addChild(btnR);
		
		CtrlButton btn1 = new CtrlButton(px+817, py+6, new Image2D(IMG.BTNS, "btn_TM1" ));
		btn1.setNotify(new CtrlNotify(this, 22));
		addChild(btn1);

		CtrlOnOffButton onOffBtn = new CtrlOnOffButton(px+725, py+418, new Image2D(IMG.BTNS, "btnStatOn"), new Image2D(IMG.BTNS, "btnTacticsOn"));
		onOffBtn.setNotify(new CtrlNotify(this, 23));
		addChild(onOffBtn);
		
		if (onContinue != null) {
			CtrlButton btnCont = new CtrlButton(px+550, py+418,
					new Image2D(IMG.BTNS, "cr_btnNext").forceSize(-1, 68));
			btnCont.setNotify(new CtrlNotify(this, 30));
			addChild(btnCont);
		}
		
		ctrlHeroList = new CtrlTroopsList();
		ctrlHeroList.setSceneZ(Image2D.depth-1.0f);
		
		ctrlHeroList.nEnablePick = 1;
		ctrlHeroList.bDrawEntry = false;
		ctrlHeroList.setBounds(px+20, py+64, 390, 320);
		ctrlHeroList.setSelHeroCB(onSelHero);
		
		addChild(ctrlHeroList);
		
		// Builds the slots from entry numbers already stored on the list's heroes.
		recalcEntry(false);
		
		onPaint(); // 바닥면
		
		Ctrl.theMainApp.LoadTutorial(6);
	}
	
	private void recalcEntry(bool bMove)
	{
		// Destroys the current slot cards and recreates them from list heroes whose entry number
		// is above zero, then recalcPos packs any gaps.
		nEntryCount = 0;
		for(int i = 0; i < arrEntry.Length; i++) {
			if (arrEntry[i] != null) {
				arrEntry[i].destroy();
				arrEntry[i] = null;
			}
		}
		for(int i = 0; i < ctrlHeroList.hList.Count; i++) {
			if (ctrlHeroList.hList[i].hc.getEntry() > 0) {
				HeroCardS hc = new HeroCardS(ctrlHeroList.hList[i]);
				// getEntry() is 1-based, so entry 1 goes to arrEntry[0]; an entry above 6 would index
				// past the six slots.
				arrEntry[hc.hc.getEntry()-1] = hc;
				arrEntry[hc.hc.getEntry()-1].bShowEntryInfo = false;
				nEntryCount++;
			}
		}
		
		recalcPos();
		
		for (int i = 0; i < nEntryCount; i++) {
			if (arrEntry[i] != null)
				arrEntry[i].nMove = 0;
		}
	}

	public void sendEntryInfo()
	{
		recalcEntry(false);
	}

	public override void release()
	{
		if (onContinue != null) {
			onContinue(false);
			onContinue = null;
		}
		// Copied to the static flag before bUpdate is cleared below.
		bSendEntryInfo = bUpdate;
		
		// 여기서 보낸다
		if (bUpdate) {
			sendEntryInfo();
			bUpdate = false;
		}
		
		if (pickHero != null) pickHero.destroy();
		for (int i = 0; i < arrEntry.Length; i++) {
			if (arrEntry[i] != null) arrEntry[i].destroy();
			arrEntry[i] = null;
		}
		
		base.release();
	}
	
	public bool bUpdate
	{
		get { return _bUpdate; }
		set { _bUpdate = value; }
	}

	/// <summary>
	/// Queues notification 10000 plus the card UID, which procBtnNotification's default case turns
	/// into a scene number; UID 5 gives scene 10005.
	/// </summary>
	public void onSelHero(HeroCardS h) { nNotificationID = 10000 + h.hc.UID; }
	
	private void resetTroop()
	{
		// Clears the hero's entry number and destroys the card for each filled slot; bUpdate is
		// set only if at least one slot was filled.
		bool bReset = false;
		for (int i = 0; i < arrEntry.Length; i++) {
			if (arrEntry[i] != null) {
				arrEntry[i].hc.setEntry(0);
				arrEntry[i].destroy();
				arrEntry[i] = null;
				bReset = true;
			}
		}
		if (bReset) {
			bUpdate = true;
			nEntryCount = 0;
			recalcPos();
		}
	}
	public override void procBtnNotification()
	{
		if (nNotificationID < 0)	return;
		switch(nNotificationID) {
		// Clears the slots, gives the best heroes entry numbers on the list, then rebuilds the
		// slots from those numbers.
		case 21:
			resetTroop();
			calcAutoDeploy();
			recalcEntry(true);
			break;
		case 22:
			resetTroop();
			break;
		case 23:
			// Status is shown on every card while the toggle is off and hidden while it is on.
			bool bSta = ((CtrlOnOffButton)getChildByID(23)).bOn;
			for (int i = 0; i < ctrlHeroList.hList.Count; i++)
				ctrlHeroList.hList[i].bShowStatus = !bSta;
			for (int i = 0; i < arrEntry.Length; i++) {
				if (arrEntry[i] != null)
					arrEntry[i].bShowStatus = !bSta;
			}
			break;
		default:
			// Any other ID, such as 20, 30 or 10000 plus a UID, is used directly as a scene
			// number.
			Ctrl.theMainApp.nScene = nNotificationID;
			break;
		}
		
		nNotificationID = -1;
	}
	
	// 단순하게 그냥 전투력 높은순으로 정렬함
	private void calcAutoDeploy()
	{
		// Chooses one hero per pass, for up to six passes. Each chosen hero gets entry
		// nEntryCount+1 on the list before the next pass, so that hero and any card sharing its
		// heroID are excluded afterwards.
		for (int i = 0; i < 6; i++) {
			int idx = _calcAutoDeploy();
			if (idx == -1)
				break;
			ctrlHeroList.hList[idx].hc.setEntry(nEntryCount+1);
			arrEntry[nEntryCount++] = new HeroCardS(ctrlHeroList.hList[idx]);
			bUpdate = true;
		}
	}
	
	/// <summary>
	/// Returns the index of the strongest list hero that has no entry and whose heroID is not
	/// already deployed, or -1. For example, with powers 500 and 500 and training levels 3 and 4,
	/// the second hero wins; if all four keys tie, the earlier index stays.
	/// </summary>
	private int _calcAutoDeploy()
	{
		if (ctrlHeroList.hList.Count == 0)
			return -1;
		int maxPower = -1;
		int resultIdx = -1;
		for (int i = 0; i < ctrlHeroList.hList.Count; i++)
			if (ctrlHeroList.hList[i].hc.getEntry() == 0 && isDuplication(ctrlHeroList.hList[i].hc.heroID) == false) {
				int comb = ctrlHeroList.hList[i].hc.getCombatPower();
				// maxPower starts at -1, so any card with combat power of 0 or more wins the first
				// comparison; ties fall through to training level, then grade, then total stat.
				if (maxPower < comb) {
					resultIdx = i;
					maxPower = comb;
				}else if (maxPower == comb) {
					int t0 = ctrlHeroList.hList[resultIdx].hc.getTrainingLv();
					int t1 = ctrlHeroList.hList[i].hc.getTrainingLv();
					if (t0 < t1) {
						resultIdx = i;
					} else if (t0 == t1) {
						int g0 = ctrlHeroList.hList[resultIdx].hc.getGrade();
						int g1 = ctrlHeroList.hList[i].hc.getGrade();
						if (g0 < g1) {
							resultIdx = i;
						} else if (g0 == g1) {
							int s0 = ctrlHeroList.hList[resultIdx].hc.totalStat();
							int s1 = ctrlHeroList.hList[i].hc.totalStat();
							if (s0 < s1) {
								resultIdx = i;
							}
						}
					}
				}
			}
		return resultIdx;
	}	
	
	/// <summary>
	/// True when any list hero with a positive entry number has heroID nID; this keeps auto deploy
	/// from filling two slots with the same hero.
	/// </summary>
	public bool isDuplication(int nID)
	{
		for (int i = 0; i < ctrlHeroList.hList.Count; i++) {
			if (ctrlHeroList.hList[i].hc.getEntry() > 0 && ctrlHeroList.hList[i].hc.heroID == nID)
				return true;
		}
		return false;
	}
	
	public override void onPaint()
	{
		// Draw order sets the layering: background, dragged clone, slots, then children. Queued
		// button notifications are handled after drawing.
		drawBG();
		drawPickHero();
		drawEntry();
		
		base.onPaint();
		
		procBtnNotification();
	}

	public override void updateData(int nType)
	{
		// Only the remainder by 100 picks the action: 101 gives 1 and rebuilds the slots, while
		// 200 gives 0 and rebuilds the list.
		nType %= BTNID_CARDINFO;
		switch(nType) {
		case 0:
			ctrlHeroList.rebuild(false);
			break;
		case 1:
			recalcEntry(true);
			break;
		}
	}
	
	public void drawBG()
	{
		cg.draw(-1, "tm0", px, py, 0);
		cg.draw(-1, "tm1", px+440, py, 0);
		
		cg.draw(IMG.BTNS, "text_popup", px, py + 410, 0);
		cg.drawString(0, def.getString(defText.Type.DEPLOY_INFO), px+10, py + 430, exPlane.Anchor.TopLeft, 0);
	}
	
	public void drawPickHero()
	{
		// The dragged card is cloned once per drag and reused every frame until onReleased sets
		// pickHero to null. onReleased also inserts this clone into a slot.
		if (ctrlHeroList.pickMgr.pPick != null) {
			if (pickHero == null)
				pickHero = new HeroCardS(ctrlHeroList.pickMgr.pPick.Data); // to clone
			pickHero.makePopLayer();
			pickHero.bShowEntryInfo = false;
			pickHero.drawPick(ctrlHeroList.pickMgr.xPick, ctrlHeroList.pickMgr.yPick);
		}
		if (pickMgr.pPick != null) {
			if (pickHero == null)
				pickHero = new HeroCardS(pickMgr.pPick.Data);
			pickHero.makePopLayer();
			pickHero.bShowEntryInfo = false;
			pickHero.drawPick(pickMgr.xPick, pickMgr.yPick);
		}
	}
	
	/// <summary>
	/// Slot i sits in column i%2 and row i/2; for example, slot 3 draws at x+276, y+144.
	/// </summary>
	private float xGetEntryPos(int i)	{ return x + 46 + (i%2)*230; }
	private float yGetEntryPos(int i)	{ return y + 26 + (i/2)*118; }
	public void drawEntry()
	{
		for (int i = 0; i < 6; i++) {
			if (arrEntry[i] != null) {
				// The pressed slot card is drawn half transparent. The card being dragged is
				// hidden, because drawPickHero draws its clone at the pointer.
				arrEntry[i].setAlpha(pickMgr.pPress != null && arrEntry[i] == pickMgr.pPress.Data ? 0.5f : 1.0f);
				arrEntry[i].setZ(2);
				if (pickMgr.pPick != null && pickMgr.pPick.Data == arrEntry[i])
					arrEntry[i].hide();
				else
					arrEntry[i].draw(xGetEntryPos(i), yGetEntryPos(i));
			}
		}
	}
	
	public void recalcPos()
	{
		// Fills each empty slot by shifting the later cards left. If the slot is still empty and
		// lies below nEntryCount, i-- retries it. For example, [A, -, -, B] with a count of 2
		// needs two shifts at slot 1 to become [A, B].
		for (int i = 0; i < arrEntry.Length-1; i++) {
			if (arrEntry[i] == null) {
				_shiftL(i);
				if (arrEntry[i] == null && i < nEntryCount)
					i--;
			}
		}
	}
	/// <summary>
	/// Moves each card from pos+1 onward one slot left, calling move with the offset to its new
	/// position, and leaves the last slot empty.
	/// </summary>
	private void _shiftL(int pos)
	{
		int maxIdx = arrEntry.Length-1;
		if (pos >= maxIdx) return;
		for (int i = pos; i < maxIdx; i++) {
			if (arrEntry[i+1] != null) {
				arrEntry[i+1].move(xGetEntryPos(i)-arrEntry[i+1].getX(), yGetEntryPos(i)-arrEntry[i+1].getY());
			}
			arrEntry[i] = arrEntry[i+1];
			arrEntry[i+1] = null;
		}
	}
	
	private void _shiftR(int pos)
	{
		// Called only while fewer than six slots are filled, so the highest source index is at
		// most 4 and no card moves past slot 5.
		int maxIdx = Mathf.Min(4, nEntryCount-1);
		for (int i = maxIdx; i >= pos; i--) {
			int j = i+1;
			if (arrEntry[i] != null) {
				arrEntry[i].move(xGetEntryPos(j)-arrEntry[i].getX(), yGetEntryPos(j)-arrEntry[i].getY());
			}
			arrEntry[j] = arrEntry[i];
			arrEntry[i] = null;
		}
	}
	
	private void sorting()
	{
		resetEntry();
	}
	
	private void resetEntry()
	{
		// Entry numbers follow array order: slot i gets entry i+1.
		for (int i = 0; i < nEntryCount; i++)
			arrEntry[i].hc.setEntry(i+1);
	}
	
	private void swap(int i, int j)
	{
		// Both slots must hold cards; each card is moved to the other's position before the
		// references are exchanged.
		arrEntry[i].move(xGetEntryPos(j)-arrEntry[i].getX(), yGetEntryPos(j)-arrEntry[i].getY());
		arrEntry[j].move(xGetEntryPos(i)-arrEntry[j].getX(), yGetEntryPos(i)-arrEntry[j].getY());
		
		HeroCardS tmp = arrEntry[i];
		arrEntry[i] = arrEntry[j];
		arrEntry[j] = tmp;
	}

	private void checkSortingRule()
	{
		// Walks once from the back slot toward the front, comparing each card with its neighbour.
		if (nEntryCount <= 1) return;
		// 1순위 = 강행은 가장 최후방으로 보낸다
		for (int i = nEntryCount-1; i > 0; i--) {
			_checkSortingRule(i, true);
		}
	}
	
	public bool _checkSortingRule(int i, bool bCheckGanghaeng)
	{
		// If the card in front has tactics value 11, the pair is left as it is.
		if (bCheckGanghaeng && arrEntry[i-1].hc.getSelTactics() == 11) {
			return false;
		}
		
		// Moves the later card forward when its combat power is lower; ties prefer the higher
		// CType, then the lower level, then the lower grade.
		int com0 = arrEntry[i].hc.getCombatPower();
		int com1 = arrEntry[i-1].hc.getCombatPower();
		if (com0 < com1)
			swap(i, i-1);
		else if (com0 == com1) {
			int type0 = arrEntry[i].hc.getCType();
			int type1 = arrEntry[i-1].hc.getCType();
			if (type0 > type1)
				swap(i, i-1);
			// 타입도 같음
			else if (type0 == type1) {
				int lv0 = arrEntry[i].hc.getLV();
				int lv1 = arrEntry[i-1].hc.getLV();
				if (lv0 < lv1)
					swap(i, i-1);
				// 레벨도 같으면
				else if (lv0 == lv1) {
					int gr0 = arrEntry[i].hc.getGrade();
					int gr1 = arrEntry[i-1].hc.getGrade();
					if (gr0 < gr1)
						swap(i, i-1);
				}
			}
		}
		return true;
	}
	
	public override bool onPressed (int px, int py)
	{
		// A new slot press starts only if none is active; the first slot under the pointer takes
		// it.
		if (pickMgr.pPress == null) {
			for (int i = 0; i < 6; i++)
				if (arrEntry[i]!=null && arrEntry[i].inBound(px, py)) {
					nPressIdx = i;
					pickMgr.onPressed(arrEntry[i]);
					break;
				}
		}
		return base.onPressed (px, py);
	}
	
	public override bool onDragged (int px, int py)
	{
		pickMgr.onDragged(px, py);
		return base.onDragged (px, py);
	}
	
	public override bool onReleased (int px, int py)
	{
		if (ctrlHeroList.pickMgr.pPick != null) {
			if (inBound(px, py)) { // add
				// Columns are w/2 wide and rows h/3 tall; with a 472x360 grid, a drop at 300,150
				// relative to the grid gives column 1, row 1, slot 3.
				int nCol = (int)((px-this.x)/(w/2));
				int nRow = (int)((py-this.y)/(h/3));
				int idx = Mathf.Clamp(nCol+nRow*2, 0, 5);
				
				bool bDupl = false;
				// A hero already in a slot, matched by heroID, is rejected with a warning and its
				// clone is destroyed.
				for (int i = 0; i < nEntryCount; i++) {
					if (arrEntry[i].hc.heroID == pickHero.hc.heroID)
					{
						bDupl = true;
						break;
					}
				}
				if (bDupl) {
					Ctrl.theMainApp.warningWnd(def.getString( defText.Type.ALREADY_DEPLOY), 2.0f);
					pickHero.destroy();
				} else {
					if (nEntryCount < 6) {
						// A drop past the last filled slot appends the card, keeping the slots
						// packed; a drop on a filled slot shifts it and the later cards right.
						if (idx >= nEntryCount)
							arrEntry[nEntryCount] = pickHero;
						else {
							_shiftR(idx);
							arrEntry[idx] = pickHero;
						}
						nEntryCount++;
						
						// 정렬
						resetEntry(); // 개수 했으니까 시퀀스 번호로
						
						bUpdate = true;
					}
					else {
						// With all six slots filled, the hero in the target slot loses its entry
						// and its card is replaced.
						arrEntry[idx].hc.setEntry(0);
						arrEntry[idx].destroy();
						arrEntry[idx] = pickHero;
						
						resetEntry();
						bUpdate = true;
					}
					
					// Reapplies the status toggle so the new card matches the others.
					bool bSta = ((CtrlOnOffButton)getChildByID(23)).bOn;
					for (int i = 0; i < arrEntry.Length; i++)
						if (arrEntry[i] != null)
							arrEntry[i].bShowStatus = !bSta;
				}
			} else if (pickHero != null) 
				pickHero.destroy();
		}
		
		if (pickMgr.pPick != null) {
			// A slot card dropped on the list is removed, and the remaining slots are packed.
			if (ctrlHeroList.inBound(px, py)) {
				for (int i = 0; i < arrEntry.Length; i++)
					if (arrEntry[i] == pickMgr.pPick.Data) {
						arrEntry[i].hc.setEntry(0);
						arrEntry[i].destroy();
						arrEntry[i] = null;
						nEntryCount--;
						recalcPos();
						bUpdate = true;
						break;
					}
			}
			// A slot card dropped inside the grid onto another filled slot trades places with that
			// card, and the entries are renumbered.
			if (nPressIdx >= 0 && inBound(px, py)) {
				int nCol = (int)((px-this.x)/(w/2));
				int nRow = (int)((py-this.y)/(h/3));
				int idx = nCol+nRow*2;
				if (nPressIdx != idx && arrEntry[idx] != null) {
					swap(nPressIdx, idx);

					resetEntry();
					bUpdate = true;
				}
			}
			nPressIdx = -1;
			
			if (pickHero != null) pickHero.destroy();
		}
		
		// 클릭시 
		if (pickMgr.pPress != null)
			if (pickMgr.pPress.Data.inBound(px, py))
				onSelHero(pickMgr.pPress.Data);
		
		// Clears the clone reference whether the clone was placed or destroyed, so the next drag
		// makes a new one.
		pickHero = null;
		pickMgr.onReleased();
		
		return base.onReleased (px, py);
	}
}
