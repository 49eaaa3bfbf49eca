/*
 * Image button with an optional foreground image, label and particle. Pressing shrinks it toward
 * 0.9 scale at half alpha, and releasing grows it back. Only one control can hold a press at a
 * time, through CtrlScene.selectedCtrl, and a release inside the hit area plays the sound and
 * fires the notification.
 */
using UnityEngine;

public class CtrlButton : Ctrl
{
	public Image2D imgBtn;

	public Image2D imgTemp;

	public MSFont txt;

	public EffectParticle eff;

	private int xFG;

	private int yFG;

	public float xVirtual;

	public float yVirtual;

	public float wVirtual;

	public float hVirtual;

	public int nExpandArea;

	public int snd = 19;

	public float orgBtnScale = 1f;

	public float fBtnScale = 1f;

	public CtrlButton()
	{
	}

	public CtrlButton(float x, float y, Image2D img)
	{
		// Keeps the image's own scale so the press animation multiplies on top of it.
		orgBtnScale = img.obj.transform.localScale.x;
		setBounds(x, y, (int)img.getWidth(), (int)img.getHeight());
		imgBtn = img;
	}

	public void setText(string s, uint c = uint.MaxValue)
	{
		if (txt == null)
		{
			txt = new MSFont(string.Empty);
		}
		txt.setColor(c);
		txt.setText(s);
	}

	public override void release()
	{
		if (eff != null)
		{
			eff.destroy();
		}
		eff = null;
		if (imgBtn != null)
		{
			imgBtn.destroy();
		}
		imgBtn = null;
		if (imgTemp != null)
		{
			imgTemp.destroy();
		}
		imgTemp = null;
		if (txt != null)
		{
			txt.destroy();
		}
		txt = null;
	}

	public virtual void setEff(EffectParticle e)
	{
		eff = e;
	}

	public void setFgImage(int x, int y, Image2D img)
	{
		xFG = x;
		yFG = y;
		imgTemp = img;
	}

	public override void onPaint()
	{
		if (!bVisible)
		{
			if (imgBtn != null)
			{
				imgBtn.hide();
			}
			if (imgTemp != null)
			{
				imgTemp.hide();
			}
			if (txt != null)
			{
				txt.hide();
			}
			if (eff != null)
			{
				eff.hide();
			}
			return;
		}
		if (!doMove())
		{
			if (bHighlight)
			{
				// Scale changes by deltaTime per second, so going from 1 to 0.9 takes about 0.1 s.
				fBtnScale -= Time.deltaTime;
				if (fBtnScale < 0.9f)
				{
					fBtnScale = 0.9f;
				}
				imgBtn.setScale(fBtnScale * orgBtnScale);
				imgBtn.setAlpha(0.5f);
				imgBtn.draw(x + w / 2f, y + h / 2f, exPlane.Anchor.MidCenter);
				if (imgTemp != null)
				{
					imgTemp.setScale(fBtnScale * orgBtnScale);
					imgTemp.setAlpha(0.5f);
					// The foreground offset shrinks with the button so the image stays in place on
					// its face.
					imgTemp.draw(imgBtn.getPosX() + xFG * fBtnScale, imgBtn.getPosY() + yFG * fBtnScale, exPlane.Anchor.MidCenter);
				}
				if (txt != null)
				{
					txt.setFontSize(fBtnScale * MSFont.DEFAULT_SIZE);
				}
			}
			else
			{
				fBtnScale += Time.deltaTime;
				if (fBtnScale > 1f)
				{
					fBtnScale = 1f;
				}
				imgBtn.setScale(fBtnScale * orgBtnScale);
				imgBtn.setAlpha(1f);
				imgBtn.draw(x + w / 2f, y + h / 2f, exPlane.Anchor.MidCenter);
				if (imgTemp != null)
				{
					imgTemp.setScale(fBtnScale * orgBtnScale);
					imgTemp.setAlpha(1f);
					imgTemp.draw(imgBtn.getPosX() + xFG * fBtnScale, imgBtn.getPosY() + yFG * fBtnScale, exPlane.Anchor.MidCenter);
				}
				if (txt != null)
				{
					txt.setFontSize(fBtnScale * MSFont.DEFAULT_SIZE);
				}
			}
		}
		else
		{
			// While moving, the scale animation pauses and the button is drawn offset by
			// movingVector at 0.7 alpha.
			imgBtn.setAlpha(0.7f);
			imgBtn.draw(x + w / 2f + movingVector.x, y + h / 2f + movingVector.y, exPlane.Anchor.MidCenter);
		}
		if (txt != null)
		{
			// Label and effect are placed 0.0001 below the button's z so they draw over it.
			txt.drawString(imgBtn.getPosX(), imgBtn.getPosY(), exPlane.Anchor.MidCenter).setZ(imgBtn.getPosZf() - 0.0001f);
			txt.forceWidth(w - 8f);
		}
		if (eff != null)
		{
			eff.setPosition(imgBtn.getPosX(), imgBtn.getPosY(), imgBtn.getPosZf() - 0.0001f);
			if (!eff.isPlay())
			{
				MyDebug.Log(">>>>>>>>>>>>>");
				eff.play();
			}
		}
	}

	public override void setZ(float z)
	{
		if (imgBtn != null)
		{
			imgBtn.setZ(z);
		}
		if (imgTemp != null)
		{
			imgTemp.setZ(z - 0.0001f);
		}
		if (txt != null)
		{
			txt.setZ(z - 0.0001f);
		}
	}

	public override void hide()
	{
		// Only sets the flag; the parts are hidden on the next onPaint.
		bVisible = false;
	}

	public void setVirtualArea(float x, float y, float w, float h)
	{
		xVirtual = x;
		yVirtual = y;
		wVirtual = w;
		hVirtual = h;
	}

	public override bool inBound(int px, int py)
	{
		bool bIn = false;
		// The virtual area counts only when xVirtual is positive, and it adds to the normal bounds
		// rather than replacing them.
		if (xVirtual > 0f)
		{
			bIn = px >= xVirtual && px < xVirtual + wVirtual && py >= yVirtual && py < yVirtual + hVirtual;
		}
		if (bIn)
		{
			return true;
		}
		if (nExpandArea > 0)
		{
			// The expansion is split between both sides; e.g. nExpandArea 20 with x 50 and w 100
			// accepts x from 40 up to, but not including, 160.
			int nHalfExpand = nExpandArea / 2;
			return px >= x - nHalfExpand && px < x + w + nHalfExpand && py >= y - nHalfExpand && py < y + h + nHalfExpand;
		}
		return px >= x && px < x + w && py >= y && py < y + h;
	}

	public override bool onPressed(int px, int py)
	{
		// A new press is refused until the release animation has brought the scale back to exactly
		// 1.
		if (!bVisible || bMove || fBtnScale != 1f || !bEnabled)
		{
			return false;
		}
		if (CtrlScene.selectedCtrl == null && inBound(px, py))
		{
			bHighlight = true;
			CtrlScene.selectedCtrl = this;
			return true;
		}
		return false;
	}

	public override bool onReleased(int px, int py)
	{
		if (!bVisible || bMove)
		{
			return false;
		}
		bHighlight = false;
		// Only the control that captured the press can fire, and only if the release lands inside
		// its hit area. True is returned even when there is no notification.
		if (CtrlScene.selectedCtrl == this)
		{
			CtrlScene.selectedCtrl = null;
			if (inBound(px, py))
			{
				if (notification != null)
				{
					if (snd >= 0)
					{
						theSoundMgr.playFX(snd);
					}
					notification.ctrlNotified();
				}
				return true;
			}
		}
		return false;
	}
}
