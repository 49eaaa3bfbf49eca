/*
 * Runs a two-column training screen. The left list holds trainee heroes, and each time its
 * selection changes, onPaint refreshes the detail card and rebuilds the right-hand material list
 * for that hero. Buttons and list presses only record an ID in nNotificationID.
 * procBtnNotification runs at the end of every onPaint and turns that ID into a server training
 * request, an entry reset or a scene change. The training buttons and the two entry-release
 * toggles are created lazily on the first paint that has a selected trainee, so later code checks
 * btnTraining[0] before using them.
 */
using UnityEngine;

public class CtrlTrainingRoom : CtrlScene {
	
	int px = 20;
	int py = 60;
	
	/// <summary>
	/// Index 0 is the trainee list and index 1 the material list. Slot 1 stays null until a trainee
	/// is selected, and createMaterialList replaces it on every selection change.
	/// </summary>
	CtrlHeroListSimple [] ctrlList = new CtrlHeroListSimple[2];
	/// <summary>
	/// Selection highlight for each list, created on demand and added to that list's clip. Slot 1
	/// is destroyed whenever the material list is rebuilt, because it belonged to the removed list.
	/// </summary>
	Image2D [] selectedImage = new Image2D[2];

	CtrlButton btnSort;
	CtrlButton btnBack;
	CtrlButton [] btnTraining = new CtrlButton[3];
	
	CtrlViewDetailCard detailCard = null;
	/// <summary>
	/// Trainee last shown in detailCard; onPaint compares it with ctrlList[0].pCur to detect a new
	/// selection.
	/// </summary>
	HeroCardS sel = null;
	
	HeroCardS lastMaterial = null;
	
	const int nSpace = 175;

	/// <summary>
	/// Offset 0 to 2 of the pressed training button (IDs 30 to 32), which sendTraining adds to its
	/// argument.
	/// </summary>
	int nSaveNoti = 0;
	
	public CtrlTrainingRoom() {
	}
	
	~CtrlTrainingRoom() {
	}
	
	public override void prepare() {
		ctrlList[0] = new CtrlHeroListSimple_T();
		ctrlList[0].nEnablePick = 0;
		ctrlList[0].bDrawMaterial = false;
		ctrlList[0].setBounds(px + 20, py + 65, 212-10, 300);
		ctrlList[0].setNotify(new CtrlNotify(null, 555));
		addChild(ctrlList[0]);
		
		// The sort button exists only if the trainee list had entries when the screen was
		// prepared.
		if (ctrlList[0].hList.Count > 0) {
			btnSort = new CtrlButton(px+166, py+6, new Image2D(IMG.BTNS, "btnListSort"));
			btnSort.setNotify(new CtrlNotify(this, 1001));
			addChild(btnSort);
		}

		btnBack = new CtrlButton(25, 8, new Image2D(IMG.BTNS, "btnBack"));
		btnBack.setNotify(new CtrlNotify(this, 99));
		addChild(btnBack);

	}
	
	public override void release() {
		if (detailCard != null) detailCard.release();
		detailCard = null;
		
		for (int i = 0 ; i < 2 ; i++) {
			if (selectedImage[i] != null) selectedImage[i].destroy();
			selectedImage[i] = null;
		}
		
		base.release();
	}
	
	public override void updateData(int nType) {
		// Only types below 100 rebuild the trainee list; other types are ignored.
		if (nType < 100) {
			if (ctrlList[0] != null) ctrlList[0].rebuild(true);
		}
	}
		
