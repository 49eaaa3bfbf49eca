/*
 * Builds a sprite object from the "Image" prefab through setObject. The sprite shows either a
 * named frame from one of the shared static atlases or a whole texture loaded from Resources or an
 * AssetBundle, and locale-specific variants are tried first. Constructors lead into one of the two
 * _create overloads, and atlas lookups go through setUIAtlas, which remembers the last UI atlas
 * index in static state shared by every instance. The fields width and height hold the unscaled
 * size used by forceSize, setClipping and the size getters. A z of -1000 marks an image that has
 * not been placed yet, and show() replaces it on first display.
 */
using UnityEngine;
using System;

public partial class Image2D : CustomObject
{
    const string strPrefabImage = "Image";

    /// <summary>
    /// Shared by all instances and filled by loadAtlases and setUIAtlas; index 0 of
    /// def.strAtlasName goes to canvasAtlas, index 3 to uiDefaultAtlas, and any other index to
    /// uiAtlas.
    /// </summary>
    public static exAtlas canvasAtlas;
    public static exAtlas uiAtlas;
    public static exAtlas uiDefaultAtlas;

    public exSprite sprite;
    public bool bFontTexture;
    public string strImageName;
    public float width;
    public float height;
    public int extraID = -1;

    public Image2D() { }

    public Image2D(int nAtlas, String str)
    {
        _create(nAtlas, str.Trim());
    }

    public Image2D(AssetBundle ab, string resPath, int w, int h)
    {
        Texture2D tex = loadAssetBundleTexture(ab, resPath);
        _create(tex, w, h);
    }

    public Image2D(AssetBundle ab, string resPath)
    {
        Texture2D tex = loadAssetBundleTexture(ab, resPath);
        _create(tex, tex.width, tex.height);
    }
    public Image2D(string resPath)
    {
        Texture2D tex = loadTexture(resPath);
        _create(tex, tex.width, tex.height);
    }

    public Image2D(string resPath, int w, int h)
    {
        Texture2D tex = loadTexture(resPath);
        _create(tex, w, h);
    }

    public Image2D(Texture2D tex)
    {
        _create(tex, tex.width, tex.height);
    }

    /// <summary>
    /// Decremented by 0.00001 each time an unplaced image is first shown, so each such image gets
    /// its own slightly smaller z than the one before.
    /// </summary>
    public static float depth = 100f;

    /// <summary>
    /// Index of the atlas currently held in uiAtlas, so setUIAtlas can skip reloading it; -1 means
    /// nothing is cached.
    /// </summary>
    public static int nLoadedUIAtlas = -1;

    /// <summary>
    /// Chooses the atlas for the frame name and falls back from the locale UI atlas to the default
    /// UI atlas. If every lookup fails it logs and destroys the object, so the caller still gets an
    /// instance, but its object has been destroyed.
    /// </summary>
    public void _create(int nAtlas, String str)
    {
        setObject(strPrefabImage);
        sprite = GetComponent<exSprite>();
        sprite.clipInfo.clipped = false;
        obj.name = str;
        // The button atlas is remapped by locale: JA, CN and TW go to atlases 4, 5 and 6, other
        // non-Korean locales go to the default atlas 3, and Korean keeps the requested index.
        if (nAtlas == IMG.BTNS)
        {
            switch (Locale.getLocale())
            {
                case Locale.KO: break;
                case Locale.JA: nAtlas = 4; break;
                case Locale.CN: nAtlas = 5; break;
                case Locale.TW: nAtlas = 6; break;
                default: nAtlas = 3;break;
            }
            if( nAtlas == 3)
            {
                if (_load(ref uiDefaultAtlas, str)) return;
            }
            else
            {
                setUIAtlas(nAtlas);
                if (_load(ref uiAtlas, str)) return;
                if (_load(ref uiDefaultAtlas, str)) return;
            }
        }
        else if (nAtlas == 0)
        {
            if (_load(ref canvasAtlas, str)) return;
        }
        else
        {
            if (nAtlas != 3) setUIAtlas(nAtlas);
            if (_load(ref uiAtlas, str)) return;
            if (_load(ref uiDefaultAtlas, str)) return;
        }
        MyDebug.Log("[ERROR] new Image2D() :" + str);
        destroy();
    }

