/*
 * Shows one hero card as a detail view: `_prepare` builds the frame or whole-card image plus type,
 * grade, tactics and training icons and stat, level and name texts from `hc`, `_onPaint` redraws
 * them every frame, and `release` destroys them. With `bBtnAdd` set it also adds buttons that
 * slide two side panels open and shut, a story-text panel on the left and a tactics grid on the
 * right, using per-panel timers, plus extra buttons gated by the static `bExtraBtn` flags. Button
 * presses come back as notification IDs and are handled in `procBtnNotification`, which `onPaint`
 * calls at the end of each frame. The static `nAniOverLv` drives a particle effect that ends by
 * switching state. A release outside the control's bounds sends any changed tactics choice to the
 * server and posts notification 999.
 */
using UnityEngine;

public class CtrlViewDetailCard : CtrlScene
{
    /// <summary>
    /// Unscaled size of the card image; frame, whole-card and back images are created at these
    /// sizes times `fScale`, and the right panel's position is measured from `CARD_SIZE_X`.
    /// </summary>
    public const int CARD_SIZE_X = 274;
	public const int CARD_SIZE_Y = 387;
	/// <summary>
	/// `MAX_W` is how many pixels each side panel slides, and `tOpen` is the number of seconds a
	/// full slide takes.
	/// </summary>
	private const int MAX_W = 174;
	private const float tOpen = 0.2f;
	/// <summary>
	/// Slots in `imgs`. `LBG` and `RBG` are the left and right panel backgrounds, created only when
	/// `bBtnAdd` is set.
	/// </summary>
	private const int FACE = 0;
	private const int TYPE = 1;
	private const int SEL_T = 2;
	private const int GRADE = 3;
	private const int SEL_TT = 4;
	private const int TR_LV = 5;
	private const int LBG = 6;
	private const int RBG = 7;
    /// <summary>
    /// Card being shown. Tactics presses change its selected tactics directly, and the story text
    /// is cached on it.
    /// </summary>
    public HeroCard hc;
    /// <summary>
    /// Selected tactics as of the last `_prepare`. Comparing against it decides whether a
    /// SELTACTICS update is sent on leaving.
    /// </summary>
    private int nLastTactics;
    public static bool bExtraBtn = false;
    public static bool bExtraBtn2;
    public static bool bEnabledChangeTactics;
    private float z;
    public bool bPress;
    /// <summary>
    /// One label per entry of `hc.arrTactics`, built lazily while the right panel is fully open and
    /// destroyed again when it closes.
    /// </summary>
    private MSFont[] strTactics;
    private EffectParticle eff;
    /// <summary>
    /// Shared effect state: 1 asks the next paint to start the effect, 2 waits for it to finish, 0
    /// is idle. While it is above 0, button notifications are dropped.
    /// </summary>
    public static int nAniOverLv;
    private bool bMoving;
    /// <summary>
    /// Slide animation started by `move`: start time and duration in milliseconds, start position,
    /// and total offset.
    /// </summary>
    private long tmMove;
    private long tmMaxMove;
    private float xDestMove;
    private float yDestMove;
    private float xOrg;
    private float yOrg;
    /// <summary>
    /// Set when a press starts on the selected-tactics icon, so that a release on the same icon
    /// clears the selection.
    /// </summary>
    private bool bPressTacticsIcon;
    /// <summary>
    /// When true the card is a full interactive view with panels, buttons and a darkened screen.
    /// When false only the card itself is drawn.
    /// </summary>
    public bool bBtnAdd = true;
    /// <summary>
    /// `fOpenTimer` runs from 0 to `tOpen` per panel and moves toward the state in `bOpen` each
    /// frame.
    /// </summary>
    private float[] fOpenTimer = new float[2];
    public bool[] bOpen = new bool[2];
    private Image2D[] imgs = new Image2D[8];
    /// <summary>
    /// Text slots used here: 0 stats, 1 tactic name, 3 level title, 4 name, and 5 the story text,
    /// which is created lazily.
    /// </summary>
    private MSFont[] txts = new MSFont[6];
    /// <summary>
    /// Experience bar background and fill, created on first use in `bExtraBtn` mode.
    /// </summary>
    private Image2D[] imgExp = new Image2D[2];
    /// <summary>
    /// Read by `_prepare` for image sizes and by `_onPaint` for offsets and font sizes, so
    /// `setScale` must come before `_prepare` to affect the sizes.
    /// </summary>
    private float fScale = 1f;
    public CtrlViewDetailCard()
    {
    }

    public CtrlViewDetailCard(long uid)
    {
        this.hc = Ctrl.theMainApp.findHeroCard(uid);
    }

    ~CtrlViewDetailCard()
    {
    }

    /// <summary>
    /// Centers the 274-wide card horizontally (`cx` - 137, since 137 is half of 274) and puts its
    /// top 220 above screen center, 240 when `bExtraBtn` is set. For example, `cx` 640 and `cy` 360
    /// give x 503 and y 140.
    /// </summary>
    public override void prepare()
    {
        float yTop = (float)(GameManager.cy - 220);
        if (CtrlViewDetailCard.bExtraBtn)
        {
            yTop -= 20f;
        }
        this.setBounds((float)(GameManager.cx - 137), yTop, CARD_SIZE_X, 467f);
        this._prepare();
        Ctrl.theSoundMgr.playFX(20);
    }

