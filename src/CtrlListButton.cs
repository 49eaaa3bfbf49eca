/*
 * Paints a set of list buttons and turns a pending notification on the container into a scene
 * change on the main app. CtrlListButton paints each held _CtrlListButton before itself, then
 * handles its own notification ID; each _CtrlListButton clears its own ID without acting on it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CtrlListButton : Ctrl {
    public List<_CtrlListButton> btnList = new List<_CtrlListButton>();
    private bool bOpen;

    public CtrlListButton(int x, int y, int w, int h) {
        setBounds(x, y, w, h);
    }

    public override void release() {
        base.release();
        removeAllChild();
    }
	
	public void addListButton(_CtrlListButton cl) {
		btnList.Add(cl);
	}

    public override void onPaint() {
        for(int i=0; i<btnList.Count;++i) {
            if(bOpen) {
            }
            btnList[i].onPaint();
        }
        base.onPaint();
        procBtnNotification();
    }
    /// <summary>
    /// A non-negative notification ID is used as the scene number to switch to. Resetting it to -1
    /// keeps the switch from firing again on the next paint.
    /// </summary>
    private void procBtnNotification() {
        if(nNotificationID <0) return;
        Ctrl.theMainApp.nScene = nNotificationID;
        nNotificationID = -1;
    }
}

public class _CtrlListButton : CtrlButton {
	public List<CtrlButton> subBtnList = new List<CtrlButton>();
    private bool bOpen;

    public _CtrlListButton() {
    }
    public override void release() {
        base.release();
        removeAllChild();
    }

    public override void onPaint() {
        if(bOpen) {
        }
        base.onPaint();
        procBtnNotification();
    }

    private void procBtnNotification() {
        if(nNotificationID <0) return;
        nNotificationID = -1;
    }
}
