/*
 * A text label that renders through one of two backends chosen by def.bEditor: TextMesh in the
 * editor, SysFontText on devices. _create destroys the unused components, so the text, color,
 * anchor, size and measurement methods each branch on that flag. The label starts at z -1000, so
 * its first show takes the next value from the depth counter shared with Image2D. On device, an
 * optional attached Image2D follows the label's position and visibility, offset by the anchor in
 * setPosition. update compares the current text with lastText to report each change once.
 */
using UnityEngine;
using System;

public class MSFont : CustomObject
{
    /// <summary>
    /// Alive only on device; in the editor _create destroys it, so any access must sit behind the
    /// def.bEditor check.
    /// </summary>
    public SysFontText sysText;
    /// <summary>
    /// Alive only in the editor, together with mr; on device both are destroyed in _create.
    /// </summary>
    public TextMesh textMesh;
    public MeshRenderer mr;
    /// <summary>
    /// update resets this to false whenever the text changes.
    /// </summary>
    public bool bLoadSysFontTexture = false;
    public bool bLoadAtlas = false;

    public static float DEFAULT_SIZE = 20;

    /// <summary>
    /// The label owns this image: it moves with the label in setPosition on device, is shown and
    /// hidden with it, and is destroyed in destroy.
    /// </summary>
    public Image2D img = null;
    /// <summary>
    /// Holds the text seen at the last update call. _create seeds it with the initial string, so
    /// the first update returns false unless the text has changed since.
    /// </summary>
    string lastText = string.Empty;
    public float fontSize;
    /// <summary>
    /// Stored by setAnchor and read by setPosition to offset the attached image on device.
    /// </summary>
    public exPlane.Anchor anchor;
    /// <summary>
    /// fx and fy are pixel offsets from the label position to the attached image's top-left.
    /// setPosition recomputes them on each device call.
    /// </summary>
    int fx;
    int fy;

    public MSFont(string str)
    {
        _create(str);
    }

    public MSFont(string str, float fontSize)
    {
        // _create has already applied DEFAULT_SIZE, so this call replaces it.
        _create(str);
        setFontSize(fontSize);
    }
    
    /// <summary>
    /// The editor keeps TextMesh; devices keep SysFontText. The other components are destroyed, so
    /// every accessor must branch on def.bEditor the same way.
    /// </summary>
    void _create(string str)
    {
        setObject("MSFont2");
        textMesh = GetComponent<TextMesh>();
        mr = GetComponent<MeshRenderer>();
        sysText = GetComponent<SysFontText>();
        obj.name = str;

        // Chooses the backend once. The components destroyed here cannot be restored, so the flag
        // must not change for the label's lifetime.
        if (def.bEditor == true )
        {
            GameObject.Destroy(sysText);
            textMesh.anchor = TextAnchor.UpperLeft;
        }
        else
        {
            GameObject.Destroy(textMesh);
            GameObject.Destroy(mr);
            sysText.Pivot = SysFontText.PivotAlignment.TopLeft;
        }
        setText(str);
        lastText = str;
        setFontSize(DEFAULT_SIZE);
        // Sets z to the -1000 sentinel, so show assigns a fresh depth the first time the label is
        // displayed.
        setPosition(0, 0, -1000);
    }

    public override void destroy()
    {
        // Destroyed before the base object, so the attached image never outlives its label.
        if (img != null) img.destroy();
        img = null;
        base.destroy();
    }

    public void setText(string str)
    {
        if (def.bEditor == true ) {
            textMesh.text = str;
		}
		else {
            sysText.Text = str;
		}
    }

    public string getText()
    {
        if (def.bEditor == true)
        {
            return textMesh.text;
        }
        else
        {
            return sysText.Text;
        }
    }
    public MSFont drawString(float x, float y, int layer = 0)
    {
        // Keeps the current z, so a label never shown still carries the sentinel when show runs.
        setPosition(x, y);
        // A layer of 0 or less leaves the object's existing layer unchanged.
        if (layer > 0) obj.layer = layer;
        show();
        return this;
    }

    public MSFont drawStringZ(float x, float y, float z)
    {
        // An explicit z other than -1000 means show will not assign a depth from the shared
        // counter.
        setPosition(x, y, z);
        show();
        return this;
    }

    public MSFont drawString(float x, float y, exPlane.Anchor anchor, int layer = 0)
    {
        setAnchor(anchor);
        return drawString(x, y, layer);
    }

    public MSFont drawString(string str, float x, float y, exPlane.Anchor anchor = exPlane.Anchor.TopLeft, int layer = 0)
    {
        // The text is set first, so the device offsets in setPosition are computed after the new
        // text is assigned.
        setText(str);
        return drawString(x, y, anchor, layer);
    }

    public MSFont show(bool bShow)
    {
        if (bShow) show(); else hide();
        return this;
    }