    /// <summary>
    /// Only hides the parts, so they can be shown again. `release` is what destroys them.
    /// </summary>
    public override void hide()
    {
        this.imgBG.hide();
        for (int i = 0; i < this.imgExp.Length; i++)
        {
            if (this.imgExp[i] != null)
            {
                this.imgExp[i].hide();
            }
        }
        for (int j = 0; j < this.imgs.Length; j++)
        {
            if (this.imgs[j] != null)
            {
                this.imgs[j].hide();
            }
        }
        for (int k = 0; k < this.txts.Length; k++)
        {
            if (this.txts[k] != null)
            {
                this.txts[k].hide();
            }
        }
    }

    /// <summary>
    /// `_prepare` lowers `z` in steps while stacking panels and buttons, so each rebuild through
    /// `replace` starts deeper than the last.
    /// </summary>
    public void setBaseZ(float z)
    {
        this.z = z;
    }

    /// <summary>
    /// Builds every drawable for `hc`. `imgBG` comes from the `initScale` call, so that call must
    /// run before `imgBG` is used below.
    /// </summary>
    public void _prepare()
    {
        Image2D image2D;
        Image2D imgBack = null;
        // Below grade 5, the face image is drawn on a per-grade frame. From grade 5 up, one
        // whole-card image keyed by heroID - 499 is used instead (heroID 500 gives "1"), and
        // imgs[FACE] stays null.
        if (this.hc.getGrade() < 5)
        {
            this.imgs[FACE] = new Image2D(Ctrl.theMSR.Get(1), this.hc.heroID.ToString() + string.Empty);
            this.imgs[FACE].setZ(this.z - 0.001f);
            image2D = new Image2D(Ctrl.theMSR.Get(1), "frame" + this.hc.getGrade(), (int)(CARD_SIZE_X * this.fScale), (int)(CARD_SIZE_Y * this.fScale));
        }
        else
        {
            this.imgs[FACE] = null;
            image2D = new Image2D(Ctrl.theMSR.Get(4), (this.hc.heroID - 499).ToString() + string.Empty, (int)(CARD_SIZE_X * this.fScale), (int)(CARD_SIZE_Y * this.fScale));
            if (this.hc.getOverLv() > 0)
            {
                imgBack = new Image2D(Ctrl.theMSR.Get(5), "platinum_back", (int)(CARD_SIZE_X * this.fScale), (int)(CARD_SIZE_Y * this.fScale));
            }
        }
        // Frame sits at `z`-0.002, the face at `z`-0.001 and the overlays at `z`-0.003, which
        // keeps the stacking order fixed relative to the base.
        image2D.setZ(this.z - 0.002f);
        // Full mode passes start scale 0.5 and 200 to `initScale`, while plain mode passes 1 and
        // 0.
        if (this.bBtnAdd)
        {
            this.initScale(image2D, imgBack, 0.5f, 200L);
            MainApp.change2PopLayer(this.imgBG);
        }
        else
        {
            this.initScale(image2D, imgBack, 1f, 0L);
        }
        // Type icon name is offset by 3 from `getCType()`, so type 0 uses "cardType3". `_onPaint`
        // resets this texture every frame, so type changes show up live.
        this.imgs[TYPE] = new Image2D(IMG.BTNS, "cardType" + (3 + this.hc.getCType()));
        this.imgs[TYPE].setZ(this.z - 0.003f);
        this.imgs[SEL_T] = new Image2D("P/tactics_0");
        this.imgs[SEL_T].setZ(this.z - 0.003f);
        // Grade icon index is grade minus 1, so grade 5 uses "lv4".
        this.imgs[GRADE] = new Image2D(IMG.BTNS, "lv" + (this.hc.getGrade() - 1));
        this.imgs[GRADE].setZ(this.z - 0.003f);
        this.imgs[SEL_TT] = new Image2D(IMG.BTNS, "tt_0");
        this.imgs[SEL_TT].setZ(this.z - 0.003f);
        // imgs[TR_LV] exists only for training level above 0, and drawing checks it for null.
        if (this.hc.getTrainingLv() > 0)
        {
            this.imgs[TR_LV] = new Image2D(IMG.BTNS, "tr+" + this.hc.getTrainingLv());
            this.imgs[TR_LV].setZ(this.z - 0.003f);
        }
        // Each stat shows its bonus only when the bonus is above 0. For example, S 30 with bonus 5
        // gives "30+5", and bonus 0 gives "30".
        this.txts[0] = new MSFont(string.Format(def.getString(defText.Type.BASE_ABILITY2), new object[]
		{
			this.hc.getS() + ((this.hc.getSB() <= 0) ? string.Empty : ("+" + this.hc.getSB())),
			this.hc.getI() + ((this.hc.getIB() <= 0) ? string.Empty : ("+" + this.hc.getIB())),
			this.hc.getC() + ((this.hc.getCB() <= 0) ? string.Empty : ("+" + this.hc.getCB())),
			this.hc.getCombatPower().ToString()
		}));
        this.txts[1] = new MSFont(string.Empty);
        // Level title comes from the ruler or the hero table depending on the card kind, indexed
        // by `getLV()`.
        this.txts[3] = new MSFont(this.hc.getIsRuler() ? defText.txtRulerLevel[this.hc.getLV()] : defText.txtHeroLevel[this.hc.getLV()]);
        this.txts[4] = new MSFont(this.hc.strName);
        // Null check is needed because slots 2 and 5 are not set at this point.
        for (int i = 0; i < this.txts.Length; i++)
        {
            if (this.txts[i] != null)
            {
                this.txts[i].setZ(this.z - 0.003f);
            }
        }
        if (this.bBtnAdd)
        {
            // Both panels start with `bOpen` true, so they slide out from their current timer
            // value, which is 0 for a new control.
            for (int j = 0; j < 2; j++)
            {
                this.imgs[LBG + j] = new Image2D(Ctrl.theMSR.Get(1), "c_info" + j);
                if (this.hc.getOverLv() > 0)
                {
                    this.imgs[LBG + j].setTexture(Ctrl.theMSR.Get(5), "c_info" + j);
                }
                // `z` is lowered before each panel and button so that every layer gets its own
                // depth.
                this.imgs[LBG + j].setZ(this.z -= 0.0001f);
                this.bOpen[j] = true;
            }
            image2D = new Image2D(Ctrl.theMSR.Get(1), "btnCardHeroInfo");
            if (this.hc.getOverLv() > 0)
            {
                image2D.setTexture(Ctrl.theMSR.Get(5), "btnCardHeroInfo");
            }
            MainApp.change2PopLayer(image2D);
            image2D.setZ(this.z -= 0.01f);
            // Buttons 10 and 11 toggle the left and right panels, and button 12 opens tactic info.
            // All are placed relative to the card position at build time.
            CtrlButton ctrlButton = new CtrlButton(this.x - 13f, this.y + 225f, image2D);
            ctrlButton.setNotify(new CtrlNotify(this, 10L));
            ctrlButton.snd = 21;
            this.addChild(ctrlButton);
            image2D = new Image2D(Ctrl.theMSR.Get(1), "btnCardTactics");
            if (this.hc.getOverLv() > 0)
            {
                image2D.setTexture(Ctrl.theMSR.Get(5), "btnCardTactics");
            }
            MainApp.change2PopLayer(image2D);
            image2D.setZ(this.z -= 0.01f);
            ctrlButton = new CtrlButton(this.x + CARD_SIZE_X - 45f, this.y + 225f, image2D);
            ctrlButton.snd = 21;
            ctrlButton.setNotify(new CtrlNotify(this, 11L));
            this.addChild(ctrlButton);
            image2D = new Image2D(3, "btnMyInfo");
            MainApp.change2PopLayer(image2D);
            ctrlButton = new CtrlButton(this.x + CARD_SIZE_X - 42f, this.y + 315f, image2D);
            image2D.setZ(this.z -= 0.01f);
            ctrlButton.snd = 21;
            ctrlButton.setNotify(new CtrlNotify(this, 12L));
            this.addChild(ctrlButton);
            // Upgrade button (ID 20) with a sparkle effect, shown only in `bExtraBtn` mode when
            // the player's `nSirTitle` is 5 and the card is a non-ruler at max level, grade 5,
            // with no overLv and no guarder.
            if (CtrlViewDetailCard.bExtraBtn && MainApp.my.nSirTitle == 5 && !this.hc.getIsRuler() && this.hc.isMaxLevel() && this.hc.getGrade() == 5 && this.hc.getOverLv() < 1 && this.hc.getGuarder() == 0)
            {
                image2D = new Image2D(Ctrl.theMSR.Get(1), "icon_upgrade");
                MainApp.change2PopLayer(image2D);
                image2D.setZ(this.z -= 0.01f);
                ctrlButton = new CtrlButton(this.x + CARD_SIZE_X - 67f, this.y + 30f, image2D);
                ctrlButton.setNotify(new CtrlNotify(this, 20L));
                this.addChild(ctrlButton);
                EffectParticle effectParticle = new EffectParticle("ShinyStar");
                MainApp.change2PopLayer(effectParticle);
                ctrlButton.setEff(effectParticle);
            }
            // `bKeyLock` is held while the full view is open and cleared by `release`.
            CtrlMainCmdBtn.bKeyLock = true;
        }
        this.nLastTactics = this.hc.getSelTactics();
    }

