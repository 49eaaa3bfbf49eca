/// <summary>
/// Lists candidate cards for the hero passed in: same grade, a different UID, not ruler, not
/// training, not maxed and not guarding. The grade and UID are copied at construction, so later
/// changes to that hero do not alter the filter.
/// </summary>
public class CtrlHeroListSimple_TM : CtrlHeroListSimple
{
	private int nGrade;

	private long nExceptID;

	public CtrlHeroListSimple_TM(HeroCard h)
	{
		nGrade = h.getGrade();
		nExceptID = h.UID;
	}

	~CtrlHeroListSimple_TM()
	{
	}

	public override void _prepareList()
	{
		for (int i = 0; i < Ctrl.theMainApp.heroList.Count; i++)
		{
			HeroCard heroCard = Ctrl.theMainApp.heroList[i];
			if (heroCard.getIsTraining() == 0 && !heroCard.getIsRuler() && nGrade == heroCard.getGrade() && nExceptID != heroCard.UID && !heroCard.isMaxTraining() && heroCard.getGuarder() == 0)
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
