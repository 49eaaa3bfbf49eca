/*
 * Draws the single-play stage map for one of two chapters of up to 50 stages, placing star ratings
 * and markers at positions read from the SingleStage text file. The first tap on a reachable stage
 * moves the pulsing selection marker there. A second tap on the same stage sends a server info
 * request and sets the static bRecv. The static bRecvStageInfo makes the next onPaint open a
 * CtrlSingleInfo child, and a tap outside that child sets bClose so the following paint removes
 * it.
 */
using UnityEngine;

public class CtrlSinglePlay : CtrlScene
{
	public static int nSavedStage=0;
	int[] nStagePos=new int[100];
	Image2D[] imgs=new Image2D[2];
	Image2D[] imgStar=new Image2D[50];
	int orgLastStage;
	public int nChapter=0;
	public int nLastChapter=0;
	int nCur;
	int nLast;
	int nLastStage;
	int nStageCnt;
	int nStart;
	float tm;

	//-----
	bool bClose;
	
	public static bool bRecvStageInfo;

	//-----
	CtrlSingleInfo ctrlInfo;
	
	public static bool bRecv;
	
	//-----
	public CtrlSinglePlay()
	{
	}
	public override void prepare (){
		setBounds(0,0,GameManager.ASW,GameManager.ASH);
		//-----
		orgLastStage=Ctrl.theMainApp.nSingleStage;
		//-----
		if(orgLastStage>=100){
			nLastStage=nCur=nLast=49;
		}else{
			nLastStage=nCur=nLast=orgLastStage%50;
		}
		//-----
		if(orgLastStage==0){
			nChapter=0;
		}else{
			nChapter=orgLastStage/50;
			//-----
			//如果通到SINGLE游戏的最后，那么显示第2张相片
			if(nChapter>1)nChapter=1;
		}
		nLastChapter=nChapter;
		//-----
		_prepare();
		//--------------------
		Ctrl.theMainApp.LoadTutorial(10);
	}
	public void _prepare ()
	{
		Ctrl.theText.open("SingleStage");
		nStart=nChapter*50;
		nStageCnt=0;
		// Each scene of the file holds one stage's x,y pair. Reading stops at the first missing
		// scene, and nStagePos has room for 50 pairs.
		while(Ctrl.theText.readScene(nStageCnt)){
			nStagePos[nStageCnt*2]=Ctrl.theText.getIntArg(0);
			nStagePos[nStageCnt*2+1]=Ctrl.theText.getIntArg(1);
		//-----
			imgStar[nStageCnt]=new Image2D(IMG.BTNS,"3star_1");
			nStageCnt++;
		}
		//-----
		imgs[0]=new Image2D(IMG.BTNS,"sbt_clear");
		imgs[1]=new Image2D(IMG.BTNS,"sbt_point");
		//-----
		for(int i=0;i<nStageCnt && i+nStart <=orgLastStage;i++){
			imgStar[i].setTexture(IMG.BTNS,"3star_"+(1+Ctrl.theMainApp.nSingleStageStar[i+nStart]));
		}
		//-----向左右滑动的箭头图像
		for(int i=0;i<2;i++){
			//-----
			if(i==0 && nChapter==0 || i==1 && nChapter==1){
				continue;
			}
			//-----
			CtrlButton	button=new CtrlButton(15+i*(GameManager.ASW-70),GameManager.cy-60,new Image2D("P/sg_arrow"+i));
			button.setNotify(new CtrlNotify(this,20+i));
			addChild(button);
		}
	}
	public override void release()
	{
		_release();
		base.release ();
	}
	public void _release ()
	{
		if(ctrlInfo!=null)ctrlInfo.release();
		for(int i=0;i<imgs.Length;i++){
			if(imgs[i]!=null)imgs[i].destroy();
		}
		for(int i=0;i<imgStar.Length;i++){
			if(imgStar[i]!=null)imgStar[i].destroy();
		}
		removeAllChild();
	}
	public override void onPaint()
	{
		Ctrl.theMainApp.drawBG(3+nChapter);
		Ctrl.theMainApp.drawUserStatus(ref cg,GameManager.cx-97,5,1,0);
		//-----星图像
		for(int i=0;i<nStageCnt;i++){
			// The stars of every tenth stage sit 30 pixels below its point instead of 15.
			imgStar[i].draw(nStagePos[i*2]-2,nStagePos[i*2+1]+((i%10==9)?30:15),exPlane.Anchor.MidCenter);
		}
		//-----
		tm+=Time.deltaTime*5;
		imgs[1].setAlpha(Mathf.Sin(tm));
		//-----如果当前章节不是显示的章节，
		//则隐藏进度标记的图像。否则将造成闪缩
		if(nLastChapter!=nChapter){
			imgs[0].hide();
			imgs[1].hide();
		}else{
			// imgs[0] marks the progress stage and imgs[1] the selected stage.
			imgs[0].draw(nStagePos[nLastStage*2]+5,nStagePos[nLastStage*2+1]-9,exPlane.Anchor.MidCenter);
			imgs[1].draw(nStagePos[nCur*2],nStagePos[nCur*2+1],exPlane.Anchor.MidCenter);
		}
		//-----
		if(bRecvStageInfo){
			ctrlInfo=new CtrlSingleInfo();
			ctrlInfo.prepare();
			addChild(ctrlInfo);
		
			bRecvStageInfo=false;
		}
		//-----
		if(bClose){
			removeChild(ctrlInfo);
			ctrlInfo=null;
			//-----
			bClose=false;
		}
		base.onPaint();
		//-----
		procBtnNotification();
	}
	public override void procBtnNotification()
	{
		if(nNotificationID<0)return;
		//-----
		switch(nNotificationID){
		case 20:
			nChapter--;
			// The whole chapter is rebuilt: _release also removes all children, and _prepare adds
			// the arrows again.
			_release();
			_prepare();
			break;
		case 21:
			nChapter++;
			_release();
			_prepare();
			break;
		default:
			Ctrl.theMainApp.nScene=nNotificationID;
			break;
		}
		//-----
		nNotificationID=-1;
	}
	public override bool onReleased(int px, int py){
		// Input is ignored while a stage info request is in flight.
		if(bRecv)return false;
		//-----
		if(ctrlInfo!=null){
			// A tap outside the info panel closes it only when its reward popup is not showing.
			// The removal itself happens on the next paint.
			if(!ctrlInfo.inBound(px,py) && !ctrlInfo.bViewGetCard){
				bClose=true;
				return false;
			}
			return base.onReleased(px, py);
		}

		for(int i=0;i<50;i++){
			if(Ext.getLength(px,py,nStagePos[i*2],nStagePos[i*2+1])<20){
				// Stages beyond the saved progress cannot be selected.
				if(orgLastStage>=i+nStart){
					nLastChapter=nChapter;
					nLast=nCur;
					nCur=i;
					tm=0;
				}
				break;
			}
		}
		MyDebug.Log(">>>>>>>>>>nLast:"+nLast+",nCur:"+nCur);
		//-----
		if(nLast==nCur && orgLastStage>=nCur+nStart && nCur!=10000 && Ext.getLength(px,py,nStagePos[nCur*2],nStagePos[nCur*2+1])<20){
			//----- 
			Ctrl.theMainApp.SVR_ReqInfo(MainApp.ReqInfo.SINGLEGAMEINFO2,MainApp.my.nType*50+nCur+nStart*5);	
			nSavedStage=nCur+nStart;
			bRecv=true;
			return true;
		}
		return base.onReleased (px, py);	
	}
}