    /// <summary>
    /// Destroys everything `_prepare` and the panels created, and clears the `bKeyLock` set in full
    /// mode.
    /// </summary>
    public override void release()
    {
        CtrlMainCmdBtn.bKeyLock = false;
        // Clearing `strTactics` makes the tactics panel rebuild its labels on the next fully open
        // frame.
        if (this.strTactics != null)
        {
            for (int i = 0; i < this.strTactics.Length; i++)
            {
                this.strTactics[i].destroy();
                this.strTactics[i] = null;
            }
            this.strTactics = null;
        }
        for (int j = 0; j < this.imgExp.Length; j++)
        {
            if (this.imgExp[j] != null)
            {
                this.imgExp[j].destroy();
                this.imgExp[j] = null;
            }
        }
        for (int k = 0; k < this.imgs.Length; k++)
        {
            if (this.imgs[k] != null)
            {
                this.imgs[k].destroy();
                this.imgs[k] = null;
            }
        }
        for (int l = 0; l < this.txts.Length; l++)
        {
            if (this.txts[l] != null)
            {
                this.txts[l].destroy();
                this.txts[l] = null;
            }
        }
        base.release();
    }

    /// <summary>
    /// Runs after `bOpen` has been flipped. Closing the left panel only hides the story text, which
    /// is kept for reopening. Closing the right panel destroys the labels and removes buttons 100+i
    /// so they are rebuilt later. Opening does nothing here, because `_onPaint` creates the content
    /// once the panel is fully open.
    /// </summary>
    public void btnSwitch(int n)
    {
        if (n == 0)
        {
            if (!this.bOpen[n] && this.txts[5] != null)
            {
                this.txts[5].hide();
                return;
            }
        }
        else if (!this.bOpen[n] && this.strTactics != null)
        {
            for (int i = 0; i < this.strTactics.Length; i++)
            {
                this.strTactics[i].destroy();
                this.removeChild(100 + i);
            }
            this.strTactics = null;
        }
    }

