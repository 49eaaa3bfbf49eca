using UnityEngine;

public class _RowDicHero : _RowDic
{
    public _RowDicHero(CtrlDictionary parent, Image2D i, Image2D ibg, MSFont f) : base(parent, i, ibg, f)
    {
    }

    public override void draw(float x, float y)
    {
        // Each part is optional; a null background, image or label is skipped.
        if (imgBG != null)
        {
            imgBG.draw(x, y, 0);
        }
        if (img != null)
        {
            img.draw(x - 10f, y - 29f, 0);
        }
        if (str != null)
        {
            str.setFontSize(22f);
            str.drawString(x + 230f, y + 25f, 0);
        }
    }
}
