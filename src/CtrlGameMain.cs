/*
 * Main game scene that queues touch events its children do not consume. keyProc takes one queued
 * event per frame, oldest first, and the actions have no handling yet. A button notification
 * switches the app to the scene with that ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class CtrlGameMain : CtrlScene
{
	#region   
	public List<_key> keyArray = new List<_key>();
	public List<int> selectedList = new List<int>(); 
	#endregion
	
	#region  
	/// <summary>
	/// One queued touch: the action and the point where it happened.
	/// </summary>
	public class _key
	{
		private def.KEY_ACTION	action;
		private int 			x;
		private int				y;
		public _key(def.KEY_ACTION a, int x, int y)
		{
			action 	  = a;
			this.x		  = x;
			this.y		  = y;
		}
		public def.KEY_ACTION	getAction()	{return action;}
		public int 				getX()		{return x;}	
		public int				getY()		{return y;}			
	};
	#endregion
	
	#region   
	public CtrlGameMain() : base() {}
	
	public override void prepare()
	{
		
	}

    public override void release()
    {
        base.release();
    }
	public override void onPaint()
	{
		keyProc();
		base.onPaint();
		procBtnNotification();
	}
	public override void onGUI()
	{
	}
	private void initGame()
	{
	}
	public override void procBtnNotification()
	{
		// A negative ID means no notification is pending; after it is handled, the ID is reset to
		// -1 so the switch happens once.
		if (nNotificationID < 0)
			return;
		Ctrl.theMainApp.nScene = nNotificationID;
		nNotificationID 	   = -1;
	}
	
	public void keyProc()	//keyevent
	{
		// Removes only the oldest event each frame, so bursts of input are spread over later
		// frames.
		if (keyArray.Count > 0)
		{			
			_key key = keyArray[0];
			keyArray.RemoveAt(0);
			def.KEY_ACTION action = key.getAction();
			switch (action)
			{
			case def.KEY_ACTION.PRESS:
				break;
			case def.KEY_ACTION.DRAG:
				break;
			case def.KEY_ACTION.RELEASE:
				break;
			}
		}
	}

	public override bool onPressed(int px, int py)
	{
		// Events a child consumes are not queued. Every other event is queued and reported as
		// handled.
		if (base.onPressed(px, py))
			return true;
		keyArray.Add(new _key(def.KEY_ACTION.PRESS, px, py));
		return true;
	}
	
	public override bool onDragged(int px, int py)
	{
		if (base.onDragged(px, py))
			return true;
		keyArray.Add(new _key(def.KEY_ACTION.DRAG, px, py));
		return true;
	}
	
	public override bool onReleased(int px, int py)
	{
		if (base.onReleased(px, py))
			return true;
		keyArray.Add(new _key(def.KEY_ACTION.RELEASE, px, py));
		return true;
	}
	#endregion
}
