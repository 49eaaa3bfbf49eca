/*
 * Runs a selection screen where the player spins a carousel of ruler images, picks the one nearest
 * the centre, and enters a name before moving on. prepare loads each ruler's image and description
 * from consecutive text scenes and adds the Next and name buttons. onPaint lays out the carousel
 * every frame, animates the snap to centre and handles queued button notifications. The pointer
 * handlers shift xScroll while dragging and arm the snap on release, and onGUI collects the typed
 * name from the on-screen keyboard. The choice is written to MainApp.my both when a name is
 * entered and when Next is pressed.
 */
using UnityEngine;

public class CtrlCreateRuler : CtrlScene {

    MSFont txtDescription = new MSFont(string.Empty);
    MSFont txtName = new MSFont(string.Empty);
    string[] strDescription;

    Image2D[] imgs;

    public CtrlCreateRuler() {}

    ~CtrlCreateRuler() {

    }

    public override void prepare() {

        TextFile tf = Ctrl.theMainApp.SvrText;
        tf.refresh();
        // Scenes 20000, 20001 and so on are read until readScene fails. The first scene's first
        // integer argument sizes both arrays, and each scene supplies an image name line followed
        // by its description text.
        for (int i = 0; tf.readScene(20000 + i); i++) {
            if (i == 0)
            {
                int nCount = tf.getIntArg(0);

                imgs = new Image2D[nCount];
                strDescription = new string[nCount];
            }

            imgs[i] = new Image2D(IMG.BTNS, tf.readNextLine().Trim());
            strDescription[i] = tf.readWholeSceneText();
        }

        setBounds(GameManager.cx - 400, GameManager.cy - 150, 800, 250);

        // Notify ID 10 is the Next button, and procBtnNotification later uses it as the scene
        // number to switch to. ID 1 opens the keyboard.
        CtrlButton btn = new CtrlButton((x + 725), (y + 315), new Image2D(IMG.BTNS, "cr_btnNext"));
        btn.setNotify(new CtrlNotify(this, 10));
        addChild(btn);


        CtrlButton btnName = new CtrlButton(GameManager.cx -127 , GameManager.cy - 240, new Image2D(IMG.BTNS, "cr_name"));
        btnName.setNotify(new CtrlNotify(this, 1));
        addChild(btnName); 

    }

    public override void release() {

        txtName.destroy();

        txtDescription.destroy();

        // Each image is destroyed and its slot cleared before the base release runs.
        for (int i = 0; i < imgs.Length; i++) {

            if (imgs[i] != null)
            {
                imgs[i].destroy();

            }


            imgs[i] = null;
        }

        base.release();
    }

    public override void onPaint() {

        Ctrl.theMainApp.drawBG(0);

        //	BLACK BOX
        cg.draw(-1, "cr1", GameManager.cx, GameManager.cy - 40 , exPlane.Anchor.MidCenter);
        cg.draw(-1, "cr2", GameManager.cx, GameManager.cy + 160, exPlane.Anchor.TopCenter);



        //	RULERS
        int MIN_X = GameManager.cx - 300;
        int MAX_X = GameManager.cx + 300;
        for (int i = 0; i < imgs.Length; i++) {

            // Slots sit 150 px apart, shifted by the drag offset and by the snap offset (fSnapOffset) still
            // in progress.
            int xSlot = MIN_X + i * 150 + (xScroll - (int)fSnapOffset);

            // Wrap slots that leave the 600 px strip to the other end. For example, xSlot = MIN_X -
            // 60 becomes MAX_X + 63.
            if (xSlot < MIN_X - 50) {
                xSlot = MAX_X - (MIN_X - 123 - xSlot);
            }
            else if (xSlot > MAX_X + 50) {
                xSlot = MIN_X + (xSlot - 123 - MAX_X);
            }



            // Mathf.Abs on an int gives an int, so these divisions truncate. At 110 px from
            // centre, fScale = 90 (scale 0.9) and fAlpha = 78 (alpha 0.78).
            float fScale = 100f - Mathf.Abs(xSlot - GameManager.cx) / 11;
            float fAlpha = 100f - Mathf.Abs(xSlot - GameManager.cx) / 5;
            imgs[i].setAlpha(fAlpha / 100f);
            imgs[i].setScale(fScale / 100f);
            // A slot nearer the centre gets a larger fScale and so a more negative z, which is
            // what _getTopIndex uses to pick the selection.
            imgs[i].setZ(-1f - (fScale / 10000f));
            imgs[i].draw(xSlot, GameManager.cy, exPlane.Anchor.MidCenter);
        }
        nSelected = _getTopIndex();

        // After a release, measure how far the selected ruler sits from the centre and start a
        // snap.
        if (bAuto) {
            nSnapDist = imgs[nSelected].getPosX() - GameManager.cx;
            fSnapStep = fSnapOffset = 0;
            bAuto = false;
        }
        // The snap grows 3 px per frame toward the centre through fSnapOffset, and once the step
        // passes the distance it is folded into xScroll. For nSnapDist = 10, the offsets are 3, 6
        // and 9, then at step 12 xScroll drops by 10 and the offset clears.
        if (nSnapDist != 0) {
            fSnapStep += 3;
            if (Mathf.Abs(nSnapDist) < fSnapStep) {
                fSnapOffset = fSnapStep = 0;
                xScroll -= nSnapDist;
                nSnapDist = 0;
            }
            else {
                fSnapOffset = fSnapStep;
                if(nSnapDist < 0)
                    fSnapOffset = -fSnapOffset;
            }
        }

        txtDescription.drawString(strDescription[nSelected], 220, GameManager.ASH - 120).setFontSize(15);


        Image2D imgSelected = cg.find(-1, "cr_selected");
        // The highlight copies the selected ruler's scale and sits at z -1.5, ahead of the rulers'
        // z range of about -1 to -1.01.
        imgSelected.setScale(imgs[nSelected].obj.transform.localScale);
        imgSelected.draw(imgs[nSelected].getPosX(), imgs[nSelected].getPosY(), exPlane.Anchor.MidCenter).setZ(-1.5f);



        base.onPaint();

        if (txtName.getText().Length > 0)
        {

            // An entered name is drawn as a red copy offset by 1 px behind, with the text itself
            // at z -1.1 in front. With no name, a placeholder is drawn the same way in dark grey.
            cg.drawString(1, txtName.getText(), GameManager.cx + 1, GameManager.cy - 210 + 1, exPlane.Anchor.MidCenter).setFontSize(30).setColor(0xFFFF0000).setZ(-1f);

            txtName.drawString(GameManager.cx, GameManager.cy -210, exPlane.Anchor.MidCenter).setFontSize(30).setZ(-1.1f);
        }
        else
        {
            cg.drawString(0, def.getString(defText.Type.INPUT_RULERNAME2), GameManager.cx, GameManager.cy - 210, exPlane.Anchor.MidCenter).setFontSize(30).setColor(0xFF404040).setZ(-1f);
            cg.drawString(1, def.getString(defText.Type.INPUT_RULERNAME2), GameManager.cx + 1, GameManager.cy - 210 + 1, exPlane.Anchor.MidCenter).setFontSize(30).setZ(-1.1f);
            
        }



        procBtnNotification();
    }

