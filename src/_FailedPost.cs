/// <summary>
/// Holds one row in a list of failed posts: a bar image, a posting button and a message text, each
/// added to the owning CtrlPostingList's clip when one is given. draw puts the button 560 right of
/// the bar and 8 down, and the message 20 in and 20 down. Only the button takes setAlpha and
/// answers inBound. destroy frees every image and text; nothing here fills txts[1], so its null
/// check skips it.
/// </summary>
public class _FailedPost
{
	/// <summary>
	/// nID bands of the failed posts: below T_LEVEL a ruler level, from T_LEVEL a stage and from
	/// T_CBT a win streak (CtrlConfirmFBShare.nType 1-5, 11-15 and 21-25).
	/// </summary>
	public const int T_LEVEL = 5;
	public const int T_CBT = 10;

	public int nID;
	public Image2D[] imgs = new Image2D[ 2 ];
	public MSFont[] txts = new MSFont[ 2 ];
	public _FailedPost( CtrlPostingList p ,int nID, string strMsg )
	{
		this.nID = nID;
		
		imgs[ 0 ] = new Image2D( "P/Band/bar" );
		imgs[ 1 ] = new Image2D( "P/Band/bt_posting" );
		
		txts[ 0 ] = new MSFont( strMsg );
		
		if( p != null )
		{
			for( int i = 0; i < imgs.Length; i++ )
			{
				if( imgs[ i ] != null )
					p.add2Clip( imgs[ i ] );
			}
			
			for( int i = 0; i < txts.Length; i++ )
			{
				if( txts[ i ] != null )
					p.add2Clip( txts[ i ] );
			}
		}
	}
	
	public void destroy()
	{
		for( int i = 0; i < imgs.Length; i++ )
		{
			if( imgs[ i ] != null )
				imgs[ i ].destroy();
		}
		
		for( int i = 0; i < txts.Length; i++ )
		{
			if( txts[ i ] != null )
				txts[ i ].destroy();
		}
	}
	
	public void setAlpha( float a )
	{
		imgs[ 1 ].setAlpha( a );
	}
	
	public void draw( float x, float y )
	{
		imgs[ 0 ].draw( x, y );
		imgs[ 1 ].draw( x +560, y +8 );
		txts[ 0 ].drawString( x + 20, y + 20 );
	}
	
	public bool inBound( int px, int py )
	{
		return imgs[ 1 ].inBound( px, py );
	}
}
