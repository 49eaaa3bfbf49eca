/*
 * Draws the title background. On app variants with an external login, it adds a login button
 * (notify id 10) until the login check passes, then removes children 10 and 11. Any button
 * notification becomes the next scene number.
 */
using UnityEngine;


public class CtrlTitle : CtrlScene
{
	public CtrlTitle()
	{
	}
	public override void prepare (){
	}
	public override void onPaint()
	{
		Ctrl.theMainApp.drawBG(2);

		if(def.bEnableTestPageUrl)
			cg.drawString(0, "TEST", GameManager.cx - 350, GameManager.cy - 200, exPlane.Anchor.TopCenter).setColor(0xffff0000).setFontSize(MSFont.DEFAULT_SIZE * 2);

		if (def.isBandApp() || def.isKakaoApp ()) {
			Ctrl loginBtn = this.getChildByID (10);

			// Checked on every frame: the button is added only while it is absent and the user is
			// not logged in.
			if (loginBtn == null) {
				if (!MainApp.IsLoggedInBand()) {
					CtrlButton loginButton;

					if (def.isBandApp())
						loginButton = new CtrlButton (570, 480, new Image2D ("P/Band/BAND_LOGIN"));
					else
						loginButton = new CtrlButton (570, 485, new Image2D (2, "kf_login"));
					
					loginButton.setNotify(new CtrlNotify(this,10));
					addChild(loginButton);
				}
			}
			else {
				if (MainApp.IsLoggedInBand ()) {
					this.removeChild (10);
					this.removeChild (11);
				}
			}
			
		}
		base.onPaint ();
		//-----
		procBtnNotification();
	}
	public override void procBtnNotification()
	{
		if(nNotificationID<0)return;
		Ctrl.theMainApp.nScene=nNotificationID;
		nNotificationID=-1;
	}
}