    /// <summary>
    /// uiAtlas is loaded at index 2 + locale, so KO gives 2, JA 4, CN 5 and TW 6, which are the
    /// same indices the button remap uses. English has no UI atlas of its own, so its lookups fall
    /// through to uiDefaultAtlas.
    /// </summary>
    static public void loadAtlases()
    {
        canvasAtlas = (exAtlas)Resources.Load("exAtlases/" + def.strAtlasName[0], typeof(exAtlas));
        uiDefaultAtlas = (exAtlas)Resources.Load("exAtlases/" + def.strAtlasName[3], typeof(exAtlas));
        if (Locale.getLocale() == Locale.EN)
        {
            uiAtlas = null;
        }
        else
        {
            uiAtlas = (exAtlas)Resources.Load("exAtlases/" + def.strAtlasName[2 + Locale.getLocale()], typeof(exAtlas));
        }
    }

    /// <summary>
    /// Index 3 is the default atlas, which is kept separately, so it is never loaded into uiAtlas.
    /// </summary>
    private void setUIAtlas(int nAtlas)
    {
        if (nAtlas == 3) return;
        if (nLoadedUIAtlas != nAtlas)
        {
            nLoadedUIAtlas = nAtlas;
            uiAtlas = (exAtlas)Resources.Load("exAtlases/" + def.strAtlasName[nAtlas], typeof(exAtlas));
        }
    }

    /// <summary>
    /// Tries the locale-prefixed asset first (KO unprefixed, JA "ja_", all others "en_") and
    /// swallows any exception from that attempt. It then falls back to the bare name. The "ab_"
    /// name is recorded even when nothing was found, and the method returns null in that case.
    /// </summary>
    public Texture2D loadAssetBundleTexture(AssetBundle ab, string resPath)
    {
        Texture2D tex = null;
        int nLoc = Locale.getLocale();
        try
        {
            switch (nLoc)
            {
                case Locale.KO: tex = ab.Load(resPath) as Texture2D; break;
                case Locale.JA: tex = ab.Load("ja_" + resPath) as Texture2D; break;
                default: tex = ab.Load("en_" + resPath) as Texture2D; break;
            }
        }
        catch
        {
        }
        if (tex == null)
        {
            tex = ab.Load(resPath) as Texture2D;
        }
        strImageName = "ab_" + resPath;
        if (tex == null)
        {
            MyDebug.Log("[ERROR] texture not found from AssetBundle: " + resPath);
        }

        return tex;
    }

    /// <summary>
    /// Looks in the current language's Resources folder, for example "ja/" + resPath, then falls
    /// back to "EN/". strImageName changes only on success, so setTexture(string) can skip
    /// reloading the texture that is already shown.
    /// </summary>
    public Texture2D loadTexture(string resPath)
    {
        Texture2D tex = (Texture2D)Resources.Load(Locale.getLanguage() + "/" + resPath, typeof(Texture2D));
        if (tex == null && Locale.getLocale() != Locale.EN)
        {
            tex = (Texture2D)Resources.Load("EN/" + resPath, typeof(Texture2D));
        }
        if (tex == null)
        {
            MyDebug.Log("[ERROR] texture not found : " + resPath);
        }
        else
        {
            strImageName = resPath;
        }
        return tex;
    }

    /// <summary>
    /// Resetting nLoadedUIAtlas forces the next setUIAtlas call to reload its atlas. The
    /// alpha-blended shader and custom size let the texture be drawn at w by h instead of its own
    /// size.
    /// </summary>
    public void _create(Texture2D tex, int w, int h)
    {
        nLoadedUIAtlas = -1;
        setObject(strPrefabImage);
        sprite = GetComponent<exSprite>();
        sprite.clipInfo.clipped = false;
        sprite.renderer.material.mainTexture = tex;
        sprite.renderer.material.shader = Shader.Find("ex2D/Alpha Blended");		
		sprite.customSize = true;
		sprite.width = w;
		sprite.height = h;
        init();
    }

