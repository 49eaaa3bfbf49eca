/*
 * Runs the hero upgrade tab. The player picks a target hero from a side list and gathers up to
 * eight material cards into a grid of slots, and the target and materials go to the server as one
 * caret-joined UID string. Materials arrive by dragging a hero out of the list, or through a popup
 * checklist whose selection setMaterials copies into the slots. onPaint runs every frame: it keeps
 * the detail card in step with the list's current hero, sums experience and gold, mirrors the
 * selection into the static uidObject and uidMaterial for prepare to restore, and then handles
 * pending button notifications. While the popup is open, painting and touch input go only to the
 * popup.
 */
using UnityEngine;
using System;
using SmoothMoves;
using LitJson;


public class CtrlHeroManageTab2 : CtrlScene
{
	/// <summary>
	/// Slot count; xGetSlotPos and yGetSlotPos lay the slots out as 4 columns by 2 rows.
	/// </summary>
	const int MAX_MATERIAL = 8;

	private int			px, py;
	private Image2D		imgBar, imgBar2;
	private Image2D		selectedImage;

	public CtrlHeroListSimple	ctrlList;
	private CtrlMaterialPopList	ctrlMaterialList;

	public 			CtrlHeroManageTab2(CtrlHeroManage p)
	{
		parent			= p;
		px				= p.px;
		py				= p.py;
	}

	~CtrlHeroManageTab2()
	{
	}

	/// <summary>
	/// Button offset from the last upgrade notification: ID 10 gives 0 and ID 11 gives 1. Upgrade
	/// adds it to nForce to form the state sent to the server.
	/// </summary>
	private long		nLastNoti;

	public CtrlViewDetailCard detailCard;		// 중북 방지

	/// <summary>
	/// List entry last shown in detailCard; when pCur differs, onPaint swaps the card's hero with
	/// replace instead of creating a new card.
	/// </summary>
	private HeroCardS 	sel;

	/// <summary>
	/// UID of the hero highlighted in the list, rewritten each frame by onPaint (0 when none) and
	/// reselected by prepare.
	/// </summary>
	public static long	uidObject = 0;
	/// <summary>
	/// upExp and needGold are zeroed and re-summed from the slots on every onPaint.
	/// </summary>
	private int			upExp;
	private int			needGold;

	private HeroCardS pickHero;
	private CtrlViewDetailCard pickCard;

	/// <summary>
	/// Drag state for cards already in slots; ctrlList has its own pickMgr for heroes dragged out
	/// of the list.
	/// </summary>
	private PickMgr<CtrlViewDetailCard> pickMgr = new PickMgr<CtrlViewDetailCard>();


	// 강화할 재료 카드들
	private static long[] uidMaterial = new long[MAX_MATERIAL];	
	/// <summary>
	/// Filled slot count. New materials are written to arrMaterial[nCount], so filled slots must
	/// stay packed at the front; recalcPos restores that after a removal.
	/// </summary>
	private int			nCount;
	private CtrlViewDetailCard[] arrMaterial = new CtrlViewDetailCard[MAX_MATERIAL];

