using System;
using UnityEngine;

/// <summary>
/// One history row of the multiplayer battle list; it builds its sprites and texts once from a
/// server record and adds them to the parent's clip so they are cut to the list area.
/// </summary>
public class MB_Row2
{
	/**
	 * 
	 * 공/방, 승패, 날짜, 명성1, 명성2, Replay버튼, Revenge버튼
	 * UID, 승패, 공/방, 골드, 명성1, 명성2, 시간, 랭크, 레벨, 이름, 버튼상태, 등급
	 * 
	 */
	
	public int			nOpRID;		/** 상대 RID */
	public int			UID	= -1;
	public bool		bPressReplay;
	public bool		bPressRevenge;
	CtrlMultiBattleTab2 parent;
	
	Image2D[]		imgs;
	MSFont[]		txts;

	public MB_Row2( Ctrl parent, int idx, TextFile txt )
	{
		// The record is read by fixed argument index; index 8 is never read and the name is taken
		// from the next line, so the field order must match the server.
		UID			= txt.getIntArg( 0 );	// UID
		
		int nOpLv	= txt.getIntArg( 1 );	// 상대방 레벨 
		int nOpType	= txt.getIntArg( 2 );	// 공격/방어
		int nWin	= txt.getIntArg( 3 );	// 성공/실패
		
		int gold	= txt.getIntArg( 4 );	// 상금
		int mp1		= txt.getIntArg( 5 );	// 명성 1
		int time	= txt.getIntArg( 6 );	// 시간
		int lv		= txt.getIntArg( 7 );	// 레벨
		
		// 상대방 RID
		nOpRID		= txt.getIntArg( 9 );
		
		int nGradeLv = txt.getIntArg( 10 );	// 상대방 등급
		
		// A negative state hides the revenge button; it is only created for rows where nOpType is
		// 0 and state is 0 or more.
		int state	= txt.getIntArg( 11 );	// Replay버튼 / Revenge버튼(-1)
		
		string opName = txt.readNextLine();	// 상대방 이름
		
		// Grade sprites start at "fntGrade_1", so 0 or a negative grade is clamped to 1.
		if( nGradeLv <= 0 )
			nGradeLv = 1;
		
		this.parent = (CtrlMultiBattleTab2)parent;
		
		imgs = new Image2D[ 6 ];
		txts = new MSFont[ 7 ];
		
		imgs[ 0 ]	= new Image2D( IMG.BTNS, "mb_1" );							// 바
		// nOpLv indexes def.RULER_ID directly, so a level outside that table throws here.
		imgs[ 1 ]	= new Image2D( Ctrl.theMSR.Get( 1 ), (def.RULER_ID[ nOpLv ]+499).ToString(), 44,50 );	// rank icon
		imgs[ 2 ]	= new Image2D( IMG.BTNS, "mb_sel1" );					// Replay button
		if( nOpType == 0 && state >=0 )	// 방어 실패 시 수정버튼도 가능
			imgs[ 4 ]	= new Image2D( IMG.BTNS, "mb_sel0" );					// Revenge button

		// imgs[3] is always null on a fresh row, so this block always runs; txts[5] is filled only
		// inside it.
		if( imgs[ 3 ] == null ){
		imgs[ 3 ]	= new Image2D( IMG.BTNS, "rewardIcon0" );				// 상금 icon
		txts[ 5 ]	= new MSFont( Ext.convertMoney( gold ) );			// 상금
		}
		
		imgs[ 5 ]	= new Image2D( IMG.BTNS, "fntGrade_"+nGradeLv );
		
		txts[ 0 ]	= new MSFont( defText.txtRulerLevel[ lv ] );				// 상대방 명성 이름
		txts[ 1 ]	= new MSFont( opName );				// 상대 닉네임
		txts[ 2 ]	= new MSFont( Ext.drawTime2( time ) ).setFontSize(15).setColor( 0xFFA0A0A0 );;				// 시간
		txts[ 3 ]	= new MSFont( nOpType == 1 ? def.getString( defText.Type.ATTACK ) : def.getString( defText.Type.DEFEND ) );;				// 공/방
		txts[ 3 ].setColor( nOpType == 0 ? 0xFFFF0000 : 0xFFFFFF00 );
		txts[ 4 ]	= new MSFont( nWin == 1 ? def.getString( defText.Type.WIN ) : def.getString( defText.Type.LOSE ) );	// 승/패

		txts[ 6 ]	= new MSFont( Ext.convertMoney( mp1 ) );

		// Unused slots stay null, so both loops skip nulls before clipping.
		for( int i = 0; i < imgs.Length; i++ ){
			if( imgs[ i ] != null )
				this.parent.add2Clip( imgs[ i ] );
		}
		
		for( int i = 0; i < txts.Length; i++ ){
			if( txts[ i ] == null ) continue;
			this.parent.add2Clip( txts[ i ] );
		}
	}