    /// <summary>
    /// Passing -1 for one side derives it from the current aspect ratio. For example, with width
    /// 200 and height 100, forceSize(-1, 50) gives w = 50 * 200 / 100 = 100. A non-positive result
    /// leaves that side unchanged.
    /// </summary>
    public Image2D forceSize(float w, float h)
    {
        sprite.customSize = true;
        if (w == -1f)
        {
            w = h * width / height;
        }
        if (h == -1f)
        {
            h = height * w / width;
        }
        if (w > 0)
        {
            sprite.width = w;
            width = w;
        }
        if (h > 0)
        {
            sprite.height = h;
            height = h;
        }
        return this;
    }

    public static Image2D createEmpty(int width, int height)
    {
        return _createEmpty(0, "c", width, height);
    }

    /// <summary>
    /// Takes a frame from the given atlas and resizes it to the requested box, with a top-left
    /// anchor; createEmpty uses frame "c" from the canvas atlas.
    /// </summary>
    public static Image2D _createEmpty(int atlas, string name, int width, int height)
    {
        Image2D img = new Image2D(atlas, name);
        img.obj.name = name;
        img.sprite.anchor = exPlane.Anchor.TopLeft;
        img.sprite.width = img.width = width;
        img.sprite.height = img.height = height;
        img.position.z = -1000f;
        return img;
    }

    /// <summary>
    /// z = -1000 is the "never shown" marker that show() looks for; width and height capture the
    /// sprite's starting size as the original size.
    /// </summary>
    void init()
    {
        position.z = -1000f;
        sprite.anchor = exPlane.Anchor.TopLeft;
        width = sprite.width;
        height = sprite.height;
    }

    /// <summary>
    /// Removes the sprite component before the base class tears down the object.
    /// </summary>
    public override void destroy()
    {
        if (sprite != null)
        {
            UnityEngine.GameObject.Destroy(sprite);
        }
        base.destroy();
    }

    public float getOrgWidth()
    {
        return (width);
    }

    public float getOrgHeight()
    {
        return (height);
    }
    public float getWidth()
    {
        return (obj == null ? 0 : (width * obj.transform.localScale.x));
    }

    public float getHeight()
    {
        // Both getters scale by localScale.x.
        return (obj == null ? 0 : height * obj.transform.localScale.x);
    }

    /// <summary>
    /// Uses the same atlas selection as _create but keeps the object when the lookup fails and only
    /// logs.
    /// </summary>
    public void setTexture(int nAtlas, String str)
    {
        if (sprite == null) return;
        if (nAtlas == IMG.BTNS)
        {
            switch (Locale.getLocale())
            {
                case Locale.KO: break;
                case Locale.JA: nAtlas = 4; break;
                case Locale.CN: nAtlas = 5; break;
                case Locale.TW: nAtlas = 6; break;
                default: nAtlas = 3; break;
            }
            if (nAtlas == 3)
            {
                if (_setTexture(ref uiDefaultAtlas, str)) return;
            }
            else
            {
                setUIAtlas(nAtlas);
                if (_setTexture(ref uiAtlas, str)) return;
                if (_setTexture(ref uiDefaultAtlas, str)) return;
            }
        }
        else if (nAtlas == 0)
        {
            if (_setTexture(ref canvasAtlas, str)) return;
        }
        else
        {
            setUIAtlas(nAtlas);
            if (_setTexture(ref uiAtlas, str)) return;
            if (_setTexture(ref uiDefaultAtlas, str)) return;
        }
        MyDebug.Log("[ERROR] new Image2D() :" + str);
    }
    
    public void setTexture(AssetBundle ab, string resPath)
    {
        if (resPath.CompareTo(strImageName) == 0) return;
        sprite.renderer.material.mainTexture = loadAssetBundleTexture(ab, resPath);
    }

    public void setTexture(string resPath)
    {
        if (resPath.CompareTo(strImageName) == 0) return;
        sprite.renderer.material.mainTexture = loadTexture(resPath);
    }

    public void copy(Image2D imgSrc)
    {
        sprite.gameObject.renderer.material.mainTexture = imgSrc.sprite.gameObject.renderer.material.mainTexture;
    }

