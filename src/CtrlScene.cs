/*
 * Builds scene-level UI containers and widgets on top of Ctrl. CtrlScene paints an optional
 * background and title and its child controls, and it can first play a one-time slide or scale
 * intro. Input goes to an optional ScrollMgr, then to each child until one returns true.
 * CtrlScrollBar and CtrlSelect claim the shared static CtrlScene.selectedCtrl on press, so the
 * later drag and release events are handled by them. The popup scenes CtrlSetProtect, CtrlCommend
 * and CtrlShop build their children in prepare and draw through cg. Inside onPaint they turn a
 * pending nNotificationID into a theMainApp.nScene change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class CtrlScene : Ctrl
{
    /// <summary>
    /// Image and string cache used for drawing; release() releases it and sets it to null, so it
    /// must not be used after release.
    /// </summary>
    public CacheGraphics cg = new CacheGraphics();
	/// <summary>
	/// Start scale for the scale intro (pop type 2); the animation adds up to 0.7 to it.
	/// </summary>
	public float fCtrlSceneScale = 1;
	/// <summary>
	/// Set true once the intro time has run out; from then on onPaint takes the normal drawing
	/// path.
	/// </summary>
	protected bool bPrepare;
    /// <summary>
    /// 0 means no intro (normal drawing at once), 1 is the slide set by initStartPos, 2 is the
    /// scale set by initScale.
    /// </summary>
    private int nPopType;
    /// <summary>
    /// dx/dy hold the resting position (x, y at init time); sx/sy hold the slide's start, which is
    /// that position plus the given offsets.
    /// </summary>
    private float dx, dy;
    private float sx, sy;
    /// <summary>
    /// Start time and duration of the intro, both in def.getSystemTime units.
    /// </summary>
    private long tmStart;
    private long tmMax;
    /// <summary>
    /// When true, the slide adds a frame-time based overshoot along its direction of travel.
    /// </summary>
    protected bool bBounceMove = true;
    public Image2D imgBG;
    public Image2D imgBG2;
    private Image2D imgTitle;
    private int tx, ty;
    public int nDepth;
    public ScrollMgr scrollMgr;

    /// <summary>
    /// Shared by every scene: the control that claimed a press so that later drags and releases
    /// reach it. At most one control holds it, and the claiming control clears it again.
    /// </summary>
    public static Ctrl selectedCtrl = null;

    public override void prepare()
    {
        base.prepare();
    }
    /// <summary>
    /// The scene takes ownership of the images passed to initStartPos/initScale/setTitle and
    /// destroys them here, along with cg and all children.
    /// </summary>
    public override void release()
    {
        if (imgBG != null)
            imgBG.destroy();
        imgBG = null;
        if (imgBG2 != null)
            imgBG2.destroy();
        imgBG2 = null;
        if (imgTitle != null)
            imgTitle.destroy();
        imgTitle = null;
        if (cg != null)
            cg.release();
        cg = null;
        removeAllChild();
    }
    public void initStartPos(Image2D img, int incX, int incY, long mT)
    {
        initStartPos(img, null, incX, incY, mT);
    }

    /// <summary>
    /// Slides the background from (x+incX, y+incY) back to the scene's current (x, y) over mT.
    /// Example: x=100, incX=200 gives sx=300 and dx=100; at half of mT the image is at 300 + (-200
    /// * 0.5) = 200. Call it after the scene's position is set, because x and y are read here.
    /// </summary>
    public void initStartPos(Image2D img, Image2D img2, int incX, int incY, long mT)
    {
        imgBG = img;
        imgBG2 = img2;
        dx = sx = x;
        dy = sy = y;
        // The clock starts at this call, not at the first paint, so any delay before painting
        // shortens the visible animation.
        tmStart = def.getSystemTime();
        sx += incX;
        sy += incY;
        tmMax = mT;
        nPopType = 1;
    }

	public void initScale(Image2D img, float startScale, long mT)
	{
		initScale(img, null, startScale, mT);
	}

	/// <summary>
	/// Grows the background from startScale over mT without moving the scene; the given scale
	/// overwrites fCtrlSceneScale.
	/// </summary>
	public void initScale(Image2D img, Image2D img2, float startScale, long mT)
	{
		fCtrlSceneScale = startScale;
		
		imgBG = img;
		imgBG2 = img2;
		tmStart = def.getSystemTime();
		tmMax = mT;
		nPopType = 2;
	}

    public void setTitle(Image2D img, int tx, int ty)
    {
        this.tx = tx;
        this.ty = ty;
        imgTitle = img;
    }

    /// <summary>
    /// Linear search that returns the first child whose CTRL_ID matches, or null when none does.
    /// </summary>
    public Ctrl getChildByID(long ctrlID)
    {
        foreach (Ctrl ctrl in child)
        {
            if (ctrlID == ctrl.CTRL_ID)
                return ctrl;
        }
        return null;
    }

    /// <summary>
    /// While an intro runs, only the backgrounds are drawn; the title and children appear once
    /// bPrepare is set.
    /// </summary>
    public override void onPaint()
    {
        if (bPrepare || nPopType == 0)
        {
            if (imgBG != null)
                imgBG.draw(x, y);
            if (imgBG2 != null)
                imgBG2.draw(x, y);
            if (imgTitle != null)
                imgTitle.draw(tx, ty);
            foreach (Ctrl ctrl in child)
            {
                ctrl.onPaint();
            }
        }
        else
        {
            long diff = def.getSystemTime() - tmStart;
            if (diff < tmMax)
            {
                switch (nPopType)
                {
                    case 1:
                        // Overshoot in pixels scales with frame time. At about 60 fps, deltaTime ≈
                        // 0.0167 gives an offset of 50.
                        int outX = (int)(Time.deltaTime * 3000);
                        int outY = outX;
                        if (!bBounceMove)
                            outX = outY = 0;
                        // A start right of the destination means motion to the left, so the offset
                        // is made negative to point along the motion; an axis without motion gets
                        // no offset.
                        if (dx < sx)
                            outX = -outX;
                        if (dx == sx)
                            outX = 0;
                        if (dy < sy)
                            outY = -outY;
                        if (dy == sy)
                            outY = 0;
                        // Linear interpolation from the start toward the resting position as diff
                        // goes from 0 to tmMax. imgBG is drawn without a null check, so it must be
                        // set whenever an intro is active.
                        imgBG.draw(sx + (int)((dx - sx) * diff / tmMax) + outX,
                            sy + (int)((dy - sy) * diff / tmMax) + outY);
                        if (imgBG2 != null)
                            imgBG2.draw(sx + (int)((dx - sx) * diff / tmMax) + outX,
                            sy + (int)((dy - sy) * diff / tmMax) + outY);
                        break;

                    case 2:
                        long tElapse = def.getSystemTime() - tmStart;
                        // Scale rises linearly from 0 to 0.7 over tmMax. Example: startScale 0.3
                        // at half time gives 0.3 + 0.35 = 0.65, ending near 1.0.
                        float dScale = (float)tElapse / (float)tmMax * 0.7f;
                        imgBG.setScale(fCtrlSceneScale + dScale);
                        // Drawing at the centre of the unscaled size with a MidCenter anchor makes
                        // the image grow around a fixed centre.
                        imgBG.draw(x + imgBG.getOrgWidth() / 2, y + imgBG.getOrgHeight() / 2, exPlane.Anchor.MidCenter);
                        if (imgBG2 != null)
                        {
                            imgBG2.setScale(fCtrlSceneScale + dScale);
                            // Uses imgBG's size so both layers share the same centre even if
                            // imgBG2 has other dimensions.
                            imgBG2.draw(x + imgBG.getOrgWidth() / 2, y + imgBG.getOrgHeight() / 2, exPlane.Anchor.MidCenter);
                        }
                        break;
                }
			}
			else
			{
				// Resets the scale to 1 for normal drawing. Nothing is drawn on this frame; the
				// normal path starts on the next paint.
				imgBG.setScale(1);
				if(imgBG2 != null)
					imgBG2.setScale(1);

				bPrepare = true;
			}
        }

		// Every frame, imgBG2 gets a z just below imgBG's (the same offset this code uses for text
		// over its background) and the same layer. This step reads imgBG, so imgBG2 needs imgBG to
		// be set.
		if (imgBG2 != null)
        {
            imgBG2.setZ(imgBG.getPosZf() - 0.0001f);
            imgBG2.obj.layer = imgBG.obj.layer;
        }
            
    }
    public override void onGUI()
    {
        foreach (Ctrl ctrl in child)
        {
            ctrl.onGUI();
        }
    }
    /// <summary>
    /// The scroll manager sees a press only inside the scene's bounds. Children are then tried in
    /// order, and the first that returns true consumes the event.
    /// </summary>
    public override bool onPressed(int px, int py)
    {
        if (scrollMgr != null && inBound(px, py))
            scrollMgr.onPressed(px, py);

        foreach (Ctrl ctrl in child)
        {
            if (ctrl.onPressed(px, py))
                return true;
        }
        return false;
    }
    /// <summary>
    /// Unlike presses, every drag and release reaches the scroll manager, so a scroll that starts
    /// inside can continue outside the bounds.
    /// </summary>
    public override bool onDragged(int px, int py)
    {
        if (scrollMgr != null)
            scrollMgr.onDragged(px, py);

        foreach (Ctrl ctrl in child)
        {
            if (ctrl.onDragged(px, py))
                return true;

        }
        return false;
    }
    public override bool onReleased(int px, int py)
    {
        if (scrollMgr != null)
            scrollMgr.onReleased(px, py);

        foreach (Ctrl ctrl in child)
        {
            if (ctrl.onReleased(px, py))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Children post a notification id into nNotificationID; here it becomes the next scene, and
    /// the id is reset to -1 so it acts only once. A negative id means nothing is pending.
    /// </summary>
    public virtual void procBtnNotification()
    {
        if (nNotificationID < 0)
            return;

        MyDebug.Log("[DEBUG] CtrlScene >>> nNotificationID:" + nNotificationID);
        theMainApp.nScene = nNotificationID;
        nNotificationID = -1;
    }
}

/// <summary>
/// A scroll bar whose cursor sits rate percent along the track. Dragging the cursor updates rate
/// and, through the linked ScrollMgr, its yScroll.
/// </summary>
public class CtrlScrollBar     : Ctrl
{
    public Image2D bg, cursor;
    /// <summary>
    /// Percentage 0..100 along the bar; the constructor overwrites this default with r, which
    /// defaults to 0 (top or left).
    /// </summary>
    public float rate = 100;

    /// <summary>
    /// Cursor centre from the last paint; inRect tests against it, so hit testing follows what was
    /// last drawn.
    /// </summary>
    private float xCursor, yCursor;
    public bool bVertical;
    public ScrollMgr sm;

    public CtrlScrollBar(Image2D bg, Image2D cursor, int r = 0)
    {
        this.bg = bg;
        this.cursor = cursor;
        this.rate = r;
    }

    public override void release()
    {
        if (bg != null)
            bg.destroy();
        bg = null;
        if (cursor != null)
            cursor.destroy();
        cursor = null;
        if (sm != null)
            sm = null;
    }

    /// <summary>
    /// Links in both directions; s must be non-null because its sb field is set here.
    /// </summary>
    public void linkScrollMgr(ScrollMgr s)
    {
        sm = s;
        sm.sb = this;
    }

    /// <summary>
    /// The cursor centre is found from rate. Vertical: centred on the background's width, offset
    /// h*rate/100 down; for example, h=200 and rate=25 put it 50 px below y.
    /// </summary>
    public override void onPaint()
    {
        float fOffset = 0;
        if( bVertical == true )
        {
            fOffset = h * rate / 100.0f;
            xCursor = x + (int)(bg.getWidth() / 2);
            yCursor = y + fOffset;
        }
        else
        {
            fOffset = w * rate / 100.0f;
            xCursor = x + fOffset;
            yCursor = y + (int)(bg.getHeight() / 2);
        }

        // The cursor is dimmed to 0.3 alpha when the linked manager has nothing to scroll (yMax <=
        // 0); an unlinked bar always shows it fully.
        bool bMove = sm == null || sm.yMax > 0;
        bg.draw(x + w / 2, y + h / 2, exPlane.Anchor.MidCenter);
        cursor.setAlpha(bMove? 1 : 0.3f);
        cursor.draw(xCursor, yCursor, exPlane.Anchor.MidCenter);
    }

    /// <summary>
    /// Half-open rectangle of the cursor's size around its last painted centre.
    /// </summary>
    public bool inRect(int px, int py)
    {
        float rx = xCursor - (cursor.getWidth() / 2);
        float ry = yCursor - (cursor.getHeight() / 2);
        return (px >= rx && px < (rx + cursor.getWidth())
            && py >= ry && py < (ry + cursor.getHeight()));
    }

    /// <summary>
    /// The pointer is clamped to the bar and then turned into a percentage. Example: y=100, h=200,
    /// py=150 gives (200 - (300 - 150)) * 100 / 200 = 25; clamping keeps rate in 0..100.
    /// </summary>
    private void adjustRate(int px, int py)
    {
        if (bVertical == true)
        {
            if (py < y)
                py = (int)y;
            else if (py > (y + h))
                py = (int)(y + h);

            rate = ((h - ((y + h) - py)) * 100) / h;
        }
        else
        {
            if (px < x)
                px = (int)x;
            else if (px > (x + w))
                px = (int)(x + w);

            rate = ((w - ((x + w) - px)) * 100) / w;
        }

        controlLinkedSM();
    }

    /// <summary>
    /// Maps rate onto the manager's range. For example, yMax=800 and rate=25 give yScroll 200. It
    /// is public so callers can resync after setting rate directly.
    /// </summary>
    public void controlLinkedSM()
    {
        if (sm != null)
            sm.yScroll = (sm.yMax * rate / 100);
    }

    /// <summary>
    /// A disabled manager blocks the bar. Only a press on the cursor itself claims selectedCtrl; a
    /// press on the track elsewhere does nothing.
    /// </summary>
    public override bool onPressed(int px, int py)
    {
        if( sm != null && sm.isEnabled() == false )
            return false;

        if (inRect(px, py))
        {
            CtrlScene.selectedCtrl = this;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns false even while tracking, so the scene keeps offering the drag to later children.
    /// </summary>
    public override bool onDragged(int px, int py)
    {
        if (CtrlScene.selectedCtrl == this)
            adjustRate(px, py);

        
        return false;
    }
    /// <summary>
    /// The final position is applied before the notification fires, so listeners read the settled
    /// rate; the claim on selectedCtrl is then released.
    /// </summary>
    public override bool onReleased(int px, int py)
    {
        if (CtrlScene.selectedCtrl == this)
        {
            adjustRate(px, py);
            if( notification != null )
                notification.ctrlNotified();
            CtrlScene.selectedCtrl = null;
            return true;
        }

        return false;
    }
}

/// <summary>
/// A drop-down selector. The box shows the selected item's text with a toggle button; when open,
/// the items are drawn as rows below the box.
/// </summary>
public class CtrlSelect : Ctrl
{
    /// <summary>
    /// imgs[0] is the box background; imgs[1] is the toggle button, whose texture is picked on
    /// every paint from bOpen.
    /// </summary>
    public Image2D[] imgs = new Image2D[2];
    public MSFont txt;
    public bool bOpen;
    public System.Collections.Generic.List<_SelectItem> list = new System.Collections.Generic.List<_SelectItem>();

    public CtrlSelect()
    {
    }
    public CtrlSelect(float x, float y, Image2D img)
    {
        // The bounds come from the box image's size, so img must be non-null.
        setBounds(x, y, (int)img.getWidth(), (int)img.getHeight());
        imgs[0] = img;
        imgs[1] = new Image2D(IMG.BTNS, "sel_bt_on");
        txt = new MSFont(String.Empty);
        txt.setColor(0xffffff00);
    }

    /// <summary>
    /// Keeps w in step with the stretched background, so inBound and the button placed at x+w-50
    /// follow the new width.
    /// </summary>
    public void forceWidth(int w)
    {
        imgs[0].forceSize(w, 0);
        this.w = w;
    }

    /// <summary>
    /// Destroying each item also destroys the background and icon images handed to addSelectItem,
    /// so the control owns them.
    /// </summary>
    public override void release()
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].destroy();
        }
        list.Clear();
        for (int i = 0; i < imgs.Length; i++)
        {
            if (imgs[i] != null)
            {
                imgs[i].destroy();
                imgs[i] = null;
            }
        }
        if (txt != null)
            txt.destroy();
        txt = null;
    }

    /// <summary>
    /// idx sets the row position (nIDX in _SelectItem.draw) and is also compared with list
    /// positions in onPaint and onReleased, so it should match insertion order. If several items
    /// are flagged selected, the last one wins.
    /// </summary>
    public void addSelectItem(int idx, String str, Image2D imgBG, Image2D icon, bool bSelected)
    {
        if( bSelected == true )
            nSelected = idx;
        list.Add(new _SelectItem(idx, str, imgBG, icon));
    }
    public override void onPaint()
    {
        if (bVisible == false)
        {
            for (int i = 0; i < imgs.Length; i++)
            {
                if (imgs[i] != null)
                    imgs[i].hide();
            }
            if (txt != null)
                txt.hide();
            return;
        }
        
        imgs[0].draw(x, y);
        imgs[1].setTexture(IMG.BTNS, bOpen == true ? "sel_bt_off" : "sel_bt_on");
        imgs[1].draw(x + w - 50, y, imgs[0].getPosZ() - 0.0001f);
        // Each paint refreshes every item's bSelected flag from nSelected, so item colours follow
        // the current choice.
        for (int i = 0; i < list.Count; i++)
        {
            if (bOpen == true)
                list[i].draw(x, y + imgs[0].getHeight());
            else
                list[i].hide();

            if (i == nSelected)
            {
                list[i].bSelected = true;
                // The selected item's text is drawn in the box, 10 px from the left and vertically
                // centred, with a z just in front of the box.
                txt.drawString(list[i].txt.getText(), x + 10, y + imgs[0].getHeight() / 2, exPlane.Anchor.MidLeft).setZ( imgs[0].getPosZ() - 0.0001f );
            }
            else
                list[i].bSelected = false;
        }
    }

    public void setZ(int z)
    {
        for (int i = 0; i < imgs.Length; i++)
        {
            if (imgs[i] != null)
                imgs[i].setZ(z);
        }
        txt.setZ(z);

        for (int i = 0; i < list.Count; i++)
            list[i].setZ(z);
    }

    public void setLayer(int n)
    {
        txt.obj.layer = n;

        for (int i = 0; i < imgs.Length; i++)
        {
            if (imgs[i] != null)
                imgs[i].obj.layer = n;
        }

        for (int i = 0; i < list.Count; i++)
            list[i].setLayer(n);
    }

    /// <summary>
    /// Only clears the flag; the sprites are hidden on the next onPaint.
    /// </summary>
    public override void hide()
    {
        bVisible = false;
    }

    public override bool inBound(int px, int py)
    {
        return px >= x && px < (x + w) && py >= y && py < (y + h);
    }

    /// <summary>
    /// List index of the item under the last press while open, or -1. A choice needs press and
    /// release on the same item.
    /// </summary>
    int nPressed = -1;
    /// <summary>
    /// A press on the box claims selectedCtrl only when no other control holds it. Item presses are
    /// only recorded and return false, so other children still see them.
    /// </summary>
    public override bool onPressed(int px, int py)
    {
        if (bVisible == false || bMove == true || bEnabled == false )
            return false;

        if (CtrlScene.selectedCtrl == null && inBound(px, py))
        {
            bHighlight = true;
            CtrlScene.selectedCtrl = this;
            return true;
        }
        else if (bOpen == true)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].inBound(px, py))
                {
                    nPressed = i;
                    break;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// A release on the box after a claimed press fires the notification. While open, a matching
    /// press and release on a different item selects it and posts CTRL_ID + i + 1 to the parent;
    /// for example, CTRL_ID 200 and item 2 give 203. A release without a recorded item press closes
    /// the list.
    /// </summary>
    public override bool onReleased(int px, int py)
    {
        if (bVisible == false || bMove == true)
            return false;

        bHighlight = false;
        if (CtrlScene.selectedCtrl == this)
        {
            CtrlScene.selectedCtrl = null;
            if (inBound(px, py))
            {
                if( notification != null )
                    notification.ctrlNotified();
                return true;
            }
        }
        if (bOpen == true)
        {
            if (nPressed >= 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].inBound(px, py) && nPressed == i)
                    {
                        if (nSelected != i)
                        {
                            nSelected = i;
                            parent.nNotificationID = CTRL_ID + i + 1;
                        }
                        break;
                    }
                }
            }
            else
                bOpen = false;
            nPressed = -1;
        }
        return false;
    }
}

/// <summary>
/// One row of a select list: a background image, an optional icon and a text label.
/// </summary>
public class _SelectItem
{
    public int nIDX;
    public bool bSelected;
    public MSFont txt;
    /// <summary>
    /// imgs[0] is the row background and is used without a null check in draw and inBound; imgs[1]
    /// is the optional icon.
    /// </summary>
    private Image2D[] imgs = new Image2D[2];
    public _SelectItem(int idx, String title, Image2D imgBG, Image2D icon)
    {
        nIDX = idx;
        txt = new MSFont(title);
        imgs[0] = imgBG;
        imgs[1] = icon;
    }

    public void hide()
    {
        if (imgs != null)
        {
            for (int i = 0; i < imgs.Length; i++)
            {
                if (imgs[i] != null)
                    imgs[i].hide();
            }
        }
        if (txt != null)
            txt.hide();
    }
    public void destroy()
    {
        if (imgs != null)
        {
            for (int i = 0; i < imgs.Length; i++)
            {
                if (imgs[i] != null)
                    imgs[i].destroy();
            }
        }
        if (txt != null)
            txt.destroy();
    }

    public void setLayer(int n)
    {
        if (imgs != null)
        {
            for (int i = 0; i < imgs.Length; i++)
            {
                if (imgs[i] != null)
                    imgs[i].obj.layer = n;
            }
        }
        if (txt != null)
            txt.obj.layer = n;
    }

    public void setZ(int z)
    {
        if (imgs != null)
        {
            for (int i = 0; i < imgs.Length; i++)
            {
                if (imgs[i] != null)
                    imgs[i].setZ(z);
            }
        }
        if (txt != null)
            txt.setZ(z);
    }

    /// <summary>
    /// Rows stack with a 2 px gap at y + 2 + nIDX*(rowH+2). For example, rowH 40 and nIDX 2 give
    /// y+86. The icon and text follow, 10 px apart, vertically centred; selected rows get grey
    /// text.
    /// </summary>
    public void draw(float x, float y)
    {
        float fRowH = (int)imgs[0].getHeight();
        float tx = x;
        float ty = y + 2 + (nIDX * (fRowH + 2));
        imgs[0].draw(tx, ty).setAlpha(0.9f);
        tx += 10;
        ty += fRowH / 2;
        if (imgs[1] != null)
        {
            imgs[1].draw(tx, ty, exPlane.Anchor.MidLeft);
            tx += (int)imgs[1].getWidth() + 10;
        }
        txt.drawString(tx, ty, exPlane.Anchor.MidLeft).setZ( imgs[0].getPosZ() - 0.0001f );
        txt.setColor(bSelected == true ? 0xffa0a0a0 : 0xffffffff);
    }

    /// <summary>
    /// Delegates to the background image's own hit test, so it depends on where draw last placed
    /// the row.
    /// </summary>
    public bool inBound(int px, int py)
    {
        return imgs[0].inBound(px, py);
    }
}

/// <summary>
/// A modal popup for choosing a protect time with radio buttons. A release outside the box posts 10
/// as the next scene.
/// </summary>
public class CtrlSetProtect : CtrlScene
{
    private int px, py;
    private Image2D[] imgs   = new Image2D[2];

    public CtrlSetProtect()
    {
    }

    /// <summary>
    /// Locks the main command keys until release and uses fixed bounds. A dark frame and a panel
    /// inset by 10 px are drawn as backgrounds. The radio labels come from the comma-separated HOUR
    /// string, and the initial choice from the user's stored nProtectTime.
    /// </summary>
    public override void prepare()
    {
        CtrlMainCmdBtn.bKeyLock = true;
        setBounds(180, 180, 600, 180);

        imgs[0] = Image2D.createEmpty((int)w, (int)h);
        imgs[0].setColor(0xff000000);
        imgs[0].setAlpha(0.8f);
        imgs[1] = Image2D.createEmpty((int)w - 20, (int)h - 20);
        imgs[1].setColor(0xf04f3626);
        imgs[1].setAlpha(0.8f);

        Image2D[] imgRadio = new Image2D[5];
        for (int i = 0; i < imgRadio.Length; i++)
            imgRadio[i] = new Image2D(IMG.BTNS, "sign_box");

        Image2D[] imgCheck = new Image2D[5];
        for (int i = 0; i < imgCheck.Length; i++)
            imgCheck[i] = new Image2D(IMG.BTNS, "sign");

        CtrlRadioButton btnSetProtect = new CtrlRadioButton(x + 30, y + 100, w - 20, h, imgRadio, imgCheck, Regex.Split(def.getString(defText.Type.HOUR), ","));
        btnSetProtect.nSelected = MainApp.my.nProtectTime;
        btnSetProtect.setNotify(new CtrlNotify(this, 120));
        btnSetProtect.setChangeCB(new cb_Changed(ChangedCB));
        addChild(btnSetProtect);
    }
    /// <summary>
    /// Unlocks the keys taken in prepare, then destroys the panel images before the base release
    /// frees cg and the children.
    /// </summary>
    public override void release()
    {
        CtrlMainCmdBtn.bKeyLock = false;

        for (int i = 0; i < 2; i++)
        {
            if (imgs[i] != null)
                imgs[i].destroy();
        }
        base.release();
    }
    /// <summary>
    /// The drawing order is screen dim, frame, panel, title, then children. The notification is
    /// handled after drawing, so the scene change follows a fully drawn frame.
    /// </summary>
    public override void onPaint()
    {
        cg.fillScreen(0x80000000);
        imgs[0].draw(x, y);
        imgs[1].draw(x + 10, y + 10);
        cg.drawString( 0, def.getString(defText.Type.SET_PROTECT_TIME), x + w / 2, y + 30, exPlane.Anchor.TopCenter ).setFontSize( MSFont.DEFAULT_SIZE + 5 );
        base.onPaint();

        procBtnNotification();
    }

    /// <summary>
    /// Sends the newly chosen index to the server as soon as the radio selection changes.
    /// </summary>
    public void ChangedCB(int n)
    {
        theMainApp.SVR_UpdateUserAccount(MainApp.UpdateAccountInfo.SET_PROTECT_TIME, n, string.Empty, null);
    }

    public override void procBtnNotification()
    {
        if (nNotificationID < 0)
            return;

        theMainApp.nScene = nNotificationID;
        nNotificationID = -1;
    }

    /// <summary>
    /// A release outside the popup only queues scene 10 and returns false; the change happens on
    /// the next paint.
    /// </summary>
    public override bool onReleased(int px, int py)
    {
        if (inBound(px, py) == false)
        {
            nNotificationID = 10;
            return false;
        }
        return base.onReleased(px, py);
    }
}

/// <summary>
/// A modal popup with a message and one copy button; a release outside it posts 10 as the next
/// scene.
/// </summary>
public class CtrlCommend : CtrlScene
{
    private int px, py;
    private Image2D[] imgs = new Image2D[2];

    public CtrlCommend()
    {

    }

    /// <summary>
    /// Locks the main command keys until release, then builds the same frame and panel pair as the
    /// protect-time popup, only taller. The copy button notifies with id 100.
    /// </summary>
    public override void prepare()
    {
        CtrlMainCmdBtn.bKeyLock = true;
        setBounds(180, 110, 600, 320);

        imgs[0] = Image2D.createEmpty((int)w, (int)h);
        imgs[0].setColor(0xff000000);
        imgs[0].setAlpha(0.8f);
        imgs[1] = Image2D.createEmpty((int)w - 20, (int)h - 20);
        imgs[1].setColor(0xf04f3626);
        imgs[1].setAlpha(0.8f);


        // The button face is an empty image given a texture and a green tint.
        Image2D img = Image2D.createEmpty(120, 50);
        img.setTexture("P/myButton");
        img.setColor(0xff00ff00);
        CtrlButton btnCopy = new CtrlButton(x + w / 2 - 70, y + h - 100, img);
        btnCopy.setText(def.getString(defText.Type.BTN_TEXT_COPY), 0xffffff00);
        btnCopy.setNotify(new CtrlNotify(this, 100));

        addChild(btnCopy);
    }
    public override void release()
    {
        CtrlMainCmdBtn.bKeyLock = false;

        for (int i = 0; i < 2; i++)
        {
            if (imgs[i] != null)
                imgs[i].destroy();
        }
        base.release();
    }
    public override void onPaint()
    {
        cg.fillScreen(0x80000000);
        imgs[0].draw(x, y);
        imgs[1].draw(x + 10, y + 10);
        cg.drawString(0, def.getString(defText.Type.COMMEND_TEXT), x + w / 2, y + 80, exPlane.Anchor.TopCenter);
        base.onPaint();

        procBtnNotification();
    }

    /// <summary>
    /// Id 100 calls the Android-side copy function and then goes to scene 10; any other id becomes
    /// the scene directly.
    /// </summary>
    public override void procBtnNotification()
    {
        if (nNotificationID < 0)
            return;

        if (nNotificationID == 100)
        {
		    GameManager.CallAndroidFunc("copy2Clipboard");
            theMainApp.nScene = 10;
        }
        else
            theMainApp.nScene = nNotificationID;
        nNotificationID = -1;
    }

    /// <summary>
    /// A release outside the popup queues scene 10 and skips the children.
    /// </summary>
    public override bool onReleased(int px, int py)
    {
        if (inBound(px, py) == false)
        {
            nNotificationID = 10;
            return false;
        }
        return base.onReleased(px, py);
    }
}

/// <summary>
/// A full-screen shop with tabs. rebuild replaces the buy buttons for the chosen tab, onPaint draws
/// the tab strip and the tab's art, and a release on the strip switches tabs.
/// </summary>
public class CtrlShop : CtrlScene
{
    /// <summary>
    /// Origin of the shop layout. The onPressed/onReleased parameters of the same names shadow
    /// these, which is why onReleased uses this.py.
    /// </summary>
    private int px = 80, py = 70;
    private int nCurTab;
    private int xTab;
    /// <summary>
    /// Number of tabs in the strip; onPaint raises it to 5 and shifts xTab left by 27 for the app
    /// conditions checked there.
    /// </summary>
    private int nMaxTab = 4;
    private bool bBandApp;
    private bool bKakaoApp;
    private Image2D[] imgs = new Image2D[2];

    public CtrlShop()
    {
    }

    /// <summary>
    /// Raised by parsePostInfo when new posting data has been read.
    /// </summary>
    public static bool bUpdate = false;
    /// <summary>
    /// Five ints read by parsePostInfo. [0] and [1] are counts shown in tab 4, [2]..[4] must all be
    /// positive for isPosting, and [4] is the remaining seconds.
    /// </summary>
    public static int[] nReferrer = new int[5];
    /// <summary>
    /// Absolute deadline in def.getSystemTime milliseconds, which is why onPaint divides by 1000 to
    /// get seconds.
    /// </summary>
    public static long tmLeft = 0;

    /// <summary>
    /// rebuild runs before the back button is added because rebuild removes all children. The back
    /// button (id 999) is skipped when the last state was 11.
    /// </summary>
    public override void prepare()
    {
        bBandApp = def.isBandApp();
        bKakaoApp = def.isKakaoApp();
        xTab = px;
        setBounds(0, 0, GameManager.ASW, GameManager.ASH);

		MyDebug.Log ("[DEBUG] CtrlShop >> theMainApp.nGoShop:" + theMainApp.nGoShop);
        rebuild(theMainApp.nGoShop);

        if (theMainApp.getLastState() != 11)
        {
            CtrlButton btnBack = new CtrlButton(25, 8, new Image2D(IMG.BTNS, "btnBack"));
            btnBack.setNotify(new CtrlNotify(this, 999));
            addChild(btnBack);
        }

        theMainApp.drawCityBG();

        theSoundMgr.playBG("BGM_dictionary");
    }

    public override void release()
    {
        for (int i = 0; i < imgs.Length; i++)
        {
            if (imgs[i] != null)
            {
                imgs[i].destroy();
                imgs[i] = null;
            }
        }
        base.release();
    }

    /// <summary>
    /// Clears cg caches, children and the overlay image, then adds the tab's buttons. Their
    /// notification ids become scenes through the base procBtnNotification: tab 0 uses 10, 11 and
    /// 14, 15; tab 1 uses 34-37; tab 2 uses 30-33; tab 3 uses 40, 41; tab 4 uses 60 and 61.
    /// </summary>
    private void rebuild(int n)
    {
        int tmp = 0;

        nCurTab = n;
        cg.releaseImageCache();
        cg.releaseStringCache();
        removeAllChild();

        for (int i = 0; i < imgs.Length; i++)
        {
            if (imgs[i] != null)
            {
                imgs[i].destroy();
                imgs[i] = null;
            }
        }

        Image2D img;
        CtrlButton btnBuy;
        switch (n)
        {
            case 0:
                for (int i = 0; i < 2; i++)
                {
                    btnBuy = new CtrlButton(px + 40 + i * 190, py + 300 + tmp, new Image2D(IMG.BTNS, "shop_" + (1 + i)));
                    btnBuy.setNotify(new CtrlNotify(this, 10 + i));
                    addChild(btnBuy);
                }

                // The second pair of tab-0 buttons is added only when def.MARKET is not 8; onPaint
                // applies the same test to their art.
                if (def.MARKET != 8)
                {
                    for (int i = 2; i < 4; i++)
                    {
                        btnBuy = new CtrlButton(px + 50 + i * 190, py + 300 + tmp, new Image2D(IMG.BTNS, "shop_btnBuy").forceSize(-1, 53));
                        btnBuy.setNotify(new CtrlNotify(this, 12 + i));
                        addChild(btnBuy);
                    }
                }
                break;
            case 1:
                for (int i = 0; i < 4; i++)
                {
                    if (def.isKakaoApp())
                        btnBuy = new CtrlButton(px + 40 + i * 190, py + 300, new Image2D("P/shop/btn1_" + i));
                    else
                        btnBuy = new CtrlButton(px + 40 + i * 190, py + 300, new Image2D("P/shop/btn1_" + i + "n"));

                    btnBuy.setNotify(new CtrlNotify(this, 34 + i));
                    addChild(btnBuy);
                }
                break;
            case 2:
                for (int i = 0; i < 4; i++)
                {
                    btnBuy = new CtrlButton(px + 40 + i * 190, py + 300, new Image2D("P/shop/btn2_" + i));
                    btnBuy.setNotify(new CtrlNotify(this, 30 + i));
                    addChild(btnBuy);
                }
                break;
            case 3:
                for (int i = 0; i < 2; i++)
                {
                    btnBuy = new CtrlButton(px + 200 + i * 240, py + 300, new Image2D("P/shop/btn3_" + i));
                    btnBuy.setNotify(new CtrlNotify(this, 40 + i));
                    addChild(btnBuy);
                }
                break;
            // IS_PROMOTION 1 gives two buttons, and 2 gives only the second one, shifted 170 px
            // toward the middle. A game already installed gets the variant-1 image and a disabled
            // button. Other values add no buttons.
            case 4:
                switch (def.IS_PROMOTION)
                {
                    case 1:
                        for (int i = 0; i < 2; i++)
                        {
                            img = new Image2D(IMG.BTNS, "kf_prom_btn" + (MainApp.my.bInstalledGame[i] == true ? 1 : 0));
                            btnBuy = new CtrlButton(px + 155 + (i * 345), py + 350, img);
                            btnBuy.setNotify(new CtrlNotify(this, 60 + i));

                            if( MainApp.my.bInstalledGame[i] == true )
                                btnBuy.bEnabled = false;

                            addChild(btnBuy);
                        }
                        break;
                    case 2:
                        img = new Image2D(IMG.BTNS, "kf_prom_btn" + (MainApp.my.bInstalledGame[1] == true ? 1 : 0));
                        btnBuy = new CtrlButton(px + 155 + (170), py + 350, img);
                        btnBuy.setNotify(new CtrlNotify(this, 61));

                        if (MainApp.my.bInstalledGame[1] == true)
                            btnBuy.bEnabled = false;

                        addChild(btnBuy);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Reads only when scene 10 of the text file is found. Example: [4]=90 sets tmLeft to now +
    /// 90000; a zero [4] leaves tmLeft at 0.
    /// </summary>
    public static void parsePostInfo( TextFile txt )
    {
        if( txt.readScene(10) == true )
        {
            tmLeft = 0;
            for( int i = 0; i < nReferrer.Length; i++ )
                nReferrer[i] = txt.getIntArg(i);
            if( nReferrer[4] > 0 )
                tmLeft = def.getSystemTime() + nReferrer[4] * 1000;

            bUpdate = true;
        }
    }
    /// <summary>
    /// The five-tab layout is chosen here, so before the first paint the strip hit test in
    /// onReleased uses the four-tab values.
    /// </summary>
    public override void onPaint()
    {
        if (bBandApp == true || (bKakaoApp == true && def.IS_PROMOTION > 0))
        {
            xTab = px - 27;
            nMaxTab = 5;
        }

        cg.draw(-1, "shop/bg", px, py + 50);

        // Tab i sits at xTab + i*170. With bKakaoApp, tab 4 uses the "tab_5" art; the active tab
        // is then drawn again with its highlighted image.
        for (int i = 0; i < nMaxTab; i++)
        {
            if (i == 4 && bKakaoApp == true)
                cg.draw(IMG.BTNS, "tab_5", xTab + (i * 170), py);
            else
                cg.draw(IMG.BTNS, "tab_" + i, xTab + (i * 170), py);
        }

        if (nCurTab == 4 && bKakaoApp == true)
            cg.draw(IMG.BTNS, "tab5", xTab + (nCurTab * 170), py);
        else
            cg.draw(IMG.BTNS, "tab" + nCurTab, xTab + (nCurTab * 170), py);

        
        long tCalc = 0;
        // The per-tab art uses the same column spacing as the buttons placed by rebuild.
        switch (nCurTab)
        {
            case 0:
                for (int i = 0; i < 2; i++)
                    cg.draw(-1, "shop/img0_" + i, px + 25 + i * 190, py + 60);

                if (def.MARKET != 8)
                {
                    for (int i = 2; i < 4; i++)
                        cg.draw(-1, "shop/img0c_" + i, px + 25 + i * 190, py + 60);
                }
                break;

            case 1:
                for (int i = 0; i < 4; i++)
                    cg.draw(-1, "shop/img1_" + i, px + 25 + i * 190, py + 90);
                break;

            case 2:
                for (int i = 0; i < 4; i++)
                    cg.draw(-1, "shop/img2_" + i, px + 25 + i * 190, py + 90);
                break;

            case 3:
                for (int i = 0; i < 2; i++)
                    cg.draw(-1, "shop/img3_" + i, px + 185 + i * 240, py + 115);
                break;

            case 4:
                if (bKakaoApp == true)
                {
                    switch (def.IS_PROMOTION)
                    {
                        case 1:
							for(int i = 0; i < 2; i++)
								cg.draw(IMG.BTNS, MainApp.my.bInstalledGame[i] == true ? "kf_prom" + i : "kf_prom_" + i, px + 90 + (i * 340), py + 105 );
                            break;
                        case 2:
                            cg.draw(IMG.BTNS, MainApp.my.bInstalledGame[1] == true ? "kf_prom1" : "kf_prom_1", px + 90 + (170), py + 105);
                            break;
                    }
                    cg.drawString(10, def.getString(defText.Type.KF_PROMOTION_MSG), GameManager.cx, py + 70, exPlane.Anchor.TopCenter);
                }
                else
                {
                    for (int i = 0; i < 2; i++)
                        cg.draw(IMG.BTNS, "bandPosting" + i, px + 90 + (i * 340), py + 105);
                    cg.drawString(10, def.getString(defText.Type.BAND_ITEM_INFO), GameManager.cx, py + 70, exPlane.Anchor.TopCenter);

					MyDebug.Log(">>>" + isPosting());
                    if (isPosting() == true)
                    {
                        // The overlay panel is created lazily once; rebuild destroys it, so it is
                        // recreated after a tab switch.
                        if (imgs[0] == null)
                        {
                            imgs[0] = Image2D.createEmpty(750, 330);
                            imgs[0].setColor(0xf0000000);
                        }
                        // z -10 lifts the panel over the tab content, and the texts at -10.1 sit
                        // just in front of it.
                        imgs[0].draw(GameManager.cx - 3, GameManager.cy + 10, exPlane.Anchor.MidCenter).setZ( -10 );

                        // Seconds left until the deadline. Example: 3725 formats as 01:02:05
                        // (3725/3600=1, 125/60=2, 3725%60=5).
                        tCalc = (tmLeft - def.getSystemTime()) / 1000;
                        cg.drawString(11, def.getString(defText.Type.ALREADY_POSTING_MSG0), GameManager.cx, GameManager.cy - 100, exPlane.Anchor.TopCenter).setColor(0xffff0000).setZ( -10.1f );
						cg.drawString(12, String.Format(def.getString(defText.Type.ALREADY_POSTING_INFO), nReferrer[0], nReferrer[1], nReferrer[3],
							string.Format("{0:00}:{1:00}:{2:00}", tCalc / 3600, (tCalc % 3600) / 60, (tCalc % 60))), GameManager.cx, GameManager.cy - 10, exPlane.Anchor.TopCenter).setZ( -10.1f );
                    }
                    else
                    {
                        cg.drawString(11, String.Format(def.getString(defText.Type.REFERRER_CNT_INFO), nReferrer[0]), GameManager.cx - 172, GameManager.cy + 76, exPlane.Anchor.TopCenter).setZ( -10.1f );
                        cg.drawString(12, String.Format(def.getString(defText.Type.REFERRER_CNT_INFO), nReferrer[1]), GameManager.cx + 172, GameManager.cy + 76, exPlane.Anchor.TopCenter).setZ( -10.1f );
                    }
                }
                break;
        }

        theMainApp.drawUserStatus(ref cg, GameManager.cx - 107, 15, 1);
		
        base.onPaint();

		// Once the deadline passes, tCalc turns negative: the post has ended, so its time is
		// cleared (isPosting turns false) and tab 4 is rebuilt without the overlay. tCalc stays 0
		// outside the posting view, so this cannot fire there.
		if (tCalc < 0)
		{
			nReferrer[4] = 0;
			rebuild (4);
		}

        // Button notifications are handled after drawing, so a scene change follows a completed
        // frame.
        procBtnNotification();
    }


    /// <summary>
    /// All three fields must be positive; onPaint clears [4] when the countdown ends, which ends
    /// posting.
    /// </summary>
    public bool isPosting()
    {
        return nReferrer[2] > 0 && nReferrer[3] > 0 && nReferrer[4] > 0;
    }

    /// <summary>
    /// While the posting overlay covers tab 4, presses are swallowed without reaching the buttons
    /// beneath it; tab clicks still work because they are handled on release.
    /// </summary>
    public override bool onPressed(int px, int py)
    {
        if (nCurTab == 4)
        {
            if (bKakaoApp == false)
            {
                if (isPosting() == true)
                    return false;
            }
        }
        return base.onPressed(px, py);
    }

    public override bool onReleased(int px, int py)
    {
        // Hit test over the tab strip, 45 px tall. Example: xTab=80 and px=300 give (300-80)/170 =
        // 1, so tab 1 is built. The switch needs no matching press.
        if (px > xTab && px < xTab + 170 * nMaxTab && py > this.py && py < this.py + 45)
        {
            rebuild((px - xTab) / 170);
            return true;
        }
        return base.onReleased(px, py);
    }
}