	public override void prepare()
	{
		setBounds(px + 20, py + 60, 215, 400);

		ctrlList = new CtrlHeroListSimple();
		ctrlList.setSceneZ(-1);
		ctrlList.nEnablePick = 2;
		ctrlList.bDrawMaterial = false;
		ctrlList.setBounds(px + 35, py + 117, 190, 322);
		addChild(ctrlList);

		CtrlButton btnUpgrade;
		btnUpgrade = new CtrlButton(px + 775, py + 395, new Image2D(IMG.BTNS, "btnUpgrade0"));
		btnUpgrade.setNotify(new CtrlNotify(this, 10));
		addChild(btnUpgrade);

		if (ctrlList.hList.Count > 0)
		{
			CtrlButton ctrlSort = new CtrlButton(px + 182, py + 62, new Image2D(IMG.BTNS, "btnListSort"));
			ctrlSort.setNotify(new CtrlNotify(this, 1001));
			addChild(ctrlSort);
		}

		// i = 0 gives ID 1011 (open material popup) at px + 540, and i = 1 gives ID 1010 (clear
		// materials) at px + 720.
		for (int i = 0; i < 2; i++)
		{
			CtrlButton ctrlImg = new CtrlButton(px + 540 + (i * 180), py + 335, new Image2D(IMG.BTNS, "mat_btn" + (2 + i)));
			ctrlImg.setNotify(new CtrlNotify(this, 1011 - i));
			addChild(ctrlImg);
		}

		resetMaterials();

		// Cards restored from uidMaterial are marked as materials again so the list draws them as taken.
		for (int i = 0; i < MAX_MATERIAL; i++)
		{
			if (uidMaterial[i] > 0)
			{
				// The slot index comes from nCount, not i, so gaps in uidMaterial close up on
				// restore.
				var material = Ctrl.theMainApp.findHeroCard(uidMaterial[i]);
				material.bMaterial = true;
				arrMaterial[nCount] = CtrlHeroManage.createTempCard(xGetSlotPos(nCount), yGetSlotPos(nCount), uidMaterial[i], 0.32f, 0);
				nCount++;
			}
		}
		ctrlList.selectedCurCard(uidObject);

		Ctrl.theMainApp.LoadTutorial(4);
	}

	/// <summary>
	/// Clears every slot and the list highlight after rebuilding ctrlList; unlike resetMaterials it
	/// does not check nCount first.
	/// </summary>
	public void rebuild()
	{
		nCount = 0;

		if (selectedImage != null)
		{
			selectedImage.destroy();
			selectedImage = null;
		}

		ctrlList.rebuild(true);
		ctrlList.onPaint();

		for (int i = 0; i < arrMaterial.Length; i++)
		{
			if (arrMaterial[i] != null)
			{
				arrMaterial[i].hc.bMaterial = false;
				arrMaterial[i].release();
				arrMaterial[i] = null;
			}
		}
	}

	public override void release()
	{
		if (imgBar != null)
			imgBar.destroy();
		imgBar = null;
		if (imgBar2 != null)
			imgBar2.destroy();
		imgBar2 = null;
		if (selectedImage != null)
			selectedImage.destroy();
		selectedImage = null;

		Ctrl.theMainApp.heroCardInit();

		for (int i = 0; i < arrMaterial.Length; i++)
		{
			if (arrMaterial[i] != null)
			{
				arrMaterial[i].release();
				arrMaterial[i] = null;
			}
		}
		// After release, arrMaterial is null, and any later call that indexes it will fail.
		arrMaterial = null;

		if (detailCard != null)
			detailCard.release();
		detailCard = null;

		if (pickHero != null)
			pickHero.destroy();
		pickHero = null;

		closePopup();
		base.release();
	}

	/// <summary>
	/// Releases every slot card and clears its hero's bMaterial so the list shows it as free again;
	/// when nCount is 0 only the count is reset.
	/// </summary>
	public void resetMaterials()
	{
		if (nCount > 0)
		{
			for (int i = 0; i < arrMaterial.Length; i++)
			{
				if (arrMaterial[i] != null)
				{
					arrMaterial[i].hc.bMaterial = false;
					arrMaterial[i].release();
					arrMaterial[i] = null;
				}
			}
		}
		nCount = 0;
	}