    /// <summary>
    /// Only stores the value: sizes change on the next `_prepare` and image scale on the next
    /// `_onPaint`.
    /// </summary>
    public override void setScale(float s)
    {
        this.fScale = s;
    }

    /// <summary>
    /// `hc` is swapped first, because `release` and `_prepare` both work from the current card.
    /// </summary>
    public void replace(long uid)
    {
        this.hc = Ctrl.theMainApp.findHeroCard(uid);
        this.release();
        this._prepare();
    }

    public override void onPaint()
    {
        if (this.bBtnAdd)
        {
            MainApp.change2PopLayer(this.cg.bg);
            this.cg.fillScreen(0xC0000000, 0f);
            if (this.imgs[FACE] != null)
            {
                // Face scale and its offset from the card center are both multiplied by `imgBG`'s
                // current scale, so the face grows with the scale-in animation. For example, with
                // y 100, height 387 and scale 0.5: center y is 293.5, offset is (120-293.5)*0.5 =
                // -86.75, and the face top lands at 206.75.
                float fOpenScale = this.imgBG.scale.x;
                this.imgs[FACE].setScale(this.fScale * fOpenScale);
                float xCenter = this.x + this.imgBG.getOrgWidth() / 2f;
                float yCenter = this.y + this.imgBG.getOrgHeight() / 2f;
                float yFaceOffset = (this.y + 20f * this.fScale - yCenter) * fOpenScale;
                this.imgs[FACE].draw(xCenter, yCenter + yFaceOffset, exPlane.Anchor.TopCenter, MainApp.POPUP_LAYER).setZ(-9f);
            }
        }
        base.onPaint();
        // Nothing below is drawn until the base marks the control prepared.
        if (!this.bPrepare)
        {
            return;
        }
        this.imgBG.setAlpha((!this.bPress) ? 1f : 0.8f);
        // Linear slide over `tmMaxMove` ms. For example, `move`(100, 0) checked 50 ms into a 200
        // ms slide gives x = `xOrg` + 25. Once time is up, the control snaps to the end point and
        // stops moving.
        if (this.bMoving)
        {
            long tmElapsed = def.getSystemTime() - this.tmMove;
            if (tmElapsed < this.tmMaxMove)
            {
                this.x = this.xOrg + this.xDestMove * (float)tmElapsed / (float)this.tmMaxMove;
                this.y = this.yOrg + this.yDestMove * (float)tmElapsed / (float)this.tmMaxMove;
            }
            else
            {
                this.x = this.xOrg + this.xDestMove;
                this.y = this.yOrg + this.yDestMove;
                this.bMoving = false;
            }
        }
        // Notifications are processed once per frame, after drawing.
        this._onPaint(this.x, this.y);
        this.procBtnNotification();
    }

    /// <summary>
    /// Treats (x, y) as the card center: it draws the background there and then the overlays from
    /// the top-left corner.
    /// </summary>
    public void _onPaintCenter(float x, float y)
    {
        float xLeft = x - this.imgBG.getWidth() / 2f;
        float yTop = y - this.imgBG.getHeight() / 2f;
        this.imgBG.draw(xLeft, yTop, 0);
        this._onPaint(xLeft, yTop);
    }

