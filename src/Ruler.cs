/*
 * Holds one player's stats, loaded from scene 100 of a TextFile by positional arguments 0 to 35.
 * It derives the title level and the level progress from def.LVUP_RULEREXP. setInfo turns the
 * remaining protection and training counts into absolute deadlines by adding each one, times 1000,
 * to the current system time.
 */
using UnityEngine;

public class Ruler
{
	public int RID,nType;
	public int nTotalAtk,nTotalDef,nAtkSuccess,nDefSuccess;
	public int nExp,nGold,nRP,nSirTitle,nRank,nMaxInven;
	public int nLeftTurn;
	public long nTimeNextTurn;
	public long nLeftProtection;
	public long nNotiQuest,nNotiMail,nLeftTrainingNoti,nNotiBattle,nNotiDailyQuest,nNotiMine;
	public int nStatus;
	public int nTRRoomCnt;
	public int nPurchased;
	public int nSortingType;
	public int nRankGrade;
	public int nReviewBonus;
	public int nBlockLvup;
	public int nPosting,nProtectTime;
	public int nLastSeasonRank;

	public int nFocusQuest = -99;

	public string strName;
	public string strUserName;

	public int nCardIndex;
	public bool bPurchased;

	public Texture2D texFace;

	int _nElroro;
	public int nElroro
	{
		get{ return _nElroro;}
		set{ _nElroro=value;}
	}
	int _nFame;
	public int nFame
	{
		get{ return _nFame;}
		set{ _nFame=value;}
	}

	public long tmLastTime;

	public bool[] bInstalledGame = new bool[2];

	public Ruler(){}

	public void setInfo( TextFile txt, bool bReadName )
	{
		// Indexed by nType, so only types 0 to 4 are valid; type 2 gives a card index of
		// 499+173=672.
		int[] nHelmets = {128,118,173,77,33};
		txt.readScene(100);

		RID				= txt.getIntArg(0);
		nType			= txt.getIntArg(1);
		nCardIndex		= 499 + nHelmets[nType];
		strName			= def.getStringRulerName(nType);

		nTotalAtk		= txt.getIntArg(2);
		nAtkSuccess		= txt.getIntArg(3);
		nTotalDef		= txt.getIntArg(4);
		nDefSuccess		= txt.getIntArg(5);
		nGold			= txt.getIntArg(6);
		nRP				= txt.getIntArg(7);
		nElroro		= txt.getIntArg(8);
		nLeftProtection	= txt.getLongArg(9);
		nStatus			= txt.getIntArg(10);
		nExp			= txt.getIntArg(11);
		nFame			= txt.getIntArg(12);
		nSirTitle		= txt.getIntArg(13);

		nMaxInven		= txt.getIntArg(14);
		nRank			= txt.getIntArg(15);
		nLeftTurn		= txt.getIntArg(16);
		nTimeNextTurn	= txt.getLongArg(17);
		nNotiQuest		= txt.getIntArg(18);
		nNotiMail		= txt.getIntArg(19);
		nLeftTrainingNoti	= txt.getLongArg(20);
		nTRRoomCnt		= txt.getIntArg(21);
		nPurchased		= txt.getIntArg(22);

		nNotiBattle		= txt.getIntArg(23);

		nSortingType	= txt.getIntArg(24);
		nRankGrade		= txt.getIntArg(25);

		nReviewBonus	= txt.getIntArg(26);
		nBlockLvup		= txt.getIntArg(27);

		nNotiDailyQuest	= txt.getIntArg(28);
		nPosting		= txt.getIntArg(29);
		bPurchased		= (txt.getIntArg(30)>0? true : false);
		nProtectTime	= txt.getIntArg(31);
		nLastSeasonRank	= txt.getIntArg(32);

		int nInstalledApp = txt.getIntArg(33);
		nFocusQuest		= txt.getIntArg(34);
		nNotiMine		= txt.getIntArg(35);

		// Bits 0 and 1 set the two installed flags. The array is never cleared here, so a flag set
		// by an earlier call stays true.
		if((nInstalledApp & 1)!=0)
			bInstalledGame[0]=true;

		if((nInstalledApp & 2)!=0)
			bInstalledGame[1]=true;
		
		// A rank grade of zero or below is stored as 1.
		if(nRankGrade<=0)
			nRankGrade=1;

		if(bReadName){			
			strUserName		= txt.readNextLine();
		}

		tmLastTime = def.getSystemTime();
		// Only positive values are converted: with now=5000 and a value of 3, the result is
		// 5000+3000=8000.
		if(nLeftTrainingNoti>0)
			nLeftTrainingNoti=tmLastTime+nLeftTrainingNoti*1000;
		if(nLeftProtection>0)
			nLeftProtection=tmLastTime+nLeftProtection*1000;
	}

	public void calcLevel()
	{
		int i;
		// Stops at the first threshold above nExp. With LVUP_RULEREXP[1]=100, LVUP_RULEREXP[2]=300
		// and nExp=150, i is 1; passing all five thresholds gives 5.
		for(i=0;i<5;i++)		
		{
			if(nExp < def.LVUP_RULEREXP[i+1]){
				break;
			}
		}
		nSirTitle=i;
	}

	public int calcNextLevelExpRate()
	{
		// A blocked level-up reports full progress; the block is read from MainApp.my, not from
		// this instance.
		if(MainApp.my.nBlockLvup>0)
			return 100;
		
		int i;
		for(i=0;i<5;i++)		
		{
			if(nExp < def.LVUP_RULEREXP[i+1]){
				break;
			}
		}
		
		// nBand is the current level and i becomes the previous one. At level 5 there is no next
		// threshold, so the method returns -1.
		int nBand = i--;
		if(nBand>4)
		{
			return -1;
		}
		
		// Progress is measured from the current level's threshold, or from 0 at level 0. With
		// thresholds 100 and 300 and nExp=150, the result is (150-100)*100/(300-100)=25.
		int nMin = (i>=0?def.LVUP_RULEREXP[i+1]:0 );
		int nNeedForNextLevel = def.LVUP_RULEREXP[nBand+1]-nMin;
		int nHave	= nExp - nMin;
		
		return (nHave*100 / nNeedForNextLevel);
	}	
}
