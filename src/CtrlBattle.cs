/// <summary>
/// Runs one battle between two teams of up to six hero cards by simulating the whole fight first
/// and then replaying it as animation. prepare loads both teams from server text or a stored log
/// line, genScript plays every turn on those cards, writes each event as a numbered scene line into
/// txt and reports the outcome, and then the teams are reloaded so the replay starts from their
/// loaded stats. Each onPaint drives procScript, a state machine that reads one scene, calls the
/// matching start method and then the matching ani method every frame until it reports done.
/// applyTactics holds the tactic rules for both passes and hands its results over through
/// nAniPlayer, nWho and nDmg.
/// </summary>
public class CtrlBattle : CtrlScene
{
    /// <summary>
    /// Chooses where team data comes from and what is reported afterwards. initPlayer compares with
    /// Log as the highest value, so Single and Online read straight from the server text and only
    /// Log rebuilds its text from a stored line.
    /// </summary>
    public enum BtType
    {
        Single = 0,
        Online = 1,
        Log = 2,
    };

    /// <summary>
    /// Floating damage number drawn over a hero card. Each decimal digit is its own Image2D; the
    /// number pops in, rises while shrinking, and then marks itself with n = -1 so drawHitNumber
    /// drops it from the list.
    /// </summary>
    private class _hit
    {
        /// <summary>
        /// The constructor's parameter of the same name shadows this field, so it holds 0 until
        /// draw sets it to -1 at the end of the animation; drawHitNumber removes entries at -1.
        /// </summary>
        public int n;
        /// <summary>
        /// Count of digits, which is also the length of imgs; every loop over the digits runs to
        /// this bound.
        /// </summary>
        public int nLen;
        public int xPos;
        public int yPos;
        /// <summary>
        /// Digit images with the most significant digit first, so _draw can lay them out left to
        /// right; null after destroy.
        /// </summary>
        private Image2D[] imgs;
        /// <summary>
        /// Seconds shown so far, summed from Unity's deltaTime, which Time.timeScale scales, so a
        /// faster replay speed also shortens this animation.
        /// </summary>
        private float tDisplay;
        /// <summary>
        /// Time unit for the animation: draw divides tDisplay by it to get a progress value, and
        /// the number disappears once tDisplay reaches 1.8 seconds.
        /// </summary>
        private float tAlive = 1.5f;
        /// <summary>
        /// Size factor relative to the target's full HP, kept between 0.35 and 1.0 so small hits
        /// stay readable and big hits don't grow past full size.
        /// </summary>
        private float ratio = 1.0f;

        /// <summary>
        /// ratio is the hit's share of the target's HP, clamped: 50 on 200 HP gives 0.25, raised to
        /// 0.35; 300 on 200 HP gives 1.5, cut to 1.0. The digits are filled from the last slot
        /// backwards with n % 10, so 305 becomes images "3", "0", "5". The number sits 30 pixels
        /// above the given point.
        /// </summary>
        public _hit(int n, int nOrgHP, int x, int y)
        {
            ratio = (float)n / (float)nOrgHP;
            ratio = UnityEngine.Mathf.Max(0.35f, ratio);
            ratio = UnityEngine.Mathf.Min(1.0f, ratio);
            string str = n.ToString();
            nLen = str.Length;
            imgs = new Image2D[nLen];
            for (int i = 0; i < nLen; i++)
            {
                imgs[nLen - i - 1] = new Image2D(IMG.BTNS, (n % 10).ToString());
                n /= 10;
            }

            xPos = x;
            yPos = y - 30;
        }

        /// <summary>
        /// destroy sets imgs to null, so running it again here after an earlier destroy does
        /// nothing.
        /// </summary>
        ~_hit()
        {
            destroy();
        }

        /// <summary>
        /// Releases every digit image once and sets imgs to null; _draw checks imgs first and
        /// returns early after this.
        /// </summary>
        public void destroy()
        {
            if (imgs != null)
            {
                for (int i = 0; i < nLen; i++)
                {
                    if (imgs[i] != null)
                    {
                        imgs[i].destroy();
                    }
                }

                imgs = null;
            }
        }

        /// <summary>
        /// Every digit is scaled by fScale * ratio and the widths are summed first, so the start
        /// can move left by half the total and centre the digits on x; each digit is then drawn at
        /// its top-left corner right after the one before.
        /// </summary>
        public void _draw(float x, float y, float fScale)
        {
            float fTotalW = 0;
            if (imgs == null)
            {
                return;
            }

            for (int i = 0; i < nLen; i++)
            {
                imgs[i].setScale(fScale * ratio);
                fTotalW += imgs[i].getWidth();
            }

            x -= fTotalW / 2;
            for (int i = 0; i < nLen; i++)
            {
                imgs[i].draw(x, y, exPlane.Anchor.TopLeft, 0);
                x += imgs[i].getWidth();
            }
        }

        /// <summary>
        /// Progress frate = tDisplay / 1.5. While frate is under 0.2 (the first 0.3 s) the scale
        /// grows as frate * 10, from 0 to 2. After that f = min(frate - 0.2, 1): the number rises
        /// by f cubed times 500 pixels and shrinks as 2 * (1 - f), so at f = 0.5 it is 62.5 pixels
        /// up at scale 1.
        /// </summary>
        public void draw()
        {
            tDisplay += UnityEngine.Time.deltaTime;
            float frate = tDisplay / tAlive;
            if (frate < 0.2f)
            {
                _draw(xPos, yPos, frate * 10);
            }
            else
            {
                frate = UnityEngine.Mathf.Min(frate - 0.2f, 1.0f);
                _draw(xPos, yPos - frate * frate * frate * 500, 2 * (1 - frate));
                // Min clamps f to exactly 1.0, so this equality holds from tDisplay = 1.8 s on and
                // the images are released once before n flags the entry for removal.
                if (frate == 1.0f)
                {
                    destroy();
                    n = -1;
                }
            }
        }
    }

    /// <summary>
    /// While true, onPaint draws only the base scene and handles buttons; the background, names,
    /// script and hit numbers are not updated.
    /// </summary>
    private bool bPause = false;
    public CtrlBattle.BtType nPlayType = BtType.Single;
    /// <summary>
    /// Opponent name drawn in Single and Online mode, read from scene 20010 or from the line after
    /// scene 10.
    /// </summary>
    private string strOp = string.Empty;
    public long nOpUID = 0;
    /// <summary>
    /// 1 when the player's team still has heroes left after genScript's simulation, else 0; it is
    /// decided before any animation runs.
    /// </summary>
    public long nIsWin = 0;
    public long nUID = 0;
    /// <summary>
    /// Origin of the two buttons made in prepare; the first sits at px + 50 = 370 and the second
    /// 130 pixels further right.
    /// </summary>
    private int px = 320;
    private int py = 6;
    /// <summary>
    /// Side 0 is drawn on the left for the player and side 1 on the right for the opponent; in
    /// script lines these sides appear as player numbers 1 and 2.
    /// </summary>
    private BtPlayer[] btPlayer = new BtPlayer[2];
    /// <summary>
    /// Slots are filled in order from scenes 10000, 10001 and so on, and slots past the read count
    /// stay null; the opponent array below works the same from scene 20000.
    /// </summary>
    public HeroCard[] playerHero = new HeroCard[6];
    public HeroCard[] opponentHero = new HeroCard[6];
    /// <summary>
    /// Heroes read for each side; genScript ends the battle once a side's count of fallen heroes
    /// reaches this number.
    /// </summary>
    private int[] nPlayerCount = new int[2];
    /// <summary>
    /// Ruler type per side, index 0 for the player and 1 for the opponent; applyTactics grants
    /// tactic bonuses by these values.
    /// </summary>
    private int[] nPlayerRulerType = new int[2];
    public System.Collections.Generic.List<int> rndList = new System.Collections.Generic.List<int>();
    public string replayScript = string.Empty;
    /// <summary>
    /// Replay speed shared by all battles. It divides move durations, becomes Time.timeScale after
    /// a change, and is passed to sound calls; the speed button cycles it and the result step
    /// resets it to 1.
    /// </summary>
    public static int nScrtSpeed = 1;
    /// <summary>
    /// Names drawn in Log mode instead of the account name and strOp.
    /// </summary>
    public static string[] strBtUserName = new string[2];
    public static string strOpProfile = string.Empty;
    /// <summary>
    /// In Log mode, picks which name slot shows the opponent's picture (this index) and which shows
    /// the own picture ((nLogType + 1) % 2).
    /// </summary>
    public static int nLogType = 0;

    /// <summary>
    /// Types rolled for the opponent's slots in Single mode, kept so that the second initPlayer
    /// call gives the reloaded cards the same types.
    /// </summary>
    private int[] nRand = new int[6];
    /// <summary>
    /// procScript state: 0 waits to start, 1, 10, 15, 20 and 900 start a command, 9999 animates it,
    /// 10000 reads the next scene, 99999 opens the result and 999990 shows it.
    /// </summary>
    private int nScriptStep = 0;
    /// <summary>
    /// The command whose animation state 9999 is running and which it returns to for the next
    /// argument triple.
    /// </summary>
    private int nLastScriptStep = 0;
    /// <summary>
    /// Set when the speed changes; the next onPaint applies it once to Time.timeScale and both
    /// BtPlayer objects.
    /// </summary>
    private bool bUpdateSpeed = false;
    /// <summary>
    /// Counts paints so the script and hit numbers start only from the second paint.
    /// </summary>
    private int nPaintCnt = 0;
    /// <summary>
    /// Script written by genScript, one scene per line, and read back scene by scene in procScript.
    /// </summary>
    private TextFile txt = new TextFile();
    /// <summary>
    /// Number of the scene to read next; each scene line names its successor.
    /// </summary>
    private int nCurScene = 0;
    /// <summary>
    /// Index of the first argument of the current (player, hero, value) triple in the scene just
    /// read; starts at 2 and moves by 3.
    /// </summary>
    private int nCurParam = 0;
    private CtrlResult ctrlResult = null;
    /// <summary>
    /// Main tactic or hit effect; eff2 holds the result caption played after it, and both are
    /// destroyed and set to null when their animation ends.
    /// </summary>
    private EffectParticle eff;
    private EffectParticle eff2;
    /// <summary>
    /// Index 0 is the own picture and 1 the opponent's; blank 40x40 images are created in
    /// initPlayer and get a texture once the download shows up.
    /// </summary>
    public Image2D[] imgProfile = new Image2D[2];
    /// <summary>
    /// Set once a picture's texture has been assigned, so onPaint stops looking it up.
    /// </summary>
    public bool[] bLoadedProfile = new bool[2];
    /// <summary>
    /// Card being animated. It is null during genScript and at the start of each scene, which the
    /// passive icon methods use to skip icons outside an animation.
    /// </summary>
    private HeroCardS pHeroCardS = null;
    /// <summary>
    /// Slot of the hero currently fighting on each side. genScript moves it forward during the
    /// simulation, procScript's start state resets both to 0, and startEnter sets it again during
    /// the replay.
    /// </summary>
    private int[] nOnGroundBtPlayer = new int[2];