	public override void procBtnNotification()
	{
		// -1 means nothing is pending; the method sets it back to -1 at the end.
		if (nNotificationID < 0)
			return;

		switch (nNotificationID)
		{
			case 10:
			case 11:
				nLastNoti = nNotificationID - 10;
				Upgrade(0);
				break;
			case 100:	// 다이렉트
				// Max-level targets get a warning naming the ruler title and the highest hero
				// level it allows: title t caps at txtHeroLevel[(t + 1) * 4 - 1], e.g. t = 0 gives
				// index 3.
				if (detailCard.hc.isMaxLevel())
					Ctrl.theMainApp.warningWnd(string.Format(def.getString(defText.Type.LIMITED_UPGRADE), defText.txtRulerLevel[MainApp.my.nSirTitle], defText.txtHeroLevel[(MainApp.my.nSirTitle + 1) * 4 - 1]), 2);
				else
					Ctrl.theMainApp.focusingCtrl(new CtrlDirectStrConfirm(detailCard.hc));
				break;
			case 1010:		// 재배치
				resetMaterials();
				break;
			case 1011:      // 강화할 카드 지정
				{
					if (nCount >= MAX_MATERIAL)
					{
						Ctrl.theMainApp.warningWnd(def.getString(defText.Type.FULL_MATERIAL), 2);
						break;                    
					}
					// The popup opens only when no drag is in progress, either from the list or
					// from a slot.
					if (ctrlList.pickMgr.pPick == null && pickMgr.pPick == null)
					{
						if (detailCard != null && detailCard.hc.isMaxLevel())
						{
							Ctrl.theMainApp.warningWnd(string.Format(def.getString(defText.Type.LIMITED_UPGRADE), defText.txtRulerLevel[MainApp.my.nSirTitle], defText.txtHeroLevel[(MainApp.my.nSirTitle + 1) * 4 - 1]), 2);
						}
						else
						{
							// Dims the screen behind the popup; closePopup undoes this with
							// Graphics2D.clear and lifts bKeyLock.
							Graphics2D.fillScreen(0x80000000, -9);
							ctrlMaterialList = new CtrlMaterialPopList(this, detailCard == null ? null : detailCard.hc);
							ctrlMaterialList.setBounds(GameManager.cx - 200, GameManager.cy - 277, 400, 300);
							CtrlHeroManage.bKeyLock = true;
						}
					}

				}
				break;

			default:
				// Any other ID, including the 10000 + UID set by onReleased, is handed to the main
				// app as a scene number.
				Ctrl.theMainApp.nScene = nNotificationID;
				break;
		}

		nNotificationID = -1;
	}

	public void onSelHero(HeroCardS h)
	{
		// Popup callback: toggles the hero's check and toggles it back if that pushes the checked
		// count above MAX_MATERIAL. Ruler heroes can't be checked at all.
		if (!h.hc.getIsRuler())
		{
			h.onCheck();
			if (ctrlMaterialList.ctrlList.countChecked() > MAX_MATERIAL)
			{
				h.onCheck();
				Ctrl.theMainApp.warningWnd(def.getString(defText.Type.MAXCARD_UPGRADE), 2);
			}
		}
		else
			Ctrl.theMainApp.warningWnd(def.getString(defText.Type.CANNOTSOLD), 2);
	}

	public void closePopup()
	{
		Graphics2D.clear();

		if (ctrlMaterialList != null)
			ctrlMaterialList.release();
		ctrlMaterialList = null;
		CtrlHeroManage.bKeyLock = false;
	}

	public void setMaterials()
	{
		// The checked UIDs come joined by '^', e.g. "12^34" gives two materials.
		string strCheckedList = ctrlMaterialList.ctrlList.getCheckedList();
		if (strCheckedList.Length <= 0)
		{
			Ctrl.theMainApp.warningWnd(def.getString(defText.Type.SELECT_MATERIALCARD), 2);
			return;
		}

		string[] checkedArr = strCheckedList.Split('^');
		// The popup selection replaces the existing slots rather than adding to them.
		resetMaterials();
		for (int i = 0; i < checkedArr.Length; i++)
		{
			HeroCard hc = Ctrl.theMainApp.findHeroCard(long.Parse(checkedArr[i]));
			hc.bMaterial = true;

			arrMaterial[nCount] = CtrlHeroManage.createTempCard(xGetSlotPos(nCount), yGetSlotPos(nCount), hc.UID, 0.32f, 0);
			// nCount advances only when a card was created, so a failed slot is overwritten by the
			// next one.
			if (arrMaterial[nCount] != null)
				nCount++;

		}
		closePopup();
	}

