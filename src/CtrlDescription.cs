/*
 * Draws a scrollable text block inside a fixed clipped area, measuring the text height each frame
 * to bound how far it can scroll.
 */
using System;
using UnityEngine;

public class CtrlDescription : CtrlClipScene
{
    public MSFont txt;

    public CtrlDescription()
    {
        init();
    }

    public virtual void init()
    {
        nScrollCamDepth = 1;
        setBounds(170f, 325f, 475f, 130f);
        scrollMgr = new ScrollMgr();
        scrollMgr.setBounds(x, y, w, h);
        txt = new MSFont("test");
        add2Clip(txt);
    }

    public override void release()
    {
        txt.destroy();
        base.release();
    }

    public void onPaint(string strText)
    {
        if (txt.getText().CompareTo(strText) != 0)
        {
            txt.setText(strText);
            // Scroll state restarts only when the text differs, so passing the same string every
            // frame keeps the current scroll position.
            scrollMgr.init();
        }
        txt.drawString(x, y - scrollMgr.yScroll, 0);
        scrollMgr.recalcMaxScroll(txt.getTextHeight());
        scrollMgr.proc();
        base.onPaint();
    }
}
