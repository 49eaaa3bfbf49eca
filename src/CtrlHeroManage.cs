/*
 * Hosts the three hero-management tabs under a tab strip at (18,15) that is 320×42, and keeps one
 * tab scene in curScene at a time. A press that starts inside the strip and is released inside it
 * switches tabs through rebuild. Other input goes to the current scene. updateData sends refresh
 * codes 1–3 to the matching tab type, assuming that tab is the one showing.
 */
using UnityEngine;

public class CtrlHeroManage : CtrlScene
{
	public CtrlHeroManage()
	{
	}

	~CtrlHeroManage()
	{
	}

	public override void prepare()
	{
		this.setBounds(18f, 15f, 320f, 42f);
		// nCurTab starts at -1, so the first rebuild always creates a scene.
		this.rebuild(Ctrl.theMainApp.nHeroManageTab);
	}

	public override void release()
	{
		if (this.imgTabBG != null)
		{
			this.imgTabBG.destroy();
		}
		this.imgTabBG = null;
		this.curScene.release();
		base.release();
	}

	public void rebuild(int idx)
	{
		MyDebug.Log(string.Concat(new object[]
		{
			"CtrlHeroManager >>nCurTab:",
			this.nCurTab,
			" >>> rebuild :",
			idx
		}));
		// Asking for the tab that is already showing does nothing, and the scene is not rebuilt.
		if (this.nCurTab == idx)
		{
			return;
		}
		this.nCurTab = idx;
		if (this.curScene != null)
		{
			this.curScene.release();
		}
		switch (idx)
		{
		case 0:
			this.curScene = new CtrlHeroManageTab1(this);
			break;
		case 1:
			this.curScene = new CtrlHeroManageTab2(this);
			break;
		case 2:
			this.curScene = new CtrlHeroManageTab3(this);
			break;
		}
		this.curScene.prepare();
		this.onPaint();
	}

	public void forceUpgradeBtn(long UID)
	{
		// Switches to the second tab and selects the card with the given UID in its list.
		this.rebuild(1);
		((CtrlHeroManageTab2)this.curScene).ctrlList.selectedCurCard(UID);
	}

	public static CtrlViewDetailCard createTempCard(int x, int y, long cid, float scale, float z = 0)
	{
		// Returns null when the id is not among the app's hero cards. The size is CARD_SIZE
		// scaled, with the fraction dropped.
		if (Ctrl.theMainApp.findHeroCard(cid) == null)
		{
			return null;
		}
		CtrlViewDetailCard ctrlViewDetailCard = new CtrlViewDetailCard(cid);
		ctrlViewDetailCard.bBtnAdd = false;
		ctrlViewDetailCard.setBaseZ(z);
		ctrlViewDetailCard.setScale(scale);
		ctrlViewDetailCard.setBounds((float)x, (float)y, (float)((int)(scale * CtrlViewDetailCard.CARD_SIZE_X)), (float)((int)(scale * CtrlViewDetailCard.CARD_SIZE_Y)));
		ctrlViewDetailCard._prepare();
		return ctrlViewDetailCard;
	}

	public override void onPaint()
	{
		if (this.imgTabBG == null)
		{
			// The Image2D is created once and afterwards only has its texture swapped for the
			// current tab.
			this.imgTabBG = new Image2D("P/hm" + this.nCurTab);
		}
		else
		{
			this.imgTabBG.setTexture("P/hm" + this.nCurTab);
		}
		this.imgTabBG.draw((float)this.px, (float)this.py, 100f);
		Ctrl.theMainApp.drawUserStatus(ref this.cg, GameManager.cx - 107, 15, 1, 0);
		if (this.curScene != null)
		{
			this.curScene.onPaint();
		}
	}

	public override void updateData(int nType)
	{
		// Codes of 100 and above are ignored, and each remaining code casts curScene to a specific
		// tab type.
		if (nType < 100)
		{
			if (nType == 1)
			{
				((CtrlHeroManageTab1)this.curScene).rebuildList();
				return;
			}
			if (nType == 2)
			{
				((CtrlHeroManageTab2)this.curScene).rebuild();
				return;
			}
			if (nType != 3)
			{
				return;
			}
			((CtrlHeroManageTab3)this.curScene).rebuild();
		}
	}

	public override bool onPressed(int px, int py)
	{
		// The static bKeyLock stops presses from arming a tab switch.
		if (!CtrlHeroManage.bKeyLock && this.inBound(px, py))
		{
			this.bPress = true;
		}
		if (this.curScene != null)
		{
			this.curScene.onPressed(px, py);
		}
		return true;
	}

	public override bool onDragged(int px, int py)
	{
		if (this.curScene != null)
		{
			this.curScene.onDragged(px, py);
		}
		return true;
	}

	public override bool onReleased(int px, int py)
	{
		if (!this.bPress)
		{
			if (this.curScene != null)
			{
				this.curScene.onReleased(px, py);
			}
		}
		else
		{
			if (this.inBound(px, py))
			{
				// Tab index is the offset divided by a third of the strip width. For example,
				// px=130 gives (130-18)/106.7 ≈ 1.05, which truncates to 1, the second tab.
				this.rebuild((int)((float)(px - this.x) / (this.w / 3f)));
			}
			this.bPress = false;
		}
		return true;
	}

	public CtrlScene curScene;

	private Image2D imgTabBG;

	private bool bPress;

	public int px = 18;

	public int py = 15;

	public int nCurTab = -1;

	public static bool bKeyLock;
}