	public void Upgrade(int nForce)
	{
		if (detailCard == null)
		{
			Ctrl.theMainApp.warningWnd(def.getString(defText.Type.SEL_MATERIAL), 2);
			return;
		}

		long nState = nLastNoti + nForce;
		string uidList = string.Empty;

		// Each slot adds "uid^", so target 7 with materials 12 and 34 sends "7^12^34^", trailing
		// caret included.
		for (int i = 0; i < arrMaterial.Length; i++)
		{
			if (arrMaterial[i] != null)
				uidList += arrMaterial[i].hc.UID + "^";
		}

		if (uidList.Length > 0)
		{
			if (detailCard.hc.isMaxLevel())
			{
				Ctrl.theMainApp.warningWnd(string.Format(def.getString(defText.Type.LIMITED_UPGRADE), defText.txtRulerLevel[MainApp.my.nSirTitle], defText.txtHeroLevel[(MainApp.my.nSirTitle + 1) * 4 - 1]), 2);
			}
			else
			{
				Ctrl.theMainApp.SVR_UpdateCard(MainApp.UpdateCard.STR, nState, detailCard.hc.UID + "^" + uidList);
			}
		}
		else
		{
			Ctrl.theMainApp.warningWnd(def.getString(defText.Type.SEL_MATERIAL), 2);
		}
	}

	public override void onPaint()
	{
		// With the popup open, the early return also skips the uidMaterial sync and notification
		// handling.
		if (ctrlMaterialList != null)
		{
			ctrlMaterialList.onPaint();
			return;
		}

		uidObject = 0;
		if (ctrlList.pCur != null)
		{
			uidObject = ctrlList.pCur.hc.UID;
			if (detailCard == null)
				detailCard = CtrlHeroManage.createTempCard(312, 80, ctrlList.pCur.hc.UID, 0.7f, 0);

			if (sel != ctrlList.pCur)
			{
				detailCard.replace(ctrlList.pCur.hc.UID);
				sel = ctrlList.pCur;
			}
			detailCard.bPress = pickMgr.pPress != null && detailCard == pickMgr.pPress.Data;
			detailCard.onPaint();

			if (selectedImage == null)
			{
				selectedImage = new Image2D(IMG.BTNS, "name_popup_sel");
				ctrlList.add2Clip(selectedImage);
			}
			selectedImage.draw(ctrlList.pCur.getX(), ctrlList.pCur.getY());
			// upExp here still holds the total summed during the previous frame, since it is
			// zeroed and recomputed below.
			drawExp(ref cg, ref imgBar, ref imgBar2, 328, 418, -2, detailCard.hc, upExp, nCount);

		}

		upExp = needGold = 0;

		//UPGRADE_NEEDGOLD
		for (int zi = 0; zi < 5; zi++)
			MyDebug.Log("UPGRADE_NEEDGOLD[" + zi + "]" + def.UPGRADE_NEEDGOLD[zi]);

		// uidMaterial is static, so the current slots outlive this screen; prepare() rebuilds the material
		// cards from it.
		for (int i = 0; i < MAX_MATERIAL; i++) 
			uidMaterial[i] = ( arrMaterial[i] != null ? arrMaterial[i].hc.UID : 0 );

		if (nCount > 0)
		{
			for (int i = 0; i < arrMaterial.Length; i++)
			{
				if (arrMaterial[i] != null)
				{
					// The slot card being dragged is hidden in its slot; drawPickHero draws it at
					// the pointer instead.
					if (pickMgr.pPick != null && pickMgr.pPick.Data == arrMaterial[i])
					{
						arrMaterial[i].hide();
					}
					else
					{
						arrMaterial[i].bPress = pickMgr.pPress != null && arrMaterial[i] == pickMgr.pPress.Data;
						arrMaterial[i].onPaint();

						// getGrade is 1-based, hence the -1 when indexing the grade tables.
						int nGradeIdx 			= arrMaterial[i].hc.getGrade() - 1;
						if (detailCard != null)
						{
							// 동일카드면 경험치 5배 추가 ..
							float xp = def.UPGRADE_EXP[nGradeIdx] * def.TR_EXP[arrMaterial[i].hc.getTrainingLv()];
							if (detailCard.hc.heroID == arrMaterial[i].hc.heroID)
								xp *= 5;
							// xp is the grade base times the training multiplier, and it is
							// truncated to int per material after the same-hero multiplier is
							// applied.
							upExp		+= (int)xp;

							// Gold per material comes from the grade table, doubled when the
							// target has getOverLv() > 0. A material's accumulated exp adds half
							// to both totals, e.g. 301 adds 150 to each.
							needGold	+= def.UPGRADE_NEEDGOLD[nGradeIdx] * ( detailCard.hc.getOverLv() > 0 ? 2 : 1);

							if (arrMaterial[i].hc.getAccExp() > 0)
							{
								upExp		+= arrMaterial[i].hc.getAccExp() / 2;
								needGold	+= (arrMaterial[i].hc.getAccExp() / 2);
							}
						}
					}
				}
			}
		}

		drawPickHero();

		// Gold is drawn only when there are materials; otherwise text slots 3 and 4 are hidden.
		if (nCount > 0)
		{
			cg.drawString(3, Ext.convertMoney(needGold), 600, 437, exPlane.Anchor.MidCenter, 0);
		}
		else
		{
			if (cg.txts[3] != null)
				cg.txts[3].hide();
			if (cg.txts[4] != null)
				cg.txts[4].hide();
		}

		// 스킵권 사용 버튼 추가
		const int id = 100;

		// The direct-upgrade button (ID 100) exists only while the target is below level 23.
		// getChildByID keeps it from being added twice.
		if (detailCard != null && detailCard.hc.getLV() < 23)
		{
			if (getChildByID(id) == null)
			{
				Image2D i2d = Image2D.createEmpty(172, 40);
				i2d.setTexture("P/myButton");
				i2d.setColor(0xffff0000);
				CtrlButton btnDirect = new CtrlButton(px + 305, py + 425, i2d);
				btnDirect.setText(def.getString(defText.Type.BTN_TEXT_DIRECT_STR), 0xffffff00);
				btnDirect.setFgImage(-65, 0, new Image2D(IMG.BTNS, "rewardIcon2"));
				btnDirect.setNotify(new CtrlNotify(this, id));
				addChild(btnDirect);
			}
		}
		else
			removeChild(id);

		base.onPaint();

		// Notifications raised by buttons during base.onPaint are handled in the same frame.
		procBtnNotification();
	}