	public void destroy()
	{
		for( int i = 0; i < imgs.Length; i++ ){
			if( imgs[ i ] != null )
				imgs[ i ].destroy();
		}
		
		for( int i = 0; i < txts.Length; i++ ){
			if( txts[ i ] != null )
				txts[ i ].destroy();
		}
	}
	
	/// <summary>
	/// Nothing is drawn until the bar exists; every other sprite and text is placed by fixed
	/// offsets from x2, so the row layout depends on these numbers together.
	/// </summary>
	public void draw( float x, float y )
	{
		if( imgs[ 0 ] == null ) return;
		
		imgs[ 0 ].draw( x, y );
		
		float x2 = x + 35;
		
		txts[ 3 ].drawString( x2+4 , y+7, exPlane.Anchor.TopCenter );		// 공/방
		txts[ 4 ].drawString( x2+4 , y+7+25, exPlane.Anchor.TopCenter );		// 승/패
		
		// 1
		imgs[ 1 ].draw( x2+45, y+4 );		// 랭크 아이콘
		txts[ 0 ].drawString( x2 + 45 + 50, y + 7 );		// 레벨
		// The grade badge follows the level text, so its x moves with that text's measured width.
		imgs[ 5 ].draw( x2 + 45 + 50 + txts[ 0 ].getTextWidth() + 5, y + 7 );
		txts[ 1 ].drawString( x2 + 45 + 50, y + 7 + 25 );		// 닉네임
		// 2
		imgs[ 3 ].draw( x2+270-5, y+18, exPlane.Anchor.MidRight );		// 승리금
		txts[ 5 ].drawString( x2+270, y+5 );		// 승리금
		txts[ 6 ].drawString( x2+270, y+5+29 );		// 전투력

		// 3
		txts[ 2 ].drawString( x2+422, y+55, exPlane.Anchor.MidRight );		// 시간
		
		// A pressed button is drawn at half alpha as press feedback.
		imgs[ 2 ].setAlpha( bPressReplay ? 0.5f : 1 );
		imgs[ 2 ].draw( x2+428+55, y+5 );
		if( imgs[ 4 ] != null ){
			imgs[ 4 ].setAlpha( bPressRevenge ? 0.5f : 1 );
			imgs[ 4 ].draw( x2+428, y+5 );
		}
	}
	
	/// <summary>
	/// Returns 1 for replay, 2 for revenge, 3 for anywhere else on the bar, 0 for a miss; buttons
	/// are tested before the bar because they lie on top of it.
	/// </summary>
	public int inBound( int px, int py )
	{
		if( imgs[ 2 ] != null && imgs[ 2 ].inBound( px, py ) )
			return 1;
		
		if( imgs[ 4 ] != null && imgs[ 4 ].inBound( px, py ) )
			return 2;
		return imgs[ 0 ].inBound( px, py ) ? 3 : 0;
	}
}
