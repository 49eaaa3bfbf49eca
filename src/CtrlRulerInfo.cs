/// <summary>
/// Shows a popup panel with the player's portrait and profile stats: name, ruler type, title with a
/// rank-grade badge, hero count over inventory cap, RP, rank, and attack and defense round, win and
/// loss counts. prepare builds the portrait and a close button and sets a shared key lock. release
/// clears that lock and destroys the images. onPaint draws the stats only once prepared, and a tap
/// outside the panel switches the scene to 999.
/// </summary>
public class CtrlRulerInfo : CtrlScene {
    Image2D imgRuler;
    MSFont[] txts=new MSFont[10];

    #region func
    public CtrlRulerInfo() {
	}
	~CtrlRulerInfo() {
	}

	public override void prepare() {
		// Centers the 480-wide panel horizontally on cx.
		setBounds(GameManager.cx-240, 85, 480, 406);
		if(MainApp.my.texFace != null) {
			// A face texture is scaled to 160x160, then clipped to a 128x160 strip starting 16 px
			// in, the same size as the card-sprite fallback.
			imgRuler = new Image2D(MainApp.my.texFace).forceSize(160, 160).setClipping(16, 0, 128, 160);
		}else{
			// Falls back to the card sprite named by the card index as text.
			imgRuler = new Image2D(Ctrl.theMSR.Get(1), "" + MainApp.my.nCardIndex, 128, 160);
		}
		imgRuler.obj.name = "imgRuler";
		initScale(new Image2D(IMG.BTNS, "RulerInfo"), 0.5f, 200);

		// The close button sends notify id 99, and nExpandArea widens its hit area by 30.
		CtrlButton btnClose = new CtrlButton(x+437, y+10, new Image2D(IMG.BTNS, "qt_back"));
		btnClose.nExpandArea = 30;
		btnClose.setNotify(new CtrlNotify(this, 99));
		addChild(btnClose);
		// Locks main command keys while the panel is open; release unlocks them.
		CtrlMainCmdBtn.bKeyLock = true;
	}

	public override void release() {
		CtrlMainCmdBtn.bKeyLock = false;
		if(imgRuler != null) imgRuler.destroy();
		for(int i=0; i<txts.Length; i++) {
			if(txts[i] != null) txts[i].destroy();
			txts[i] = null;
		}
		txts = null;
		base.release();
	}
	#endregion

    #region override
    public override void onPaint() {
		if(bPrepare) {
			imgRuler.draw(x + 50 + 64, y+70, exPlane.Anchor.TopCenter, 0);
			cg.draw(IMG.BTNS, "rulerFrame", x + 40, y+60, 0);
		
			// The text column is centered at x+350, and each row moves fy down by a fixed step.
			float fx=x + 350f, fy=y+53;
			cg.drawString(0, MainApp.my.strUserName, fx, fy, exPlane.Anchor.TopCenter, 0);
			fy += 39f;
			cg.drawString(1, def.getStringRulerName(MainApp.my.nType), fx, fy, exPlane.Anchor.TopCenter, 0);
            fy += 39f;
            cg.drawString(2, defText.txtRulerLevel[MainApp.my.nSirTitle], fx, fy, exPlane.Anchor.TopCenter, 0);
			// The badge sits 15 px right of the title's measured width, so a width of 80 puts it
			// at fx+95.
			cg.draw(IMG.BTNS, "fntGrade_"+ MainApp.my.nRankGrade, fx + cg.txts[2].getTextWidth()+15, fy, exPlane.Anchor.TopCenter, 0);
			fy += 39f;
			cg.drawString(3, "" + Ctrl.theMainApp.heroList.Count + "/" + MainApp.my.nMaxInven, fx, fy, exPlane.Anchor.TopCenter, 0);
            fy += 33f;
			cg.drawString(4, Ext.convertMoney(MainApp.my.nRP), fx, fy, exPlane.Anchor.TopCenter, 0);
            fy += 26f;
			cg.drawString(5, Ext.convertMoney(MainApp.my.nRank) + def.getString(defText.Type.RANK), fx, fy, exPlane.Anchor.TopCenter, 0);
			// The battle rows shift left by 190 and use three columns 113 px apart.
			fx -= 190;
			fy += 38f;
			cg.drawString(6, Ext.convertMoney(MainApp.my.nTotalAtk) + def.getString(defText.Type.ROUND), fx, fy, exPlane.Anchor.TopCenter, 0);
			cg.drawString(7, Ext.convertMoney(MainApp.my.nAtkSuccess) + def.getString(defText.Type.WIN), fx + 113, fy, exPlane.Anchor.TopCenter, 0);
			// Losses are total minus wins, so 20 attacks with 13 wins shows 7.
			cg.drawString(8, Ext.convertMoney(MainApp.my.nTotalAtk - MainApp.my.nAtkSuccess) + def.getString(defText.Type.LOSE), fx + 226, fy, exPlane.Anchor.TopCenter, 0);
			fy += 36f;
			cg.drawString(9, Ext.convertMoney(MainApp.my.nTotalDef) + def.getString(defText.Type.ROUND), fx, fy, exPlane.Anchor.TopCenter, 0);
			cg.drawString(10, Ext.convertMoney(MainApp.my.nDefSuccess) + def.getString(defText.Type.WIN), fx + 113, fy, exPlane.Anchor.TopCenter, 0);
			cg.drawString(11, Ext.convertMoney(MainApp.my.nTotalDef - MainApp.my.nDefSuccess) + def.getString(defText.Type.LOSE), fx + 226, fy, exPlane.Anchor.TopCenter, 0);

			fy += 39f;
			cg.draw(IMG.BTNS, "Ruler_" + MainApp.my.nType, fx-80, fy, 0);
		}
		base.onPaint();
		procBtnNotification();
    }
    public override bool onReleased(int px, int py) {
        // A tap outside the panel closes it and consumes the event.
        if (inBound(px, py) == false) {
            Ctrl.theMainApp.nScene = 999;
			return true;
        }
        return base.onReleased(px, py);
    }
    #endregion
}
