/*
 * Shows a modal info panel for one single-play stage over a dimmed screen: up to six hero
 * portraits, an opponent and player power line, two scene buttons and a reward icon. Pressing the
 * reward icon, or releasing on empty space, turns on bViewGetCard. That overlays a reward popup of
 * five card slots, built lazily inside onPaint and torn down by destroyGetCardInfo on the first
 * frame it is off. The imgs and txts arrays are slot tables shared by paint, teardown and release.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class CtrlSingleInfo : CtrlScene
{
	/// <summary>
	/// Slots 0-5 hold hero portraits. From IDX_GETCARDINFO on, slot 6 is the popup background, 7-11
	/// the check marks, 12-16 the card images and 17-21 the frames, so 6+11+4 = 21 is the last
	/// index.
	/// </summary>
	Image2D[] imgs=new Image2D[22];
	/// <summary>
	/// Slot 0 is the popup title; slots 1-5 are the reward labels under the five cards.
	/// </summary>
	MSFont[] txts=new MSFont[6];
	const int IDX_GETCARDINFO=6;
	public bool bViewGetCard;
	//-----
	int px=GameManager.cx-280;
	int py=5;
	//-----
	public CtrlSingleInfo()
	{
	}
	public override void prepare (){
		setBounds(px+36,py+49,481,406);
		//-----
		for(int	i=0;i<2;i++){
			CtrlButton	button;
			// The second button uses an alternate image on one app variant. Both buttons notify
			// 10+i, which procBtnNotification writes straight into the scene number.
			if(i==1 && def.isKakaoApp()){
				button=new CtrlButton(px+75+i*230,py+350,new Image2D(IMG.BTNS,"sbt_btnInfo10"));
			}else{
				button=new CtrlButton(px+75+i*230,py+350,new Image2D(IMG.BTNS,"sbt_btnInfo"+i));
			}
			button.setNotify(new CtrlNotify(this,10+i));
			addChild(button);
		}
		//-----
		for(int	i=0;i<6;i++){
			// A zero or negative entry leaves the slot null, and onPaint draws the no-reward text
			// there instead.
			if(Ctrl.theMainApp.nSingleGameInfo[i]>0)imgs[i]=new Image2D(Ctrl.theMSR.Get(1),Ctrl.theMainApp.nSingleGameInfo[i].ToString(),55,69);
		}
		//-----
		CtrlButton rewardBtn=new CtrlButton(px+480,py+55,new Image2D(IMG.BTNS,"single_rewardIcon"));
		rewardBtn.setNotify(new CtrlNotify(this,100));
		addChild(rewardBtn);
		//-----
		CtrlMainCmdBtn.bKeyLock=true;
	}
	public override void release()
	{
		CtrlMainCmdBtn.bKeyLock=false;
		//-----
		for(int i=0;i<imgs.Length;i++){
			if(imgs[i]!=null)imgs[i].destroy();
		}
		//-----
		for(int i=0;i<txts.Length;i++){
			if(txts[i]!=null)txts[i].destroy();
		}
		//-----
		base.release ();
	}
	public override void onPaint()
	{
		// The first argument of cg.drawString is a text slot id: 0-5 are names, 6-11 tactics, 12
		// the title and 17-18 the power lines, so these ranges must not overlap.
		cg.fillScreen(0x80000000);
		//-----
		cg.draw(-1,"sbt_0",px+36,py+49);
		//-----界面
		float   bx,by;
		for(int i=0;i<6;i++){
			bx=px+62+i*75;
			by=py+127;
			if(imgs[i]!=null){
				imgs[i].draw(bx,by);
				// Locales without wide characters shrink names and tactics by 6 points so they fit
				// the 75-pixel columns.
				if(Locale.isWideChar()){
					cg.drawString(i,Ctrl.theMainApp.strSingleGameHeroName[i],bx+26,by-5,exPlane.Anchor.BotCenter);
					cg.drawString(i+6,Ctrl.theMainApp.strSingleGameHeroTactics[i],bx+26,by+75,exPlane.Anchor.TopCenter);
				}else{
					cg.drawString(i,Ctrl.theMainApp.strSingleGameHeroName[i],bx+26,by-5,exPlane.Anchor.BotCenter).setFontSize(MSFont.DEFAULT_SIZE-6);
					cg.drawString(i+6,Ctrl.theMainApp.strSingleGameHeroTactics[i],bx+26,by+75,exPlane.Anchor.TopCenter).setFontSize(MSFont.DEFAULT_SIZE-6);
				}
			}else{
				cg.drawString(i,def.getString(defText.Type.NO_REWARD),bx+26,by-5,exPlane.Anchor.BotCenter);
			}
		}
		//-----
		cg.drawString(12,Ctrl.theMainApp.strSingleGameInfo[0],GameManager.cx-3,y+10,exPlane.Anchor.TopCenter).setColor(0xffffff00).setFontSize(MSFont.DEFAULT_SIZE+2);
		//-----
		by=y+193;
		cg.drawString(17,string.Format(def.getString(defText.Type.OP_TOTALPOWER),Ctrl.theMainApp.nSingleGamePower[0]),GameManager.cx,by,exPlane.Anchor.MidCenter).setColor(0xffffff00).setFontSize(MSFont.DEFAULT_SIZE+5);
		cg.drawString(18,string.Format(def.getString(defText.Type.MY_TOTALPOWER),Ctrl.theMainApp.nSingleGamePower[1]),GameManager.cx,by+82,exPlane.Anchor.MidCenter).setFontSize(MSFont.DEFAULT_SIZE+5);
		//-----
		base.onPaint();
		//-----获取界面
		if(bViewGetCard){
			int gx=GameManager.cx-300;
			int gy=GameManager.cy-195;
			//-----
			if(imgs[IDX_GETCARDINFO]==null){
				txts[0]=new MSFont(def.getString(defText.Type.SINGLE_REWARD));
				//-----
				imgs[IDX_GETCARDINFO]=new Image2D(3,"ConfirmPopup").forceSize(600,165);
			}
			imgs[IDX_GETCARDINFO].draw(gx,gy);
			txts[0].drawString(GameManager.cx,gy+10,exPlane.Anchor.TopCenter);
			//-----
			for(int i=0;i<5;i++){
				if(imgs[IDX_GETCARDINFO+6+i]==null){
					// A card with a positive value loads a sheet image named by that value plus a
					// fixed offset; otherwise a placeholder image is used.
					imgs[IDX_GETCARDINFO+6+i]=(Ctrl.theMainApp.nSingleAvailCard[i]>0)?new Image2D(Ctrl.theMSR.Get(1),(499+Ctrl.theMainApp.nSingleAvailCard[i]).ToString(),57,69):new Image2D(IMG.BTNS,"card_no");
				}
				if(imgs[IDX_GETCARDINFO+6+i]!=null)imgs[IDX_GETCARDINFO+6+i].draw(gx+40+1+i*115,gy+50);
				//-----
				if(imgs[IDX_GETCARDINFO+11+i]==null){
					imgs[IDX_GETCARDINFO+11+i]=new Image2D(IMG.BTNS,"rulerFrame").forceSize(72,-1);
				}
				imgs[IDX_GETCARDINFO+11+i].draw(gx+40+28.5f+i*115,gy+50+1+45,exPlane.Anchor.MidCenter);
				//-----
				if(imgs[IDX_GETCARDINFO+1+i]==null){
					// Check marks exist only for cards whose nSingleGetCard entry is positive, so
					// these slots may stay null.
					if(Ctrl.theMainApp.nSingleGetCard[i]>0) imgs[IDX_GETCARDINFO+1+i]=new Image2D(IMG.BTNS,"Sell_Check").setColor(Color.yellow); 
				}
				if(imgs[IDX_GETCARDINFO+1+i]!=null)imgs[IDX_GETCARDINFO+1+i].draw(gx+40+i*115,gy+50);
				//-----
				if(txts[1+i]==null){
					txts[1+i]=new MSFont(Ctrl.theMainApp.strSingleGameReward[i]);
				}
				txts[1+i].drawString(gx+28+40+i*115,gy+50+85,exPlane.Anchor.TopCenter);
			}
		}else{
			// Runs on every frame while the popup is hidden; once all slots are null it does
			// nothing.
			destroyGetCardInfo();
		}
		procBtnNotification();
	}
	void destroyGetCardInfo(){
		// Starts at IDX_GETCARDINFO so the hero portraits in slots 0-5 survive closing the popup.
		for(int i=IDX_GETCARDINFO;i<imgs.Length;i++){
			if(imgs[i]!=null){
				imgs[i].destroy();imgs[i]=null;
			}
		}
		//-----
		for(int i=0;i<txts.Length;i++){
			if(txts[i]!=null){
				txts[i].destroy();txts[i]=null;
			}
		}
	}
	public override bool onPressed (int px, int py){
		// Presses are swallowed while the popup is up, so the buttons underneath do not react.
		if(bViewGetCard)return false;
		return base.onPressed(px, py);
	}
	public override bool onReleased (int px, int py){
		// Any release closes the popup and returns false, so the release is not counted as
		// handled.
		if(bViewGetCard){
			bViewGetCard=false;
			return false;
		}
		// A release that no child button took opens the popup (it was closed on this path) and
		// plays a sound.
		if(base.onReleased(px,py)==false){
			bViewGetCard=!bViewGetCard;
			if(bViewGetCard)Ctrl.theSoundMgr.playFX(19);
		}
		return true;
	}
	public override void procBtnNotification()
	{
		if(nNotificationID<0)return;
		if(nNotificationID==100){
			bViewGetCard=true;
		}else{
			Ctrl.theMainApp.nScene=nNotificationID;
		}
		nNotificationID=-1;
	}
}