    private int nAniStep = 0;
    private int nAniPlayer = 0;
    private int nAniHeroIDX = 0;
    /// <summary>
    /// Roll recorded in the script, handed to applyTactics again during the replay.
    /// </summary>
    private int nAniTacticsRoll = 50;
    private System.Collections.Generic.List<CtrlBattle._hit> hitNumList = new System.Collections.Generic.List<CtrlBattle._hit>();
    /// <summary>
    /// Damage recorded in the script for the attack being animated.
    /// </summary>
    private int nAniDmg = 0;
    /// <summary>
    /// True once eff2 has started in aniTactics step 2, so its end is not checked before it plays.
    /// </summary>
    private bool bAniPlaying = false;
    /// <summary>
    /// Set to 1 for a side when its tactic 17 succeeds; it changes the success thresholds of
    /// tactics 0, 1 and 2 for both sides.
    /// </summary>
    private int[] nSuccessLighting = new int[2];
    /// <summary>
    /// Set by applyTactics: 0 when the damage hit the opposing hero, 1 when it fell on the acting
    /// hero itself.
    /// </summary>
    private int nWho = 0;
    /// <summary>
    /// Damage from the last applyTactics call, shown as a hit number when it is above 0.
    /// </summary>
    private int nDmg = 0;

    public CtrlBattle(BtType type)
    {
        nPlayType = type;
    }

    ~CtrlBattle()
    {
    }

    /// <summary>
    /// The order matters: initPlayer(true) rolls opponent types and starts picture downloads, and
    /// genScript simulates the whole battle on those cards and changes their HP and attack.
    /// initPlayer(false) then loads fresh cards with the same rolled types, so the replay starts
    /// from the loaded stats and applies each change again as it animates.
    /// </summary>
    public override void prepare()
    {

        Ctrl.theSoundMgr.playBG("BGM_battle");
        MainApp.refreshQuest();

        // Reset before genScript, which sets the stars for a Single win.
        CtrlResult.nStar = 0;

        initPlayer(true);

        genScript();
        initPlayer(false);

        // Created only after the simulation, from the reloaded arrays; until then btPlayer is
        // empty and the passive icon methods return early because pHeroCardS is null.
        btPlayer[0] = new BtPlayer(playerHero, 10, 62, true);
        btPlayer[1] = new BtPlayer(opponentHero, GameManager.ASW - 10 - 182, 62, false);
        for (int i = 0; i < 2; i++)
        {
            // Notify IDs 11 (speed) and 12 (skip) match the cases in procBtnNotification; the
            // image bt_btn10 matches the texture name that case 11 builds for speed 1.
            CtrlButton ctrlBt = new CtrlButton(px + 50 + i * 130, py,
                new Image2D(IMG.BTNS, "bt_btn" + ((i + 1) * 10)));
            ctrlBt.setNotify(new CtrlNotify(this, 11 + i));
            addChild(ctrlBt);
        }

        Ctrl.theMainApp.hideBG();
    }

    /// <summary>
    /// Stored log lines use full-width brackets and full-width semicolons, so this turns them into
    /// ASCII brackets and line breaks before TextFile reads the line as scene text.
    /// </summary>
    private string replaceText(string s)
    {
        s = s.Replace('＜', '<');
        s = s.Replace('＞', '>');
        s = s.Replace('；', '\n');
        return s;
    }


    /// <summary>
    /// Picks the side that took the last damage: nWho 0 with nAniPlayer 0 gives side 1, the
    /// opponent; nWho 1 with nAniPlayer 1 gives side 1, the acting hero itself. Returns that card's
    /// nHP plus nKeepHP, or 100 when that side has no battling card, as the base for the hit
    /// number's size.
    /// </summary>
    public int getCurrentPlayerOrgHP()
    {
        HeroCardS hs = btPlayer[nWho == nAniPlayer ? 1 : 0].battlingHero;

        if (hs != null && hs.hc != null)
        {
            return hs.hc.nHP + hs.hc.nKeepHP;
        }

        return 100;
    }

    /// <summary>
    /// bRnd is true on the first call, which rolls random types and starts picture downloads, and
    /// false on the reload after genScript, which reuses them.
    /// </summary>
    void initPlayer(bool bRnd)
    {
        for (int i = 0; i < playerHero.Length; i++)
        {
            if (playerHero[i] != null)
            {
                playerHero[i] = null;
            }
        }

        for (int i = 0; i < opponentHero.Length; i++)
        {
            if (opponentHero[i] != null)
            {
                opponentHero[i] = null;
            }
        }

        // The server text is reset and positioned at scene 0 before any scene is read.
        Ctrl.theMainApp.SvrText.refresh();
        Ctrl.theMainApp.SvrText.readScene(0);
        TextFile pReadTxt;
        if (nPlayType < BtType.Log)
        {
            pReadTxt = Ctrl.theMainApp.SvrText;
        }
        else
        {
            // Log mode reads the line after scene 0 as its own scene text; scene 10 there holds
            // the ruler types, argument 1 for the opponent and 3 for the player.
            pReadTxt = new TextFile();
            string strUserInfo = replaceText(Ctrl.theMainApp.SvrText.readNextLine());
            pReadTxt.setText(strUserInfo, false);
            pReadTxt.readScene(10);
            nPlayerRulerType[1] = pReadTxt.getIntArg(1);
            nPlayerRulerType[0] = pReadTxt.getIntArg(3);
        }

        int nHero = 0;
        // Reads scenes 10000, 10001 and onward until one is missing, so heroes fill the slots in
        // that order and nHero ends as the count.
        while (true)
        {
            if (pReadTxt.readScene(10000 + nHero) == false)
            {
                break;
            }

            playerHero[nHero] = new HeroCard();
            playerHero[nHero]._setText(pReadTxt, true);
            nHero++;
        }

        nPlayerCount[0] = nHero;

        // Single takes the player's ruler type from the account. Online reads scene 10: argument 0
        // is the opponent UID, 1 the opponent's ruler type, 2 the own UID and 3 the own ruler
        // type, and the next two lines hold the opponent's name and picture key.
        if (nPlayType == BtType.Single)
        {
            nPlayerRulerType[0] = MainApp.my.nType;
        }
        else if (nPlayType == BtType.Online)
        {
            pReadTxt.readScene(10);
            nOpUID = pReadTxt.getIntArg(0);
            nPlayerRulerType[1] = pReadTxt.getIntArg(1);
            strOp = pReadTxt.readNextLine();
            strOpProfile = pReadTxt.readNextLine();
            nUID = pReadTxt.getIntArg(2);
            nPlayerRulerType[0] = pReadTxt.getIntArg(3);
        }

        // Pictures are set up only on the first call and never in Single mode. The own picture
        // exists only when one of the four logins is active, checked in this order with the first
        // match used. LoadPicture finishes later, and onPaint checks friendImages for the key.
        if (nPlayType != BtType.Single && bRnd == true)
        {
            if (FB.IsLoggedIn)
            {
                imgProfile[0] = Image2D.createEmpty(40, 40);
                Ctrl.theMainApp.g_SceneMainGame.LoadPicture(FB.UserId);
            }
            else if (MainApp.IsLoggedInGGP())
            {
                imgProfile[0] = Image2D.createEmpty(40, 40);
                Ctrl.theMainApp.g_SceneMainGame.LoadPicture(MainApp.GGP_Account);
            }
            else if (MainApp.IsLoggedInKakao())
            {
                imgProfile[0] = Image2D.createEmpty(40, 40);
                Ctrl.theMainApp.g_SceneMainGame.LoadPicture(MainApp.KakaoID);
            }
            else if (MainApp.IsLoggedInBand())
            {
                imgProfile[0] = Image2D.createEmpty(40, 40);
                Ctrl.theMainApp.g_SceneMainGame.LoadPicture(MainApp.BandID);
            }

            if (strOpProfile != null && strOpProfile.Length > 0)
            {
                imgProfile[1] = Image2D.createEmpty(40, 40);
                Ctrl.theMainApp.g_SceneMainGame.LoadPicture(strOpProfile);
            }
        }

        nHero = 0;
        while (true)
        {
            if (pReadTxt.readScene(20000 + nHero) == false)
            {
                break;
            }

            opponentHero[nHero] = new HeroCard();
            opponentHero[nHero]._setText(pReadTxt, true);
            // In Single mode opponent types 3 to 6 resolve to one of 0 to 2 (Unity's integer Range
            // excludes its upper bound): 3 gives 0 or 1, 4 gives 1 or 2, 5 gives 0 or 2, 6 gives
            // any of the three, and other types stay. The reload skips the roll and applies the
            // stored value.
            if (nPlayType == BtType.Single)
            {
                if (bRnd == true)
                {
                    switch (opponentHero[nHero].getCType())
                    {
                        case 3:
                            nRand[nHero] = UnityEngine.Random.Range(0, 2);
                            break;
                        case 4:
                            nRand[nHero] = UnityEngine.Random.Range(1, 3);
                            break;
                        case 5:
                            nRand[nHero] = UnityEngine.Random.Range(0, 2);
                            if (nRand[nHero] == 1)
                            {
                                nRand[nHero] = 2;
                            }

                            break;
                        case 6:
                            nRand[nHero] = UnityEngine.Random.Range(0, 3);
                            break;
                        default:
                            nRand[nHero] = opponentHero[nHero].getCType();
                            break;
                    }
                }

                opponentHero[nHero].setCType(nRand[nHero]);
            }

            nHero++;
        }

        nPlayerCount[1] = nHero;

        if (nPlayType == BtType.Single)
        {
            // Scene 20010 is optional and holds the opponent name for Single play.
            if (pReadTxt.readScene(20010))
            {
                strOp = pReadTxt.readNextLine();
            }
        }

        if (bRnd == true)
        {
            for (int i = 0; i < 2; i++)
            {
                MyDebug.Log("========================" + nPlayerRulerType[i] + "=================");
            }
        }
    }

    /// <summary>
    /// Destroys the result screen, effects, both BtPlayer objects, the profile images and any
    /// floating numbers still in the list before the base release; the hero cards are only dropped.
    /// </summary>
    public override void release()
    {
        if (ctrlResult != null)
        {
            ctrlResult.release();
        }

        if (eff != null)
        {
            eff.destroy();
        }

        if (eff2 != null)
        {
            eff2.destroy();
        }

        for (int i = 0; i < playerHero.Length; i++)
        {
            if (playerHero[i] != null)
            {
                playerHero[i] = null;
            }
        }

        for (int i = 0; i < opponentHero.Length; i++)
        {
            if (opponentHero[i] != null)
            {
                opponentHero[i] = null;
            }
        }

        for (int i = 0; i < btPlayer.Length; i++)
        {
            if (btPlayer[i] != null)
            {
                btPlayer[i].destroy();
            }
        }

        for (int i = 0; i < imgProfile.Length; i++)
        {
            if (imgProfile[i] != null)
            {
                imgProfile[i].destroy();
            }
        }

        for (int i = 0; i < hitNumList.Count; i++)
        {
            hitNumList[i].destroy();
        }

        base.release();
    }

