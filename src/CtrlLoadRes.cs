/*
 * Shows a resource download progress screen. prepare sets fixed bounds, loads a background and a
 * bar image, and starts writing the asset bundle through theMSR. While nFileCheck is 1, onPaint
 * draws the bar clipped to the download progress with a size label, and switches to scene 100 when
 * the download is done. Any other positive nFileCheck switches to scene 100 at once.
 */
using System;
public class CtrlLoadRes : CtrlScene {
    private Image2D[] imgs = new Image2D[2];

    public CtrlLoadRes()
        : base() {
    }

    public override void prepare() {
        setBounds(180, 180, 600, 180);
        imgs[0] = new Image2D(IMG.BTNS, "loading_bg");
        imgs[1] = new Image2D(IMG.BTNS, "loading_bar");
        // The bar starts clipped to 1 pixel wide, the same minimum that onPaint keeps.
        imgs[1].setClipping(0, 0, 1, 6);
        Ctrl.theMSR.writeAssetBundle();
    }

    public override void release() {
        for(int i=0; i<imgs.Length; ++i) {
            if(imgs[i] != null) imgs[i].destroy();
        }
        base.release();
    }

    public override void onPaint() {
        Ctrl.theMainApp.drawBG(2);

        if(Ctrl.theMSR.nFileCheck > 0) {
            if(Ctrl.theMSR.nFileCheck == 1) {
                int dx = -180, dy= 44;
                imgs[0].draw(x, y, 0);
                imgs[0].draw(430 + dx, 450 + dy, 0);
                imgs[0].setZ(-10);
                imgs[1].setZ(-10.1f);

                base.onPaint();

                if(Ctrl.theMSR.www != null) {
                    // The bar width scales 684 pixels by progress from 0 to 1, so progress 0.5
                    // gives 342. A width of zero is raised to 1.
                    int w = (int) (684 * Ctrl.theMSR.www.progress);
                    if(w <= 0) w = 1;
                    imgs[1].setClipping(0, 0, w, 6);
                    imgs[1].draw(438 + dx, 469 + dy, 0);
                    cg.drawString(1, string.Format(def.getString(defText.Type.RES_DOWNLOADING), (int) ((Ctrl.theMSR.nTotalSize) * Ctrl.theMSR.www.progress) + "/" + Ctrl.theMSR.nTotalSize), 440 + dx, 484 + dy, 0, 0);
                        cg.txts[1].setZ(-11);
                        if(Ctrl.theMSR.www.isDone) {
                            Ctrl.theMainApp.nScene    = 100;
                        }
                }
                procBtnNotification();
            }
            else {
                Ctrl.theMainApp.nScene    = 100;
            }
        }
    }
}
