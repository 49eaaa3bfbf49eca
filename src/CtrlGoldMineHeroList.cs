/// <summary>
/// Builds the list of heroes offered as a gold mine guard, and paints it as a dimmed popup with a
/// wait animation. It keeps only cards that are not the ruler, not training, not entered, not
/// already guarding, and whose heroID is not among the five ids stored by setExcludeCards. The
/// exclusion applies only if that array is filled before _prepareList runs. Because heroID is
/// compared, every card of an excluded hero is skipped, not just one copy.
/// </summary>
public class CtrlGoldMineHeroList : CtrlHeroList
{
	/// <summary>
	/// Ids of the five cards already guarding mines; setExcludeCards reads exactly five entries
	/// from arrHeroID.
	/// </summary>
	private long[] excludeCard = new long[5];

	public CtrlGoldMineHeroList()
	{
	}

	public override void release()
	{
		base.release();
	}

	public override void _prepareList()
	{
		for (int i = 0; i < Ctrl.theMainApp.heroList.Count; i++)
		{
			HeroCard heroCard = Ctrl.theMainApp.heroList[i];
			if (!heroCard.getIsRuler() && heroCard.getIsTraining() == 0 && heroCard.getEntry() == 0 && heroCard.getGuarder() == 0 && !isAlreadyCard(heroCard.heroID))
			{
				HeroCardS heroCardS = new HeroCardS(this, heroCard, false);
				heroCardS.bShowStatus = true;
				hList.Add(heroCardS);
			}
		}
	}

	public void setExcludeCards(int[] arrHeroID)
	{
		// An array shorter than five throws IndexOutOfRangeException here, and extra entries are
		// ignored.
		for (int i = 0; i < 5; i++)
		{
			excludeCard[i] = arrHeroID[i];
		}
	}

	public bool isAlreadyCard(long nHeroID)
	{
		for (int i = 0; i < 5; i++)
		{
			if (excludeCard[i] == nHeroID)
			{
				return true;
			}
		}
		return false;
	}

	public override void onPaint()
	{
		cg.fillScreen(0xA0000000u, -100f);
		// An empty list counts as ready, so the popup frame and title are drawn at once. Otherwise
		// the wait animation stays on until the last card's first text reports itself shown.
		if (hList.Count == 0 || hList[hList.Count - 1].txts[0].isShow())
		{
			cg.draw(3, "ConfirmPopup", x - 27f, y - 45f).forceSize(645f, 446f).setZ(-101f);
			cg.drawString(0, def.getString(defText.Type.GM_SEL_GUARDER), x + w / 2f - 5f, y - 12f, exPlane.Anchor.BotCenter).setZ(-102f);
			Ctrl.theMainApp._showWaitAni(false);
		}
		else
		{
			Ctrl.theMainApp._showWaitAni(true);
		}
		base.onPaint();
	}
}
