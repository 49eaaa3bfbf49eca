using UnityEngine;
using System;

/// <summary>
/// Atlas lookups of Image2D: the element is found by name, and the sprite shows it.
/// </summary>
public partial class Image2D
{
    /// <summary>
    /// Sets up the new sprite with the element str of atlas at the element's size. False when
    /// there is no atlas or it has no such element.
    /// </summary>
    bool _load(ref exAtlas atlas, string str)
    {
        if (atlas == null) return false;
        int idx = atlas.GetIndexByName(str);
        if (idx < 0) return false;
        sprite.SetSprite(atlas, idx);
        sprite.width = atlas.elements[idx].width;
        sprite.height = atlas.elements[idx].height;
        strImageName = str;
        init();
        return true;
    }

    /// <summary>
    /// Shows the element str of atlas on the existing sprite; a sprite without a forced size
    /// takes the element's size. False when there is no atlas or it has no such element.
    /// </summary>
    bool _setTexture(ref exAtlas atlas, string str)
    {
        if (atlas == null) return false;
        int idx = atlas.GetIndexByName(str);
        if (idx < 0) return false;
        sprite.SetSprite(atlas, idx);
        if (!sprite.customSize)
        {
            width = sprite.width;
            height = sprite.height;
        }
        return true;
    }
}
