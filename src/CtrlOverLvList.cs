/// <summary>
/// Lists the other copies of srcCard that are idle, meaning the same heroID, a different UID, not
/// ruler, not training, not entered and not guarding. It preselects the first one and marks the
/// current card with a selection image drawn after the base paint. srcCard must be non-null before
/// _prepareList, because its UID and heroID are read directly.
/// </summary>
public class CtrlOverLvList : CtrlHeroList
{
	private HeroCard srcCard;

	private Image2D selectedImage;

	public CtrlOverLvList(HeroCard srcCard = null)
	{
		this.srcCard = srcCard;
	}

	public override void release()
	{
		// The image exists only if onPaint created it, which happens once a card has been current.
		if (selectedImage != null)
		{
			selectedImage.destroy();
		}
		base.release();
	}

	public override void _prepareList()
	{
		MyDebug.Log("srcCard.UID>> " + srcCard.UID);
		for (int i = 0; i < Ctrl.theMainApp.heroList.Count; i++)
		{
			HeroCard heroCard = Ctrl.theMainApp.heroList[i];
			if (heroCard.UID != srcCard.UID && heroCard.heroID == srcCard.heroID && !heroCard.getIsRuler() && heroCard.getIsTraining() == 0 && heroCard.getEntry() == 0 && heroCard.getGuarder() == 0)
			{
				HeroCardS item = new HeroCardS(this, heroCard, false);
				hList.Add(item);
			}
		}
		// With no matching copies, pCur is not set here, so onPaint draws no selection marker.
		if (hList.Count > 0)
		{
			pCur = hList[0];
		}
	}

	public override void onPaint()
	{
		base.onPaint();
		if (pCur != null)
		{
			// Created lazily once and registered with the clip. Later paints only move it to the
			// current card's position.
			if (selectedImage == null)
			{
				selectedImage = new Image2D(IMG.BTNS, "name_popup_sel");
				add2Clip(selectedImage);
			}
			selectedImage.draw(pCur.getX(), pCur.getY());
		}
	}
}
