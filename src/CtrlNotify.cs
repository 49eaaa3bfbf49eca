/*
 * Carries a button id from a child control to its parent's btnNotified; with no parent,
 * ctrlNotified does nothing.
 */
using UnityEngine;

public class CtrlNotify {

	public long	btnID;
	private Ctrl	parentCtrl	= null;
	
	public CtrlNotify( Ctrl ctrl, long id )
	{
		parentCtrl	= ctrl;
		btnID		= id;
	}
	
	public void ctrlNotified()
	{
		if( parentCtrl != null )
			parentCtrl.btnNotified( btnID );
	}
	
}
