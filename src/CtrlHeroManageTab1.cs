/*
 * Inventory tab. It shows the hero list with a count against nMaxInven, a sell mode for checking
 * cards, and buttons for sorting, selling, slot expansion and a status/tactics toggle. Every
 * button and card selection reports through a notification ID, which procBtnNotification handles
 * once per paint and then clears to -1. The sell and cancel buttons toggle bSellMode and swap the
 * button set. In sell mode, tapping cards checks them, and the running price is drawn. Upgrade
 * sends the checked UIDs to the server.
 */
using System;

public class CtrlHeroManageTab1 : CtrlScene
{
	public CtrlHeroManageTab1(CtrlHeroManage p)
	{
		// Position is copied from the parent so that all children are laid out relative to it.
		this.px = p.px;
		this.py = p.py;
	}

	~CtrlHeroManageTab1()
	{
	}

	public override void prepare()
	{
		this.setBounds((float)(this.px + 40), (float)(this.py + 100), (float)(GameManager.ASW - 155), 358f);
		this.ctrlHeroList = new CtrlHeroList();
		this.ctrlHeroList.bDrawArrow = false;
		this.ctrlHeroList.setBounds(this.x, this.y, this.w, this.h);
		this.ctrlHeroList.setSelHeroCB(new cb_onSelHero(this.onSelHero));
		// The list reports -10, and procBtnNotification returns early for any negative ID.
		this.ctrlHeroList.setNotify(new CtrlNotify(this, -10L));
		this.addChild(this.ctrlHeroList);
		CtrlScrollBar ctrlScrollBar = new CtrlScrollBar(new Image2D(IMG.BTNS, "scroll"), new Image2D(IMG.BTNS, "scroll_bar"), 0);
		ctrlScrollBar.setBounds((float)(this.px + 862), (float)(this.py + 118), 37f, 320f);
		ctrlScrollBar.setNotify(new CtrlNotify(this, -1L));
		ctrlScrollBar.bVertical = true;
		ctrlScrollBar.linkScrollMgr(this.ctrlHeroList.scrollMgr);
		this.addChild(ctrlScrollBar);
		CtrlButton btnSort = new CtrlButton((float)(this.px + 852), (float)(this.py + 50), new Image2D(IMG.BTNS, "btnListSort"));
		btnSort.setNotify(new CtrlNotify(this, 1000L));
		this.addChild(btnSort);
		CtrlButton btnSell = new CtrlButton((float)(this.px + 45), (float)(this.py + 50), new Image2D(IMG.BTNS, "Sell_BtnSell"));
		btnSell.setNotify(new CtrlNotify(this, 1010L));
		this.addChild(btnSell);
		// The expansion button is added only while the inventory is under 200. onPaint hides it
		// once that cap is reached.
		if (MainApp.my.nMaxInven < 200)
		{
			CtrlButton btnExpand = new CtrlButton((float)(this.px + 645), (float)(this.py + 52), new Image2D(IMG.BTNS, "btnExpansion"));
			btnExpand.setNotify(new CtrlNotify(this, 1020L));
			this.addChild(btnExpand);
		}
		CtrlOnOffButton ctrlOnOffButton = new CtrlOnOffButton(this.px + 210, this.py + 50, new Image2D(IMG.BTNS, "btnStatOn").forceSize(-1f, 43f), new Image2D(IMG.BTNS, "btnTacticsOn").forceSize(-1f, 43f));
		ctrlOnOffButton.setNotify(new CtrlNotify(this, 23L));
		this.addChild(ctrlOnOffButton);
		Ctrl.theMainApp.LoadTutorial(3);
	}

	public void rebuildList()
	{
		// rebuild creates fresh HeroCardS objects, so the current status/tactics toggle has to be
		// applied to them again.
		this.ctrlHeroList.rebuild(false);
		bool bOn = ((CtrlOnOffButton)this.getChildByID(23L)).bOn;
		for (int i = 0; i < this.ctrlHeroList.hList.Count; i++)
		{
			this.ctrlHeroList.hList[i].bShowStatus = !bOn;
		}
	}

	public override void release()
	{
		Ctrl.theMainApp.hideIcon();
		base.release();
	}

	public void onSelHero(HeroCardS h)
	{
		if (this.bSellMode)
		{
			// Ruler cards cannot be checked for sale and only raise a 2-second warning.
			if (h.hc.getIsRuler())
			{
				Ctrl.theMainApp.warningWnd(def.getString(defText.Type.CANNOTSOLD), 2f);
			}
			else
			{
				h.onCheck();
			}
		}
		else
		{
			// Outside sell mode, a card opens as scene 10000+UID through the fall-through branch
			// below.
			this.nNotificationID = 10000L + h.hc.UID;
		}
	}

