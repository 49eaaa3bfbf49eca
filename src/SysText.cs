/*
 * Wraps a SysFontText component on a "SysText" object and sets its text, size, colour, pivot and
 * position. Size is given as a scale of DEFAULT_SIZE, and colour comes from a packed ARGB integer.
 * The drawString variants position and show the object in one call and return this, so calls can
 * be chained. getImage2D builds an image that reuses the rendered text's material.
 */
using UnityEngine;
	
public class SysText: CustomObject {
	public const float DEFAULT_SIZE = 20.0f;

    public SysFontText	sysText;
	public bool			bEditor = false;

    // テキストを作成して返す
    public SysText( string str ) {
		_create( str );
    }

    public SysText( string str, float fontSize ) {
		_create( str );
		// The scale is applied after _create, because _create resets the size to DEFAULT_SIZE.
		setFontScale( fontSize );
	}
	
	private void _create( string str ) {
		setObject( "SysText");
        sysText		= this.GetComponent<SysFontText>();
		MyDebug.Log("sysText:" + sysText );
        sysText.Text		= str;

        // フォントサイズを設定。
        sysText.FontSize	= (int) SysText.DEFAULT_SIZE;
		setPosition( 0,0 );
	}

	public void setText( string str ) {
		sysText.Text = str;
	}

	public string getText() {
		return sysText.Text;
	}
	
    // 描画する
    public SysText drawString( int x, int y ) {
        // Draws at z -2, unlike setPosition(x, y), which uses z 2.
        setPosition( x, y,  -2  );
        this.show();
        return this;
    }

    public SysText drawStringZ( int x, int y, int z ) {
        setPosition( x, y,  z );
        this.show();
        return this;
    }

    public SysText drawString( int x, int y, exPlane.Anchor anchor ) {
        // The anchor is set before positioning, so the new pivot applies to this position.
        setAnchor( anchor );
        setPosition( x, y,  -2 );
        show();
        return this;
    }
	
	public SysText drawString( string str, int x, int y, exPlane.Anchor anchor ) {
		setText( str );
		drawString( x, y, anchor );
        return this;
    }

    // 文字列による描画位置の指定
    public void setAnchor( exPlane.Anchor anchor ) {
        SysFontText.PivotAlignment align;
        switch (anchor) {
            case exPlane.Anchor.TopLeft:    align = SysFontText.PivotAlignment.TopLeft;    break;
            case exPlane.Anchor.TopRight:   align = SysFontText.PivotAlignment.TopRight;   break;
            case exPlane.Anchor.BotLeft:    align = SysFontText.PivotAlignment.BottomLeft; break;
            case exPlane.Anchor.BotRight:   align = SysFontText.PivotAlignment.BottomRight; break;
            case exPlane.Anchor.MidCenter:  align = SysFontText.PivotAlignment.Center; break;
            case exPlane.Anchor.MidLeft:    align = SysFontText.PivotAlignment.Left; break;
            case exPlane.Anchor.MidRight:   align = SysFontText.PivotAlignment.Right; break;
            case exPlane.Anchor.TopCenter:  align = SysFontText.PivotAlignment.Top; break;
            case exPlane.Anchor.BotCenter:  align = SysFontText.PivotAlignment.Bottom; break;
            // Any anchor without a mapping falls back to the top-left pivot.
            default: align = SysFontText.PivotAlignment.TopLeft;   break;
        }
        sysText.Pivot = align;
    }

 	public SysText setColor( uint c ) {
        UnityEngine.Color color;
        // The value is read as 0xAARRGGBB. Example: 0xFF00FF00 gives opaque green (a 1, r 0, g 1,
        // b 0).
        color.r = (float) ((c >> 16) & 0xff) / 255;
        color.g = (float) ((c >> 8) & 0xff) / 255;
        color.b = (float) ((c) & 0xff) / 255;
        color.a = (float) ((c>>24) & 0xff) / 255;
        
        sysText.FontColor	= color;
		return this;
    }
	
	public void setFontScale( float scale ) {
		// The size is truncated to an int: scale 1.5 gives 30, and scale 0.04 gives 0.
		sysText.FontSize	 = (int) (DEFAULT_SIZE * scale);
	}
	
	// ここで指定するとTextが表示されないので注意。 Ctrlから呼ばれる。
	public override void setPosition(float x, float y) {
		setPosition( x, y, 2 );
	}

    public Image2D getImage2D() {
        if ( bEditor ) {
            // In editor mode this returns a fixed 80 by 20 empty image instead of measuring the
            // rendered text.
            return Image2D.createEmpty(80, 20);
        }
        if ( sysText.TextWidthPixels > 0 ) {
            Image2D img = Image2D.createEmpty( sysText.TextWidthPixels,  sysText.TextHeightPixels );
            // The image shares the text renderer's material, so it shows the same texture.
            img.sprite.gameObject.renderer.material		 = sysText.renderer.material;
            img.sprite.gameObject.renderer.material.mainTexture = sysText.renderer.material.mainTexture;

            return img;
        }
        // Returns null when the text has no rendered width.
        return null;
    }
}
