/// <summary>
/// Toggle button that draws a check mark over its box when bChecked is set, and an optional label
/// str to its right. Unlike CtrlButton, pressing ignores visibility, the enabled state and any
/// existing selection.
/// </summary>
public class CtrlCheckBox : CtrlButton
{
	public bool bChecked;

	public Image2D imgChecked;

	public string str = string.Empty;

	public CtrlCheckBox(int x, int y, Image2D img, Image2D img2)
		: base(x, y, img)
	{
		imgChecked = img2;
	}

	public override void release()
	{
		if (txt != null)
		{
			txt.destroy();
		}
		if (imgChecked != null)
		{
			imgChecked.destroy();
		}
		imgChecked = null;
		base.release();
	}

	public override void onPaint()
	{
		if (bHighlight)
		{
			imgBtn.setAlpha(0.5f);
		}
		else
		{
			imgBtn.setAlpha(1f);
		}
		imgBtn.draw(x, y);
		if (bChecked)
		{
			imgChecked.draw(x + imgBtn.getWidth() / 2f, y + imgBtn.getHeight() / 2f, exPlane.Anchor.MidCenter);
		}
		else
		{
			imgChecked.hide();
		}
		if (str.Length > 0)
		{
			if (txt == null)
			{
				txt = new MSFont(string.Empty);
			}
			// The label starts 10 px past the box's right edge and is vertically centered on it.
			txt.drawString(str, imgBtn.getPosX() + imgBtn.getWidth() + 10f, imgBtn.getPosY() + imgBtn.getHeight() / 2f, exPlane.Anchor.MidLeft);
		}
	}

	public override bool onPressed(int px, int py)
	{
		if (inBound(px, py))
		{
			bHighlight = true;
			CtrlScene.selectedCtrl = this;
			return true;
		}
		return false;
	}

	public override bool onReleased(int px, int py)
	{
		bHighlight = false;
		if (CtrlScene.selectedCtrl == this && inBound(px, py))
		{
			CtrlScene.selectedCtrl = null;
			if (notification != null)
			{
				// The listener runs before the flip, so it reads the previous value of bChecked.
				notification.ctrlNotified();
			}
			bChecked = !bChecked;
			return true;
		}
		return false;
	}
}
