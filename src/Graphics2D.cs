/*
 * A static drawing facade: a shared canvas image provides solid fills and a shared CacheGraphics
 * provides cached images. init must run before any fill or colour call, because those calls use
 * canvas. clear hides the canvas and empties both caches while keeping the canvas. release hides
 * the canvas and destroys cg's own resources.
 */
using UnityEngine;


public class Graphics2D 
{
	public static Image2D canvas;

	public static CacheGraphics cg = new CacheGraphics();

	public static void init()
	{
		canvas = new Image2D(0,"c");
		canvas.setZ(1f);
		color = new UnityEngine.Color();
	}

	public static void release()
	{
		canvas.hide();
		cg.release();
	}

	public static void clear()
	{
		// Resets the canvas to layer 0 and z 1, the same z that init sets, before hiding it.
		canvas.obj.layer=0;
		canvas.setZ(1f);
		canvas.hide();
		cg.releaseImageCache();
		cg.releaseStringCache();
	}

	public static void hideAll()
	{
		cg.hideAll();
	}
	
	static UnityEngine.Color color;

	public static void setColor( float r, float g, float b, float a )
	{
		color.r	= r;
		color.g	= g;
		color.b	= b;
		color.a	= a;
		canvas.sprite.color=color;
	}
	
	public static void setColor( uint c )
	{
		color.r	= ((c>>16)&0xff)/255.0f;
		color.g	= ((c>> 8)&0xff)/255.0f;
		color.b	= ((c>> 0)&0xff)/255.0f;
		color.a	= ((c>>24)&0xff)/255.0f;
		canvas.sprite.color=color;
	}
	
	public static void fillRect( float x, float y, float w, float h )
	{
		canvas.setScale(w/32.0f,h/32.0f,1);
		canvas.draw(x,y,0);
	}

	/// <summary>
	/// This overload takes z before w and h, unlike CacheGraphics.fillRect, which takes z last.
	/// </summary>
	public static void fillRect( float x, float y, float z, float w, float h )
	{
		canvas.setScale(w/32.0f,h/32.0f,1);
		canvas.draw(x,y,z);
	}

	public static void fillScreen( uint c )
	{
		setColor(c);
		fillRect(0,0,GameManager.ASW, GameManager.ASH);
	}

	public static void fillScreen( uint c, float z )
	{
		// The z value is stored on the canvas itself, so it persists after this call.
		canvas.setZ(z);
		fillScreen(c);
	}

	public static Image2D drawCacheImage( int nAtlas, string _strImg, float x, float y, int layer )
	{
		return cg.draw(nAtlas,_strImg,x,y,layer);
	}

	public static Image2D drawCacheImage( int nAtlas, string _strImg, float x, float y, float z )
	{
		return cg.draw(nAtlas,_strImg,x,y,z);
	}

	public static Image2D drawCacheImage( int nAtlas, string _strImg, float x, float y, exPlane.Anchor anchor, int layer )
	{
		return cg.draw(nAtlas,_strImg,x,y,anchor,layer);
	}
};