    /// <summary>
    /// Draws the frame in a fixed order: backgrounds, names and pictures, any pending speed change,
    /// both sides, then the script step and hit numbers, the base controls, and finally button
    /// handling.
    /// </summary>
    public override void onPaint()
    {
        if (bPause == true)
        {
            base.onPaint();
            procBtnNotification();
            return;
        }

        // Full-screen background at depth 499 behind the frame image at depth 100.
        cg.draw(6, "bt0", GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter).setZ(499);
        cg.draw(IMG.BTNS, "bt1", 0, 0, exPlane.Anchor.TopLeft).setZ(100);
        // Centres of the two name labels; a name with a picture moves 20 pixels right to make room
        // for the picture drawn to its left.
        int[] xNames = new int[] { 113, 845 };
        switch (nPlayType)
        {
            case BtType.Single:
            case BtType.Online:
                if (nPlayType == BtType.Online)
                {
                    if (imgProfile[0] != null)
                    {
                        xNames[0] += 20;
                    }

                    if (imgProfile[1] != null)
                    {
                        xNames[1] += 20;
                    }
                }

                cg.drawString(0, MainApp.my.strUserName, xNames[0], 17, exPlane.Anchor.TopCenter);
                cg.drawString(1, strOp, xNames[1], 17, exPlane.Anchor.TopCenter);
                if (nPlayType == BtType.Online)
                {
                    if (imgProfile[0] != null)
                    {
                        if (!bLoadedProfile[0])
                        {
                            // Polls the same login order used in initPlayer until the downloaded
                            // texture is in friendImages, then assigns it once.
                            if (FB.IsLoggedIn && Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(FB.UserId))
                            {
                                imgProfile[0].sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[FB.UserId];
                                bLoadedProfile[0] = true;
                            }
                            else if (MainApp.IsLoggedInGGP() && Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(MainApp.GGP_Account))
                            {
                                imgProfile[0].sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[MainApp.GGP_Account];
                                bLoadedProfile[0] = true;
                            }
                            else if (MainApp.IsLoggedInKakao() && Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(MainApp.KakaoID))
                            {
                                imgProfile[0].sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[MainApp.KakaoID];
                                bLoadedProfile[0] = true;
                            }
                            else if (MainApp.IsLoggedInBand() && Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(MainApp.BandID))
                            {
                                imgProfile[0].sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[MainApp.BandID];
                                bLoadedProfile[0] = true;
                            }
                        }

                        // The picture's right edge is 5 pixels left of the name's left edge: the
                        // label centre minus half the text width.
                        imgProfile[0].draw(xNames[0] - cg.txts[0].getTextWidth() / 2 - 5, 9, exPlane.Anchor.TopRight);
                    }

                    if (imgProfile[1] != null)
                    {
                        if (!bLoadedProfile[1])
                        {
                            if (Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(strOpProfile))
                            {
                                imgProfile[1].sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[strOpProfile];
                                bLoadedProfile[1] = true;
                            }
                        }

                        imgProfile[1].draw(xNames[1] - cg.txts[1].getTextWidth() / 2 - 5, 9, exPlane.Anchor.TopRight);
                    }
                }

                break;
            case BtType.Log:
                // In Log mode the own picture goes to slot (nLogType + 1) % 2 and the opponent's
                // to slot nLogType; with nLogType 0 the own picture is on the right and the
                // opponent's on the left.
                if (FB.IsLoggedIn || MainApp.IsLoggedInGGP() || MainApp.IsLoggedInKakao() || MainApp.IsLoggedInBand())
                {
                    xNames[(nLogType + 1) % 2] += 20;
                }

                if (strOpProfile != null && strOpProfile.Length > 0)
                {
                    xNames[nLogType] += 20;
                }

                cg.drawString(0, strBtUserName[0], xNames[0], 17, exPlane.Anchor.TopCenter);
                cg.drawString(1, strBtUserName[1], xNames[1], 17, exPlane.Anchor.TopCenter);

                int idx = 0;
                if (imgProfile[0] != null)
                {
                    if (!bLoadedProfile[0])
                    {
                        if (FB.IsLoggedIn && Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(FB.UserId))
                        {
                            imgProfile[0].sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[FB.UserId];
                            bLoadedProfile[0] = true;
                        }
                        else if (MainApp.IsLoggedInGGP() && Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(MainApp.GGP_Account))
                        {
                            imgProfile[0].sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[MainApp.GGP_Account];
                            bLoadedProfile[0] = true;
                        }
                        else if (MainApp.IsLoggedInKakao() && Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(MainApp.KakaoID))
                        {
                            imgProfile[0].sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[MainApp.KakaoID];
                            bLoadedProfile[0] = true;
                        }
                        else if (MainApp.IsLoggedInBand() && Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(MainApp.BandID))
                        {
                            imgProfile[0].sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[MainApp.BandID];
                            bLoadedProfile[0] = true;
                        }
                    }

                    idx = (nLogType + 1) % 2;
                    imgProfile[0].draw(xNames[idx] - cg.txts[idx].getTextWidth() / 2 - 5, 9, exPlane.Anchor.TopRight);
                }

                if (imgProfile[1] != null)
                {
                    if (!bLoadedProfile[1])
                    {
                        if (Ctrl.theMainApp.g_SceneMainGame.friendImages.ContainsKey(strOpProfile))
                        {
                            imgProfile[1].sprite.renderer.material.mainTexture = Ctrl.theMainApp.g_SceneMainGame.friendImages[strOpProfile];
                            bLoadedProfile[1] = true;
                        }
                    }

                    idx = nLogType;
                    imgProfile[1].draw(xNames[idx] - cg.txts[idx].getTextWidth() / 2 - 5, 9, exPlane.Anchor.TopRight);
                }

                break;
        }

        bool bResetPauseTime = false;
        // A speed change takes effect here once: values above 100 become a timescale of 8, and
        // each BtPlayer gets the new speed.
        if (bUpdateSpeed)
        {
            UnityEngine.Time.timeScale = (nScrtSpeed > 100) ? 8 : nScrtSpeed;
            bResetPauseTime = true;
            bUpdateSpeed = false;
        }

        for (int i = 0; i < btPlayer.Length; i++)
        {
            btPlayer[i].draw();

            if (bResetPauseTime)
            {
                btPlayer[i].setSpeed(nScrtSpeed);
            }
        }

        // The first paint only draws the cards; the script starts on the second.
        if (++nPaintCnt > 1)
        {
            procScript();

            drawHitNumber();
        }

        base.onPaint();

        procBtnNotification();
    }

    /// <summary>
    /// A zero at nCurParam ends the scene's list, since player numbers in the script are 1 or 2;
    /// the method then requests the next scene and returns true. Otherwise it saves the command,
    /// switches to animation state 9999 and returns false so the caller starts that triple.
    /// </summary>
    private bool nextScriptStep()
    {
        if (txt.getIntArg(nCurParam) == 0)
        {
            nScriptStep = 10000;
            return true;
        }
        else
        {
            nLastScriptStep = nScriptStep;
            nScriptStep = 9999;
            return false;
        }
    }

    private void loopScript()
    {
    }

    /// <summary>
    /// Called once per paint. Command states start one event and hand over to 9999, which calls the
    /// matching ani method each frame until it returns true; then the same command runs on the next
    /// triple.
    /// </summary>
    private void procScript()
    {
        switch (nScriptStep)
        {
            // Waits in this state while LoadTutorial(13) returns true; otherwise resets both sides
            // to slot 0 and starts from scene 10.
            case 0:
                if (Ctrl.theMainApp.LoadTutorial(13) == false)
                {
                    nOnGroundBtPlayer[0] = nOnGroundBtPlayer[1] = 0;
                    nCurScene = 10;
                    nLastScriptStep = 0;
                    nScriptStep = 10000;
                }

                break;
            // Commands 1, 10, 15, 20 and 900 are those written by preTactics, useTactics,
            // enterGround, attack and die.
            case 1:
                if (!nextScriptStep())
                {
                    startPreTactics(txt.getIntArg(nCurParam), txt.getIntArg(nCurParam + 1), txt.getIntArg(nCurParam + 2));
                }

                break;
            case 10:
                if (!nextScriptStep())
                {
                    startTactics(txt.getIntArg(nCurParam), txt.getIntArg(nCurParam + 1), txt.getIntArg(nCurParam + 2));
                }

                break;
            case 15:
                if (!nextScriptStep())
                {
                    startEnter(txt.getIntArg(nCurParam), txt.getIntArg(nCurParam + 1));
                }

                break;
            case 20:
                if (!nextScriptStep())
                {
                    startAttack(txt.getIntArg(nCurParam), txt.getIntArg(nCurParam + 1), txt.getIntArg(nCurParam + 2));
                }

                break;
            case 900:
                if (!nextScriptStep())
                {
                    startDie(txt.getIntArg(nCurParam), txt.getIntArg(nCurParam + 1));
                }

                break;
            // When the animation ends, the step returns to the saved command and nCurParam moves
            // to the next triple. A scene 10 with two entries uses arguments 2 to 4 and then 5 to
            // 7; argument 8 is zero, so the next scene is read.
            case 9999:
                bool bEnd = false;
                switch (nLastScriptStep)
                {
                    case 1:
                        bEnd = aniPreTactics();
                        break;
                    case 10:
                        bEnd = aniTactics();
                        break;
                    case 15:
                        bEnd = aniEnter();
                        break;
                    case 20:
                        bEnd = aniAttack();
                        break;
                    case 900:
                        bEnd = aniDie();
                        break;
                }

                if (bEnd)
                {
                    nScriptStep = nLastScriptStep;
                    nCurParam += 3;
                }

                break;
            // For the line <20>+15+21+1+1+0 this sets state 15 and next scene 21 and points at the
            // triple (player 1, hero 1, 0) from argument 2.
            case 10000:
                pHeroCardS = null;
                txt.readScene(nCurScene);
                nScriptStep = txt.getIntArg(0);
                nCurScene = txt.getIntArg(1);
                nCurParam = 2;
                break;
            // Reached from the last line written by eog or from the skip button. It resets the
            // speed, removes children 10 to 12, opens the result screen and moves to 999990.
            case 99999:
                nScrtSpeed = 1;
                bUpdateSpeed = true;
                for (int i = 0; i < 3; i++)
                {
                    removeChild(10 + i);
                }

                CtrlScene.selectedCtrl = null;
                ctrlResult = new CtrlResult(this);
                ctrlResult.prepare();
                nScriptStep = nScriptStep * 10;
                break;
            // Keeps real-time speed while the result screen is painted every frame.
            case 999990:
                UnityEngine.Time.timeScale = 1.0f;
                ctrlResult.onPaint();
                break;
        }
    }

