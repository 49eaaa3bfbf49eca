/*
 * Tracks a one-axis scroll offset, yScroll, meant to stay between 0 and yMax for a view of size h
 * over content of height vh. The touch handlers drag the offset directly, and a quick release
 * becomes momentum in yScrollPower. proc, run once per frame, applies that momentum, springs back
 * any overshoot past either end and updates the optional scroll bar. In horizontal mode the x
 * coordinate feeds the same y logic, and setBounds swaps w and h.
 */
using UnityEngine;

public class ScrollMgr {

    public float x, y, w, h;
    int oy,ly;
    bool bGrab;
    long tmGrab;

    public float yMax,yScroll;
    public CtrlScrollBar sb;
    public bool bHorizontal;
    private bool bScrolled;

    private float yScrollPower, yOver, _yOver;

    public ScrollMgr() {}

    public void setBounds( Ctrl ctrl ) {
        x = ctrl.x;
        y = ctrl.y;
        w = ctrl.w;
        h = ctrl.h;
    }

    public void setBounds(float x,float y,float w,float h) {
        this.x = x;
        this.y = y;
        // The values are swapped so that h, which recalcMaxScroll uses, measures along x; inBoundH
        // swaps them back for hit testing.
        if ( bHorizontal ) {
            this.w = h;
            this.h = w;
        } else {
            this.w = w;
            this.h = h;
        }
    }

    public void init() {
        yScroll = yMax = 0;
    }

    public void onPressed(int px,int py ) {
        // No drag starts when the content fits in the view.
        if ( yMax == 0 ) return;
        if ( !bHorizontal )  {
            if ( !inBound( px, py ) ) return;
        } else {
            if ( !inBoundH( px, py ) ) return;
        }
        if ( bHorizontal ) py = px;
        oy = ly = py;
        bGrab = true;
        bScrolled = false;
        tmGrab = def.getSystemTime();
    }

    public bool isScrolled() {
        return bScrolled;
    }

    public void onDragged(int px,int py ) {
        if ( bGrab ) {
            if ( bHorizontal ) py = px;
            if (py != ly ) {
                // The gesture counts as a scroll once it has moved more than 10 pixels from the
                // press point, so isScrolled can tell a drag from a tap.
                if (Mathf.Abs(oy-ly)>10) bScrolled=true;
                // Moving the finger up (smaller py) increases yScroll.
                scroll( ly-py);
                ly = py;
            }
        }
    }

    public void onReleased( int px, int py ) {
        if (bGrab ) {
            if ( bHorizontal ) py = px;
            ly = py;
            bGrab = false;
            long tmDrag = def.getSystemTime() - tmGrab;
            // The sign is flipped when the finger ends below its start, so the momentum direction
            // matches the drag.
            if ( oy < py ) tmDrag = -tmDrag;
            overBound();
            setScrollPower( tmDrag, Mathf.Abs(oy - ly));
        }
    }

    public bool inBound( int px, int py ) {
        return (px >= x && px < x + w && py >= y && py < y + h);
    }
    public bool inBoundH ( int px,int py) {
        return (px >= x && px < x + h && py >= y && py < y + w);
    }

    public void setScrollPower( long tmDrag, int nDist ) {
        // Releases held longer than 300 getSystemTime units give no momentum. Example: a 100-pixel
        // drag lasting 200 gives 100 * 200 * 0.004 = 80.
        if (Mathf.Abs(tmDrag)>300) return;
        yScrollPower = (float) nDist * tmDrag * 0.004f;
    }

    public void proc() {
        if (yOver != 0) {
            yScrollPower = 0;
            // During overshoot recovery, _yOver halves each frame and its integer part moves
            // yScroll back, while yOver tracks what remains. Once _yOver is 1 or less, the rest is
            // applied at once. Starting from -40, yScroll goes -20, -10, -5, -3, -2, -2, 0.
            if (Mathf.Abs(_yOver)>1) {
                _yOver/=2;
                yScroll+=(int)_yOver;
                yOver-=(int)_yOver;
            } else {
                yScroll = (int) (yScroll + yOver);
                yOver = _yOver = 0;
            }
        }
        if (yScrollPower !=0 ) {
            // Momentum shrinks by a factor of 1.2 each frame and stops once it is 1 or less.
            if (Mathf.Abs(yScrollPower)>1)
                yScrollPower /= 1.2f;
            else
                yScrollPower = 0;
            yScroll+=(int)yScrollPower;
            if (isOver()) {
                yScrollPower = 0;
                overBound();
            }
        }
        if (!bGrab) {
            if (yMax<yScroll || yScroll<0) overBound();
        }
        if ( sb != null && isEnabled()  ) {
            // The rate is a percentage, clamped because yScroll can overshoot; isEnabled ensures
            // yMax is above 0 for the division.
            sb.rate = (yScroll*100 / yMax );
            if (sb.rate < 0) sb.rate = 0;
            else if (sb.rate >100) sb.rate = 100;
        }
    }

    public void scroll( int yS ) {
        if ( yMax <= 0 ) return;
        if ( isOver())
            yS /= 3;
        yScroll += yS;
    }

    public void overBound( ) {
        if (yScroll<0) yOver = _yOver = -yScroll;
        else if (yScroll>yMax) yOver = _yOver = -(yScroll-yMax);
    }

    public void recalcMaxScroll(float vh) {
        if ( h >= vh) {
            yMax = 0;
        } else {
            // Example: a view with h 300 over content 800 gives yMax 500, while content that fits
            // gives 0 and disables scrolling.
            yMax = vh - h;
        }
    }

    public void scrollLimit() {
        if (yMax == 0) {
            yScroll = 0;
            return;
        }
        if (yScroll<0) yScroll = 0;
        else if (yScroll>yMax) yScroll = yMax;
        return;
    }

    public bool isEnabled() { return yMax > 0; }
    public bool isOver() { return yScroll<0 || yScroll>yMax; }
    public bool isTop() { return yScroll<=0; }
    public bool isBottom() { return yScroll >= yMax; }
}
