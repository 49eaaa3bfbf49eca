/*
 * Holds one hero's card data: a fixed 22-slot integer attribute array indexed by the constants
 * below, plus name, tactics, description and battle-time values. A card is filled either from
 * server text through the TextFile constructor and the bool _setText overload, or from a
 * dictionary scene through the int overload. The bool path ends with initHP, which derives HP and
 * attack from combat power and total strength. Getters add bonus slots to base stats, and
 * getCombatPower adds the over-level bonus and an optional 5% raise. Nested comparers provide sort
 * orders by stat, level, grade, training, combat power or creation date.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

//각 영웅당 한개씩 갖는 모델.
public class HeroCard : IComparable<HeroCard> {
	//속성인덱스
	const int ISRULER = 0,	//군주여부
		TYPE = 1,	//Type
		LV = 2,		//Level
		S = 3,		//STR
		SB = 4,		//STR ADD
		I = 5,		//INT
		IB = 6,		//INT ADD	
		C = 7,		//CHARM
		CB = 8,		//CHARM ADD
		GRADE = 9,	//Grade
		COMBATPOWER = 10, //병력
		SELTACTICS = 11, //계략
		ENTRY = 12, //임관여부
		EXP = 13,	//현재 경험치.
		NEXTLVEXP = 14, //다음 레벨업에 필요한 경험치
		ACCEXP = 15,		//누적 경험치
		ISTRAIN = 16,	//수련중인가.
		TRAINLV = 17,	//수련을 몇번했느냐.
		AFFINITY = 18,	//본치와 랜덤치.
		GUARDER = 19,	//수비대임명여부.
		OVER_LV = 20,	//자체 강화여부.
		ADD_CP = 21	//자체 강화 증가병력 적용 여부
		;

	long _uid;	//아이디.
	int _heroID;
	public string strName;	//이름.
	public string strCreated;  //만들어진날짜.
	public int[] arrTactics;	//계략
	public string strDescription;
	public bool bMaterial;	//카드중 하나는 이게 참.
	public bool bUsedTactics; //한번 사용한 계략을 또 사용하느냐?
	public int nPassiveIconCount;
	/// <summary>
	/// nPassiveIcon and nPassiveIconScale are parallel arrays; only the first nPassiveIconCount
	/// entries are live, and both loaders reset the count to zero.
	/// </summary>
	public int[] nPassiveIcon = new int[16];
	public float[] nPassiveIconScale = new float[16];
	/// <summary>
	/// The slot count must stay at 22 so every index constant up to ADD_CP fits; the server loader
	/// fills slots in order from consecutive integer args, so this order must match the server line
	/// layout.
	/// </summary>
	private int[] attribute = new int[22];

	
    //배틀용 변수
    public int nOrgAtkPower;
	public int nAtkPower; //원래 공격치에 비례한 공격치.
	public int nHP;
	public int nLeftHP;
	public int nKeepHP; //치명적인공격에서 생존할때, 0이 되기 전의 체력을 기억해두었다가 최대한 이 체력만큼 회복한다. 
	public int nTacticsRndValue;
	public int nTacticsAtkRate = 100;

	public HeroCard () {}

	/// <summary>
	/// Reads the UID from the first long arg, then loads the rest through the server overload with
	/// bRnd false, so the line after the attributes is kept as the creation date.
	/// </summary>
	public HeroCard(TextFile txt) {
		UID = txt.getLongArg(0);
		_setText(txt, false);
		this.initHP();	//처음 할당된 공격력 저장해두기.
	}
	/// <summary>
	/// Copies ids, name, tactics, every attribute slot and the description; tactics go into a new
	/// array, so changing the copy's tactics leaves c untouched. A null c leaves a default card,
	/// and HP and attack are recomputed from the copied stats.
	/// </summary>
	public HeroCard(HeroCard c) {
		if(c==null) return;
		this.nPassiveIconCount = 0;
		this.UID = c.UID;
		this.heroID = c.heroID;
		this.strName = c.strName;
		this.arrTactics = new int[c.arrTactics.Length];
		for(int i=0;i<c.arrTactics.Length;i++)
			this.arrTactics[i] = c.arrTactics[i];
		for (int i = 0; i < c.attribute.Length; i++)
			this.attribute[i] = c.attribute[i];
		this.strDescription = c.strDescription;
		this.initHP();	//처음 할당된 공격력 저장해두기.
	}

	public long UID
	{
		get { return _uid; }
		set { _uid = value; }
	}
	public int heroID
	{
		get { return _heroID; }
		set { _heroID = value; }
	}

	//sutra용 데이터
	public void _setText(TextFile txt, int i) {
		this.nPassiveIconCount = 0;
		this.heroID = 500+i;	//실제 모델만 달라지고 나머지는 공란.
		this.strName = txt.readNextLine();
		this.attribute[S] = txt.getIntArg(0);
		this.attribute[I] = txt.getIntArg(1);
		this.attribute[C] = txt.getIntArg(2);
		this.attribute[GRADE] = txt.getIntArg(3);
		// Width passed to Ext.addLineFeed: 30 by default, 48 (30 × 1.6) for locale 1 and 22 for
		// locale 2.
		float division = 30f;

		switch (Locale.getLocale()) {
		case 1: division *= 1.6f; break;
		case 2: division = 22f; break;
		}

		//영웅설명
		this.strDescription = string.Format(def.getString(defText.Type.HERO_DSCRT_NAME),
			this.strName, this.attribute[GRADE]) + "\n"
			+ string.Format(def.getString(defText.Type.BASE_ABILITY),
			this.attribute[S], this.attribute[I], this.attribute[C])
			+ "\n" + Ext.addLineFeed(txt.readNextLine()+"\n\n", (int)(division)) 
			+ Ext.addLineFeed(txt.readWholeSceneText(), (int)(division));
	}
	//서버 데이터 set
	public void _setText (TextFile txt, bool bRnd) {
		this.nPassiveIconCount = 0;
		// heroID is 499 plus integer arg 1, so an arg of 1 gives 500; the bRnd branch below
		// subtracts 500 again to find the dictionary entry.
		this.heroID = 499 + txt.getIntArg(1);
		// Slot i comes from integer arg i + 2, so args 0 and 1 (the UID and the hero id offset)
		// are skipped.
		for (int i = 0; i < this.attribute.Length; i++)
			this.attribute[i] = txt.getIntArg(i + 2);

		//case) 나중에 랜덤, 혹은 서버에서 영웅생성(새로운 영웅이 로딩되어야할때만. 받으면). 그냥 로컬에서 만들었을때는 0, 서버에서는 1받음.
		if (bRnd) nTacticsRndValue = int.Parse(txt.readNextLine().Trim());	
		else this.strCreated = txt.readNextLine();	
		this.strName = txt.readNextLine();
		string tacticsName = txt.readNextLine();
		// The first comma field is dropped and the rest are looked up by name, so "x,A,B" yields
		// two tactics; a line without commas yields none, and an unknown name becomes -1.
		string[] arr = Regex.Split(tacticsName, ",");
		this.arrTactics = new int[arr.Length-1];
		for (int i = 0; i < this.arrTactics.Length; i++)
			this.arrTactics[i] = this.findTacticsName(arr[i+1]);

		if (bRnd) {
			// For example, heroID 650 gives idx 150, so the name is read from file DN_DicHero1 at
			// scene 1150; if the scene is missing, the server name stays.
			int idx = heroID - 500;
			TextFile sub_txt = Ext.readDownTextFile("DN_DicHero" + (idx / 100), true);
			if (sub_txt.readScene(1000 + idx)) 
				this.strName = sub_txt.readNextLine(); //실제 영웅이름 얻기.
		}
		this.initHP();
	}

	public void initHP( ) {
		// Current and max HP both start at effective combat power, and attack is HP times total
		// strength over 200; e.g. 10000 HP with 60 strength gives 3000. nOrgAtkPower keeps that
		// starting attack.
		this.nHP = this.nLeftHP = this.getCombatPower();
		this.nOrgAtkPower = this.nAtkPower = (int)(this.nHP * (this.getSA()/200f));	//공격치
	}
	//영웅계략 이름으로, 계략인덱스 찾기.
	private int findTacticsName (string s) {
		// Scans every row of defText.txtTactics, skipping column 0, and returns the column index
		// minus one of the first trimmed match, so a match in column 1 gives 0; no match gives -1.
		for (int i = 0; i < defText.txtTactics.GetLength(0); i++) {
			for (int j = 1; j < defText.txtTactics.GetLength(1); j++)
				if (defText.txtTactics [i, j] == s.Trim ()) return j-1;
		}
		return -1;
	}


	public void setEntry (int n)	{ this.attribute[ENTRY] = n; }
	public void setCType (int n) { this.attribute[TYPE] = n; }
	public void setSelTactics (int n) { this.attribute[SELTACTICS] = n; }
	public void setExp (int n)	{ this.attribute[EXP] = n; }
	public void setNextLvExp (int n) { this.attribute[NEXTLVEXP] = n; }
	public void setAccExp (int n) { this.attribute[ACCEXP] = n; }
	public void setLv (int n) { this.attribute[LV] = n; }
	public void setCombatPower (int n) { this.attribute[COMBATPOWER] = n; }
	public void setIsTraining (int n) { this.attribute[ISTRAIN] = n; }
	public void setTrainingLv (int n) { this.attribute[TRAINLV] = n; }
	public void setGuarder (int n) { this.attribute[GUARDER] = n; }
	public void setOverLv (int n) { this.attribute[OVER_LV] = n; }

	public void setIB (int n) { this.attribute[IB] = n; }
	public void setSB (int n) { this.attribute[SB] = n; }
	public void setCB (int n) { this.attribute[CB] = n; }
	/// <summary>
	/// Bonus stats accumulate here without rerunning initHP, so HP and attack keep their earlier
	/// values until initHP is called.
	/// </summary>
	public void addIB (int n) { this.attribute[IB] += n; }
	public void addSB (int n) { this.attribute[SB] += n; }
	public void addCB (int n) { this.attribute[CB] += n; }

	public int CompareTo (HeroCard h) {	//이름으로 정렬위해.
		return this.strName.CompareTo (h.strName);
	}

	public bool isMaxLevel () {
		// A ruler is at max only at exactly level 5; other heroes cap at (nSirTitle + 1) * 4 - 1
		// from the player's title, e.g. title 0 caps at 3 and title 2 at 11.
		if (this.getIsRuler())
			return this.getLV() == 5;	//군주
		int lv = (MainApp.my.nSirTitle + 1) * 4 - 1;
		return lv <= this.getLV();
	}
	
	public bool isMaxTraining () { return attribute[TRAINLV] >= def.MAX_TR_LV; }
    public int totalStat() { return this.getSA() + this.getIA() + this.getCA(); }
	/// <summary>
	/// Over-level bonus troops: 30000 per over level for grade 5, 15000 for grade 4, and zero for
	/// other grades or when no over level is set; e.g. grade 4 at over level 2 adds 30000.
	/// </summary>
	public int calcOverPower () {
		if (this.attribute[OVER_LV]>0) {
			switch(this.attribute[GRADE]) {
			case 5: return (this.attribute[OVER_LV] * 30000);
			case 4: return (this.attribute[OVER_LV] * 15000);
			}
		}
		return 0;
	}
	/// <summary>
	/// Ruler only when the slot holds exactly 1.
	/// </summary>
	public bool getIsRuler () { return attribute[ISRULER] == 1; }

	public int getS () { return attribute [S]; }
	public int getI () { return attribute [I]; }
	public int getC () { return attribute [C]; }

	//보정치까지 합친 능력치.
	public int getSB () { return attribute [SB]; }
	public int getIB () { return attribute [IB]; }
	public int getCB () { return attribute [CB]; }
	/// <summary>
	/// Totals add the bonus slot to the base stat; these totals drive attack, status text and stat
	/// sorting.
	/// </summary>
	public int getSA () { return attribute [S] + attribute [SB]; }
	public int getIA () { return attribute [I] + attribute [IB]; }
	public int getCA () { return attribute [C] + attribute [CB]; }
	public int getCType () { return attribute [TYPE]; }
	public int getAffinity () { return attribute [AFFINITY]; }
	public int getGrade () { return attribute [GRADE]; }
	public int getLV () { return attribute [LV]; }
	public int getCombatPower () { 
		// Base plus over-level bonus, then raised 5% with integer truncation when ADD_CP is set;
		// e.g. 10000 + 30000 = 40000 becomes 42000.
		int cp = attribute [COMBATPOWER] + calcOverPower();
		if (attribute[ADD_CP]>0) cp = (cp * 105) / 100;
		return cp;
	}
	public int getSelTactics () { return attribute [SELTACTICS]; }
	public int getCurExp () { return attribute [EXP]; }
	public int getNextLvExp () { return attribute [NEXTLVEXP]; }
	public int getAccExp () { return attribute [ACCEXP]; }
	public int getEntry () { return attribute [ENTRY]; }
	public int getIsTraining () { return attribute [ISTRAIN]; }
	public int getTrainingLv () { return attribute [TRAINLV]; }
	public int getGuarder () { return attribute [GUARDER]; }
	public int getOverLv () { return attribute [OVER_LV]; }

	//정렬용
	public static IComparer<HeroCard> sortStr()	{ return new CardSortStr (); }
	public static IComparer<HeroCard> sortStrAsc() { return new CardSortStrAsc (); }
	public static IComparer<HeroCard> sortInt()	{ return new CardSortInt (); }
	public static IComparer<HeroCard> sortIntAsc() { return new CardSortIntAsc (); }
	public static IComparer<HeroCard> sortCharm() { return new CardSortCharm (); }
	public static IComparer<HeroCard> sortCharmAsc() { return new CardSortCharmAsc (); }
	public static IComparer<HeroCard> sortNameDesc() { return new CardSortNameDesc (); }
	public static IComparer<HeroCard> sortLv() { return new CardSortLv (); }
	public static IComparer<HeroCard> sortLvAsc() { return new CardSortLvAsc (); }
	public static IComparer<HeroCard> sortGrade() { return new CardSortGrade (); }
	public static IComparer<HeroCard> sortGradeAsc() { return new CardSortGradeAsc (); }
	public static IComparer<HeroCard> sortAttackPower() { return new CardSortAttackPower (); }
	public static IComparer<HeroCard> sortAttackPowerAsc() { return new CardSortAttackPowerAsc (); }

	public static IComparer<HeroCard> sortTrainingLv() { return new CardSortTrainingLv (); }
	public static IComparer<HeroCard> sortTrainingLvAsc() { return new CardSortTrainingLvAsc (); }
	public static IComparer<HeroCard> sortCreated() { return new CardSortCreated (); }
	public static IComparer<HeroCard> sortCreatedAsc() { return new CardSortCreatedAsc (); }

	/// <summary>
	/// Comparers without the Asc suffix put the lowest value first; the Asc ones invert both tests
	/// and put the highest first. Ties return 0, so their order follows the sort algorithm.
	/// </summary>
	class CardSortStr : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			if (a.getSA () < b.getSA ()) return -1;
			if (a.getSA () > b.getSA ()) return 1;
			return 0;
		}
	};
	class CardSortStrAsc : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			if (a.getSA () > b.getSA ()) return -1;
			if (a.getSA () < b.getSA ()) return 1;
			return 0;
		}
	};
	class CardSortInt : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			if (a.getIA () < b.getIA ()) return -1;
			if (a.getIA () > b.getIA ()) return 1;
			return 0;
		}
	};
	class CardSortIntAsc : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			if (a.getIA () > b.getIA ()) return -1;
			if (a.getIA () < b.getIA ()) return 1;
			return 0;
		}
	};
	class CardSortCharm : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			if (a.getCA () < b.getCA ()) return -1;
			if (a.getCA () > b.getCA ()) return 1;
			return 0;
		}
	};
	class CardSortCharmAsc : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			if (a.getCA () > b.getCA ()) return -1;
			if (a.getCA () < b.getCA ()) return 1;
			return 0;
		}
	};
	/// <summary>
	/// Swaps the operands of the default name comparison, so names sort in reverse order.
	/// </summary>
	class CardSortNameDesc : IComparer<HeroCard> {
		public int Compare (HeroCard o1, HeroCard o2) {
			return o2.strName.CompareTo (o1.strName); //내림
		}
	}
	class CardSortLv : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			if (a.getLV () < b.getLV ()) return -1;
			if (a.getLV () > b.getLV ()) return 1;
			return 0;
		}
	}
	class CardSortLvAsc : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			if (a.getLV () > b.getLV ()) return -1;
			if (a.getLV () < b.getLV ()) return 1;
			return 0;
		}
	}
	class CardSortGrade : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			if (a.getGrade () < b.getGrade ()) return -1;
			if (a.getGrade () > b.getGrade ()) return 1;
			return 0;
		}
	}
	
	class CardSortGradeAsc : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			if (a.getGrade () > b.getGrade ()) return -1;
			if (a.getGrade () < b.getGrade ()) return 1;
			return 0;
		}
	}
	class CardSortTrainingLv : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			if (a.getTrainingLv () < b.getTrainingLv () ) return -1;
			if (a.getTrainingLv () > b.getTrainingLv ()) return 1;
			return 0;
		}
	}
	class CardSortTrainingLvAsc : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			if (a.getTrainingLv () > b.getTrainingLv ()) return -1;
			if (a.getTrainingLv () < b.getTrainingLv ()) return 1;
			return 0;
		}
	}
	/// <summary>
	/// Attack power sorting uses effective combat power from getCombatPower, not nAtkPower.
	/// </summary>
	class CardSortAttackPower : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			if (a.getCombatPower () < b.getCombatPower ()) return -1;
			if (a.getCombatPower () > b.getCombatPower ()) return 1;
			return 0;
		}
	}
	
	class CardSortAttackPowerAsc : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			if (a.getCombatPower () > b.getCombatPower ()) return -1;
			if (a.getCombatPower () < b.getCombatPower ()) return 1;
			return 0;
		}
	}
	/// <summary>
	/// Parses strCreated on each comparison, so every card being sorted needs date text that
	/// Convert.ToDateTime accepts under the current culture; only the server loader with bRnd false
	/// fills it.
	/// </summary>
	class CardSortCreated : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			DateTime o1 = Convert.ToDateTime (a.strCreated);
			DateTime o2 = Convert.ToDateTime (b.strCreated);			
			
			if (o1 < o2) return -1;
			if (o1 > o2) return 1;
			return 0;
		}
		
	}
	class CardSortCreatedAsc : IComparer<HeroCard> {
		public int Compare (HeroCard a, HeroCard b) {
			DateTime o1 = Convert.ToDateTime (a.strCreated);
			DateTime o2 = Convert.ToDateTime (b.strCreated);			
			
			if (o1 > o2) return -1;
			if (o1 < o2) return 1;
			return 0;
		}
	}
}
