/*
 * Shows a full-screen image for the current tutorial step: prepare picks it by step number, store
 * and purchase state, then moves it to the pop layer; onPaint draws it each frame, and release
 * destroys it, so prepare must run first.
 */
using UnityEngine;

public class CtrlTutorial : CtrlScene
{
	private Image2D img;
	public override void prepare ()
	{
		// Store 4 users who have not purchased see their own images for tutorial steps 1 and 2.
		if (def.MARKET == 4 &&
				( Ctrl.theMainApp.nCurTutorial == 1 || Ctrl.theMainApp.nCurTutorial == 2 ) &&
				!MainApp.my.bPurchased
			) {
			img = new Image2D("P/tuto_"+Ctrl.theMainApp.nCurTutorial);
		} else if (Ctrl.theMainApp.nCurTutorial == 14 && !def.isBandApp() && !def.isKakaoApp()) {
			img = new Image2D(Ctrl.theMSR.Get(MSR.T), "14_google");
		}else
			img = new Image2D(Ctrl.theMSR.Get(MSR.T), Ctrl.theMainApp.nCurTutorial.ToString());
		MainApp.change2PopLayer(img);
	}

	public override void release ()
	{
		img.destroy();
		img = null;
		base.release ();
	}

	public override void onPaint ()
	{
		img.draw(0, 0, 0).setZ(-99);
		base.onPaint ();
		procBtnNotification();
	}
}
