/*
 * Draws one hero dictionary row: background at the row position, the image shifted 10 left and 29
 * up, and the text at font size 22, 230 to the right.
 */
using UnityEngine;

public class _RowDicHero : _RowDic
{
    public _RowDicHero(CtrlDictionary parent, Image2D _img, Image2D _imgBG, MSFont _txt) : base(parent, _img, _imgBG, _txt)
    {
    }

    public override void draw(float x, float y)
    {
        if (imgBG != null)
        {
            imgBG.draw(x, y, 0);
        }
        if (img != null)
        {
            img.draw(x - 10f, y - 29f, 0);
        }
        if (txt != null)
        {
            txt.setFontSize(22f);
            txt.drawString(x + 230f, y + 25f, 0);
        }
    }
}