    /// <summary>
    /// Draws the overlays from the top-left corner (x, y), and in full mode also the panels and
    /// their content. Offsets scale with `fScale`, except the type icon, which sits at a fixed (7,
    /// 7).
    /// </summary>
    public void _onPaint(float x, float y)
    {
        if (this.fScale != 1f)
        {
            // Only the first six slots are rescaled; the panel backgrounds keep their own size.
            for (int i = 0; i < 6; i++)
            {
                if (this.imgs[i] != null)
                {
                    this.imgs[i].setScale(this.fScale);
                }
            }
        }
        if (this.imgs[FACE] != null)
        {
            this.imgs[FACE].draw(x + 73f * this.fScale, y + 20f * this.fScale, 0);
        }
        this.imgs[TYPE].setTexture(IMG.BTNS, "cardType" + (3 + this.hc.getCType()));
        this.imgs[TYPE].draw(x + 7f, y + 7f, 0);
        this.imgs[GRADE].draw(x + 188f * this.fScale, y + 6f * this.fScale, 0);
        // A negative value means no tactic is selected, and both tactic icons are hidden.
        int selTactics = this.hc.getSelTactics();
        if (selTactics >= 0)
        {
            this.imgs[SEL_T].setAlpha((!this.bPressTacticsIcon) ? 1f : 0.5f);
            this.imgs[SEL_T].setTexture("P/tactics_" + selTactics);
            this.imgs[SEL_T].draw(x + 162f * this.fScale, y + 236f * this.fScale, 0);
            this.imgs[SEL_TT].setTexture(IMG.BTNS, "tt_" + selTactics);
            this.imgs[SEL_TT].draw(x + 15f * this.fScale, y + 322f * this.fScale, 0);
        }
        else
        {
            this.imgs[SEL_T].hide();
            this.imgs[SEL_TT].hide();
        }
        if (this.imgs[TR_LV] != null)
        {
            this.imgs[TR_LV].draw(x + 183f * this.fScale, y + 135f * this.fScale, 0);
        }
        // Stats use 0.7 of the default size. The other texts use 0.8, or 1.0 for wide-character
        // locales.
        this.txts[0].setFontSize(MSFont.DEFAULT_SIZE * 0.7f * this.fScale);
        this.txts[0].drawString(x + 50f * this.fScale, y + 252f * this.fScale, 0);
        for (int j = 1; j < this.txts.Length; j++)
        {
            if (this.txts[j] != null)
            {
                this.txts[j].setFontSize(MSFont.DEFAULT_SIZE * this.fScale * ((!Locale.isWideChar()) ? 0.8f : 1f));
            }
        }
        // Tactic name is looked up by index + 1, so with nothing selected (-1) it uses 0.
        this.txts[1].drawString(def.getStringTacticsDisplay(this.hc.getSelTactics() + 1), x + 196f * this.fScale, y + 205f * this.fScale, exPlane.Anchor.TopCenter, 0);
        this.txts[3].drawString(x + 92f * this.fScale, y + 205f * this.fScale, exPlane.Anchor.TopCenter, 0).setColor(0xFFFFFF00);
        this.txts[4].drawString(x + 92f * this.fScale, y + 225f * this.fScale, exPlane.Anchor.TopCenter, 0);
        if (this.bBtnAdd)
        {
            bool[] bFullyOpen = new bool[2];
            for (int k = 0; k < 2; k++)
            {
                bFullyOpen[k] = false;
                if (this.bOpen[k])
                {
                    // Timer is clamped to [0, `tOpen`]. `bFullyOpen` is true only on frames where
                    // the timer went past `tOpen` this frame, which never happens while closing.
                    this.fOpenTimer[k] += Time.deltaTime;
                }
                else
                {
                    this.fOpenTimer[k] -= Time.deltaTime;
                }
                if (this.fOpenTimer[k] > tOpen)
                {
                    bFullyOpen[k] = true;
                    this.fOpenTimer[k] = tOpen;
                }
                if (this.fOpenTimer[k] < 0f)
                {
                    this.fOpenTimer[k] = 0f;
                }
            }
            int[] xPanel = new int[2];
            if (this.imgs[LBG] != null)
            {
                // Quadratic ease: the left panel moves left by (t/`tOpen`)²·174 and the right
                // panel from x+97 to x+271. For example, t 0.1 gives ratio 0.25, placing the left
                // panel at x-43.5 and the right at x+140.5, both truncated to int.
                xPanel[0] = (int)(x - Mathf.Pow(this.fOpenTimer[0] / tOpen, 2f) * MAX_W);
                xPanel[1] = (int)(x - 3f + CARD_SIZE_X - MAX_W * (1f - Mathf.Pow(this.fOpenTimer[1] / tOpen, 2f)));
                for (int l = 0; l < 2; l++)
                {
                    this.imgs[LBG + l].draw(((float)xPanel[l]), y + 10f, 0).setZ(-8f);
                    if (!bFullyOpen[l])
                    {
                        continue;
                    }
                    // Content is shown or built only when the panel is fully open and targeted
                    // open.
                    if (this.bOpen[l])
                    {
                        if (l == 0)
                        {
                            if (this.txts[5] != null)
                            {
                                this.txts[5].show();
                                this.txts[5].forceWidth(145f);
                                int textWidth = this.txts[5].getTextWidth();
                                // Text is drawn in 0xFFFFFFFF once it has width, and in color 0
                                // otherwise.
                                this.txts[5].setColor((uint)((textWidth <= 0) ? 0 : -1));
                            }
                            else
                            {
                                if (this.hc.strDescription == null)
                                {
                                    // Story text is looked up by offset id. For example, heroID
                                    // 734 gives nDicIdx 234, file "DN_DicHero2" and scene 1234, with
                                    // the first two lines skipped. A successful read is cached on
                                    // the card, so later frames skip the file. A failed read is
                                    // retried every open frame.
                                    int nDicIdx = this.hc.heroID - 500;
                                    TextFile textFile = Ext.readDownTextFile("DN_DicHero" + nDicIdx / 100, true);
                                    if (textFile != null && textFile.readScene(1000 + nDicIdx))
                                    {
                                        textFile.readNextLine();
                                        textFile.readNextLine();
                                        this.hc.strDescription = textFile.readWholeSceneText();
                                    }
                                }
                                if (this.hc.strDescription != null)
                                {
                                    // Wrap width is 20 characters, or 12 for wide-character
                                    // locales.
                                    float fLineLen = (!Locale.isWideChar()) ? 20f : 12f;
                                    if (this.txts[5] == null)
                                    {
                                        // Story text is created once, at color 0. Later frames
                                        // take the show branch above to size and color it.
                                        this.txts[5] = new MSFont(Ext.addLineFeed(this.hc.strDescription, (int)fLineLen));
                                        this.txts[5].drawString(x - 155f, y + 55f, exPlane.Anchor.TopLeft, 0);
                                        this.txts[5].setColor(0u);
                                        this.txts[5].setZ(-19f);
                                    }
                                }
                            }
                            // Extra buttons 500 and 501 are created once each. Button 501 is
                            // skipped for rulers and for cards in training or with a guarder, so
                            // the ruler image only ever applies to 500. Their x positions are
                            // fixed screen values, 190 and 648.
                            if (CtrlViewDetailCard.bExtraBtn)
                            {
                                for (int m = 0; m < 2; m++)
                                {
                                    if (this.getChildByID((long)(500 + m)) == null)
                                    {
                                        if (m != 1 || (!this.hc.getIsRuler() && this.hc.getIsTraining() <= 0 && this.hc.getGuarder() <= 0))
                                        {
                                            Image2D image2D;
                                            if (this.hc.getIsRuler())
                                            {
                                                image2D = new Image2D(IMG.BTNS, "btnExtra0_ruler");
                                            }
                                            else
                                            {
                                                image2D = new Image2D(IMG.BTNS, "btnExtra" + m);
                                            }
                                            MainApp.change2PopLayer(image2D);
                                            image2D.setZ(-20f);
                                            CtrlButton ctrlButton = new CtrlButton((float)(190 + m * 458), y + 382f, image2D);
                                            ctrlButton.setNotify(new CtrlNotify(this, (long)(500 + m)));
                                            this.addChild(ctrlButton);
                                        }
                                    }
                                }
                                // Experience bar uses fixed screen x 396 and sits 400 below the
                                // card top.
                                if (this.imgExp[0] == null)
                                {
                                    this.imgExp[0] = new Image2D(IMG.BTNS, "exp_bg");
                                    MainApp.change2PopLayer(this.imgExp[0]);
                                }
                                int xExp = 396;
                                this.imgExp[0].setZ(-20f);
                                this.imgExp[0].draw((float)xExp, y + 400f, 0);
                                int nExpRate;
                                if (this.hc.getIsRuler())
                                {
                                    nExpRate = MainApp.my.calcNextLevelExpRate();
                                }
                                else
                                {
                                    // Percentage toward the next level. For example, 450 of 600
                                    // gives 75. A negative rate shows the max-upgrade text
                                    // instead.
                                    nExpRate = 100 * this.hc.getCurExp() / this.hc.getNextLvExp();
                                }
                                if (nExpRate >= 0)
                                {
                                    this.cg.drawString(0, string.Format(def.getString(defText.Type.LVUP_EXP), nExpRate), (float)(xExp + 9), y + 400f + 5f, exPlane.Anchor.TopLeft, 0).setFontSize(MSFont.DEFAULT_SIZE - 5f).setZ(-21f);
                                }
                                else
                                {
                                    this.cg.drawString(0, def.getString(defText.Type.MAX_UPGRADE), (float)(xExp + 9), y + 400f + 5f, exPlane.Anchor.TopLeft, 0).setFontSize(MSFont.DEFAULT_SIZE - 5f).setZ(-21f);
                                }
                                if (nExpRate > 0)
                                {
                                    // Fill is clipped to 162 px times the rate, so 75% gives 121
                                    // px.
                                    int nBarWidth = 162 * nExpRate / 100;
                                    if (nBarWidth > 0)
                                    {
                                        if (this.imgExp[1] == null)
                                        {
                                            this.imgExp[1] = new Image2D(IMG.BTNS, "exp_bar");
                                            MainApp.change2PopLayer(this.imgExp[1]);
                                        }
                                        this.imgExp[1].setZ(-21f);
                                        this.imgExp[1].draw((float)(xExp + 9), y + 400f + 26f, 0).setClipping(0, 0, nBarWidth, 5);
                                    }
                                }
                            }
                            // Reset-training button (ID 600) appears only when both extra flags
                            // are set and the card is neither training nor guarded.
                            if (CtrlViewDetailCard.bExtraBtn && CtrlViewDetailCard.bExtraBtn2 && this.getChildByID(600L) == null && this.hc.getIsTraining() == 0 && this.hc.getGuarder() == 0)
                            {
                                Image2D image2D = Image2D.createEmpty(170, 50);
                                image2D.setTexture("P/myButton");
                                image2D.setColor(0xFFF00000);
                                image2D.setZ(-19f);
                                CtrlButton ctrlButton = new CtrlButton(400f, y + 450f, image2D);
                                ctrlButton.setText(def.getString(defText.Type.RESET_TR), 0xFFFFFF00);
                                MainApp.change2PopLayer(ctrlButton);
                                ctrlButton.setNotify(new CtrlNotify(this, 600L));
                                this.addChild(ctrlButton);
                            }
                        }
                        else
                        {
                            // Tactics buttons fill a two-column grid in which each cell is the
                            // icon width plus 24. For example, n = 3 goes to column 1, row 1. Each
                            // button has ID 100+n, and a label is drawn under it.
                            if (this.strTactics == null)
                            {
                                this.strTactics = new MSFont[this.hc.arrTactics.Length];
                            }
                            for (int n = 0; n < this.hc.arrTactics.Length; n++)
                            {
                                if (this.getChildByID((long)(100 + n)) == null)
                                {
                                    Image2D image2D = new Image2D("P/tactics_" + this.hc.arrTactics[n]);
                                    MainApp.change2PopLayer(image2D);
                                    image2D.setScale(0.7f);
                                    image2D.setZ(-19f);
                                    int nCellSize = (int)image2D.getWidth() + 24;
                                    float xBtn = (float)xPanel[l] + 15 + n % 2 * nCellSize;
                                    float yBtn = y + 55f + n / 2 * nCellSize;
                                    CtrlButton ctrlButton = new CtrlButton(xBtn, yBtn, image2D);
                                    ctrlButton.setNotify(new CtrlNotify(this, (long)(100 + n)));
                                    this.addChild(ctrlButton);
                                    this.strTactics[n] = new MSFont(def.getStringTacticsDisplay(this.hc.arrTactics[n] + 1));
                                    this.strTactics[n].setFontSize(12f);
                                    this.strTactics[n].drawString(xBtn + (int)image2D.getWidth() / 2, yBtn + (int)image2D.getHeight(), exPlane.Anchor.TopCenter, 0).setZ(-19f);
                                }
                            }
                        }
                        // Tutorial load runs on every frame in which a panel is fully open and
                        // `bExtraBtn` is set.
                        if (CtrlViewDetailCard.bExtraBtn)
                        {
                            Ctrl.theMainApp.LoadTutorial(12);
                        }
                    }
                }
            }
        }
        // At scale 1 every part, including text drawn through `cg` this frame, is moved to the
        // popup layer.
        if (this.fScale == 1f)
        {
            this.makePopLayer();
            if (this.strTactics != null)
            {
                for (int i = 0; i < this.strTactics.Length; i++)
                {
                    MainApp.change2PopLayer(this.strTactics[i]);
                }
            }
            if (this.cg != null && this.cg.txts != null)
            {
                for (int i = 0; i < this.cg.txts.Length; i++)
                {
                    MainApp.change2PopLayer(this.cg.txts[i]);
                }
            }
        }
        // Step 1 starts the effect and a sound, then returns so that the finish check starts on a
        // later frame.
        if (CtrlViewDetailCard.nAniOverLv == 1)
        {
            if (this.eff == null)
            {
                this.eff = new EffectParticle("Card_OverLv");
            }
            this.eff.play();
            Ctrl.theSoundMgr.playFX(28);
            CtrlViewDetailCard.nAniOverLv = 2;
            return;
        }
        if (CtrlViewDetailCard.nAniOverLv == 2 && this.eff != null && !this.eff.isPlay())
        {
            Ctrl.theMainApp.returnState();
            // `nUpdateCtrl` is 0 when the focused control is CtrlTroopManage, and 1 otherwise.
            Ctrl.theMainApp.nUpdateCtrl = ((!Ctrl.theMainApp.focusedCtrl.GetType().Name.CompareTo("CtrlTroopManage").Equals(0)) ? 1 : 0);
            Ctrl.theMainApp.callState(10, false);
            CtrlViewDetailCard.nAniOverLv = 0;
        }
    }

