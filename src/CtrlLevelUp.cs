/*
 * Shows the level-up screen: a message image chosen by the player's title over a scaled-in
 * background. Five particle effects replay at random positions after random delays. Any release
 * moves the main app on one scene.
 */
using System;

//Draw UI Class
public class CtrlLevelUp : CtrlScene
{	
	private const int MAX_EFF = 5;
	private Image2D imgMsg = null;	
	private EffectParticle[] eff = new EffectParticle[MAX_EFF];
	private float[] effDelay = new float[MAX_EFF];
	//-------------------------
	public CtrlLevelUp() { }
	~CtrlLevelUp() {}
	//-----------------------------------------
	public override void prepare()
	{
		setBounds(GameManager.cx-250, 62, 499, 389);
		
		// The image index is the title minus one, so title 1 loads "massage0".
		imgMsg = new Image2D(Ctrl.theMSR.Get(2), "massage" + (MainApp.my.nSirTitle - 1));
		for(int i=0; i<eff.Length; i++)
		{
			eff[i] = new EffectParticle("LevelUp");
			effDelay[i] = UnityEngine.Random.Range(0.5f, 1.5f);
			// Random.Range on ints excludes its maximum, so x falls between cx-299 and cx+300; y
			// falls inside this control's height.
			eff[i].setPosition(GameManager.cx-UnityEngine.Random.Range(-300, 300), UnityEngine.Random.Range(y, y+h));
		}
		Ctrl.theMainApp.bDisplayTuto = false;
		// The tutorial display flag is turned off and saved to the configuration straight away.
		Ctrl.theMainApp.saveConfiguration();		
		initScale(new Image2D("P/LvUp_back"), 0.5f, 200L);
    }	
	//-----------------------------------------
	public override void release()
	{					
		for(int i=0; i<eff.Length; i++)
		{
			if(eff[i] != null) eff[i].destroy(); eff[i] = null;
		}		
		if(imgMsg != null) imgMsg.destroy();
		imgMsg = null;
		base.release();
	}
    //--------------------------------------------------
    public override void onPaint()
	{	
		///////////////////////////////////////////////////
		Ctrl.theMainApp.drawBG(0);
		///////////////////////////////////////////////////						
		if(bPrepare)
		{
			imgMsg.draw(GameManager.cx, GameManager.cy-30, exPlane.Anchor.MidCenter);			
			for(int i=0; i<eff.Length; i++)
			{
				effDelay[i] -= UnityEngine.Time.deltaTime;
				// An effect restarts only after it has stopped or been hidden and its delay has
				// fallen below zero. It then plays at a new random spot with a fresh delay of 0.5
				// to 1.5 seconds.
				if(eff[i].isPlay() == false || eff[i].isShow() == false)
				{
					if(effDelay[i] < 0)
					{
						effDelay[i] = UnityEngine.Random.Range(0.5f, 1.5f);
						eff[i].setPosition(GameManager.cx-UnityEngine.Random.Range(-300, 300), UnityEngine.Random.Range(y, y+h));
						eff[i].play();						
					}	
				}
			}
		}
		///////////////////////////////////////////////////
		base.onPaint();
		procBtnNotification();		
		///////////////////////////////////////////////////
	}
	//--------------------------------------------------
    public override bool onReleased(int px, int py)
	{		
		// Any release anywhere advances the scene, with no check of position.
		Ctrl.theMainApp.nScene++;
		return true;
	}
}
