/*
 * Caches images by (atlas index, name) and up to 24 text objects by slot, so repeated draw calls
 * reuse the same objects instead of creating new ones. Every image draw goes through find, which
 * returns a cached Image2D or creates one and appends it. Text slots are filled lazily by
 * drawString. A separate bg image, tinted by setColor and scaled by fillRect, serves as a solid
 * rectangle. release destroys bg and both caches, and leaves bg null, so fills cannot run on this
 * instance afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class _img
{
	public Image2D img;
	public string  strName;
	public int     idxAtlas;

	public _img()
	{
		// An idxAtlas of -1 marks an entry loaded by path rather than from an atlas; find never
		// overwrites it for such entries.
		idxAtlas = -1;
		img	 = null;
		strName = String.Empty;
	}

	public void destroy()
	{
		img.destroy();
		img=null;
	}
}

public class CacheGraphics
{
	public MSFont[] txts = new MSFont[ 24 ];
	public Image2D bg;
	UnityEngine.Color color;

	public List<_img> imgCache = new List<_img>();

	public CacheGraphics()
	{
		bg = new Image2D(0,"c");
		color = new UnityEngine.Color();
	}

	public void release()
	{
		bg.destroy();bg=null;
		releaseImageCache();
		releaseStringCache();
	}

	public void releaseImageCache()
	{
		foreach(_img i in imgCache)
		{
			i.destroy();
		}
		imgCache.Clear();
	}

	public void releaseStringCache()
	{
		for( int i=0; i<txts.Length; ++i )
		{
			if( txts[i]!=null )
			{
				txts[i].destroy();txts[i]=null;
			}
		}
	}

	public void hideAll()
	{
		foreach(_img i in imgCache)
		{
			i.img.hide();
		}
		for( int i=0; i<txts.Length; ++i )
		{
			if( txts[i]!=null ) txts[i].hide();
		}
	}

	/// <summary>
	/// With an atlas index, a hit needs both index and name to match. With -1, the name alone
	/// matches any cached entry, atlas ones included, and a miss loads the image from under the
	/// "P/" path. Each miss is appended, so lookup cost grows linearly with the number of distinct
	/// images.
	/// </summary>
	public Image2D find(int nAtlas, string strImgName)
	{
		_img entry = null;
		if(nAtlas!=-1){
			foreach(_img i in imgCache)
			{	
				if( i.idxAtlas == nAtlas && i.strName.CompareTo(strImgName)==0 ){
					return i.img;
				}
			}	
			entry=new _img();
			entry.img = new Image2D(nAtlas, strImgName);
			entry.idxAtlas = nAtlas;
			entry.strName = strImgName;
		}else{
			foreach(_img i in imgCache)
			{	
				if( i.strName.CompareTo(strImgName)==0 ){
					return i.img;
				}
			}	
			entry=new _img();
			entry.img = new Image2D("P/"+strImgName);
			entry.strName = strImgName;
		}

		imgCache.Add(entry);
		return entry.img;
	}

	public Image2D draw(int nAtlas, string _strImg, float x, float y, int layer=0 )
	{
		Image2D img = find(nAtlas, _strImg);
		return img.draw(x,y,layer);
	}

	public Image2D draw(int nAtlas, string _strImg, float x, float y, float z)
	{
		Image2D img = find(nAtlas, _strImg);
		return img.draw(x,y,z);
	}

	public Image2D draw(int nAtlas, string _strImg, float x, float y, exPlane.Anchor anchor, int layer=0 )
	{
		Image2D img = find(nAtlas, _strImg);
		return img.draw(x,y,anchor,layer);
	}

	public MSFont drawString( int idx, string s, float x, float y, exPlane.Anchor anchor = exPlane.Anchor.TopLeft, int layer = 0 )
	{
		// A slot's MSFont is created only on first use; later calls redraw that same object with
		// the new string.
		if( txts[idx]==null ) txts[idx] = new MSFont(s);

		txts[idx].drawString(s,x,y,anchor,layer);
		return txts[idx];
	}

	public MSFont drawString( int idx, float x, float y, exPlane.Anchor anchor, int layer = 0 )
	{
		// Redraws the slot's existing text at a new place; returns null if the slot was never
		// filled.
		if( txts[idx]==null ) return null;

		txts[idx].drawString(txts[idx].getText(),x,y,anchor,layer);
		return txts[idx];
	}

	public void setColor( float r, float g, float b, float a )
	{
		color.r	= r;
		color.g	= g;
		color.b	= b;
		color.a	= a;
		bg.sprite.color=color;
	}

	public void setColor( uint c )
	{
		// Packed as 0xAARRGGBB: for example, 0x80FF0000 gives r=1, g=0, b=0 and a=128/255≈0.5.
		color.r	= ((c>>16)&0xff)/255.0f;
		color.g	= ((c>> 8)&0xff)/255.0f;
		color.b	= ((c>> 0)&0xff)/255.0f;
		color.a	= ((c>>24)&0xff)/255.0f;
		bg.sprite.color=color;
	}
	public Image2D fillRect( float x, float y, float w, float h )
	{
		// Scale is size divided by 32, so w=64, h=32 becomes a scale of 2×1.
		bg.setScale(w/32.0f,h/32.0f,1);
		bg.draw(x,y,0);
		return bg;
	}

	public Image2D fillRect( float x, float y, float w, float h, float z )
	{
		bg.setScale(w/32.0f,h/32.0f,1);
		bg.draw(x,y,z);
		return bg;
	}

	public static UnityEngine.Color getColor( uint c )
	{
		return new UnityEngine.Color( ((c>>16)&0xff)/255.0f, ((c>>8)&0xff)/255.0f, ((c>>0)&0xff)/255.0f, ((c>>24)&0xff)/255.0f  );
		
	}
	/// <summary>
	/// Moves the current bg colour toward the target by at most Time.deltaTime per call instead of
	/// setting it directly. A pure white colour is first reset to transparent black, so repeated
	/// fillScreen calls fade the fill in over frames.
	/// </summary>
	void SmoothDampColor( UnityEngine.Color cd  )
	{
		if( bg.sprite.color== Color.white )
			bg.sprite.color = Vector4.zero;
		bg.sprite.color = Vector4.MoveTowards( bg.sprite.color, cd,Time.deltaTime );
	}

	public void fillScreen( uint c )
	{
		SmoothDampColor(getColor(c));
		fillRect(0,0,GameManager.ASW, GameManager.ASH);
	}

	public void fillScreen( uint c, float z )
	{
		SmoothDampColor(getColor(c));
		fillRect(0,0,GameManager.ASW, GameManager.ASH, z);
	}
};
