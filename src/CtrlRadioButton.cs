/*
 * Draws a set of radio options that wrap onto new rows. Each option has a background image, a
 * foreground mark drawn only on the selected option, and a label. A press records which background
 * was hit, and the matching release commits the selection and calls the change callback.
 */
using UnityEngine;

public class CtrlRadioButton : Ctrl {
	public Image2D[] imgs;
	public MSFont[] txts;
	private cb_Changed cb;
	public int nPressed = -1;

	public CtrlRadioButton() {
	}
	/// <summary>
	/// Backgrounds and foregrounds are interleaved, so option i uses imgs[2i] and imgs[2i+1]. A
	/// null imgBG, or empty or mismatched arrays, leave imgs null, and then the control neither
	/// draws nor reacts.
	/// </summary>
	public CtrlRadioButton(float x, float y, float w, float h, Image2D[] imgBG, Image2D[] imgFG, string[] txt) {
		setBounds(x, y, w, h);
		if (imgBG != null) {
			if (imgBG.Length == 0 || imgBG.Length != imgFG.Length || imgBG.Length != txt.Length) {
				MyDebug.Log("[ERROR] CtrlRadioButton error>>>> invaild parameter.");
                return;
			} else {
				imgs = new Image2D[imgBG.Length * 2];
				txts = new MSFont[txt.Length];
				for (int i = 0; i < imgBG.Length; i++) {
					imgs[i * 2	 ] = imgBG[i];
					imgs[i * 2 + 1] = imgFG[i];
					txts[i] = new MSFont(txt[i]);
				}
			}
		}
	}

	public override void release() {
		if (imgs != null) {
			for (int i = 0; i < imgs.Length; i++) {
				if (imgs[i] != null) {
					imgs[i].destroy();
					imgs[i] = null;
				}
			}
		}
		if (txts != null) {
			for (int i = 0; i < txts.Length; i++) {
				if (txts[i] != null) {
					txts[i].destroy();
					txts[i] = null;
				}
			}
		}
	}

	public override void onPaint() {
		if (imgs == null || txts == null) {
			return;
		}
		int imgW = 0, imgH = 0;
		float x = this.x, y = this.y;
		for (int i = 0; i < txts.Length; i++) {
			if (i == 0) {
				// Spacing comes from the first option only. With a 40-wide image and a 60-wide
				// label, imgW is 100, so at w 250 the second option starts at x 130 and the third
				// wraps, since 260 + 100 exceeds 250.
				imgW = (int)imgs[i].getWidth() + txts[i].getTextWidth();
				imgH = (int)imgs[i].getHeight();
			}
			for (int j = 0; j < 2; j++) {
				if (j == 0) {
					imgs[i * 2 + j].draw(x, y);
				} else {
					if (i != nSelected) {
                        imgs[i * 2 + j].hide();
						break;
					} else {
						imgs[i * 2 + j].draw(x + imgs[i * 2].getWidth() / 2, y + imgs[i * 2].getWidth() / 2, exPlane.Anchor.MidCenter);
					}
				}
			}
			txts[i].drawString(x + imgs[i * 2].getWidth() + 10, y + imgs[i * 2].getWidth() / 2, exPlane.Anchor.MidLeft);
			x += imgW + 30;
			if (x + imgW > this.x + this.w) {
				x = this.x;
				y += imgH + 10;
			}
		}
	}

	public void setChangeCB(cb_Changed cb) {
		this.cb = cb;
	}

	public override bool onPressed(int px, int py) {
        MyDebug.Log(">>>>>>>>>>>>1 px:" + px + ",py:" + py);
		if (imgs == null || txts == null) {
			return false;
		}
        MyDebug.Log(">>>>>>>>>>>>2 px:" + px + ",py:" + py);
		for (int i = 0; i < txts.Length; i++) {
			if (imgs[i * 2].inBound(px, py)) {
                MyDebug.Log(">>>>>>>>>>>> nPressed:" + i);
				nPressed = i;
				return true;
			}
		}
		return false;
	}
	
	public override bool onReleased(int px, int py) {
		if (imgs == null || txts == null) {
			return false;
		}
		// A release counts only on the option that was pressed, and the callback fires only when
		// the selection actually changes. The press is cleared either way.
		if (nPressed >= 0) {
			if (imgs[nPressed * 2].inBound(px, py) && nSelected != nPressed) {
				nSelected = nPressed;
				if (cb != null) {
					cb(nSelected);
				}
			}
			nPressed = -1;
		}
		return false;
	}
}
