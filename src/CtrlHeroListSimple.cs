/// <summary>
/// Lists every hero that is not the ruler, not training and not guarding, after calling preSorting.
/// A card counts as selected only when nEnablePick is 2 and it is the current card.
/// </summary>
public class CtrlHeroListSimple : CtrlHeroList
{
	public CtrlHeroListSimple()
	{
	}

	~CtrlHeroListSimple()
	{
	}

	public override void _prepareList()
	{
		preSorting();
		for (int i = 0; i < Ctrl.theMainApp.heroList.Count; i++)
		{
			HeroCard heroCard = Ctrl.theMainApp.heroList[i];
			if (!heroCard.getIsRuler() && heroCard.getIsTraining() == 0 && heroCard.getGuarder() == 0)
			{
				hList.Add(new HeroCardS(this, heroCard, true));
			}
		}
	}

	public override bool isSelectedHero(HeroCardS h)
	{
		return nEnablePick == 2 && pCur == h;
	}
}
