/*
 * Represents one training slot in the CtrlTraining screen, either an empty frame or a hero card
 * with a countdown. The constructor registers three hidden buttons on the parent. drawCard, called
 * every frame, shows buttons 0-1 and the remaining time while training runs. Once time runs out it
 * shows button 2, a done image and a particle effect. hide and destroy clear what drawCard showed
 * or created.
 */
using System;
using UnityEngine;

public class _Trainer{
	//-----
	long 	_nIndex;	//教练房位置
	long	_nID;		//教练数据Id
	long	_nTrainingCard;
	long	_nTrainingLeftTime;
	//-----
	public int x;
	public int y;
	//-----修练对象
	public HeroCardS hc;
	//-----
	Image2D[] img=new Image2D[3];
	MSFont[] txt=new MSFont[2];
	CtrlButton[] btns=new CtrlButton[3];
	EffectParticle eff;
	//-----
	CtrlTraining parent;
	//-----教练开始修炼的时间
	long tm;
	public long 	nLeftTime;
	//-------------
	// Type 추가. 초보, 전문
	public _Trainer(int idx,int x,int y,CtrlTraining parent,HeroCardS hc,long id,long cardId,long leftTime, int nType){
		this.parent=parent;
		this.hc=hc;
		this.x=x;
		this.y=y;
		nIndex=idx;
		nID=id;
		nTrainingCard=cardId;
		nTrainingLeftTime=leftTime;
		if(hc!=null){
			MyDebug.Log ("[DEBUG] _Trainer >> nTrainingLeftTime:"+nTrainingLeftTime);
			hc.setScale(0.85f);
			txt[0]=new MSFont("");
			txt[1]=new MSFont(def.getString((defText.Type)(181 + nType))); // 181 : NEW, 182: EXPERT
			img[0]=new Image2D(IMG.BTNS,"tr_do");
			img[1]=new Image2D(IMG.BTNS,"tr_done");
		}else{
			img[0]=new Image2D(IMG.BTNS,"tr_empty");
		}
		//-----
		int[] bval=new int[]{15,220,5,270,5,270};
		for (int i=0;i<btns.Length;i++){
			btns[i] = new CtrlButton(x+bval[i*2],y+bval[i*2+1],new Image2D(IMG.BTNS,"tr_button"+i));
			// Ids encode slot and button; for example, slot 2 button 1 gives 10201. hide looks the
			// buttons up with the same formula.
			btns[i].setNotify(new CtrlNotify(parent,10000 + idx * 100 + i));
			btns[i].bVisible=false;
			parent.addChild(btns[i]);
		}
		//-----
		tm=def.getSystemTime();
	}
	

	public long nIndex{
		set
		{
			_nIndex=value;
		}
		get
		{
			return _nIndex;
		}
	}
	public long nID{
		get
		{
			return _nID;
		}
		set
		{
			_nID = value;
		}
	}
	
	public long nTrainingCard{
		get
		{
			return _nTrainingCard;
		}
		set
		{
			_nTrainingCard=value;
		}
	}
	
	public long nTrainingLeftTime{
		get
		{
			return _nTrainingLeftTime;
		}
		set
		{
			_nTrainingLeftTime=value;
		}
	}
	public void destroy()
	{
		if(eff != null) eff.destroy();
		eff=null;
		if(hc!=null)hc.destroy();
		hc=null;
		//-----
		for(int i=0;i<img.Length;i++){
			if(img[i]!=null)img[i].destroy();
			img[i]=null;
		}
		//-----
		for(int i=0;i<txt.Length;i++){
			if(txt[i]!=null)txt[i].destroy();
			txt[i]=null;
		}
	}
	public void drawCard(){
		if(hc!=null){
			hc._draw(x,y);
			//-----연습 남은 시간이 이상의 경우
			if(nTrainingLeftTime>0){
				btns[0].bVisible=true;
				btns[1].bVisible=true;
				btns[2].bVisible=false;
				//-----
				img[0].draw(x,y+100);
				img[1].hide();
				// Example: with 120 left at construction and an elapsed value of 30 after dividing
				// by 1000, nLeftTime becomes 90.
				long delta=(def.getSystemTime()-tm)/1000;    // 1초 마다 갱신
				long left=0;
				nLeftTime=left=nTrainingLeftTime-delta;
				if(left>0){
					txt[0].drawString(Ext.drawTime(left),x+80,y+120,exPlane.Anchor.TopCenter).setColor(0xffffff00).setFontSize(MSFont.DEFAULT_SIZE+3);
					txt[1].drawString(x+80,y+90,exPlane.Anchor.TopCenter).setFontSize(MSFont.DEFAULT_SIZE-3);
				}else{
					// Zeroing the stored time switches the next frame to the finished branch.
					nTrainingLeftTime=0;
				}
			}else{
				btns[0].bVisible=false;
				btns[1].bVisible=false;
				btns[2].bVisible=true;
				//-----
				img[0].hide();
				img[1].draw(x,y+100);
				//---
				if(eff == null)
				{
					eff = new EffectParticle("Training");
					eff.setPosition(x + 80, y + 120);
					eff.play();
				}

				if(txt[0]!=null)txt[0].hide();
				if(txt[1]!=null)txt[1].hide();
			}
		}else{
			// Empty slots have only img[0], the empty frame, drawn slightly offset.
			img[0].draw(x-5,y+10);
		}
	}
	public void hide(){
		if(hc!=null){
			for(int i=0;i<btns.Length;i++){
				btns[i].bVisible=false;
			}
			hc.hide();
			for(int i=0;i<3;i++){
				// Also hides the buttons through the parent, found by the same id formula using
				// nIndex.
				Ctrl bt = parent.getChildByID(10000 + nIndex * 100 + i);
				if(bt!=null)((CtrlButton)bt).hide();
			}
		}
		//-----
		for(int i=0;i<txt.Length;i++){
			if(txt[i]!=null)txt[i].hide();
		}
		//-----
		for(int i=0;i<img.Length;i++){
			if(img[i]!=null)img[i].hide();
		}
		//-----
		if(eff != null) eff.hide();
	}
}