	public override void onPaint() {
		cg.draw(-1, "tr2", px, py, exPlane.Anchor.TopLeft);
		cg.draw(-1, "tr3", px + 525, py, exPlane.Anchor.TopLeft);
		cg.draw(IMG.BTNS, "tr_time", GameManager.ASW - 15, py, exPlane.Anchor.TopRight);

		Ctrl.theMainApp.drawUserStatus(ref cg, GameManager.cx - 107, 12, 1, 10);

		if (ctrlList[0] != null && ctrlList[0].pCur != null) {
			// The card is created once, at the first paint with a selection, and from then on is
			// only replaced.
			if (detailCard == null) detailCard = CtrlHeroManage.createTempCard(px + 240, py-2, ctrlList[0].pCur.hc.UID, 1.0f, 0);
			if (sel != ctrlList[0].pCur) {
				detailCard.replace(ctrlList[0].pCur.hc.UID);
				createMaterialList();
				sel = ctrlList[0].pCur;
			}
			detailCard.onPaint();
			
			if (btnTraining[0] == null) {
				for (int i = 0 ; i < 3 ; i++ ) {
					btnTraining[i] = new CtrlButton(GameManager.ASW, py + 218 + (i * 80), new Image2D(IMG.BTNS, "tr_btn" + i));
					btnTraining[i].prepareMove(-195, 0, 30, 0, 1550, i * 40);
					btnTraining[i].setNotify(new CtrlNotify(this, 30 + i));
					addChild(btnTraining[i]);
				}
				
				for (int i = 0 ; i < 2 ; i++) {
					// Release toggles get IDs 40 and 41 and start off and disabled; the loop below
					// switches them on when the selected card has an entry.
					CtrlOnOffButton btn = new CtrlOnOffButton(ctrlList[i].x + 25, ctrlList[i].y + 325, new Image2D(IMG.BTNS, "releaseDeploy"), new Image2D(IMG.BTNS, "releaseDeploy2"));
					btn.bOn = false;
					btn.bEnabled = false;
					btn.bReaction = false;
					btn.setNotify(new CtrlNotify(this, 40 + i));
					addChild(btn);
				}
			}
		}

		if (ctrlList[1] != null && ctrlList[1].pCur != null && lastMaterial != ctrlList[1].pCur) {
			lastMaterial = ctrlList[1].pCur;
		}

		for (int i = 0 ; i < 2 ; i++) {
			if (ctrlList[i] != null && btnTraining[0] != null) {
				// A selected card with an entry above 0 enables that list's release toggle.
				bool bEnabled = ctrlList[i].pCur != null && ctrlList[i].pCur.hc.getEntry() > 0;

				((CtrlOnOffButton)getChildByID(40 + (long)i)).bOn = bEnabled;
				((CtrlOnOffButton)getChildByID(40 + (long)i)).bEnabled = bEnabled;
			}
		}
		
		base.onPaint();
		
		for (int i = 0 ; i < 2 ; i++) {
			if (ctrlList[i] != null) {
				if (ctrlList[i].pCur != null) {
					if (selectedImage[i] == null) {
						selectedImage[i] = new Image2D(IMG.BTNS, "name_popup_sel");
						selectedImage[i].setZ(-1.2f);
						ctrlList[i].add2Clip(selectedImage[i]);
					}
					
					selectedImage[i].draw(ctrlList[i].pCur.getX(), ctrlList[i].pCur.getY(), 0).setZ(-7f);
				}
				
				if (ctrlList[i].hList.Count <= 0) {
					if (i == 0) cg.drawString(i, def.getString(defText.Type.NO_TRAININGCARD), ctrlList[i].x + 10, ctrlList[i].y);
					else cg.drawString(i, def.getString(defText.Type.NO_MATERIALCARD_SG), ctrlList[i].x + 10, ctrlList[i].y);
				} else {
					if (cg.txts[i] != null) cg.txts[i].hide();
				}
				
			}
		}
		if (detailCard != null) {
			// 훈련 효과 정보..
			int nValue = CtrlTraining.TRAINING_TIME[detailCard.hc.getTrainingLv()] * 60;
			cg.drawString(2, Ext.drawTime(nValue), GameManager.ASW - 95, 119, exPlane.Anchor.TopCenter);
			
			nValue = CtrlTraining.TRAINING_NEEDFAME[detailCard.hc.getTrainingLv()];
			cg.drawString(3, nValue.ToString(), GameManager.ASW - 95, 204, exPlane.Anchor.TopCenter);
		}
		
		// The tutorial loads once button 32, the last training button, is no longer moving.
		CtrlButton btnLastTraining = (CtrlButton)getChildByID(32);
		if (btnLastTraining != null && !btnLastTraining.isMoving()) {	// 고용소 훈련실 튜토리얼.
			Ctrl.theMainApp.LoadTutorial(8);
		}

		procBtnNotification();
	}
	