    /// <summary>
    /// Once the result screen exists it gets every press and the press counts as handled;
    /// onReleased below does the same.
    /// </summary>
    public override bool onPressed(int px, int py)
    {
        if (ctrlResult != null)
        {
            ctrlResult.onPressed(px, py);
            return true;
        }
        else
        {
            return base.onPressed(px, py);
        }
    }

    public override bool onReleased(int px, int py)
    {
        if (ctrlResult != null)
        {
            ctrlResult.onReleased(px, py);
            return true;
        }
        else
        {
            return base.onReleased(px, py);
        }
    }

    /// <summary>
    /// nNotificationID is -1 when no button fired and is reset at the end, so each press is handled
    /// once.
    /// </summary>
    public override void procBtnNotification()
    {
        if (nNotificationID < 0)
        {
            return;
        }

        switch (nNotificationID)
        {
            // Pauses or resumes both sides and the main effect together; the texture of child 10
            // switches to bt_btn1 while paused and bt_btn0 otherwise.
            case 10:
                bPause = !bPause;
                if (bPause)
                {
                    for (int i = 0; i < btPlayer.Length; i++)
                    {
                        btPlayer[i].pause();
                    }

                    if (eff != null)
                    {
                        eff.pause();
                    }
                }
                else
                {
                    for (int i = 0; i < btPlayer.Length; i++)
                    {
                        btPlayer[i].resume();
                    }

                    if (eff != null)
                    {
                        eff.resume();
                    }
                }

                ((CtrlButton)getChildByID(10)).imgBtn.setTexture(IMG.BTNS, "bt_btn" + (bPause ? 1 : 0));
                break;
            // Speed doubles and wraps: 1, 2, 4, then 8 exceeds 4 and falls back to 1. The texture
            // is bt_btn followed by 9 + speed, giving bt_btn10, bt_btn11 and bt_btn13.
            case 11:
                nScrtSpeed *= 2;
                if (nScrtSpeed > 4)
                {
                    nScrtSpeed = 1;
                }

                ((CtrlButton)getChildByID(11)).imgBtn.setTexture(IMG.BTNS, "bt_btn" + (nNotificationID - 2 + nScrtSpeed));
                bUpdateSpeed = true;
                break;
            // Skip clears effects and sounds and jumps to the result; the outcome stays the same
            // because genScript already decided and reported it.
            case 12:
                if (eff != null)
                {
                    eff.destroy();
                }

                eff = null;
                if (eff2 != null)
                {
                    eff2.destroy();
                }

                eff2 = null;
                Ctrl.theSoundMgr.StopFX();
                nScriptStep = 99999;
                break;
            // Any other ID switches the application to the scene of that number.
            default:
                Ctrl.theMainApp.nScene = nNotificationID;
                break;
        }

        nNotificationID = -1;
    }

    /// <summary>
    /// Only tactics 10, 11, 13, 14, 16 and 17 act before the fight. Each is applied to the
    /// simulation cards right away and written as player+slot+roll+ into the scene 10 or 11 line,
    /// with the slot one-based. nAniPlayer is set first because applyTactics reads it as the acting
    /// side.
    /// </summary>
    private string preTactics(int idx, int nPlayer)
    {
        HeroCard pP = (nPlayer == 1) ? playerHero[idx] : opponentHero[idx];
        if (pP == null)
        {
            return string.Empty;
        }

        nAniPlayer = nPlayer - 1;
        string str = string.Empty;
        int nTactics = pP.getSelTactics();
        int rate = pP.nTacticsRndValue;
        switch (nTactics)
        {
            case 10:
            case 11:
            case 13:
            case 14:
            case 16:
            case 17:
                // nPlayer % 2 turns player 1 into side 1 and player 2 into side 0, which selects
                // the other side's hero on the ground.
                int nTarget = nOnGroundBtPlayer[nPlayer % 2];
                HeroCard pD = (nPlayer == 2) ? playerHero[nTarget] : opponentHero[nTarget];
                applyTactics(pP, pD, rate);
                str += nPlayer + "+" + (idx + 1) + "+" + (rate) + "+";
                break;
        }

        return str;
    }

    /// <summary>
    /// Handles every tactic not run before the fight, skipping -1, and emits a command 10 line with
    /// the roll so the replay gets the same roll; seq moves on only when a line is written.
    /// </summary>
    private string useTactics(ref int seq, int idx, int nPlayer)
    {
        HeroCard pP = (nPlayer == 1) ? playerHero[idx] : opponentHero[idx];
        if (pP == null)
        {
            return string.Empty;
        }

        nAniPlayer = nPlayer - 1;
        string str = string.Empty;
        int nTactics = pP.getSelTactics();
        int rate = pP.nTacticsRndValue;
        switch (nTactics)
        {
            case -1:
            case 10:
            case 11:
            case 13:
            case 14:
            case 16:
            case 17:
                break;
            default:
                int nTarget = nOnGroundBtPlayer[nPlayer % 2];
                HeroCard pD = (nPlayer == 2) ? playerHero[nTarget] : opponentHero[nTarget];
                applyTactics(pP, pD, rate);
                str += "<" + seq + ">+10+" + (seq + 1) + "+" + nPlayer + "+" + (idx + 1) + "+" + (rate) + ";";

                seq++;
                break;
        }

        return str;
    }

    /// <summary>
    /// Records the slot as the side's hero on the ground so later targets use it; the trailing 0
    /// fills the triple that procScript reads.
    /// </summary>
    private string enterGround(ref int seq, int idx, int nPlayer)
    {
        HeroCard pP = (nPlayer == 1) ? playerHero[idx] : opponentHero[idx];
        if (pP == null)
        {
            return string.Empty;
        }

        nOnGroundBtPlayer[nPlayer - 1] = idx;

        string str = "<" + seq + ">+15+" + (seq + 1) + "+" + nPlayer + "+" + (idx + 1) + "+0;";
        seq++;
        return str;
    }

    /// <summary>
    /// Damage is the attacker's nAtkPower after the type modifier, taken from the simulation target
    /// and written into the line, so the replay subtracts the recorded number instead of computing
    /// it again; with no target the damage is 0.
    /// </summary>
    private string attack(ref int seq, int idx, int nPlayer)
    {
        HeroCard pP = (nPlayer == 1) ? playerHero[idx] : opponentHero[idx];
        if (pP == null)
        {
            return string.Empty;
        }

        int nTarget = nOnGroundBtPlayer[nPlayer % 2];
        HeroCard pT = (nPlayer == 2) ? playerHero[nTarget] : opponentHero[nTarget];
        int nDmg = 0;
        if (pT != null)
        {
            nDmg = calcTypeDmg(pP, pT, pP.nAtkPower);
            pT.nLeftHP -= nDmg;
        }

        string str = "<" + seq + ">+20+" + (seq + 1) + "+" + nPlayer + "+" + (idx + 1) + "+" + nDmg + ";";
        seq++;
        return str;
    }

    /// <summary>
    /// Moves the side's ground index to the next slot and writes command 900 for the death
    /// animation.
    /// </summary>
    private string die(ref int seq, int idx, int nPlayer)
    {
        HeroCard pP = (nPlayer == 1) ? playerHero[idx] : opponentHero[idx];
        if (pP == null)
        {
            return string.Empty;
        }

        nOnGroundBtPlayer[nPlayer - 1]++;

        string str = "<" + seq + ">+900+" + (seq + 1) + "+" + nPlayer + "+" + (idx + 1) + "+0;";
        seq++;
        return str;
    }

    /// <summary>
    /// Writes the final line with command 99999; procScript opens the result on that command and
    /// does not read its arguments.
    /// </summary>
    private string eog(ref int seq, int idx, int nPlayer)
    {
        nOnGroundBtPlayer[nPlayer - 1]++;
        string str = "<" + seq + ">+" + 99999 + "+" + (seq + 1) + "+" + (nPlayer % 2) + "+0+0;";
        seq++;
        return str;
    }