    /// <summary>
    /// Copies a w by h block of pixels from s at (sx, sy) into this texture at (dx, dy). Apply
    /// uploads the change, and both textures must allow their pixels to be read.
    /// </summary>
    public void copy(int dx, int dy, Image2D s, int sx, int sy, int w, int h)
    {
        Texture2D tex = sprite.gameObject.renderer.material.GetTexture("_MainTex") as Texture2D;
        Texture2D sTex = s.sprite.gameObject.renderer.material.GetTexture("_MainTex") as Texture2D;
        Color[] pixel = sTex.GetPixels(sx, sy, w, h);
        tex.SetPixels(dx, dy, w, h, pixel);
        tex.Apply();
        sprite.gameObject.renderer.material.mainTexture = tex;
    }

    /// <summary>
    /// Reads c as ARGB packed into 32 bits; for example, 0x80FF0000 gives alpha 128/255 ≈ 0.502,
    /// red 1, green 0 and blue 0.
    /// </summary>
    public Image2D setColor(uint c)
    {
        if (sprite == null) return this;
        Color color = new Color();
        color.a = (c >> 24 & 0x000000ff) / 255.0f;
        color.r = (c >> 16 & 0x000000ff) / 255.0f;
        color.g = (c >> 8 & 0x000000ff) / 255.0f;
        color.b = (c & 0x000000ff) / 255.0f;

        sprite.color = color;
        return this;
    }
    public Image2D setColor(Color c)
    {
        sprite.color = c;
        return this;
    }
    public Image2D setAlpha(float a)
    {
        if (sprite == null) return this;
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
        return this;
    }

    public Image2D show(bool bShow)
    {
        if (bShow) show(); else hide();
        return this;
    }

    /// <summary>
    /// Only an image that is still at the -1000 marker takes a new depth, so hiding and showing an
    /// image again keeps its earlier z.
    /// </summary>
    public override void show()
    {
        if (!obj.activeSelf)
        {
            if (position.z == -1000f)
            {
                depth -= 0.00001f;
                position.z = depth;
            }
            obj.SetActive(true);
        }
    }

    public Image2D draw(float x, float y, int layer = 0)
    {
        return draw(x, y, exPlane.Anchor.TopLeft, layer);
    }

    public Image2D draw(float x, float y, exPlane.Anchor anchor, int layer = 0)
    {
        if (obj == null) return this;
        sprite.anchor = anchor;
        setPosition(x, y);
        // Layer 0 or below leaves the object's current layer unchanged.
        if( layer > 0) obj.layer = layer;
        show();
        return this;
    }
    /// <summary>
    /// The clip edges are fractions of the unscaled size measured inward from each side. For
    /// example, with width 100, x 10 and w 50, the right edge is 60, so left = 0.1 and right = 1 -
    /// 0.6 = 0.4. When the clip is unchanged, the method returns early and does not replace
    /// clipInfo.
    /// </summary>
    public Image2D setClipping(int x, int y, int w, int h)
    {
        if (w <= 0 || h <= 0) return this;
        w += x;
        h += y;
        float left = x / width;
        float bottom = y / height;
        float right = 1f - w / width;
        float top = 1f - h / height;
        if (sprite.clipInfo.clipped &&
            sprite.clipInfo.left == left &&
            sprite.clipInfo.bottom == bottom &&
            sprite.clipInfo.right == right &&
            sprite.clipInfo.top == top)
        {
            return this;
        }
            
        sprite.clipInfo = new exPlane.ClipInfo();
        sprite.clipInfo.clipped = true;
        sprite.clipInfo.left = left;
        sprite.clipInfo.bottom = bottom;
        sprite.clipInfo.right = right;
        sprite.clipInfo.top = top;
        return this;
    }

    public Image2D draw(float x, float y, float z)
    {
        setPosition(x, y, z);
        show();
        return this;
    }

    /// <summary>
    /// Hit test on a half-open rectangle: with x 10 and width 20, px 10 through 29 count as inside.
    /// A hidden image never counts as inside.
    /// </summary>
    public bool inBound(int px, int py)
    {
        if (isShow() == false) return false;
        int x = getPosX();
        int y = getPosY();
        int w = (int)getWidth();
        int h = (int)getHeight();
        return (px >= x && px < x + w &&
                py >= y && py < y + h);
    }
}
