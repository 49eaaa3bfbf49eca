/*
 * Shows a dimmed popup dialog whose text, images and buttons come from a TextFile scene. setScene
 * reads the scene's integer arguments as pairs of sub-scene id and element kind, then draws each
 * sub-scene onto the popup layer. Buttons are numbered from 10; pressing one stores its index in
 * nSelected and advances the main scene by one.
 */
using System;
using UnityEngine;

public class CtrlTextBox : CtrlScene
{
	TextFile	txt;
	String		str;
	Image2D		bg;
	String[]	strR;
	//-----
	int txtCnt;
	float zBase=-20;
	public CtrlTextBox()
	{
	}
	public override void prepare (){
	}
	public override void release ()
	{
		Graphics2D.clear();
		base.release ();
	}
	public override void onPaint ()
	{
		Graphics2D.fillScreen(0x80000000);
		MainApp.change2PopLayer(Graphics2D.canvas);
		bg=cg.draw(IMG.BTNS,"ConfirmPopup",GameManager.cx,GameManager.cy,exPlane.Anchor.MidCenter);
		MainApp.change2PopLayer(bg);
		bg.setZ(-20);
		base.onPaint();
		procBtnNotification();
	}
	public void setNewText(TextFile txt, int nScene,String[] s){
		this.txt=txt;
		setScene(nScene);
	}
	public void setScene(int nScene)
	{
		txtCnt=0;
		txt.readScene(nScene);
		str=txt.readWholeSceneText();
		if(strR!=null){
			str=string.Format(str, strR);
			strR=null;
		}
		// The arguments are copied first because reading each sub-scene below replaces the file's
		// current arguments.
		int[] nArgs=new int[txt.nParamCount];
		for(int i=0;i<nArgs.Length;i++){
			nArgs[i]=txt.getIntArg(i);
		}
		//-----
		int nBtnCnt=0;
		for(int i=0;i<nArgs.Length;i+=2){
			txt.readScene(nArgs[i]);
			String s=txt.readWholeSceneText().TrimEnd('\r','\n');
			switch(nArgs[i+1]){
			case 0:
				MyDebug.Log("txt.getIntArg(0):"+txt.getIntArg(0));
				MyDebug.Log("txt.getIntArg(1):"+txt.getIntArg(1));
				// Each element gets a z 0.001 below the previous one, so the elements of one
				// dialog keep a fixed layering order.
				cg.drawString(txtCnt,s,txt.getIntArg(0),txt.getIntArg(1),exPlane.Anchor.TopCenter).setZ(zBase-=0.001f);
				MainApp.change2PopLayer(cg.txts[txtCnt]);
				txtCnt++;
				break;
			case 1:
				// Kind 1 is a button and kind 2 a plain image; both take the image sheet from
				// argument 2 of the sub-scene.
				Image2D imgBtn=new Image2D(txt.getIntArg(2),s.Trim());
				MainApp.change2PopLayer(imgBtn);
				imgBtn.setZ(zBase-=0.001f);
				CtrlButton btn=new CtrlButton(txt.getIntArg(0),txt.getIntArg(1),imgBtn);
				btn.setNotify(new CtrlNotify(this,10+nBtnCnt++));
				addChild(btn);
				break;
			case 2:
				Image2D img=cg.draw(txt.getIntArg(2),s,txt.getIntArg(0),txt.getIntArg(1));
				img.setZ(zBase-=0.001f);
				MainApp.change2PopLayer(img);
				break;
			}
		}
	}

	public override void procBtnNotification()
	{
		if(nNotificationID<0)return;
		//-----
		nSelected=(int)(nNotificationID-10);
		Ctrl.theMainApp.nScene++;
		nNotificationID=-1;
	}
}