    /// <summary>
    /// Simulates the full battle on the loaded cards, writes each event as a scene line, decides
    /// nIsWin and the stars, reports to the server, and loads the script into txt.
    /// </summary>
    public void genScript()
    {
        string str;
        int i;
        int nFirstPlayer = 0;
        float fCAPlayer = 0;
        float fCAOpponent = 0;
        int mtype1 = 0;
        // The team with the higher average CA acts first; the opponent starts only when the
        // player's average is strictly lower, so a tie lets the player start. mtype1 adds 0.
        for (i = 0; i < playerHero.Length; i++)
        {
            if (playerHero[i] != null)
            {
                fCAPlayer += playerHero[i].getCA();
            }
        }

        for (i = 0; i < opponentHero.Length; i++)
        {
            if (opponentHero[i] != null)
            {
                fCAOpponent += opponentHero[i].getCA();
            }
        }

        if (fCAPlayer / nPlayerCount[0] + mtype1 < fCAOpponent / nPlayerCount[1])
        {
            nFirstPlayer = 1;
        }

        // Scene 10 lists the first mover's pre-fight tactics and scene 11 the other side's, both
        // as command 1; scene 11 chains to 20, where seq numbering starts.
        str = "<10>+1+11+";
        for (i = 0; i < playerHero.Length; i++)
        {
            str += preTactics(i, (nFirstPlayer % 2) + 1);
        }

        str += ";<11>+1+20+";
        for (i = 0; i < opponentHero.Length; i++)
        {
            str += preTactics(i, ((nFirstPlayer + 1) % 2) + 1);
        }

        str += ";";

        int seq = 20;
        // Slot 0 of each side enters at scenes 20 and 21, first mover first.
        str += enterGround(ref seq, 0, (nFirstPlayer % 2) + 1);
        str += enterGround(ref seq, 0, ((nFirstPlayer + 1) % 2) + 1);

        int turn = nFirstPlayer;
        int[] nBtPlayer = new int[] { 0, 0 };
        bool[] bWaitForAtk = new bool[] { false, false };

        MyDebug.Log("nPlayerCount[0]:" + nPlayerCount[0]);
        MyDebug.Log("nPlayerCount[1]:" + nPlayerCount[1]);
        // One iteration is one side's turn. A continue skips turn++, so the same side acts again
        // with its next hero after a death.
        while (true)
        {
            MyDebug.Log("nTurn:" + turn);
            int nPidx = turn % 2;
            int idx = nBtPlayer[nPidx];
            if (nPlayerCount[0] > nBtPlayer[0] && nPlayerCount[1] > nBtPlayer[1])
            {
                HeroCard pAtk;
                HeroCard pDef;
                if (nPidx == 0)
                {
                    pAtk = playerHero[idx];
                    pDef = opponentHero[nOnGroundBtPlayer[1]];
                }
                else
                {
                    pDef = playerHero[nOnGroundBtPlayer[0]];
                    pAtk = opponentHero[idx];
                }

                MyDebug.Log("pAtk.nLeftHP:" + pAtk.nLeftHP);
                MyDebug.Log("pDef.nLeftHP:" + pDef.nLeftHP);
                // A living hero uses its tactic on its own first turn and attacks only if its side
                // has already had a turn. With the player first, turn 0 is the player's tactic,
                // turn 1 the opponent's tactic, and turn 2 the player's first attack.
                if (pAtk.nLeftHP > 0)
                {
                    if (pAtk.bUsedTactics == false)
                    {
                        str += useTactics(ref seq, idx, nPidx + 1);
                        pAtk.bUsedTactics = true;
                    }

                    if (bWaitForAtk[nPidx] && pDef.nLeftHP > 0 && pAtk.nLeftHP > 0)
                    {
                        str += attack(ref seq, idx, nPidx + 1);
                    }

                    bWaitForAtk[nPidx] = true;
                }
                else
                {
                    str += die(ref seq, idx, nPidx + 1);
                    idx = ++nBtPlayer[nPidx];
                    if (nPlayerCount[nPidx] > nBtPlayer[nPidx])
                    {
                        str += enterGround(ref seq, idx, nPidx + 1);
                    }

                    continue;
                }

                // The hero's own tactic can kill it (tactic 3's backlash, a lost tactic 5 duel,
                // tactic 16's HP cost), so it dies and is replaced within the same turn.
                if (pAtk.nLeftHP <= 0)
                {
                    str += die(ref seq, idx, nPidx + 1);
                    idx = ++nBtPlayer[nPidx];
                    if (nPlayerCount[nPidx] > nBtPlayer[nPidx])
                    {
                        str += enterGround(ref seq, idx, nPidx + 1);
                    }

                    continue;
                }
            }
            else
            {
                // The loop stops as soon as either side has no hero left; the player wins when
                // their side still has one.
                nIsWin = (nPlayerCount[0] > nBtPlayer[0]) ? 1 : 0;
                MyDebug.Log(">>>>>>>>>>>>>>>nPlayerCount[0]:" + nPlayerCount[0] + ",nBtPlayer[0]" + nBtPlayer[0]);
                MyDebug.Log(">>>>>>>>>>>>>>>nPlayerCount[1]:" + nPlayerCount[1] + ",nBtPlayer[1]" + nBtPlayer[1]);
                MyDebug.Log(">>>>>>>>>>>>>>>nIsWin:" + nIsWin);
                str += eog(ref seq, idx, (nPidx + 1));
                break;
            }

            turn++;
        }

        // Stars in Single mode depend on how many player heroes fell: 0 to 3 give 3 stars, 4 give
        // 2, 5 or more give 1, and a loss gives 0. Type 3 reports a win and 4 a loss, along with
        // the stage and the star count in URL-safe base64.
        if (nPlayType == BtType.Single)
        {
            if (nIsWin == 0)
            {
                CtrlResult.nStar = 0;
            }
            else
            {
                if (nBtPlayer[0] < 4)
                {
                    CtrlResult.nStar = 3;
                }
                else if (nBtPlayer[0] < 5)
                {
                    CtrlResult.nStar = 2;
                }
                else
                {
                    CtrlResult.nStar = 1;
                }
            }

            MyDebug.Log(">>>>>>>>> CtrlResult.nStar:" + CtrlResult.nStar);
            MyDebug.Log("nSingleStage ---- :" + Ctrl.theMainApp.nSingleStage);
            Ctrl.theMainApp.SVR_Battle(3 + ((nIsWin == 1) ? 0 : 1), Ctrl.theMainApp.nSingleStage, TextFile.StringToBase64URLSafe(CtrlResult.nStar.ToString()), null);
        }
        else if (nPlayType == BtType.Online)
        {
            // The server text is flattened to one line to fit in one field, and the last field is
            // the player's heroes left, such as 6 - 2 = 4.
            string strRank = Ctrl.theMainApp.SvrText.strText.Replace('\n', ';');
            string strParam = nOpUID + "^" + nIsWin + "^" + strRank + "^" + (nPlayerCount[0] - nBtPlayer[0]);
            Ctrl.theMainApp.SVR_Battle(2, (int)nOpUID, null, TextFile.StringToBase64URLSafe(strParam));
        }
        else if (nPlayType == BtType.Log)
        {
            // Log replays build the same parameters but only write them to the debug log.
            string strParam = nOpUID + "^" + nIsWin + "^---^" + (nPlayerCount[0] - nBtPlayer[0]);
            MyDebug.Log(">>>>strParam:" + strParam);
        }

        // Turns each ";" into a line break, so each scene is one line when readScene looks it up.
        str = str.Replace(";", "\n");
        txt.setText(str, false);
        MyDebug.Log("=============================\n" + str + "\n==============================");
    }

    /// <summary>
    /// Script numbers are one-based and are converted to the zero-based side and slot here; the
    /// roll is kept for aniPreTactics.
    /// </summary>
    private void startPreTactics(int nPlayer, int heroIDX, int rate)
    {
        nAniPlayer = nPlayer - 1;
        nAniHeroIDX = heroIDX - 1;
        pHeroCardS = btPlayer[nAniPlayer].hero[nAniHeroIDX];
        btPlayer[nAniPlayer].showUseTacticsEff(nAniHeroIDX);
        nAniTacticsRoll = rate;
        nAniStep = 0;
    }

    /// <summary>
    /// Step 0 pushes the card 50 pixels forward, step 1 pulls it back and applies the tactic with
    /// the result caption, and step 2 waits for the caption before showing any damage and
    /// refreshing both sides.
    /// </summary>
    private bool aniPreTactics()
    {
        switch (nAniStep)
        {
            case 0:
                pHeroCardS._move((nAniPlayer == 0) ? 50 : -50, 0, 2, 800 / nScrtSpeed);
                Ctrl.theSoundMgr.playFX(27, nScrtSpeed);
                nAniStep = 1;
                break;
            case 1:
                if (!pHeroCardS.isMove())
                {
                    pHeroCardS._move((nAniPlayer == 0) ? -50 : 50, 0, 1, 800 / nScrtSpeed);
                    // Every pre-fight tactic branch in applyTactics reads only the acting card, so
                    // the target can be null here; the recorded roll is used again on the reloaded
                    // card.
                    int nResult = applyTactics(pHeroCardS.hc, null, nAniTacticsRoll);
                    eff2 = new EffectParticle("result" + nResult + (Locale.isKorea() ? string.Empty : "_en"));
                    eff2.play();
                    nAniStep = 2;
                }

                break;
            case 2:
                if (!eff2.isPlay())
                {
                    // Damage on the opposing side is shown 165 pixels toward that side, and damage
                    // on the acting hero (nWho 1) on its own side.
                    if (nDmg > 0)
                    {
                        if (nWho == 0)
                        {
                            addHitNumber(new CtrlBattle._hit(nDmg, getCurrentPlayerOrgHP(), GameManager.cx + ((nAniPlayer == 0) ? 165 : -165), GameManager.cy - 10));
                        }
                        else
                        {
                            addHitNumber(new CtrlBattle._hit(nDmg, getCurrentPlayerOrgHP(), GameManager.cx + ((nAniPlayer == 1) ? 165 : -165), GameManager.cy - 10));
                        }
                    }

                    for (int i = 0; i < 2; i++)
                    {
                        btPlayer[i].bUpdate = true;
                    }

                    eff2.destroy();
                    eff2 = null;
                    return true;
                }

                break;
        }

        return false;
    }

    /// <summary>
    /// Updates the ground slot during the replay so passive icons land on the card that just
    /// entered.
    /// </summary>
    private void startEnter(int nPlayer, int heroIDX)
    {
        nAniPlayer = nPlayer - 1;
        nAniHeroIDX = heroIDX - 1;
        pHeroCardS = btPlayer[nAniPlayer].hero[nAniHeroIDX];
        nAniStep = 0;
        nOnGroundBtPlayer[nAniPlayer] = nAniHeroIDX;
    }

    /// <summary>
    /// When the move ends, the card becomes the side's battling hero, which later animations and
    /// getCurrentPlayerOrgHP read.
    /// </summary>
    private bool aniEnter()
    {
        switch (nAniStep)
        {
            case 0:
                pHeroCardS._move((nAniPlayer == 0) ? 50 : -50, 0, 2, (int)(800f / nScrtSpeed));
                nAniStep = 1;
                break;
            case 1:
                if (!pHeroCardS.isMove())
                {
                    btPlayer[nAniPlayer].battlingHero = pHeroCardS;
                    btPlayer[nAniPlayer].enter();
                    return true;
                }

                break;
        }

        return false;
    }

    /// <summary>
    /// Same setup as startPreTactics, but aniTactics plays the tactic against the opposing battling
    /// hero.
    /// </summary>
    private void startTactics(int nPlayer, int heroIDX, int rate)
    {
        nAniPlayer = nPlayer - 1;
        nAniHeroIDX = heroIDX - 1;
        pHeroCardS = btPlayer[nAniPlayer].hero[nAniHeroIDX];
        btPlayer[nAniPlayer].showUseTacticsEff(nAniHeroIDX);
        nAniTacticsRoll = rate;
        nAniStep = 0;
    }