	void createMaterialList() {
		lastMaterial = null;
		
		if (ctrlList[1] != null) removeChild(ctrlList[1]);
		if (selectedImage[1] != null) {
			selectedImage[1].destroy();
			selectedImage[1] = null;
		}
		
		if (detailCard != null) {
			ctrlList[1] = new CtrlHeroListSimple_TM(detailCard.hc);
			ctrlList[1].nEnablePick = 0;
			ctrlList[1].bDrawMaterial = false;
			ctrlList[1].setBounds(px + 547, py + 65, 212-10, 300);
			ctrlList[1].setNotify(new CtrlNotify(null, 556));
			addChild(ctrlList[1]);
		}
	}
	
	public override void procBtnNotification() {
		// A negative ID means nothing is pending.
		if (nNotificationID < 0) return;

		if (nNotificationID >= 30 && nNotificationID <= 32) {
			bool bEmpty = false;
			for (int i = 0 ; i < 2 ; i++) {
				// Training needs both a trainee and a material selected.
				if (ctrlList[i] == null || ctrlList[i].pCur == null) {
					bEmpty = true;
					break;
				}
			}
			if (!bEmpty) {
				bool bEntrySetting = true;
				for (int i = 0 ; i < 2 ; i++ ) {
					// If either selected card has an entry, the training is refused with a
					// warning.
					if (ctrlList[i].pCur.hc.getEntry() > 0) {
						bEntrySetting = false;
						break;
					}
				}
				
				if (bEntrySetting) {
					// For example, ID 31 gives nSaveNoti 1, so sendTraining(0) sends 1.
					nSaveNoti = (int)nNotificationID - 30;
					sendTraining(0);
				} else {
					Ctrl.theMainApp.warningWnd(def.getString(defText.Type.WARNING_ENTRYCARD), 2.0f);
				}
			} else {
				Ctrl.theMainApp.warningWnd(def.getString(defText.Type.NO_MATERIALCARD), 2.0f);
			}
		} else if (nNotificationID == 40 || nNotificationID == 40 + 1) {
			int idx = (int)nNotificationID - 40;
			// Clears the entry on the selected card, then saves the entry cards to the server.
			ctrlList[idx].pCur.hc.setEntry(0);
			Ctrl.theMainApp.SVR_UpdateHero(null, MainApp.UpdateInfo.ENTRYCARDS);
		} else {
			// Every other ID, including 99, 1001 and 10000 plus a UID, becomes the scene number.
			Ctrl.theMainApp.nScene = nNotificationID;
		}

		// Resetting the ID ensures each notification is handled only once.
		nNotificationID = -1;
	}
	
	public void sendTraining(int n) {
		// The payload joins the trainer ID, the trainee UID and the material UID with "^".
		Ctrl.theMainApp.SVR_UpdateCard(MainApp.UpdateCard.TRAINING, nSaveNoti + n, Ctrl.theMainApp.nTrainerID + "^" + detailCard.hc.UID + "^" + ctrlList[1].pCur.hc.UID);
		
	}

	HeroCardS press = null;
	public override bool onPressed(int px, int py) {
		// Remembers a press that begins on the current material entry.
		if (lastMaterial != null && lastMaterial.inBound(px, py)) {
			press = lastMaterial;
		}
		
		return base.onPressed(px, py);
	}

	public override bool onDragged(int px, int py) {
		
		return base.onDragged(px, py);
	}
	
	public override bool onReleased(int px, int py) {
		if (press != null) {
			// The release becomes notification 10000 plus the UID, e.g. UID 42 gives 10042, which
			// is handled on the next paint.
			nNotificationID = 10000L + press.hc.UID;
			press = null;
		}
		
		return base.onReleased(px, py);
	}
}
