/// <summary>
/// Card shop screen with three card pictures, each above two buttons. The top button notifies 10+i
/// and the one 80 px below notifies 13+i, and these are handled after painting.
/// </summary>
public class CtrlCardShop : CtrlScene
{
	private int px = 80;

	private int py = 60;

	public CtrlCardShop()
	{
	}

	public override void prepare()
	{
		setBounds(0f, 0f, GameManager.ASW, GameManager.ASH);
		for (int i = 0; i < 3; i++)
		{
			CtrlButton btn = new CtrlButton(px + 90 + i * 240, py + 245, new Image2D(IMG.BTNS, "shop_c" + (1 + i)));
			btn.setNotify(new CtrlNotify(this, 10 + i));
			addChild(btn);
			btn = new CtrlButton((int)btn.x, (int)btn.y + 80, new Image2D(IMG.BTNS, "shop_c" + (4 + i)));
			btn.setNotify(new CtrlNotify(this, 10 + i + 3));
			addChild(btn);
		}
		theSoundMgr.playBG("BGM_dictionary");
	}

	public override void onPaint()
	{
		cg.draw(-1, "shop/bg", px, py + 50);
		cg.draw(-1, "shop/title_buyCard", px, py);
		for (int i = 0; i < 3; i++)
		{
			// Card art columns are 240 px apart, 10 px left of their buttons.
			cg.draw(-1, "shop/card" + i, px + 80 + i * 240, py + 70);
		}
		theMainApp.drawUserStatus(ref cg, GameManager.cx - 85 - 22, 15, 1);
		base.onPaint();
		procBtnNotification();
	}
}