    /// <summary>
    /// Step 0 nudges the card, step 1 applies the tactic and starts its effect, step 2 waits for
    /// the effect, shows damage and plays the result caption. Steps 3 and 4 run only for a duel
    /// result and play both armies' attack before going back to step 2.
    /// </summary>
    private bool aniTactics()
    {
        switch (nAniStep)
        {
            case 0:
                pHeroCardS._move((nAniPlayer == 0) ? 7 : -7, 0, 2, (int)(100f / nScrtSpeed));
                nAniStep = 1;
                break;
            case 1:
                if (!pHeroCardS.isMove())
                {
                    int nTactics = pHeroCardS.hc.getSelTactics();
                    // The target is the opposing side's battling card, so this relies on both
                    // sides having entered before any command 10 line, as genScript orders it.
                    int nResult = applyTactics(pHeroCardS.hc, btPlayer[(nAniPlayer + 1) % 2].battlingHero.hc, nAniTacticsRoll);
                    // Tactics 4 and 9 create their effect inside the switch because they pick a
                    // left- or right-facing variant.
                    if (nTactics != 4 && nTactics != 9)
                    {
                        eff = new EffectParticle("tactics" + nTactics);
                    }

                    int x = GameManager.cx + ((nAniPlayer == 0) ? 165 : -165);
                    int y = GameManager.cy - 10;
                    Ctrl.theSoundMgr.playFX(nTactics, nScrtSpeed);
                    switch (nTactics)
                    {
                        case 1:
                            x += (nAniPlayer == 0) ? 20 : -10;
                            eff.setPosition(x, y - 30, 490);
                            break;
                        case 2:
                            eff.setPosition(x, y - 20, 490);
                            break;
                        case 3:
                            eff.setPosition(GameManager.cx, GameManager.cy);
                            break;
                        case 4:
                            // Tactic 4 from the left side appears 100 pixels left of centre with
                            // the plain effect; from the right side it appears 100 pixels right of
                            // centre with the _r variant.
                            x = GameManager.cx + ((nAniPlayer == 0) ? -100 : 100);
                            if (x > GameManager.cx)
                            {
                                eff = new EffectParticle("tactics" + nTactics + "_r");
                            }
                            else
                            {
                                eff = new EffectParticle("tactics" + nTactics);
                            }

                            eff.setPosition(x, y + 50);
                            break;
                        case 6:
                        case 7:
                            eff.setPosition(x, y - 10);
                            break;
                        case 12:
                        case 15:
                            x = GameManager.cx + ((nAniPlayer == 1) ? 170 : -170);
                            eff.setPosition(x, y - 10);
                            break;
                        case 5:
                        case 8:
                        case 18:
                            x = GameManager.cx + ((nAniPlayer == 0) ? -120 : 120);
                            eff.setPosition(x, y + 40);
                            break;
                        case 9:
                            // Tactic 9 mirrors tactic 4: from the left side the effect appears
                            // right of centre with the plain name, and from the right side left of
                            // centre with the _r variant.
                            x = GameManager.cx + ((nAniPlayer == 0) ? 100 : -100);
                            if (x > GameManager.cx)
                            {
                                eff = new EffectParticle("tactics" + nTactics);
                            }
                            else
                            {
                                eff = new EffectParticle("tactics" + nTactics + "_r");
                            }

                            eff.setPosition(x, y + 100);
                            break;
                        default:
                            eff.setPosition(x, y);
                            break;
                    }

                    eff.play();
                    // Tactic 5 returns 10 for a lost duel and 11 for a won one, shown as result0
                    // and result1, followed by the extra army steps.
                    if (nTactics == 5 && nResult >= 10)
                    {
                        eff2 = new EffectParticle("result" + (nResult - 10) + (Locale.isKorea() ? string.Empty : "_en"));
                        nAniStep = 3;
                    }
                    else
                    {
                        eff2 = new EffectParticle("result" + nResult + (Locale.isKorea() ? string.Empty : "_en"));
                        nAniStep = 2;
                    }

                    // The army's order animation plays alongside the effect; step 2 sets it back
                    // to standing when it ends.
                    btPlayer[nAniPlayer].army[0].state = ArmyAnimation.STATE.Order;
                }

                break;
            case 2:
                if (!btPlayer[nAniPlayer].army[0].isPlaying())
                {
                    btPlayer[nAniPlayer].army[0].state = ArmyAnimation.STATE.Stand;
                }

                // eff is set to null after this block runs once, so it doesn't repeat while later
                // frames wait for eff2 to finish.
                if (eff != null && !eff.isPlay())
                {
                    if (nDmg > 0)
                    {
                        if (nWho == 0)
                        {
                            addHitNumber(new CtrlBattle._hit(nDmg, getCurrentPlayerOrgHP(), GameManager.cx + ((nAniPlayer == 0) ? 165 : -165), GameManager.cy - 10));
                        }
                        else
                        {
                            addHitNumber(new CtrlBattle._hit(nDmg, getCurrentPlayerOrgHP(), GameManager.cx + ((nAniPlayer == 1) ? 165 : -165), GameManager.cy - 10));
                        }
                    }

                    eff.destroy();
                    eff = null;
                    for (int i = 0; i < 2; i++)
                    {
                        btPlayer[i].bUpdate = true;
                    }

                    eff2.play();
                    bAniPlaying = true;
                }

                if (bAniPlaying && !eff2.isPlay())
                {
                    bAniPlaying = false;
                    eff2.destroy();
                    eff2 = null;
                    return true;
                }

                break;
            // After the acting army's order animation, both armies play their attack with sound
            // 26; step 4 waits for the acting army and sets it back to standing.
            case 3:
                if (!btPlayer[nAniPlayer].army[0].isPlaying())
                {
                    btPlayer[0].army[0].state = ArmyAnimation.STATE.Attack;
                    btPlayer[1].army[0].state = ArmyAnimation.STATE.Attack;
                    nAniStep = 4;
                    Ctrl.theSoundMgr.playFX(26, nScrtSpeed);
                }

                break;
            case 4:
                if (!btPlayer[nAniPlayer].army[0].isPlaying())
                {
                    btPlayer[nAniPlayer].army[0].state = ArmyAnimation.STATE.Stand;
                    nAniStep = 2;
                }

                break;
        }

        return false;
    }

    /// <summary>
    /// Stores the damage from the script line; aniAttack applies this number instead of working it
    /// out again.
    /// </summary>
    private void startAttack(int nPlayer, int heroIDX, int nDmg)
    {
        nAniPlayer = nPlayer - 1;
        nAniHeroIDX = heroIDX - 1;
        pHeroCardS = btPlayer[nAniPlayer].hero[nAniHeroIDX];
        nAniDmg = nDmg;
        nAniStep = 0;
    }

    private void addHitNumber(CtrlBattle._hit h)
    {
        hitNumList.Add(h);
    }

    /// <summary>
    /// Entries flagged with n = -1 are removed and the index steps back, so the entry that slides
    /// into place is still drawn this frame.
    /// </summary>
    private void drawHitNumber()
    {
        for (int i = 0; i < hitNumList.Count; i++)
        {
            hitNumList[i].draw();
            if (hitNumList[i].n == -1)
            {
                hitNumList.RemoveAt(i);
                --i;
            }
        }
    }

    /// <summary>
    /// Step 0 starts the hit effect, the attack motion and sound 25. Step 1 restarts the effect at
    /// a new spot while the army animation runs, then shows the number, subtracts the damage from
    /// the defending card and refreshes both sides.
    /// </summary>
    private bool aniAttack()
    {
        switch (nAniStep)
        {
            case 0:
                eff = new EffectParticle("HitNormal");
                // Unity's integer Range gives offsets from -50 to 49 around the defender's side.
                eff.setPosition(GameManager.cx + ((nAniPlayer == 0) ? 165 : -165) + UnityEngine.Random.Range(-50, 50), GameManager.cy - 10 + UnityEngine.Random.Range(-50, 50));
                eff.play();
                pHeroCardS._move((nAniPlayer == 0) ? 7 : -7, 0, 2, (int)(100f / nScrtSpeed));
                btPlayer[nAniPlayer].attack();
                nAniStep = 1;
                Ctrl.theSoundMgr.playFX(25, nScrtSpeed);
                break;
            case 1:
                if (!eff.isPlay())
                {
                    eff.setPosition(GameManager.cx + ((nAniPlayer == 0) ? 165 : -165) + UnityEngine.Random.Range(-50, 50), GameManager.cy - 10 + UnityEngine.Random.Range(-50, 50));
                    eff.play();
                }

                if (!btPlayer[nAniPlayer].army[0].isPlaying())
                {
                    addHitNumber(new CtrlBattle._hit(nAniDmg, getCurrentPlayerOrgHP(), GameManager.cx + ((nAniPlayer == 0) ? 165 : -165), GameManager.cy - 10));
                    Ctrl.theSoundMgr.StopFX(25);

                    btPlayer[(nAniPlayer + 1) % 2].battlingHero.hc.nLeftHP -= nAniDmg;
                    btPlayer[nAniPlayer].stand();
                    for (int i = 0; i < 2; i++)
                    {
                        btPlayer[i].bUpdate = true;
                    }

                    eff.destroy();
                    eff = null;
                    return true;
                }

                break;
        }

        return false;
    }

    /// <summary>
    /// The card is marked dead and pulled back 50 pixels; when the move ends the side has no
    /// battling hero until the next enter.
    /// </summary>
    private void startDie(int nPlayer, int heroIDX)
    {
        nAniPlayer = nPlayer - 1;
        nAniHeroIDX = heroIDX - 1;
        pHeroCardS = btPlayer[nAniPlayer].hero[nAniHeroIDX];
        nAniStep = 0;
    }

    private bool aniDie()
    {
        switch (nAniStep)
        {
            case 0:
                pHeroCardS.bDead = true;
                pHeroCardS._move((nAniPlayer == 0) ? -50 : 50, 0, 2, (int)(800f / nScrtSpeed));
                btPlayer[nAniPlayer].die();
                nAniStep = 1;
                break;
            case 1:
                if (!pHeroCardS.isMove())
                {
                    btPlayer[nAniPlayer].battlingHero = null;
                    return true;
                }

                break;
        }

        return false;
    }

