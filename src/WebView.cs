/*
 * Shows a web page in a native view placed over a rectangle of the scene, framed by a top bar with
 * close, back, forward and refresh buttons and, optionally, a checkbox strip below it. openURL
 * places the view and draws the frame. onPressed records which button is held and onReleased acts
 * on it. destroy saves the checkbox choice and removes the native object. The static bShow flag
 * follows the view's visibility.
 */
using System;
using UnityEngine;

public class WebView : CtrlScene
{
	public static bool		bShow = false;

	public WebViewObject	objWebView;

	Image2D[]				imgs = new Image2D[7];
	int						nPress;
	/// <summary>
	/// Arguments for history.go, indexed by button number minus 2: back gives -1, forward gives 1,
	/// refresh gives 0.
	/// </summary>
	int[]					nJS	= new int[]{ -1, 1, 0 };

	public WebView()
	{
		objWebView = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		objWebView.SetVisibility(bShow = false);
		objWebView.name = "objWebView";

		imgs[ 0 ] = new Image2D( "P/webViewTop" );
		imgs[ 1 ] = new Image2D( IMG.BTNS, "btnWebClose" );
		imgs[ 2 ] = new Image2D( IMG.BTNS, "btnWebBack" );
		imgs[ 3 ] = new Image2D( IMG.BTNS, "btnWebForward" );
		imgs[ 4 ] = new Image2D( IMG.BTNS, "btnWebRefresh" );
	}

	// Open WebView
	public void openURL( string strUrl, int x, int y, int w, int h, bool bExtra )
	{
		this.x = x;
		this.y = y;
		this.w = w;
		this.h = h;

		if( objWebView == null )
		{
			objWebView = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		}

		objWebView.Init(
			(msg) => {
				MyDebug.Log( string.Format( "CallFromJS[{0}]", msg ) );
			}
		);

		// Margins are the distances from each screen edge, scaled from design units, e.g. x=40,
		// w=400, ASW=480 gives a right margin of (480-440)*xScale = 40*xScale.
		objWebView.SetMargins( (int)( x * GameManager.xScale), (int)( y * GameManager.yScale), (int)( ( GameManager.ASW - ( x + w ) ) * GameManager.xScale ), (int)( ( GameManager.ASH - ( y + h ) ) * GameManager.yScale ) );

		objWebView.LoadURL(strUrl);
		objWebView.SetVisibility(bShow = true);

		// These images are only created when missing, so later calls reuse the sizes from the
		// first call until destroy clears them.
		if( imgs[ 5 ] == null )		imgs[ 5 ] = Image2D.createEmpty( w, h );
		if( imgs[ 6 ] == null && bExtra )		imgs[ 6 ] = Image2D.createEmpty( w, 40 );

		imgs[ 0 ].draw( x, y - 70, exPlane.Anchor.TopLeft ).setZ( 0 );
		imgs[ 5 ].draw( x, y, exPlane.Anchor.TopLeft ).setZ( -100 );
		if( imgs[ 6 ] != null )
		{
			imgs[ 6 ].draw( x, y + h, exPlane.Anchor.TopLeft ).setColor( 0xFF000000 );
			imgs[ 6 ].setZ( 0 );

			Image2D	imShelf = new Image2D( IMG.BTNS, "sign_box" );
			Image2D	imCheck	= new Image2D( "P/check" );
			imShelf.setZ( -1 );
			imCheck.setZ( -2 );
			CtrlCheckBox cb = new CtrlCheckBox(  x + 20, y + h + 1, imShelf, imCheck );
			cb.CTRL_ID = 10;
			addChild( cb );

			cg.drawString( 0, def.getString( defText.Type.DONOTSHOW_TODAY ), x + 20 + 50, y + h + 20, exPlane.Anchor.MidLeft ).setZ( -1 );
		}
		imgs[ 1 ].draw( x + w - 70, y - 60, exPlane.Anchor.TopLeft ).setZ( -1 );
		imgs[ 2 ].draw( x + 15, y - 60, exPlane.Anchor.TopLeft ).setZ( -1 );
		imgs[ 3 ].draw( x + 105, y - 60, exPlane.Anchor.TopLeft ).setZ( -1 );
		imgs[ 4 ].draw( x + 195, y - 60, exPlane.Anchor.TopLeft ).setZ( -1 );

		if( nNotificationID > 0 )		nNotificationID = 0;
	}

	public override void destroy()
	{
		if( getChildByID( 10 ) != null )
		{
			CtrlCheckBox cb = (CtrlCheckBox)getChildByID( 10 );
			if( cb.bChecked )
			{
				DateTime	theTime = DateTime.Today;
				theTime = theTime.AddDays(1);
				// Stores tomorrow's date as yyyyMMdd when the checkbox with ID 10 is ticked.
				MainApp.noticeDate = theTime.ToString("yyyyMMdd");
				Ctrl.theMainApp.saveGameData();
			}
		}
		cg.releaseStringCache();
		removeAllChild();
		for( int i = 0; i < imgs.Length; i ++ )
		{
			if( imgs[ i ] != null )		imgs[ i ].destroy();
			imgs[ i ] = null;
		}
		objWebView.SetVisibility(bShow = false);
		GameObject.Destroy(objWebView.gameObject);
		// Left null so that a later openURL builds a fresh native object.
		objWebView = null;
	}

	public override void hide()
	{
		objWebView.SetVisibility(bShow = false);
		for( int i = 0; i < imgs.Length; i ++ )
		{
			if( imgs[ i ] != null )		imgs[ i ].hide();
		}
	}

	public override bool onReleased( int px, int py )
	{
		// close button
		if( nPress > 0 )
		{
			for( int i = 1; i < imgs.Length; i ++ )
			{
				// A button fires only when the release lands on the same image that was pressed;
				// the close button returns true and skips the alpha reset.
				if( nPress == i && imgs[ i ] != null && imgs[ i ].inBound( px, py ) )
				{
					switch( nPress )
					{
					case 1:		return true;
					case 2:
					case 3:
					case 4:		objWebView.EvaluateJS( "history.go(" + nJS[ nPress - 2 ] + ")" );	break;
					}
				}
			}
			nPress = 0;
			for( int i = 1; i < imgs.Length; i ++ )
			{
				if( imgs[ i ] != null )		imgs[ i ].setAlpha( 1.0f );
			}
		}
		base.onReleased( px, py );
		return false;
	}

	public override bool onPressed( int px, int py )
	{
		// Presses on the top bar are always consumed, and a button registers only where it also
		// lies inside this bar image.
		if( imgs[ 0 ] != null && imgs[ 0 ].inBound( px, py ) )
		{
			for( int i = 1; i < imgs.Length; i ++ )
			{
				if( imgs[ i ] != null && imgs[ i ].inBound( px, py ) )
				{
					nPress = i;
					imgs[ i ].setAlpha( 0.5f );
					break;
				}
			}
			return true;
		}
		// A press outside the page and its 40-pixel strip sets 10, which matches no image, so the
		// release only restores alpha.
		nPress = ( px >= x && px < x + w && py >= y && py < y + h + 40 ) ? 0 : 10;
		if( nPress == 0 )		base.onPressed( px, py );
		return true;
	}
}