    TouchScreenKeyboard mKeyboard = null;
    public override void onGUI()
    {        

        // Only a finished keyboard with non-empty text is taken. It stores the current ruler and
        // the name, then drops the keyboard reference.
        if (mKeyboard != null && mKeyboard.done == true && mKeyboard.text.Length > 0)
        {
            txtName.setText(mKeyboard.text);

            MainApp.my.nType = nSelected;
            MainApp.my.strName = mKeyboard.text;
            cg.txts[0].hide();
            mKeyboard = null;
        }

    }

    string makeShort(string raw, int nLen)
    {
        // Round-trips the text through the default encoding and UTF-8, then cuts it to nLen UTF-16
        // characters.
        byte[] arrBytes = System.Text.Encoding.Default.GetBytes(raw);
        byte[] arrUtf8Bytes = System.Text.Encoding.Convert(System.Text.Encoding.Default, System.Text.Encoding.UTF8, arrBytes);
        string strConv = System.Text.Encoding.UTF8.GetString(arrUtf8Bytes);
        if (strConv.Length > nLen)
            strConv = strConv.Substring(0, nLen);

        return strConv;
    }

    int getUTF8TextLength(string str)
    {
        // Same round trip as makeShort, returning the character count rather than a byte count.
        byte[] arrBytes = System.Text.Encoding.Default.GetBytes(str);
        byte[] arrUtf8Bytes = System.Text.Encoding.Convert(System.Text.Encoding.Default, System.Text.Encoding.UTF8, arrBytes);
        string strConv = System.Text.Encoding.UTF8.GetString(arrUtf8Bytes);

        return strConv.Length;
    }

    override public void procBtnNotification()
    {
        if ( nNotificationID < 0 )
            return;

        if (nNotificationID == 1)
        {
            mKeyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default);
        }
        else
        {
            // Any other ID (the Next button) proceeds only with a name. It stores the choice and
            // switches to scene nNotificationID, and otherwise shows a warning.
            if (txtName.getText().Length > 0)
            {
                MainApp.my.nType = nSelected;
                MainApp.my.strName = txtName.getText();

                Ctrl.theMainApp.nScene = nNotificationID;
            }
            else
            {
                Ctrl.theMainApp.warningWnd(def.getString(defText.Type.INPUT_RULERNAME), 2);
            }
        }
        


        // Reset so each notification is handled once.
        nNotificationID = -1;
    }

    /// <summary>
    /// Returns the index with the smallest local z, taking the first one on ties, and returns 0 if
    /// no z is below 0.
    /// </summary>
    int _getTopIndex() {
        float fMinZ = 0;
        int nTop = 0;
        for (int i = 0; i < imgs.Length; i++) {
            float fZ = imgs[i].obj.transform.localPosition.z;
            if (fMinZ > fZ) {
                fMinZ = fZ;
                nTop = i;
            }
        }
        return nTop;
    }

    int nSnapDist;
    float fSnapStep, fSnapOffset;

    bool bAuto;



    public override bool onPressed(int px, int py) {
        if (!inBound(px, py))
            return base.onPressed(px, py);

        // A new grab starts only when no snap is running.
        if (nSnapDist == 0) {
            xLast = px;
            bGrab = true;
        }
        return base.onPressed(px, py);
    }

    public override bool onDragged(int px, int py) {
        if (bGrab) {

            if (px != xLast) {
                xScroll -= xLast - px;
                // C# % keeps the sign, so xScroll stays within -599..599, one strip width.
                xScroll %= 600;
                xLast = px;
            }
        }

        return base.onDragged(px, py);
    }

    public override bool onReleased(int px, int py) {
        // Every release arms the snap, even one without a drag.
        bAuto = true;
        bGrab = false;

        return base.onReleased(px, py);
    }

    bool bGrab;
    /// <summary>
    /// Drag offset in pixels, added to every slot position in onPaint.
    /// </summary>
    int xScroll;
    int xLast, lx;

}
