/// <summary>
/// Lists heroes that are not training, not at maximum training and not guarding, and includes the
/// ruler. It skips the base preSorting call and never marks any card as selected.
/// </summary>
public class CtrlHeroListSimple_T : CtrlHeroListSimple
{
	public CtrlHeroListSimple_T()
	{
	}

	~CtrlHeroListSimple_T()
	{
	}

	public override void _prepareList()
	{
		for (int i = 0; i < Ctrl.theMainApp.heroList.Count; i++)
		{
			HeroCard heroCard = Ctrl.theMainApp.heroList[i];
			if (heroCard.getIsTraining() == 0 && !heroCard.isMaxTraining() && heroCard.getGuarder() == 0)
			{
				hList.Add(new HeroCardS(this, heroCard, true));
			}
		}
	}

	public override bool isSelectedHero(HeroCardS h)
	{
		return false;
	}
}