    public override void show()
    {
        if (!obj.activeSelf)
        {
            if (position.z == -1000f)
            {
                // Uses the shared Image2D depth counter, so labels and images interleave in a
                // single show order.
                Image2D.depth -= 0.00001f;
                position.z = Image2D.depth;
            }
            obj.SetActive(true);
        }
        // The attached image carries SysFontText output and must follow the label's visibility.
        if (img != null) img.show();    // for SysFontText
        // Runs on every call, even when the label is already active, so the object name tracks the
        // current text.
        obj.name = getText();
    }

    public override void hide()
    {
        base.hide();
        // Mirrors show so that the attached image never stays visible without its label.
        if (img != null) img.hide();
    }

    public void setAnchor(exPlane.Anchor anchor)
    {
        // setAnchor does not move the attached image. setPosition must run afterwards to apply the
        // new offsets, as drawString with an anchor does.
        this.anchor = anchor;
        if (def.bEditor == true )
        {
            TextAnchor tAnchor;
            switch (anchor)
            {
                case exPlane.Anchor.TopLeft: tAnchor = TextAnchor.UpperLeft; break;
                case exPlane.Anchor.TopRight: tAnchor = TextAnchor.UpperRight; break;
                case exPlane.Anchor.BotLeft: tAnchor = TextAnchor.LowerLeft; break;
                case exPlane.Anchor.BotRight: tAnchor = TextAnchor.LowerRight; break;
                case exPlane.Anchor.MidCenter: tAnchor = TextAnchor.MiddleCenter; break;
                case exPlane.Anchor.MidLeft: tAnchor = TextAnchor.MiddleLeft; break;
                case exPlane.Anchor.MidRight: tAnchor = TextAnchor.MiddleRight; break;
                case exPlane.Anchor.TopCenter: tAnchor = TextAnchor.UpperCenter; break;
                case exPlane.Anchor.BotCenter: tAnchor = TextAnchor.LowerCenter; break;
                // Any anchor not listed falls back to the top left.
                default: tAnchor = TextAnchor.UpperLeft; break;
            }
            textMesh.anchor = tAnchor;
        }
        else
        {
            SysFontText.PivotAlignment align;
            switch (anchor)
            {
                case exPlane.Anchor.TopLeft: align = SysFontText.PivotAlignment.TopLeft; break;
                case exPlane.Anchor.TopRight: align = SysFontText.PivotAlignment.TopRight; break;
                case exPlane.Anchor.BotLeft: align = SysFontText.PivotAlignment.BottomLeft; break;
                case exPlane.Anchor.BotRight: align = SysFontText.PivotAlignment.BottomRight; break;
                case exPlane.Anchor.MidCenter: align = SysFontText.PivotAlignment.Center; break;
                case exPlane.Anchor.MidLeft: align = SysFontText.PivotAlignment.Left; break;
                case exPlane.Anchor.MidRight: align = SysFontText.PivotAlignment.Right; break;
                case exPlane.Anchor.TopCenter: align = SysFontText.PivotAlignment.Top; break;
                case exPlane.Anchor.BotCenter: align = SysFontText.PivotAlignment.Bottom; break;
                default: align = SysFontText.PivotAlignment.TopLeft; break;
            }
            sysText.Pivot = align;
        }
    }
    public MSFont setColor(uint c)
    {
        // Every field of the struct is assigned below before it is used. For example, 0xFF00FF00
        // gives opaque green: a = 1, g = 1.
        Color color;
        color.r = (c >> 16 & 0x000000ff) / 255f;
        color.g = (c >> 8 & 0x000000ff) / 255f;
        color.b = (c & 0x000000ff) / 255f;
        color.a = (c >> 24 & 0x000000ff) / 255f;
        if (def.bEditor == true)
        {
            textMesh.color = color;
        }
        else
        {
            sysText.FontColor = color;
        }
        return this;
    }
    public MSFont setColor(Color c)
    {
        if (def.bEditor == true)
        {
            textMesh.color = c;
        }
        else
        {
            sysText.FontColor = c;
        }

        return this;
    }
    public Color getColor()
    {
        if (def.bEditor)
        {
            return textMesh.color;
        }
        else
        {
            return sysText.FontColor;
        }
    }
    public void setAlpha(float a)
    {
        // Reads from whichever backend is active and writes the color back, so only alpha changes.
        Color c = getColor();
        c.a = a;
        setColor(c);
    }
    public MSFont setFontSize(float s)
    {
        if (def.bEditor == true)
        {
            // TextMesh is sized through fontSize with a fixed characterSize. The one-point
            // reduction applies in the editor only.
            textMesh.characterSize = 10f;
            textMesh.fontSize = (int)(s - 1);
        }
        else
        {
            sysText.FontSize = (int)s;
            sysText.UpdateScale();
        }
        return this;
    }

    /// <summary>
    /// Only shrinks. A label already within the limit is left as is, and the scale multiplies any
    /// earlier scale.
    /// </summary>
    public MSFont forceWidth(float limit)
    {
        // For example, with text width 200 and limit 150, the scale is multiplied by 0.75.
        float orgW = getTextWidth();
        if (orgW <= limit) return this;
        if (def.bEditor == true)
        {
            textMesh.transform.localScale *= limit / orgW;
        }
        else
        {
            sysText.transform.localScale *= limit / orgW;
        }
        return this;
    }