    /// <summary>
    /// Applies the acting card's selected tactic, using nAniPlayer as its side, and returns 0 for a
    /// failure, 1 for a success, 2 for a stronger success, and 10 or 11 for a duel; callers show
    /// result plus that code. It changes the cards directly and leaves the damage and its target in
    /// nDmg and nWho.
    /// </summary>
    private int applyTactics(HeroCard pl, HeroCard op, int nRoll)
    {
        nWho = 0;
        nDmg = 0;
        MyDebug.Log(">>>>>> applyTactics : " + nOnGroundBtPlayer[0] + "," + nOnGroundBtPlayer[1]);
        int nTactics = pl.getSelTactics();

        switch (nTactics)
        {
            // Tactic 0 succeeds below 30, below 80 when only the own side has tactic 17's bonus,
            // below 5 when only the other side has it, and below 50 when both do.
            case 0:
                float fThreshold = 30f;
                if (nSuccessLighting[nAniPlayer] == 1)
                {
                    fThreshold = 80f;
                }

                if (nSuccessLighting[(nAniPlayer + 1) % 2] == 1)
                {
                    fThreshold = 5;
                }

                if (nSuccessLighting[nAniPlayer] == 1
                 && nSuccessLighting[(nAniPlayer + 1) % 2] == 1)
                {
                    fThreshold = 50;
                }

                if (nRoll < fThreshold)
                {
                    float atk = (float)pl.getCombatPower() * pl.getIA() / 100f;
                    float rate = 0;
                    float sa = op.getSA();
                    // The target's SA above 80 cuts the attack by (SA - 80) / 25, so SA 90 keeps
                    // 60 percent; SA below 80 raises it by (80 - SA) / 10, so SA 70 doubles it.
                    if (sa > 80)
                    {
                        rate = (sa - 80) / 25;
                        atk -= atk * rate;
                    }
                    else if (sa < 80)
                    {
                        rate = (80 - sa) / 10;
                        atk += atk * rate;
                    }

                    nDmg = tacticsAttack(pl, op, (int)atk);
                    return 1;
                }

                break;
            case 1:
            case 2:
                float A = pl.getIA();
                float D = op.getIA();

                // Tactic 17's bonus gives +20 to the own side and -20 against the other side; when
                // both have it, neither changes A. Ruler type 3 adds 5 more.
                if (nSuccessLighting[nAniPlayer] != 1 || nSuccessLighting[(nAniPlayer + 1) % 2] != 1)
                {
                    if (nSuccessLighting[nAniPlayer] == 1)
                    {
                        A += 20;
                    }

                    if (nSuccessLighting[(nAniPlayer + 1) % 2] == 1)
                    {
                        A -= 20;
                    }
                }

                if (nPlayerRulerType[nAniPlayer] == 3)
                {
                    A += 5;
                }

                fThreshold = calcSuccessRate(A, D);

                if (nRoll < fThreshold)
                {
                    // The factor depends on the card's type: type 0 deals 0.8 with tactic 1 and
                    // 0.1 with tactic 2, type 1 the reverse, type 2 deals 0.4, and other types
                    // 1.0; ruler type 3 doubles it.
                    float factorEotC = 1.0f;
                    switch (pl.getCType())
                    {
                        case 0:
                            factorEotC = (nTactics == 1) ? 0.8f : 0.1f;
                            break;
                        case 1:
                            factorEotC = (nTactics == 1) ? 0.1f : 0.8f;
                            break;
                        case 2:
                            factorEotC = 0.4f;
                            break;
                    }

                    if (nPlayerRulerType[nAniPlayer] == 3)
                    {
                        factorEotC *= 2;
                    }

                    nDmg = tacticsAttack(pl, op, (int)((float)pl.getCombatPower() * pl.getIA() / 100f * factorEotC));
                    return 1;
                }

                break;
            // Tactic 3: ruler type 2 adds 5 to A on side 0 and 3 on side 1. Success deals own nHP
            // times A divided by the target's S plus SB, doubled for ruler type 2.
            case 3:
                A = pl.getIA();
                D = op.getIA();

                if (nPlayerRulerType[nAniPlayer] == 2)
                {
                    if (nAniPlayer == 0)
                    {
                        A += 5;
                    }
                    else
                    {
                        A += 3;
                    }
                }

                fThreshold = calcSuccessRate(A, D);

                if (nRoll < fThreshold)
                {
                    int nTacticsAtk = (int)(pl.nHP * A / (op.getS() + op.getSB()));
                    if (nPlayerRulerType[nAniPlayer] == 2)
                    {
                        nTacticsAtk *= 2;
                    }

                    nDmg = tacticsAttack(pl, op, nTacticsAtk);
                    return 1;
                }
                else
                {
                    // A failure hurts the acting card by 30 percent of the target's nHP, so nWho 1
                    // places the number over the actor.
                    nWho = 1;
                    nDmg = (op.nHP * 30 / 100);
                    pl.nLeftHP -= nDmg;
                }

                break;
            // Tactic 4 compares CA / 5 plus the IA share of IA + SA, scaled to 100, for both
            // cards.
            case 4:
                A = pl.getCA() / 5 + pl.getIA() * 100 / (pl.getIA() + pl.getSA());
                D = op.getCA() / 5 + op.getIA() * 100 / (op.getIA() + op.getSA());
                fThreshold = calcSuccessRate(A, D);

                if (nRoll < fThreshold)
                {
                    // If the target used tactic 13, its extra kept HP is removed first and counted
                    // in the damage shown.
                    if (op.getSelTactics() == 13)
                    {
                        nDmg = op.nKeepHP;
                        op.nLeftHP -= op.nKeepHP;
                    }

                    float atk = (float)pl.getCombatPower() * pl.getCA() / 100f * pl.getIA() / op.getIA();
                    if (nPlayerRulerType[nAniPlayer] == 0)
                    {
                        atk = atk * 115 / 100;
                    }

                    nDmg += tacticsAttack(pl, op, (int)atk);
                    return 1;
                }
                else
                {
                    // A failure costs the actor a tenth of its attack power.
                    pl.nAtkPower -= pl.nAtkPower / 10;
                    applyPassiveIcon(true, 6);
                }

                break;
            // Tactic 5's threshold depends on the target's IA. From 80 to 89: 50 when the target's
            // SA is at least 5 above the actor's, 0 when it is 25 or less, otherwise D / (A + 1) *
            // 10. From 90 up: 50 * D / 100 only when D is above both IA and A + 5, otherwise 0.
            // Below 80 see the branches that follow.
            case 5:
                fThreshold = 50f;
                int nIA = op.getIA();

                A = pl.getSA();
                D = op.getSA();
                if (nIA >= 80 && nIA < 90)
                {
                    if (D >= A + 5)
                    {
                        fThreshold = 50;
                    }
                    else if (D <= 25)
                    {
                        fThreshold = 0;
                    }
                    else
                    {
                        fThreshold = (D / (A + 1)) * 10;
                    }
                }
                else if (nIA >= 90)
                {
                    if (nIA < D)
                    {
                        if (D > A + 5)
                        {
                            fThreshold = 50 * D / 100;
                        }
                        else
                        {
                            fThreshold = 0;
                        }
                    }
                    else
                    {
                        fThreshold = 0;
                    }
                }
                else if (D + 10 < A)
                {
                    fThreshold = 50;
                }
                else if (nIA < 10)
                {
                    fThreshold = 100;
                }
                else
                {
                    // D is a float, so this divides exactly: target IA 50, SA 40 and actor SA 45
                    // give 40 / 50 * 50 = 40; D of 25 or less switches to D / (A + 1) * 5.
                    fThreshold = D / nIA * 50;
                    if (D <= 25)
                    {
                        fThreshold = D / (A + 1) * 5;
                    }
                }

                // On success the card with the larger attack power times SA survives and the other
                // drops to 0 HP, ties going to the actor; the result is 11 when the actor wins and
                // 10 when it loses.
                if (nRoll < fThreshold)
                {
                    A = pl.nAtkPower * pl.getSA();
                    D = op.nAtkPower * op.getSA();
                    int nSuccess = 10;
                    if (A >= D)
                    {
                        op.nLeftHP = 0;
                        nSuccess += 1;
                    }
                    else
                    {
                        pl.nLeftHP = 0;
                    }

                    return nSuccess;
                }
                else
                {
                    // A failure costs a tenth of the attack power unless the actor's ruler type is
                    // 4.
                    if (nPlayerRulerType[nAniPlayer] != 4)
                    {
                        pl.nAtkPower -= pl.nAtkPower / 10;
                        applyPassiveIcon(true, 6);
                    }
                }

                break;
            // Tactic 6 compares SA; success deals combat power times IA percent times the SA
            // ratio, 15 percent more for ruler type 0.
            case 6:
                A = pl.getSA();
                D = op.getSA();
                fThreshold = calcSuccessRate(A, D);

                if (nRoll < fThreshold)
                {
                    float atk = pl.getCombatPower() * (pl.getIA() / 100f) * pl.getSA() / op.getSA();
                    if (nPlayerRulerType[nAniPlayer] == 0)
                    {
                        atk = atk * 115 / 100;
                    }

                    nDmg = tacticsAttack(pl, op, (int)atk);
                    return 1;
                }
                else
                {
                    // A failure lowers the actor's IB by 30 percent of its IA.
                    pl.addIB(-(pl.getIA() * 30 / 100));
                    applyPassiveIcon(true, 8);
                }

                break;
            // Tactic 7 compares IA plus a tenth of CA; success deals no damage but removes 70
            // percent of the target's attack power and half its SA through SB.
            case 7:
                A = pl.getIA() + pl.getCA() / 10;
                D = op.getIA() + op.getCA() / 10;
                fThreshold = calcSuccessRate(A, D);

                if (nRoll < fThreshold)
                {
                    op.nAtkPower -= op.nAtkPower * 70 / 100;
                    op.addSB(-(op.getSA() / 2));
                    applyPassiveIcon(false, 6);
                    applyPassiveIcon(false, 9);
                    return 1;
                }

                break;
            // Tactic 8 compares the actor's SA, plus 5 for ruler type 2, with the target's IA;
            // success cuts every opposing card's attack power by a fifth and its IB by 5.
            case 8:
                A = pl.getSA();
                D = op.getIA();

                if (nPlayerRulerType[nAniPlayer] == 2)
                {
                    A += 5;
                }

                fThreshold = calcSuccessRate(A, D);

                if (nRoll < fThreshold)
                {
                    HeroCard[] pOpTeam = (nAniPlayer == 0) ? opponentHero : playerHero;
                    for (int i = 0; i < 6; ++i)
                    {
                        if (pOpTeam[i] != null)
                        {
                            pOpTeam[i].nAtkPower -= pOpTeam[i].nAtkPower / 5;
                            pOpTeam[i].addIB(-5);
                        }
                    }

                    applyAllPassiveIcon(false, 6);
                    applyAllPassiveIcon(false, 8);
                    return 1;
                }

                break;
            // Tactic 9 compares SA, with 5 added for ruler type 1.
            case 9:
                A = pl.getSA();
                if (nPlayerRulerType[nAniPlayer] == 1)
                {
                    A += 5;
                }

                D = op.getSA();

                fThreshold = calcSuccessRate(A, D);

                if (nRoll < fThreshold)
                {
                    int nSuccess = 1;
                    int nKillThreshold = 5;

                    if (nPlayerRulerType[nAniPlayer] == 1)
                    {
                        nKillThreshold = 10;
                    }

                    // The same roll decides the instant kill, so it happens only when the roll is
                    // under both fThreshold and 5, or 10 for ruler type 1.
                    if (nRoll < nKillThreshold)
                    {
                        nDmg = op.nLeftHP;
                        op.nLeftHP = 0;
                        nSuccess = 2;
                    }
                    else
                    {
                        // Without the kill, the target loses a fifth of its SA through SB and half
                        // its remaining HP and attack power.
                        op.addSB(-(op.getSA() / 5));
                        nDmg = op.nLeftHP / 2;
                        op.nLeftHP /= 2;
                        op.nAtkPower /= 2;
                    }

                    applyPassiveIcon(false, 6);
                    applyPassiveIcon(false, 7);
                    applyPassiveIcon(false, 9);
                    return nSuccess;
                }

                break;
            // Tactic 10 tests IA against a fixed 90 and never returns 0: success gives every
            // teammate +10 IB and the actor +15, and failure gives only the actor +15.
            case 10:
                A = pl.getIA();
                D = 90f;
                fThreshold = calcSuccessRate(A, D);

                if (nRoll < fThreshold)
                {
                    HeroCard[] pTeam = (nAniPlayer == 0) ? playerHero : opponentHero;
                    for (int i = 0; i < 6; ++i)
                    {
                        if (pTeam[i] != null && pTeam[i] != pl)
                        {
                            pTeam[i].addIB(10);
                        }
                    }

                    applyAllPassiveIcon(true, 2);
                    pl.addIB(15);
                    applyPassiveIcon(true, pl, 2);
                    return 2;
                }
                else
                {
                    pl.addIB(15);
                    applyPassiveIcon(true, pl, 2);
                    return 1;
                }
            // Tactic 11 only shows an icon here; tacticsAttack halves tactic damage against a card
            // holding it.
            case 11:
                applyPassiveIcon(true, pl, 4);
                return 1;
            // Tactic 12 uses the same formula as calcSuccessRate on SA: success raises every
            // teammate's attack power by 30 percent and returns 2, failure raises only the actor's
            // and returns 1.
            case 12:
                A = pl.getSA();
                D = op.getSA();
                float rateTemp = A - D;
                fThreshold = 50f;
                if (rateTemp > 0)
                {
                    fThreshold = 50f + rateTemp * 9f / 4f;
                }
                else if (rateTemp < 0)
                {
                    fThreshold = 50f - (D - A) * 9f;
                }

                if (nRoll < fThreshold)
                {
                    HeroCard[] pTeam = (nAniPlayer == 0) ? playerHero : opponentHero;
                    for (int i = 0; i < 6; ++i)
                    {
                        if (pTeam[i] != null)
                        {
                            pTeam[i].nAtkPower += pTeam[i].nAtkPower * 30 / 100;
                        }
                    }

                    applyAllPassiveIcon(true, 0);
                    return 2;
                }
                else
                {
                    pl.nAtkPower += pl.nAtkPower * 30 / 100;
                    applyPassiveIcon(true, 0);
                    return 1;
                }
            // Tactic 13 adds kept HP as a share of nHP set by I: nHP 1000 with I 60 keeps 600,
            // side 0 takes 70 percent for 420, and ruler type 1 adds a tenth for 462, so nLeftHP
            // becomes 1462. Attack power then drops by a tenth.
            case 13:
                pl.nKeepHP = pl.nHP * pl.getI() / 100;
                if (nAniPlayer == 0)
                {
                    pl.nKeepHP = (pl.nKeepHP * 70) / 100;
                }

                if (nPlayerRulerType[nAniPlayer] == 1)
                {
                    pl.nKeepHP += pl.nKeepHP / 10;
                }

                pl.nLeftHP = pl.nHP + pl.nKeepHP;
                pl.nAtkPower -= pl.nAtkPower / 10;
                applyPassiveIcon(true, pl, 6);
                applyPassiveIcon(true, pl, 1);
                return 1;
            // Tactic 14 trades half of the IA for attack power: SA 40 with ruler type 4 gives A =
            // 65, raising attack power by 65 percent.
            case 14:
                A = pl.getSA();
                if (nPlayerRulerType[nAniPlayer] == 4)
                {
                    A += 25;
                }

                pl.addIB(-(pl.getIA() / 2));
                pl.nAtkPower += pl.nAtkPower * (int)A / 100;
                applyPassiveIcon(true, pl, 3);
                applyPassiveIcon(true, pl, 8);
                return 1;
            // Tactic 15 is tactic 12 with IA in place of SA.
            case 15:
                A = pl.getIA();
                D = op.getIA();
                rateTemp = A - D;
                fThreshold = 50f;
                if (rateTemp > 0)
                {
                    fThreshold = 50f + rateTemp * 9f / 4f;
                }
                else if (rateTemp < 0)
                {
                    fThreshold = 50f - (D - A) * 9f;
                }

                if (nRoll < fThreshold)
                {
                    HeroCard[] pTeam = (nAniPlayer == 0) ? playerHero : opponentHero;
                    for (int i = 0; i < 6; ++i)
                    {
                        if (pTeam[i] != null)
                        {
                            pTeam[i].nAtkPower += pTeam[i].nAtkPower * 30 / 100;
                        }
                    }

                    applyAllPassiveIcon(true, 0);
                    return 2;
                }
                else
                {
                    pl.nAtkPower += pl.nAtkPower * 30 / 100;
                    applyPassiveIcon(true, 0);
                    return 1;
                }
            // Tactic 16 succeeds below 50 + CA / 20 and raises every teammate's tactic damage rate
            // by half. Unless the ruler type is 3, the actor pays half its nHP whether the roll
            // succeeds or fails; only on success is that cost shown as a number.
            case 16:
                fThreshold = 50 + pl.getCA() / 20;
                if (nRoll < fThreshold)
                {
                    HeroCard[] pTeam = (nAniPlayer == 0) ? playerHero : opponentHero;
                    for (int i = 0; i < 6; ++i)
                    {
                        if (pTeam[i] != null)
                        {
                            pTeam[i].nTacticsAtkRate += pTeam[i].nTacticsAtkRate / 2;
                        }
                    }

                    applyAllPassiveIcon(true, 4);
                    if (nPlayerRulerType[nAniPlayer] != 3)
                    {
                        nWho = 1;
                        nDmg = pl.nHP / 2;
                        pl.nLeftHP -= nDmg;
                        applyPassiveIcon(true, pl, 7);
                    }

                    return 1;
                }
                else
                {
                    if (nPlayerRulerType[nAniPlayer] != 3)
                    {
                        pl.nLeftHP -= pl.nHP / 2;
                        applyPassiveIcon(true, pl, 7);
                    }
                }

                break;
            // Tactic 17 succeeds below 50, or 80 when the card's heroID is 666, and sets its
            // side's flag in nSuccessLighting for the rest of the battle.
            case 17:
                fThreshold = 50;
                if (pl.heroID == 666)
                {
                    fThreshold = 80;
                }

                if (nRoll < fThreshold)
                {
                    nSuccessLighting[nAniPlayer] = 1;
                    applyAllPassiveIcon(true, 4);
                    applyAllPassiveIcon(false, 10);
                    return 1;
                }

                break;
            // Tactic 18 compares SA with the target's SA plus 5.
            case 18:
                A = pl.getSA();
                D = op.getSA() + 5;

                fThreshold = calcSuccessRate(A, D);

                if (nRoll < fThreshold)
                {
                    op.nAtkPower -= op.nAtkPower / 2;
                    HeroCard[] pOpTeam = (nAniPlayer == 0) ? opponentHero : playerHero;
                    for (int i = 0; i < 6; ++i)
                    {
                        if (pOpTeam[i] != null && pOpTeam[i] != op)
                        {
                            op.nAtkPower -= op.nAtkPower / 5;
                        }
                    }

                    applyAllPassiveIcon(false, 6);
                    return 1;
                }

                break;
        }

        return 0;
    }

