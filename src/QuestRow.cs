/*
 * Holds one quest entry's images and texts, picks their textures from the completion value and
 * from whether the row is the focused quest, and draws them at a given position with the reward
 * block right-aligned. The constructor builds the drawables and registers them with the parent
 * list's clip scene. Rebuild retextures the same objects for new data, and destroy releases them.
 * inBound turns a tap on the status icon into a result code.
 */
using UnityEngine;

public class QuestRow {
    public CtrlQuestList parent;
	public int nCompleted;
	public int nID;
	public int nHotKey;
	public int UID;
	public int nReward;			// 奖励
	public int nProgress;		// 完成度
	public int nGoal;			// 目标
	public bool bModified;
	/// <summary>
	/// Image slots hold the bar (0), the status icon (1, may be null) and the reward-type icon (2).
	/// Text slots hold title, subtitle, reward amount, reward label and progress.
	/// </summary>
	private Image2D[] imgs = new Image2D[3];
	private MSFont[] txts = new MSFont[5];

	public QuestRow(CtrlQuestList p, int nID, string strTitle, string strSubTitle, int nType, int nReward, int nCompleted, int nProgress, int nGoal, int hotKey) {
        parent = p;
		bModified	= true;
		this.nID = nID;
		// With a parent, the id is prefixed by the list's type, so type 2 and id 15 give 200015.
		// Without a parent, the row always stands for the focused quest.
		UID = p != null ? p.nType * 100000 + nID : MainApp.my.nFocusQuest;
		this.nReward = nReward;
		this.nCompleted	= nCompleted;
		this.nProgress	= nProgress;
		this.nGoal 		= nGoal;
		nHotKey = hotKey;

		// The focused quest uses bar textures offset by 3 from the completion value.
		imgs[0] = new Image2D(IMG.BTNS, "qt_bar" + (UID == MainApp.my.nFocusQuest ? (3 + nCompleted) : nCompleted));
        if (p != null) {
            imgs[1] = new Image2D(IMG.BTNS, "qt_" + (nCompleted > 0 ? nCompleted + 1 : 4));
        }
        else if (nCompleted > 0) {
            // 全部完成
            imgs[0].setTexture(IMG.BTNS, "qt_bar2");
            imgs[1] = new Image2D(IMG.BTNS, "qt_3");
        }

		imgs[2] = new Image2D(IMG.BTNS, "rewardIcon" + nType);

		txts[0] = new MSFont(strTitle);
		txts[1] = new MSFont(strSubTitle);
		if (nType == 4) {
			txts[2] = new MSFont(nReward + def.getString(defText.Type.STAR));
		} else {
			txts[2] = new MSFont(nReward.convertMoney());
		}
		txts[3] = new MSFont(def.getString(defText.Type.REWARD) + ":");
		// Progress such as 3/10 shows only when the goal is above 1, completion is below 2 and the
		// id lies outside 301 to 308. Otherwise the slot holds empty text, so draw and Rebuild can
		// still use it.
		if (nGoal > 1 && nCompleted < 2 && (nID <= 300 || nID >= 309)) {
			txts[4] = new MSFont((nProgress.convertMoney()) + "/" + (nGoal.convertMoney()));
		} else {
			txts[4] = new MSFont(string.Empty);
		}

        // Only rows that belong to a list are added to its clip scene.
        if (p != null) {
            for (int i = 0; i < imgs.Length; i++) {
                if(imgs[i] != null)
                    p.clipScene.add2Clip(imgs[i]);
            }
            for (int i = 0; i < txts.Length; i++) {
                if(txts[i] != null)
                    p.clipScene.add2Clip(txts[i]);
            }
        }
		
	}

	public void Rebuild(int nID, string strTitle, string strSubTitle, int nType, int nReward, int nCompleted, int nProgress, int nGoal, int hotKey) {
		bModified	= true;
		this.nID = nID;
		this.nReward = nReward;
		this.nCompleted	= nCompleted;
		this.nProgress	= nProgress;
		this.nGoal 		= nGoal;
		nHotKey = hotKey;

        // This branch relies on the constructor having created imgs[1], which it does whenever a
        // parent was given.
        if (parent != null) {
            imgs[0].setTexture(IMG.BTNS, "qt_bar" + (UID == MainApp.my.nFocusQuest ? (3 + nCompleted) : nCompleted));
            imgs[1].setTexture(IMG.BTNS, "qt_" + (nCompleted > 0 ? nCompleted + 1 : 4));
        }
        else if (nCompleted > 0) {
            // 全部完成
            imgs[0].setTexture(IMG.BTNS, "qt_bar2");
            if (imgs[1] == null) {
                imgs[1] = new Image2D(IMG.BTNS, "qt_3");
            }
            else {
                imgs[1].setTexture(IMG.BTNS, "qt_3");
            }
        }
        else {
            imgs[0].setTexture(IMG.BTNS, "qt_bar3");
            if (imgs[1] != null) {
                imgs[1].destroy();
                imgs[1] = null;
            }
        }

		imgs[2].setTexture(IMG.BTNS, "rewardIcon" + nType);

		txts[0].setText(strTitle);
		txts[1].setText(strSubTitle);
		if (nType == 4) {
			txts[2].setText(nReward + def.getString(defText.Type.STAR));
		} else {
			txts[2].setText(nReward.convertMoney());
		}
		txts[3].setText(def.getString(defText.Type.REWARD) + ":");
		if (nGoal > 1 && nCompleted < 2 && (nID <= 300 || nID >= 309)) {
			txts[4].setText((nProgress.convertMoney()) + "/" + (nGoal.convertMoney()));
		} else {
			txts[4].setText(string.Empty);
		}
	}