    public override void setPosition(float x, float y)
    {
        // Passes the current z through, so a position change never alters the depth.
        setPosition(x, y, position.z);
    }

    /// <summary>
    /// On device, the attached image is placed at the text's top-left by offsetting for the anchor.
    /// For example, with MidCenter and text 80x20, fx = -40 and fy drops by a further 10 below the
    /// pad offset.
    /// </summary>
    public override void setPosition(float x, float y, float z)
    {
        if (def.bEditor == true)
        {
            base.setPosition(x, y, z);
        }
        else
        {
            // The base position is set first, so getPosX and getPosY below return the new
            // position.
            base.setPosition(x, y, z);
            if (img != null && sysText != null)
            {
                fx = 0;

                // Starts from the gap between the texture height and the text height, so the image
                // lines up with the text top.
                fy = -(sysText.HeightPixels - sysText.TextHeightPixels);
                switch (anchor)
                {
                    case exPlane.Anchor.TopLeft:
                        fx = 0; break;
                    case exPlane.Anchor.MidLeft:
                        fx = 0; fy -= sysText.TextHeightPixels / 2; break;
                    case exPlane.Anchor.BotLeft:
                        fx = 0; fy -= sysText.TextHeightPixels; break;
                    case exPlane.Anchor.TopCenter:
                        fx = -(sysText.TextWidthPixels / 2); break;
                    case exPlane.Anchor.MidCenter:
                        fx = -(sysText.TextWidthPixels / 2); fy -= sysText.TextHeightPixels / 2; break;
                    case exPlane.Anchor.BotCenter:
                        fx = -(sysText.TextWidthPixels / 2); fy -= sysText.TextHeightPixels; break;
                    case exPlane.Anchor.TopRight:
                        fx = -sysText.TextWidthPixels; break;
                    case exPlane.Anchor.MidRight:
                        fx = -sysText.TextWidthPixels; fy -= sysText.TextHeightPixels / 2; break;
                    case exPlane.Anchor.BotRight:
                        fx = -sysText.TextWidthPixels; fy -= sysText.TextHeightPixels; break;
                    default:
                        // Anchors not listed centre vertically, and fy is overwritten, not
                        // adjusted.
                        fx = 0; fy = (sysText.HeightPixels - sysText.TextHeightPixels) / 2; break;
                }
                // Forced to top-left so that fx and fy place the image's top-left corner.
                img.sprite.anchor = exPlane.Anchor.TopLeft;
                img.setPosition(getPosX() + fx, getPosY() + fy);
            }
        }
    }

    public override int getPosX()
    {
        return base.getPosX();
    }

    public override int getPosY()
    {
        return base.getPosY();
    }

    /// <summary>
    /// Leaves RenderTexture.active set to tex.
    /// </summary>
    Texture2D GetRenderTexturePixels(RenderTexture tex)
    {
        // ReadPixels copies from the active render texture, so this assignment must come first.
        RenderTexture.active = tex;
        Texture2D output = new Texture2D(tex.width, tex.height);
        output.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
        // Apply uploads the pixels read into the new texture.
        output.Apply();
        return output;
    }
    public Image2D getImage2D()
    {
        if (def.bEditor == true)
        {
            // In the editor only an empty image of the text's bounds is returned, with no rendered
            // text.
            return Image2D.createEmpty((int)(textMesh.renderer.bounds.max.x - textMesh.renderer.bounds.min.x), (int)(textMesh.renderer.bounds.max.y - textMesh.renderer.bounds.min.y));
        }
        else
        {
            // Returns null when the text has no width, so an empty string gives no image.
            if (sysText.TextWidthPixels > 0)
            {
                // Sized to the whole SysFontText texture rather than to the text. Assigning the
                // label's material makes the image draw the same texture.
                Image2D img = Image2D.createEmpty(sysText.WidthPixels, sysText.HeightPixels);
                img.sprite.renderer.material = sysText.renderer.material;
                return img;
            }
        }
        return null;
    }

    public int getTextWidth()
    {
        if (def.bEditor == true)
        {
            // Measured from the renderer's bounds on x and truncated to an int.
            return (int)(textMesh.renderer.bounds.max.x - textMesh.renderer.bounds.min.x);
        }
        else
        {
            return sysText.TextWidthPixels;
        }
    }

    public int getTextHeight()
    {
        if (def.bEditor == true)
        {
            // Measured from the renderer's bounds on y and truncated to an int.
            return (int)(textMesh.renderer.bounds.max.y - textMesh.renderer.bounds.min.y);
        }
        else
        {
            return sysText.TextHeightPixels;
        }
    }

    /// <summary>
    /// Returns true once per text change and clears bLoadSysFontTexture so the texture is rebuilt.
    /// </summary>
    public bool update()
    {
        // Returns false while the text is unchanged, so callers rebuild only after a change.
        string str = getText();
        if (str.CompareTo(lastText) != 0)
        {
            bLoadSysFontTexture = false;
            lastText = str;
            return true;
        }
        return false;
    }
}