	/// <summary>
	/// Finds the first level whose LVUP_HEROEXP threshold exceeds n, caps it at (nSirTitle + 1) * 4
	/// and returns the name at lv - 1. For example, n between thresholds [1] and [2] gives lv 2 and
	/// txtHeroLevel[1].
	/// </summary>
	private string getCalcLv(int n)
	{
		MyDebug.Log("[DEBUG] call function >>> getCalcLv("+n+")");
		int lv = 0;
		for (; lv < def.LVUP_HEROEXP.Length; lv++)
		{
			if (n < def.LVUP_HEROEXP[lv])
				break;
		}
		
		if (lv > (MainApp.my.nSirTitle + 1) * 4)
			lv = (MainApp.my.nSirTitle + 1) * 4;		

		return defText.txtHeroLevel[lv - 1];
	}

	public void drawExp(ref CacheGraphics cg, ref Image2D imgBar, ref Image2D imgBar2, float x, float y, float z, HeroCard hc, int upExp, int count)
	{
		if (hc == null)
			return;

		// Percent of the next-level exp after adding upExp, with integer division and a cap of
		// 100: current 30, upExp 50 and next 200 give 8000 / 200 = 40.
		int upPer = 100 * (hc.getCurExp() + upExp) / hc.getNextLvExp();	//다음렙업 까지 남은량
		if (upPer > 100)
			upPer = 100;

		if (upPer > 0)
		{
			if (imgBar2 == null)
			{
				imgBar2 = new Image2D(IMG.BTNS, "exp_bar2");
				imgBar2.setZ(z);
			}

			imgBar2.setZ(z);
			// The clip width scales the 162-pixel bar, so 40% shows 64 pixels.
			imgBar2.setClipping(0, 0, upPer * 162 / 100, 5);
			imgBar2.draw(x, y);
		}
		else if (imgBar2 != null)
			imgBar2.hide();

		// Current progress without materials, drawn over the same spot as the preview bar at depth
		// z - 0.1.
		int per = 100 * hc.getCurExp() / hc.getNextLvExp();

		if (per > 0)
		{
			if (imgBar == null)
			{
				imgBar = new Image2D(IMG.BTNS, "exp_bar");
				imgBar.setZ(z - 0.1f);
			}
			imgBar.setZ(z - 0.1f);
			imgBar.draw(x, y).setClipping(0, 0, per * 162 / 100, 5);
		}
		else if (imgBar != null)
			imgBar.hide();

		// With no materials the text shows the current percent. Below 100% it shows current and
		// preview percents, and at 100% it shows the level name reachable with accExp + upExp.
		if (count > 0)
		{
			string txtLv = upPer + "%";
			if (upPer >=100)
			{
				txtLv = getCalcLv(hc.getAccExp() + upExp);
				cg.drawString(1, string.Format(def.getString(defText.Type.UPGRADE_EXP3), txtLv), x, y - 21, exPlane.Anchor.MidLeft, 0).setFontSize(MSFont.DEFAULT_SIZE - 5).setZ(z - 0.1f);
			}
			else
			{
				cg.drawString(1, string.Format(def.getString(defText.Type.UPGRADE_EXP2), per, upPer), x, y - 21, exPlane.Anchor.MidLeft, 0).setFontSize(MSFont.DEFAULT_SIZE - 5).setZ(z - 0.1f);
			}
		}
		else
		{
			cg.drawString(1, string.Format(def.getString(defText.Type.UPGRADE_EXP), per), x, y - 21, exPlane.Anchor.MidLeft, 0).setFontSize(MSFont.DEFAULT_SIZE - 5).setZ(z - 0.1f);
		}


	}

