/// <summary>
/// One gold mine slot: draws either the upgrade countdown or the mining bar, elapsed time and
/// reward, plus the guard hero card, and toggles its five buttons from the bBtnVisible table.
/// </summary>
public class _GoldMine
{
	private int x;

	private int y;

	public int nLv;

	public int nID;

	public int nIDX;

	private MSFont[] txts = new MSFont[3];

	public Image2D[] imgs = new Image2D[3];

	private CtrlButton[] btns = new CtrlButton[5];

	public bool bUpgrade;

	public CtrlGoldMine parent;

	public long tmMining;

	public long tmCard;

	/// <summary>
	/// Bonus added over a full run when the guard card has mined the whole time. The constructor
	/// takes it as int and widens it.
	/// </summary>
	private long cardMaxBonus;

	/// <summary>
	/// Upgrade seconds remaining as reported at construction. Elapsed time since tm is subtracted
	/// when drawn.
	/// </summary>
	private long nUpgradeLeftTime;

	/// <summary>
	/// Timestamp in milliseconds taken at construction. Every elapsed-seconds figure in draw is
	/// measured from it.
	/// </summary>
	public long tm;

	public HeroCardS hc;

	/// <summary>
	/// Rows select the button set. Row 0 is an upgrade that has finished and row 1 an upgrade still
	/// counting down. Row 2 is mining below level 12 and row 4 mining at level 12. Rows 3 and 5 are
	/// used in place of 2 and 4 during the first minute of mining.
	/// </summary>
	public bool[,] bBtnVisible = new bool[6, 5]
	{
		{
			false,
			false,
			true,
			false,
			false
		},
		{
			true,
			true,
			false,
			false,
			false
		},
		{
			false,
			false,
			false,
			true,
			true
		},
		{
			false,
			false,
			false,
			false,
			true
		},
		{
			false,
			false,
			false,
			true,
			false
		},
		{
			false,
			false,
			false,
			false,
			false
		}
	};

	public long nLeftTime;

	public _GoldMine(int idx, int x, int y, CtrlGoldMine parent, int id, int lv, long tmMining, bool bUpgrade, long leftTime, long tmCard, int cardMaxBonus, HeroCardS hc)
	{
		this.parent = parent;
		this.x = x;
		this.y = y;
		this.bUpgrade = bUpgrade;
		nUpgradeLeftTime = leftTime;
		nIDX = idx;
		nID = id;
		nLv = lv;
		this.tmMining = tmMining;
		this.tmCard = tmCard;
		this.cardMaxBonus = cardMaxBonus;
		this.hc = hc;
		// A negative mined time is clamped to zero so the bar and reward start empty.
		if (this.tmMining < 0)
		{
			this.tmMining = 0L;
		}
		txts[0] = new MSFont(string.Empty);
		txts[1] = new MSFont(string.Empty);
		txts[2] = new MSFont(string.Empty);
		// Offset pairs (dx, dy) for each of the five buttons, read as nBtnOffset[i*2] and nBtnOffset[i*2+1].
		int[] nBtnOffset = new int[10]
		{
			12,
			220,
			2,
			270,
			2,
			270,
			2,
			220,
			2,
			270
		};
		for (int i = 0; i < btns.Length; i++)
		{
			// Each button sits at this mine's x, y plus its own offset pair, and uses the image
			// tr_button0 to tr_button4.
			btns[i] = new CtrlButton(x + nBtnOffset[i * 2], y + nBtnOffset[i * 2 + 1], new Image2D(IMG.BTNS, "tr_button" + i));
			// The notify id encodes mine and button. For example, mine index 2 and button 3 give
			// 10000 + 200 + 3 = 10203, which the parent can split back apart.
			btns[i].setNotify(new CtrlNotify(parent, 10000 + idx * 100 + i));
			btns[i].bVisible = false;
			parent.addChild(btns[i]);
		}
		if (this.hc != null)
		{
			hc.bShowStatus = true;
			this.hc.setScale(0.85f);
		}
		tm = def.getSystemTime();
	}

	public void destroy()
	{
		if (hc != null)
		{
			hc.destroy();
		}
		for (int i = 0; i < txts.Length; i++)
		{
			if (txts[i] != null)
			{
				txts[i].destroy();
			}
			txts[i] = null;
		}
		for (int j = 0; j < imgs.Length; j++)
		{
			if (imgs[j] != null)
			{
				imgs[j].destroy();
			}
			imgs[j] = null;
		}
	}