    public void makePopLayer()
    {
        MainApp.change2PopLayer(this.imgBG);
        for (int i = 0; i < this.imgs.Length; i++)
        {
            MainApp.change2PopLayer(this.imgs[i]);
        }
        for (int j = 0; j < this.txts.Length; j++)
        {
            MainApp.change2PopLayer(this.txts[j]);
        }
    }

    /// <summary>
    /// Offsets are relative to the current position, and the slide lasts 200 ms; `onPaint` carries
    /// it out.
    /// </summary>
    public void move(float mx, float my)
    {
        this.xOrg = this.x;
        this.yOrg = this.y;
        this.tmMaxMove = 200L;
        this.bMoving = true;
        this.tmMove = def.getSystemTime();
        this.xDestMove = mx;
        this.yDestMove = my;
    }

    /// <summary>
    /// Handles the pending notification ID, then resets it to -1 so it runs once.
    /// </summary>
    public override void procBtnNotification()
    {
        if (this.nNotificationID < 0L)
        {
            return;
        }
        if (CtrlViewDetailCard.nAniOverLv > 0)
        {
            this.nNotificationID = -1L;
            return;
        }
        int nPanel = 0;
        long nID = this.nNotificationID;
        // IDs 10 and 11 toggle a panel, 12 opens tactic info only when a tactic is selected, and
        // 13 hides child 13.
        if (nID >= 10L && nID <= 13L)
        {
            switch ((int)(nID - 10L))
            {
            case 0:
            case 1:
                nPanel = (int)(this.nNotificationID - 10L);
                this.bOpen[nPanel] = !this.bOpen[nPanel];
                this.btnSwitch(nPanel);
                break;
            case 2:
                if (this.hc.getSelTactics() >= 0)
                {
                    Ctrl.theMainApp.focusingCtrl(new CtrlTacticInfo(this.hc));
                }
                break;
            case 3:
                this.getChildByID(13L).hide();
                break;
            }
        }
        else if (nID == 500L)
        {
            // Rulers send the type change straight to the server, while other cards first get a
            // confirmation control.
            if (this.hc.getIsRuler())
            {
                Ctrl.theMainApp.SVR_UpdateCard(MainApp.UpdateCard.CHANGE_TYPE, this.hc.UID, null);
            }
            else
            {
                Ctrl.theMainApp.focusingCtrl(new CtrlChangeTypeConfirm(this.hc));
            }
        }
        else if (nID == 501L)
        {
            if (this.hc.getIsTraining() != 0)
            {
                Ctrl.theMainApp.warningWnd(def.getString(defText.Type.DISABLE_UPGRADE_TR), 2f);
            }
            else if (this.hc.getGuarder() != 0)
            {
                Ctrl.theMainApp.warningWnd(def.getString(defText.Type.DISABLE_UPGRADE_GM), 2f);
            }
            else
            {
                // Any unsent tactics change is sent before leaving through `nScene`.
                if (this.nLastTactics != this.hc.getSelTactics())
                {
                    Ctrl.theMainApp.SVR_UpdateHero(this.hc, MainApp.UpdateInfo.SELTACTICS);
                }
                Ctrl.theMainApp.nScene = 777L;
            }
        }
        else if (nID == 20L)
        {
            Ctrl.theMainApp.focusingCtrl(new CtrlConfirmOverLv(this.hc));
        }
        else
        {
            if (nID != 600L)
            {
                // IDs 100 to 150 select the tactic at `arrTactics[ID-100]`. Any other unhandled
                // ID, such as 999 from `onReleased`, is written to `nScene`.
                if (this.nNotificationID >= 100L && this.nNotificationID <= 150L)
                {
                    if (CtrlViewDetailCard.bEnabledChangeTactics)
                    {
                        this.hc.setSelTactics(this.hc.arrTactics[(int)(this.nNotificationID - 100L)]);
                    }
                    else
                    {
                        this.hc.setSelTactics(this.hc.arrTactics[(int)(this.nNotificationID - 100L)]);
                    }
                }
                else
                {
                    Ctrl.theMainApp.nScene = this.nNotificationID;
                }
            }
            else
            {
                // Reset is offered only for training levels 1 to 10; 0 and anything above 10 show
                // a warning instead.
                if (this.hc.getTrainingLv() == 0)
                {
                    Ctrl.theMainApp.warningWnd(def.getString(defText.Type.NO_TR_CARD), 2f);
                }
                else if (this.hc.getTrainingLv() > 10)
                {
                    Ctrl.theMainApp.warningWnd(def.getString(defText.Type.DONOT_RESET_TR), 2f);
                }
                else
                {
                    Ctrl.theMainApp.focusingCtrl(new CtrlConfirmResetTR(this.hc));
                }
            }
        }
        this.nNotificationID = -1L;
    }

