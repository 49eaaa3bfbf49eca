/// <summary>
/// Two-state button that shows imgBtn when bOn is set and imgOff otherwise. When bReaction is set,
/// each release that the base accepts flips the state.
/// </summary>
public class CtrlOnOffButton : CtrlButton
{
	public Image2D imgOff;

	public bool bOn = true;

	public bool bReaction = true;

	public CtrlOnOffButton(float x, float y, Image2D img, Image2D img2)
		: base(x, y, img)
	{
		imgOff = img2;
	}

	public override void release()
	{
		if (imgOff != null)
		{
			imgOff.destroy();
		}
		imgOff = null;
		base.release();
	}

	public override void onPaint()
	{
		if (!doMove())
		{
			if (bOn)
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
				imgOff.hide();
			}
			else
			{
				if (bHighlight)
				{
					imgOff.setAlpha(0.5f);
				}
				else
				{
					imgOff.setAlpha(1f);
				}
				imgOff.draw(x, y);
				imgBtn.hide();
			}
		}
		else if (bOn)
		{
			imgBtn.setAlpha(0.7f);
			// While moving, the current face follows movingVector at 0.7 alpha and the other face
			// stays hidden.
			imgBtn.draw(x + movingVector.x, y + movingVector.y);
			imgOff.hide();
		}
		else
		{
			imgOff.setAlpha(0.7f);
			imgOff.draw(x + movingVector.x, y + movingVector.y);
			imgBtn.hide();
		}
	}

	public override bool onPressed(int px, int py)
	{
		if (!bEnabled)
		{
			return false;
		}
		return base.onPressed(px, py);
	}

	public override bool onReleased(int px, int py)
	{
		bool ret = base.onReleased(px, py);
		if (ret && bReaction)
		{
			// The flip happens after the base notification, so listeners see the state from before
			// the tap.
			bOn = !bOn;
		}
		return ret;
	}
}