	/// <summary>
	/// Draws two drag ghosts: pickHero for a hero dragged out of the list and pickCard for a slot
	/// card. Both are created on first use, drawn at this tab's pickMgr pointer position, and
	/// destroyed in onReleased.
	/// </summary>
	public void drawPickHero()
	{
		if (ctrlList.pickMgr.pPick != null)
		{
			if (pickHero == null)
			{
				pickHero = new HeroCardS(ctrlList.pickMgr.pPick.Data);
				pickHero.makePopLayer();
				pickHero.setZ(0);
			}
			pickHero.drawPick(pickMgr.xPick, pickMgr.yPick);
		}

		if (pickMgr.pPick != null)
		{
			if (pickCard == null)
			{
				pickCard = CtrlHeroManage.createTempCard(pickMgr.xPick, pickMgr.yPick, pickMgr.pPick.Data.hc.UID, 0.4f, -3);
				pickCard.makePopLayer();
			}
			pickCard._onPaintCenter(pickMgr.xPick, pickMgr.yPick);
		}
	}

	/// <summary>
	/// Each empty slot shifts all later slots left by one, e.g. [A, null, B] becomes [A, B, null].
	/// </summary>
	public void recalcPos()
	{
		for (int i = 0; i < arrMaterial.Length - 1; i++)
		{
			if (arrMaterial[i] == null)
				_shiftL(i);
		}
	}

	private void _shiftL(int pos)
	{
		int n = arrMaterial.Length - 1;
		if (pos < n)
		{
			for (int i = pos; i < n; i++)
			{
				if (arrMaterial[i + 1] != null)
					arrMaterial[i + 1].move(xGetSlotPos(i) - arrMaterial[i + 1].x, yGetSlotPos(i) - arrMaterial[i + 1].y);
				arrMaterial[i] = arrMaterial[i + 1];
				arrMaterial[i + 1] = null;
			}
		}
	}