	public void destroy() {
		for (int i = 0; i < imgs.Length; i++) {
            if (imgs[i] != null) {
                imgs[i].destroy();
			}
            imgs[i] = null;
		}
        for (int i = 0; i < txts.Length; i++) {
            if (txts[i] != null) {
                txts[i].destroy();
            }
            txts[i] = null;
        }
	}
	
	public void setAlpha(float a) {
        for (int i = 0; i < imgs.Length; i++) {
            if (imgs[i] != null) {
                imgs[i].setAlpha(a);
            }
        }
        for (int i = 0; i < txts.Length; i++) {
            if (txts[i] != null) {
                txts[i].setAlpha(a);
            }
        }
	}

    /// <summary>
    /// Row size is the bar's size, or 0 once destroy has cleared the bar.
    /// </summary>
    public int getW()
    {
        if (imgs[0] == null)
            return 0;
        return (int)imgs[0].getWidth();
    }

    public int getH() {
        if (imgs[0] == null)
            return 0;
        return (int)imgs[0].getHeight();
    }

    public void show(bool bShow) {
        for (int i = 0; i < imgs.Length; i++) {
            if (imgs[i] != null) {
                imgs[i].show(bShow);
            }
        }
        for (int i = 0; i < txts.Length; i++) {
            if (txts[i] != null) {
                txts[i].show(bShow);
            }
        }
    }

	public void draw(float x, float y) {
        if (imgs[0] != null) {
            imgs[0].draw(x, y, exPlane.Anchor.TopLeft);
        }
        if (imgs[1] != null) {
            imgs[1].draw(x + 610, y + 36, exPlane.Anchor.MidLeft);
        }

		// 标题
		txts[0].drawString(x + 20, y + 10, exPlane.Anchor.TopLeft).setFontSize(MSFont.DEFAULT_SIZE + 5).setColor(0xFFFFFF00);
		// 描述
		txts[1].drawString(x + 20, y + 44, exPlane.Anchor.TopLeft).setFontSize(MSFont.DEFAULT_SIZE - 2);
		// 进度
        float realx = x + 600;

        // With no status icon, the right edge of the reward block moves 65 further right.
        if (imgs[1] == null) {
            realx += 65;
        }
        if (txts[4] != null) {
            txts[4].drawString(realx, y + 65, exPlane.Anchor.BotRight).setColor(0xFF808080).setFontSize(16);
        }

		if (nCompleted < 2) {
			// The reward block is laid out right to left from realx. With realx at x + 600, a
			// 50-wide amount puts the icon's right edge at x + 550, and a 30-wide icon puts the
			// label's right edge at x + 510.
			realx -= txts[2].drawString(realx, y + 22, exPlane.Anchor.MidRight).getTextWidth();
			if (imgs[2] != null) {
                realx -= imgs[2].draw(realx, y + 22, exPlane.Anchor.MidRight).getWidth() + 10;
			}
			txts[3].drawString(realx, y + 22, exPlane.Anchor.MidRight);
		}
	}

	public bool inBodyBound(int px, int py) {
		return imgs[0].inBound(px, py);
	}

	/// <summary>
	/// Returns 0 when completion is 2, when there is no status icon or when the tap misses it.
	/// Returns 1 for a hit with completion 1, and 2 for a hit otherwise. Before the test, py is
	/// shifted by half the icon's width.
	/// </summary>
	public int inBound(int px, int py) {
		int nHit = 0;
        if (nCompleted == 2)
            return nHit;

        if (imgs[1] != null) {
            nHit = imgs[1].inBound(px, py + (int)imgs[1].getWidth() / 2) ? 1 : 0;
            if (nHit == 1 && nCompleted != 1) {
                nHit = 2;
            }
        }
		return nHit;
	}
}
