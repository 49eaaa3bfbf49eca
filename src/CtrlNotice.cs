/*
 * Shows the notice web page as a full-screen scene. prepare opens the web view on the main app's
 * noticeURL, and release closes it. While the view is visible, paint and presses are passed to it.
 * A release that the web view reports as handled switches to scene 100; any other release goes to
 * the base scene.
 */
using UnityEngine;

public class CtrlNotice : CtrlScene {
	
	public CtrlNotice()
	{
	}
	
	public override void release ()
	{
		Ctrl.theMainApp.CloseWebview();
		
		base.release();
	}
	
	public override void prepare()
	{
		_prepare( 0, 0, GameManager.ASW, GameManager.ASH );
	}
	
	public void _prepare( int x, int y, int w, int h)
	{
		setBounds( 0, 0, GameManager.ASW, GameManager.ASH );
		Ctrl.theMainApp.CallWeb( Ctrl.theMainApp.noticeURL , true);
	}
	
	public override void onPaint()
	{
		Ctrl.theMainApp.drawBG( 2 );
		
		if( WebView.bShow )
			Ctrl.theMainApp.webView.onPaint();

		base.onPaint();
		
		procBtnNotification();
	}

	public override void procBtnNotification()
	{
		if( nNotificationID < 0 )
			return;
		
		Ctrl.theMainApp.nScene = nNotificationID;
		nNotificationID = -1;
	}
	
	public override bool onPressed (int px, int py)
	{
		if( WebView.bShow )
			Ctrl.theMainApp.webView.onPressed( px, py );
		
		return base.onPressed(px, py);
	}
	
	public override bool onReleased (int px, int py)
	{
		if( WebView.bShow && Ctrl.theMainApp.webView.onReleased( px, py ) )
		{
			Ctrl.theMainApp.nScene = 100;
			return true;
		}
		
		return base.onReleased(px, py);
	}

}
