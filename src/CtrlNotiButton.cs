/// <summary>
/// Button that adds a badge image at its top-right corner while bNoti is set and the button isn't
/// moving.
/// </summary>
public class CtrlNotiButton : CtrlButton
{
	private Image2D imgNoti;

	public bool bNoti;

	public CtrlNotiButton()
	{
	}

	public CtrlNotiButton(int x, int y, Image2D img, Image2D imgBadge)
		: base(x, y, img)
	{
		imgNoti = imgBadge;
	}

	public override void release()
	{
		if (imgNoti != null)
		{
			imgNoti.destroy();
		}
		imgNoti = null;
		base.release();
	}

	public override void onPaint()
	{
		base.onPaint();
		if (imgNoti != null)
		{
			if (bNoti && !bMove)
			{
				// The badge anchors to the image's unscaled right edge.
				imgNoti.draw(x + imgBtn.getOrgWidth(), y, exPlane.Anchor.TopRight);
			}
			else
			{
				imgNoti.hide();
			}
		}
	}
}