	public void draw()
	{
		if (bUpgrade)
		{
			if (nUpgradeLeftTime > 0)
			{
				// Integer division by 1000 turns the millisecond difference into whole seconds.
				// For example, 90 seconds left and 30 seconds passed shows 60.
				long tmPassed = (def.getSystemTime() - tm) / 1000;
				nLeftTime = nUpgradeLeftTime - tmPassed;
				if (nLeftTime > 0)
				{
					txts[0].drawString(Ext.drawTime(nLeftTime), x + 80, y + 20, exPlane.Anchor.TopCenter).setColor(0xFFFFFF00).setFontSize(MSFont.DEFAULT_SIZE + 3f);
				}
				else
				{
					// The countdown is zeroed so this branch is not re-entered, and a gold mine
					// refresh is flagged.
					nUpgradeLeftTime = 0L;
					MainApp.bRefreshGoldMine = true;
				}
				for (int i = 0; i < 5; i++)
				{
					btns[i].bVisible = bBtnVisible[1, i];
				}
			}
			else
			{
				txts[0].drawString(def.getString(defText.Type.MINE_UPGRADED), x + 78, y + 20, exPlane.Anchor.MidCenter);
				for (int j = 0; j < 5; j++)
				{
					btns[j].bVisible = bBtnVisible[0, j];
				}
			}
			// While upgrading, the bar and reward images stay hidden even if they were created
			// earlier.
			for (int k = 0; k < imgs.Length; k++)
			{
				if (imgs[k] != null)
				{
					imgs[k].hide();
				}
			}
		}
		else
		{
			long tmPassed = (def.getSystemTime() - tm) / 1000;
			// Both totals advance by the same elapsed seconds on top of their values at
			// construction.
			long tmMined = tmMining + tmPassed;
			long tmCardMined = tmCard + tmPassed;
			txts[0].drawString("Level." + nLv, x + 78, y + 13, exPlane.Anchor.MidCenter);
			bool bUnderMinute = false;
			if (imgs[0] == null)
			{
				imgs[0] = new Image2D("P/gmBar0");
				imgs[0].setClipping(0, 0, 157, 12);
				imgs[1] = new Image2D("P/gmBar1");
				imgs[2] = new Image2D(3, "rewardIcon0");
			}
			imgs[0].draw(x, y + 30);
			// The bar fills 157 pixels over 240 minutes. For example, 7200 mined seconds give
			// 7200*157/240/60 = 78 pixels.
			int nBarW = (int)(tmMined * 157 / 240 / 60);
			if (nBarW < 0)
			{
				imgs[0].hide();
				imgs[1].hide();
			}
			else
			{
				// One extra pixel is clipped in, so even zero seconds shows a sliver.
				imgs[1].setClipping(0, 0, nBarW + 1, 12);
				imgs[1].draw(x, y + 30);
				if (tmMined < 60)
				{
					bUnderMinute = true;
				}
			}
			imgs[2].draw(x, y + 80);
			// MAX_TIME is in minutes; past it, the mined time is capped and a completed message
			// replaces the clock.
			if (tmMined < CtrlGoldMine.MAX_TIME * 60)
			{
				long nHour = tmMined / 3600;
				long nMin = tmMined % 3600 / 60;
				long nSec = tmMined % 60;
				txts[2].drawString(string.Format("({0}:{1:00}:{2:00})", nHour, nMin, nSec), x + 80, y + 50, exPlane.Anchor.MidCenter).setFontSize(MSFont.DEFAULT_SIZE - 2f);
			}
			else
			{
				tmMined = CtrlGoldMine.MAX_TIME * 60;
				txts[2].drawString(def.getString(defText.Type.GM_MINING_COMPLETED), x + 80, y + 50, exPlane.Anchor.MidCenter).setFontSize(MSFont.DEFAULT_SIZE - 2f);
			}
			// The card's mining time can never count for longer than the mine itself, after
			// capping.
			if (tmCardMined > tmMined)
			{
				tmCardMined = tmMined;
			}
			// One unit per whole minute mined, plus cardMaxBonus scaled by card minutes over
			// MAX_TIME. The shown value is then multiplied by level times two. For example, 3600
			// seconds at level 3 with no bonus gives 60*3*2 = 360.
			long nReward = tmMined / 60;
			nReward += cardMaxBonus * ((int)tmCardMined / 60) / CtrlGoldMine.MAX_TIME;
			txts[1].drawString(string.Format("+{0:N0}", nReward * nLv * 2), x + 40, y + 95, exPlane.Anchor.MidLeft).setFontSize(30f).setColor(0xFFFFFF00);
			// Level 12 uses rows 4 and 5 of bBtnVisible; every other level uses rows 2 and 3.
			int nRow = ((nLv != 12) ? 2 : 4);
			if (bUnderMinute)
			{
				for (int l = 0; l < 5; l++)
				{
					btns[l].bVisible = bBtnVisible[nRow + 1, l];
				}
			}
			else
			{
				for (int m = 0; m < 5; m++)
				{
					btns[m].bVisible = bBtnVisible[nRow, m];
				}
			}
		}
		if (hc != null)
		{
			// The guard card, scaled to 0.85, is drawn 140 pixels below the slot origin.
			hc._draw(x, y + 140);
		}
	}

	/// <summary>
	/// Only texts and images are hidden here; buttons and the guard card keep their state.
	/// </summary>
	public void hide()
	{
		for (int i = 0; i < txts.Length; i++)
		{
			if (txts[i] != null)
			{
				txts[i].hide();
			}
		}
		for (int j = 0; j < imgs.Length; j++)
		{
			if (imgs[j] != null)
			{
				imgs[j].hide();
			}
		}
	}
}
/// <summary>
/// Lists every hero that is not training and not guarding, including the ruler, without the status
/// display turned on.
/// </summary>
public class CtrlTroopsList : CtrlHeroList
{
	public CtrlTroopsList()
	{
	}

	public override void _prepareList()
	{
		for (int i = 0; i < Ctrl.theMainApp.heroList.Count; i++)
		{
			HeroCard heroCard = Ctrl.theMainApp.heroList[i];
			if (heroCard.getIsTraining() == 0 && heroCard.getGuarder() == 0)
			{
				hList.Add(new HeroCardS(this, heroCard, false));
			}
		}
	}
}