	/// <summary>
	/// Slot 5 lands at x = 554 + 1 * 95 = 649 and y = 87 + 1 * 130 = 217.
	/// </summary>
	private int xGetSlotPos(int i)
	{
		return 554 + (i % 4) * 95;
	}

	private int yGetSlotPos(int i)
	{
		return 87 + (i / 4) * 130;
	}

	public override bool onPressed(int px, int py)
	{
		if (ctrlMaterialList != null)
			return ctrlMaterialList.onPressed(px, py);

		// A new slot drag starts only when none is in progress; the first slot under the pointer
		// wins.
		if (pickMgr.pPick == null)
		{
			for (int i = 0; i < arrMaterial.Length; i++)
			{
				if (arrMaterial[i] != null && arrMaterial[i].inBound(px, py))
				{
					pickMgr.onPressed(arrMaterial[i]);
					break;
				}
			}
		}

		if ( detailCard != null )
			detailCard.bPress = detailCard.inBound(px, py);

		return base.onPressed(px, py);
	}

	public override bool onDragged(int px, int py)
	{
		if (ctrlMaterialList != null)
			return ctrlMaterialList.onDragged(px, py);

		pickMgr.onDragged(px, py);

		return base.onDragged(px, py);
	}

	public override bool onReleased(int px, int py)
	{
		if (ctrlMaterialList != null)
			return ctrlMaterialList.onReleased(px, py);

		if ( detailCard != null )
			detailCard.bPress = false;

		// A hero dragged from the list and dropped outside this control's bounds becomes a
		// material in the next free slot.
		if (ctrlList.pickMgr.pPick != null && !inBound(px, py))
		{
			if ( detailCard != null && detailCard.hc.isMaxLevel() )
			{
				Ctrl.theMainApp.warningWnd(string.Format(def.getString(defText.Type.LIMITED_UPGRADE), defText.txtRulerLevel[MainApp.my.nSirTitle], defText.txtHeroLevel[(MainApp.my.nSirTitle + 1) * 4 - 1]), 2);
			}
			else
			{
				if (nCount < arrMaterial.Length)
				{
					ctrlList.pickMgr.pPick.Data.hc.bMaterial = true;

					arrMaterial[nCount] = CtrlHeroManage.createTempCard(xGetSlotPos(nCount), yGetSlotPos(nCount), ctrlList.pickMgr.pPick.Data.hc.UID, 0.32f, 0);
					nCount++;
				}
				else
					Ctrl.theMainApp.warningWnd(def.getString(defText.Type.MAX_UPGRADECNT), 2);
			}
		}

		//삭제
		if (pickMgr.pPick != null && ctrlList.inBound(px, py))
		{
			// A slot card dropped back over the list is removed: its flag is cleared, nCount drops
			// and recalcPos closes the gap.
			for (int i = 0; i < arrMaterial.Length; i++)
			{
				if (arrMaterial[i] == pickMgr.pPick.Data)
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

		// A release on a slot or the detail card with no drag ghost sets 10000 + UID, which
		// procBtnNotification's default branch passes to nScene.
		if (pickHero == null && pickCard == null)
		{
			for (int i = 0; i < arrMaterial.Length; i++)
			{
				if (arrMaterial[i] != null && arrMaterial[i].inBound(px, py))
				{
					nNotificationID = 10000 + arrMaterial[i].hc.UID;
					pickMgr.onReleased();
					return true;
				}
			}

			if (detailCard != null && detailCard.inBound(px, py))
			{
				nNotificationID = 10000 + detailCard.hc.UID;
				pickMgr.onReleased();
				return true;
			}
		}

		// The ghosts are torn down after every release, so the next drag creates new ones.
		if (pickHero != null)
			pickHero.destroy();
		pickHero = null;

		if (pickCard != null)
			pickCard.release();
		pickCard = null;

		pickMgr.onReleased();

		return base.onReleased(px, py);
	}

}