    /// <summary>
    /// In full mode, open panels and child buttons count as inside, so presses on them don't close
    /// the view. Otherwise bounds come from the base.
    /// </summary>
    public override bool inBound(int px, int py)
    {
        if (this.bBtnAdd)
        {
            if (this.bOpen[0] && this.imgs[LBG].inBound(px, py))
            {
                return true;
            }
            if (this.bOpen[1] && this.imgs[RBG].inBound(px, py))
            {
                return true;
            }
            for (int i = 0; i < this.child.Count; i++)
            {
                if (this.child[i].inBound(px, py))
                {
                    return true;
                }
            }
        }
        return base.inBound(px, py);
    }

    public override bool onPressed(int px, int py)
    {
        // Only the selected-tactic icon is tracked, and only when a tactic is selected.
        if (this.hc.getSelTactics() >= 0 && this.imgs[SEL_T].inBound(px, py))
        {
            this.bPressTacticsIcon = true;
        }
        return base.onPressed(px, py);
    }

    /// <summary>
    /// Releasing on the tactic icon clears the selection to -1. Releasing outside the bounds sends
    /// any changed tactics choice and posts 999, which the next `procBtnNotification` writes to
    /// `nScene`.
    /// </summary>
    public override bool onReleased(int px, int py)
    {
        if (this.bPressTacticsIcon && this.imgs[SEL_T].inBound(px, py))
        {
            this.hc.setSelTactics(-1);
        }
        this.bPressTacticsIcon = false;
        if (!this.inBound(px, py))
        {
            if (this.nLastTactics != this.hc.getSelTactics())
            {
                Ctrl.theMainApp.SVR_UpdateHero(this.hc, MainApp.UpdateInfo.SELTACTICS);
            }
            this.nNotificationID = 999L;
            return true;
        }
        return base.onReleased(px, py);
    }
}
