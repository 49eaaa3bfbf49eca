/*
 * Overlay that shows a newly obtained hero card over a dimmed screen with a light effect behind
 * it. The main command buttons are locked from construction until release.
 */
using UnityEngine;

public class CtrlGetCard : CtrlScene
{
	#region   
	CtrlViewDetailCard cardView;
	Image2D img;
	#endregion
	
	#region   
	public CtrlGetCard() : base()
	{
		cardView = new CtrlViewDetailCard(theMainApp.findLastHeroCard().UID);
		CtrlMainCmdBtn.bKeyLock = true;
	}
	public CtrlGetCard(int n) : base()
	{
		// Shows the card n places from the end of the player's card list instead of the last one.
		cardView = new CtrlViewDetailCard(theMainApp.findHeroCardFromLast(n).UID);
		CtrlMainCmdBtn.bKeyLock = true;
	}
	public override void release()
	{
		CtrlMainCmdBtn.bKeyLock = false;
		img.destroy();
		img = null;
		cardView.release();
		base.release();
	}
	public override void prepare()
	{
		cardView.bBtnAdd = false;
		cardView.setBaseZ(-12);
		cardView.prepare();
		img = new Image2D("P/Effect_Light");
		
        // The light effect keeps its default material if this material fails to load.
        Material mt = Resources.Load("P/Materials/Effect_Light", typeof(Material)) as Material;
        if (mt != null)
        {
            img.obj.renderer.material = mt;
        }
	}
	public override void onPaint()
	{
		// The Z values place the dim fill at -11.1, the light at -11.3 and the card view at base
		// -12.
		cg.fillScreen(0x80000000, -11.1f);
		base.onPaint();
        img.draw(GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter, 0);
		img.setScale(4);
		img.setZ(-11.3f);
		img.setRotate(1);
		cardView.onPaint();
        procBtnNotification();
	}
	#endregion
}
