using UnityEngine;

public class CtrlCardSorting : CtrlScene
{
	/// <summary>
	/// Selects which of five bounds and slide-in offsets prepare uses; any other value leaves both
	/// unset and the offset at 0.
	/// </summary>
	private	int	nType;

	/// <summary>
	/// Depth of the popup, lowered by 0.0001 for each button pair so the eight pairs each get their
	/// own depth.
	/// </summary>
	private float	z = -30.0f;

	/// <summary>
	/// Stays -1 until a sort button is handled; release saves it only when it is 0 or more.
	/// </summary>
	private	int	nSortingType = -1;

	public CtrlCardSorting(int nType)
	{
		this.nType = nType;
	}

	~CtrlCardSorting()
	{
	}

	public override void	prepare()
	{
		MyDebug.Log(">>> CtrlCardSorting >>> nType:" + nType);

		int	xPosStart = 0;
		int	yPosStart = 0;
		switch (nType) {
		case 0:		// Main
			setBounds(440, 8, 180, 325);
			xPosStart = -600;
			break;
		case 1:		// Main Battle
			setBounds(GameManager.ASW - 200, 105, 180, 325);
			xPosStart = 200;
			break;
		case 2:		// Collection
			setBounds(260, 72, 180, 325);
			xPosStart = -400;
			break;
		case 3:		// Trade
			setBounds(260, 72, 180, 325);
			xPosStart = -400;
			break;
		case 4:		// Collection Battle
			setBounds(246, 59, 180, 325);
			xPosStart = -400;
			break;
		}

		// view CtrlButton
		Image2D	bgSlotMachine = new Image2D(IMG.BTNS, "pSort");
		MainApp.change2PopLayer(bgSlotMachine);
		bgSlotMachine.setZ(z);

		// Buttons are spaced 35 apart below the bounds, e.g. button 2 sits at y + 110, and notify
		// with IDs 10 to 17.
		for (int i = 0 ; i < 8 ; ++i) {
			Image2D	imgOn = new Image2D(IMG.BTNS, "pSort" + (i + 11));
			Image2D	imgOff = new Image2D(IMG.BTNS, "pSort" + (i + 1));
			MainApp.change2PopLayer(imgOn);
			MainApp.change2PopLayer(imgOff);
			imgOn.setZ(z -= 0.0001f);
			imgOff.setZ(z);
			CtrlOnOffButton	btn = new CtrlOnOffButton((int)x + 12, (int)y + 40 + (i*35), imgOn, imgOff);
			btn.setNotify(new CtrlNotify(this, 10 + i));
			// The button for the saved sorting type starts off; all others start on.
			btn.bOn = (i == MainApp.my.nSortingType) ? false : true;
			addChild(btn);
		}

		initStartPos(bgSlotMachine, xPosStart, yPosStart, 200);

		// Locked here and unlocked in release.
		CtrlMainCmdBtn.bKeyLock = true;
	}

	public override void release()
	{
		CtrlMainCmdBtn.bKeyLock = false;
		if (nSortingType >= 0) {		// enable set sorting type 
			MainApp.my.nSortingType = nSortingType;
			// DB 에 저장
			Ctrl.theMainApp.SVR_UpdateUserAccount(MainApp.UpdateAccountInfo.SORTINGTYPE, nSortingType, string.Empty, null);
		}	
		base.release();
	}

	public override void onPaint()
	{
		// Dims the screen with 50% black one unit behind the popup's depth.
		cg.fillScreen(0x80000000, z + 1.0f);		//TRANS50.value

		MainApp.change2PopLayer(cg.bg);

		base.onPaint();
		// Runs after painting, so a notification set during input is handled on the next frame.
		procBtnNotification();
	}

	public override void procBtnNotification()
	{
		if (nNotificationID < 0) return;
		if (nNotificationID >= 10 && nNotificationID <= 17) {
			int	nSel = (int)nNotificationID - 10;
			for (int i = 0 ; i < 8 ; ++i) {
				if (nSel != i) {
					CtrlOnOffButton	btnOn = (CtrlOnOffButton)getChildByID(10 + i);
					btnOn.bOn = true;
				}
			}

			// For ID 12 with the button off, nScene becomes 12 and nSortingType 2; with it on,
			// nScene becomes 22 and nSortingType 12.
			if (((CtrlOnOffButton)getChildByID((int)nNotificationID)).bOn == true) {
				Ctrl.theMainApp.nScene = nNotificationID + 10;
			}
			else {
				Ctrl.theMainApp.nScene = nNotificationID;
			}

			nSortingType = (int)(Ctrl.theMainApp.nScene - 10);
		}
		else {
			Ctrl.theMainApp.nScene = nNotificationID;
		}

		// Cleared so each notification is handled once.
		nNotificationID = -1;
	}

	public override bool onReleased(int px, int py)
	{
		if (!inBound(px, py)) {
			// A release outside the popup sets 999, which procBtnNotification passes to nScene on
			// the next paint.
			nNotificationID = 999;	// close popup of this.
			return false;
		}

		return base.onReleased(px, py);
	}

}
