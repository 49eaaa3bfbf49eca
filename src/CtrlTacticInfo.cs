/// <summary>
/// Popup that shows the text for a hero card's selected tactic, taken from the DN_DicTactics file.
/// The text sits on a 624 by 200 button, with a cancel button near its top-right corner. Any press
/// on either button closes the popup.
/// </summary>
public class CtrlTacticInfo : CtrlScene
{
	private int px;

	private int py;

	private HeroCard hc;

	private string strTacticInfo;

	private float zBase = -30f;

	public CtrlTacticInfo(HeroCard hc)
	{
		this.hc = hc;
	}

	public override void prepare()
	{
		setBounds(0f, 0f, GameManager.ASW, GameManager.ASH);
		Image2D img = cg.find(3, "ConfirmPopup").forceSize(624f, 200f);
		float orgWidth = img.getOrgWidth();
		px = GameManager.cx - (int)(orgWidth / 2f);
		py = GameManager.cy - (int)(img.getOrgHeight() / 2f) + 180;
		// Fallback text stays when no scene's argument 1 (the tactic index) matches the tactic id.
		strTacticInfo = "Not Found";
		// readDownTextFile returns null when the file is absent; the fallback text then stays.
		TextFile tf = Ext.readDownTextFile("DN_DicTactics");
		if (tf != null)
		{
			// Scanning starts at scene 1000 and goes scene by scene until one matches or
			// readNextScene returns false.
			tf.readScene(1000);
			do
			{
				int nTacticIdx = tf.getIntArg(1);
				if (nTacticIdx == hc.getSelTactics())
				{
					strTacticInfo = tf.readWholeSceneText();
					break;
				}
			}
			while (tf.readNextScene());
		}
		img.setZ(zBase - 1f);
		CtrlButton ctrlButton = new CtrlButton(px, py, img);
		ctrlButton.setText(strTacticInfo, uint.MaxValue);
		MainApp.change2PopLayer(ctrlButton);
		// Both buttons send 99, but procBtnNotification ignores the ID, so any press closes the
		// popup.
		ctrlButton.setNotify(new CtrlNotify(this, 99L));
		addChild(ctrlButton);
		img = new Image2D(IMG.BTNS, "btnCancel");
		MainApp.change2PopLayer(img);
		img.setZ(zBase - 1.5f);
		ctrlButton = new CtrlButton(px + orgWidth - 40f, py + 15, img);
		ctrlButton.setNotify(new CtrlNotify(this, 99L));
		addChild(ctrlButton);
	}

	public override void onPaint()
	{
		cg.bg.setZ(zBase);
		MainApp.change2PopLayer(cg.bg);
		base.onPaint();
		procBtnNotification();
	}

	public override void procBtnNotification()
	{
		if (nNotificationID >= 0)
		{
			Ctrl.theMainApp.unfocusingCtrl();
			nNotificationID = -1L;
		}
	}
}