    /// <summary>
    /// Equal values give 50. A lead adds 2.25 per point and a deficit removes 9: A 80 against D 60
    /// gives 95, and A 60 against D 65 gives 5.
    /// </summary>
    private float calcSuccessRate(float A, float D)
    {
        float fThreshold = 50f;
        if (A > D)
        {
            fThreshold = 50f + (A - D) * 9f / 4f;
        }
        else if (A < D)
        {
            fThreshold = 50f - (D - A) * 9f;
        }

        return fThreshold;
    }

    /// <summary>
    /// Shows icon n on the card that holds hc on the actor's side, or on the other side when
    /// bPlayer is false. Like the other two icon methods, it does nothing while pHeroCardS is null,
    /// which keeps the simulation from touching the cards on screen.
    /// </summary>
    private void applyPassiveIcon(bool bPlayer, HeroCard hc, int n)
    {
        if (pHeroCardS == null)
        {
            return;
        }

        int nP = bPlayer ? nAniPlayer : (nAniPlayer + 1) % 2;
        for (int j = 0; j < 6; j++)
        {
            if (btPlayer[nP].hero[j].hc == hc)
            {
                btPlayer[nP].hero[j].applyPassiveIcon(n);
                break;
            }
        }
    }

    /// <summary>
    /// Shows the icon on the side's hero currently on the ground.
    /// </summary>
    private void applyPassiveIcon(bool bPlayer, int n)
    {
        if (pHeroCardS == null)
        {
            return;
        }

        int nP = (bPlayer) ? nAniPlayer : (nAniPlayer + 1) % 2;
        MyDebug.Log("applyPassiveIcon>>> bPlayer:" + bPlayer + ",nP:" + nP + "," + nOnGroundBtPlayer[0] + "," + nOnGroundBtPlayer[1]);
        btPlayer[nP].hero[nOnGroundBtPlayer[nP]].applyPassiveIcon(n);
    }

    /// <summary>
    /// Shows the icon on every card present on the chosen side.
    /// </summary>
    private void applyAllPassiveIcon(bool bPlayer, int n)
    {
        if (pHeroCardS == null)
        {
            return;
        }

        int nP = (bPlayer) ? nAniPlayer : (nAniPlayer + 1) % 2;
        for (int i = 0; i < 6; ++i)
        {

            HeroCardS hs = btPlayer[nP].hero[i];
            if (hs != null)
            {
                hs.applyPassiveIcon(n);
            }
        }
    }

    /// <summary>
    /// The raw damage is scaled by the actor's tactic damage rate in percent, halved when the
    /// target holds tactic 11 and the actor's tactic is below 7, then changed by type and taken
    /// from the target. 400 at rate 150 gives 600, halved to 300, and type 1 against type 0 makes
    /// it 450.
    /// </summary>
    private int tacticsAttack(HeroCard pl, HeroCard op, int nDmg)
    {
        nDmg = (nDmg * pl.nTacticsAtkRate) / 100;

        int chosenType = pl.getSelTactics();
        int currentOppTactics = op.getSelTactics();

        if (currentOppTactics == 11 && chosenType < 7)
        {
            nDmg /= 2;
        }

        int nFinalDmg = calcTypeDmg(pl, op, nDmg);

        op.nLeftHP -= nFinalDmg;

        return nFinalDmg;
    }

    /// <summary>
    /// Types 0, 1 and 2 form a cycle: 1 deals 150 percent to 0, 0 deals 150 percent to 2, and 2
    /// deals 150 percent to 1, while the reverse pairings deal 75 percent. Integer math rounds
    /// down, so 101 at 75 percent gives 75, and any other pairing is unchanged.
    /// </summary>
    private int calcTypeDmg(HeroCard pl, HeroCard op, int nDamage)
    {
        int attackType = pl.getCType();
        int defenseType = op.getCType();
        switch (attackType)
        {
            case 0:
                switch (defenseType)
                {
                    case 1:
                        nDamage = nDamage * 75 / 100;
                        break;
                    case 2:
                        nDamage = nDamage * 150 / 100;
                        break;
                }

                break;
            case 1:
                switch (defenseType)
                {
                    case 0:
                        nDamage = nDamage * 150 / 100;
                        break;
                    case 2:
                        nDamage = nDamage * 75 / 100;
                        break;
                }

                break;
            case 2:
                switch (defenseType)
                {
                    case 0:
                        nDamage = nDamage * 75 / 100;
                        break;
                    case 1:
                        nDamage = nDamage * 150 / 100;
                        break;
                }

                break;
        }

        return nDamage;
    }
}