	public override void procBtnNotification()
	{
		if (this.nNotificationID < 0L)
		{
			return;
		}
		if (this.nNotificationID == 1010L)
		{
			// All sell-related buttons are removed first, then the set for the mode being entered
			// is recreated. Leaving sell mode also clears the checks and the price icon.
			this.removeChild(1010);
			this.removeChild(1011);
			this.removeChild(1020);
			if (this.bSellMode)
			{
				Ctrl.theMainApp.hideIcon();
				this.ctrlHeroList.resetChecked();
				CtrlButton btnSell = new CtrlButton((float)(this.px + 45), (float)(this.py + 50), new Image2D(IMG.BTNS, "Sell_BtnSell"));
				btnSell.setNotify(new CtrlNotify(this, 1010L));
				this.addChild(btnSell);
				if (MainApp.my.nMaxInven < 200)
				{
					CtrlButton btnExpand = new CtrlButton((float)(this.px + 645), (float)(this.py + 52), new Image2D(IMG.BTNS, "btnExpansion"));
					btnExpand.setNotify(new CtrlNotify(this, 1020L));
					this.addChild(btnExpand);
				}
			}
			else
			{
				CtrlButton btnCancel = new CtrlButton((float)(this.px + 45), (float)(this.py + 50), new Image2D(IMG.BTNS, "Sell_BtnCancel"));
				btnCancel.setNotify(new CtrlNotify(this, 1010L));
				this.addChild(btnCancel);
				CtrlButton btnSellDo = new CtrlButton((float)(this.px + 645), (float)(this.py + 50), new Image2D(IMG.BTNS, "Sell_BtnDo"));
				btnSellDo.setNotify(new CtrlNotify(this, 1011L));
				this.addChild(btnSellDo);
			}
			this.bSellMode = !this.bSellMode;
		}
		else if (this.nNotificationID == 1011L)
		{
			// The sell confirmation opens only when at least one card is checked.
			if (this.ctrlHeroList.countChecked() > 0)
			{
				Ctrl.theMainApp.focusingCtrl(new CtrlCardSellConfirm(this));
			}
			else
			{
				Ctrl.theMainApp.warningWnd(def.getString(defText.Type.SELECT_SELLCARD), 2f);
			}
		}
		else if (this.nNotificationID == 1020L)
		{
			CtrlConfirmExpandSlot c = new CtrlConfirmExpandSlot();
			Ctrl.theMainApp.focusingCtrl(c);
		}
		else if (this.nNotificationID == 23L)
		{
			bool bOn = ((CtrlOnOffButton)this.getChildByID(23L)).bOn;
			for (int i = 0; i < this.ctrlHeroList.hList.Count; i++)
			{
				this.ctrlHeroList.hList[i].bShowStatus = !bOn;
			}
		}
		else
		{
			// Any ID not matched above ends up here, including the sort button's 1000 and
			// 10000+UID from card selection.
			Ctrl.theMainApp.nScene = this.nNotificationID;
		}
		this.nNotificationID = -1L;
	}

	public void closePopup()
	{
		Ctrl.theMainApp.hideIcon();
		this.removeChild(1010);
		this.removeChild(1011);
		CtrlButton btnSell = new CtrlButton((float)(this.px + 45), (float)(this.py + 50), new Image2D(IMG.BTNS, "Sell_BtnSell"));
		btnSell.setNotify(new CtrlNotify(this, 1010L));
		this.addChild(btnSell);
		if (MainApp.my.nMaxInven < 200)
		{
			CtrlButton btnExpand = new CtrlButton((float)(this.px + 645), (float)(this.py + 52), new Image2D(IMG.BTNS, "btnExpansion"));
			btnExpand.setNotify(new CtrlNotify(this, 1020L));
			this.addChild(btnExpand);
		}
		// Returns the tab to normal mode, with the sell and expand buttons restored and all checks
		// cleared.
		this.bSellMode = false;
		this.ctrlHeroList.resetChecked();
	}

	public override void onPaint()
	{
		int y = this.py + 70;
		this.cg.drawString(0, this.ctrlHeroList.hList.Count + "/" + MainApp.my.nMaxInven, (float)(this.px + 785), (float)y, exPlane.Anchor.MidLeft, 0);
		if (this.bSellMode)
		{
			this.cg.drawString(1, string.Format(def.getString(defText.Type.SALE_INFO), this.ctrlHeroList.countChecked()), (float)(this.px + 350), (float)y, exPlane.Anchor.MidLeft, 0);
			int textWidth = this.cg.txts[1].getTextWidth();
			// The price icon is placed just after the measured width of the sale text.
			Ctrl.theMainApp.drawIcon(0, this.px + 350 + textWidth, y, this.ctrlHeroList.getSellPrice(), exPlane.Anchor.MidLeft);
		}
		else if (this.cg.txts[1] != null)
		{
			this.cg.txts[1].hide();
		}
		Ctrl btnExpand = this.getChildByID(1020L);
		if (btnExpand != null && MainApp.my.nMaxInven >= 200)
		{
			btnExpand.bVisible = false;
		}
		base.onPaint();
		this.procBtnNotification();
	}

	public void Upgrade(int nForce)
	{
		long nState = nForce;
		// The checked list has its trailing separator trimmed, so "^" is added back here. For
		// example, "5^9" becomes "5^9^".
		Ctrl.theMainApp.SVR_UpdateCard(MainApp.UpdateCard.SELL, nState, this.ctrlHeroList.getCheckedList() + "^");
	}

	private int px;

	private int py;

	private int nColCount;

	public bool bSellMode;

	public CtrlHeroList ctrlHeroList;
}
