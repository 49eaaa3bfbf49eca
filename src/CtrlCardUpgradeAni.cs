/*
 * Popup animation for a card upgrade (nType 0) or fusion. The background fades in over 0.5 s, step
 * 0 plays the process particle until it ends, step 1 loads the card view and fades a light out
 * over 1 s, and step 2 holds the result. Main command keys stay locked from construction until
 * release.
 */
using UnityEngine;

public class CtrlCardUpgradeAni : CtrlScene
{
	private int nType;

	private EffectParticle eff;

	private Image2D img;

	private CtrlViewDetailCard cardView;

	private int yOffset;

	public bool bEnd;

	public float fBgTime;

	public float fLightTime;

	public int step;

	private int cnt;

	private bool bLoadEff = true;

	public CtrlCardUpgradeAni(long uid, int nType)
	{
		this.nType = nType;
		cardView = new CtrlViewDetailCard(uid);
		cardView.setBaseZ(-101f);
		imgBG = new Image2D("BG/0");
		MainApp.change2PopLayer(imgBG);
		img = new Image2D("P/Effect_Light");
		MainApp.change2PopLayer(img);
		Material newMaterial = Resources.Load("P/Materials/Effect_Light", typeof(Material)) as Material;
		if (newMaterial != null)
		{
			img.obj.renderer.material = newMaterial;
		}
		if (!Locale.isKorea())
		{
			// Non-Korean layouts shift the card and effects by -20 on y.
			yOffset -= 20;
		}
		CtrlMainCmdBtn.bKeyLock = true;
	}

	public override void release()
	{
		CtrlMainCmdBtn.bKeyLock = false;
		if (img != null)
		{
			img.destroy();
		}
		img = null;
		if (imgBG != null)
		{
			imgBG.destroy();
		}
		imgBG = null;
		if (cardView != null)
		{
			cardView.release();
		}
		cardView = null;
		if (eff != null)
		{
			eff.destroy();
		}
		eff = null;
		base.release();
	}

	public override void prepare()
	{
	}

	public override void onPaint()
	{
		if (fBgTime < 0.5f)
		{
			// Alpha climbs twice as fast as time, e.g. 0.25 s gives 0.5.
			imgBG.setAlpha(fBgTime * 2f);
			imgBG.draw(0f, 0f, -100);
			fBgTime += Time.deltaTime;
		}
		else
		{
			imgBG.setAlpha(1f);
			switch (step)
			{
			case 0:
				if (eff == null)
				{
					if (nType == 0)
					{
						eff = new EffectParticle("Card_Upgrade");
					}
					else
					{
						eff = new EffectParticle("Card_Fusion");
					}
					MainApp.change2PopLayer(eff);
					eff.setPosition(GameManager.cx, GameManager.cy + yOffset, -101f);
					eff.show();
				}
				if (!eff.isPlay())
				{
					eff.destroy();
					// Clearing eff lets loadEff, which needs eff to be null, run on the next
					// frame.
					eff = null;
					step = 1;
				}
				break;
			case 1:
				loadEff();
				if (fLightTime < 1f)
				{
					fLightTime += Time.deltaTime;
				}
				else
				{
					step = 2;
				}
				// E.g. 0.25 s into step 1 the light alpha is 0.75.
				img.setAlpha(1f - fLightTime);
				img.setRotate(1f);
				cardView.onPaint();
				break;
			case 2:
				cardView.onPaint();
				img.setAlpha(1f);
				img.setZ(-100.5f);
				img.setRotate(1f);
				break;
			}
		}
		procBtnNotification();
	}

	private void loadEff()
	{
		if (bLoadEff && eff == null)
		{
			MyDebug.Log(">>>>>>>>>>>>>>>>> load!!!!!!" + cnt);
			// Cleared first so the card view and completion effect are built only once, even
			// though step 1 calls this every frame.
			bLoadEff = false;
			cardView.bBtnAdd = false;
			cardView.prepare();
			cardView.setBounds(GameManager.cx - 137, GameManager.cy - 193 + yOffset, CtrlViewDetailCard.CARD_SIZE_X, CtrlViewDetailCard.CARD_SIZE_Y);
			cardView._prepare();
			img.draw(GameManager.cx, GameManager.cy + yOffset, exPlane.Anchor.MidCenter);
			img.setScale(4f);
			img.setZ(-102f);
			if (nType == 0)
			{
				eff = new EffectParticle((!Locale.isKorea()) ? "CompletedUpgrade_en" : "CompletedUpgrade");
			}
			else
			{
				eff = new EffectParticle((!Locale.isKorea()) ? "CompletedFusion_en" : "CompletedFusion");
			}
			MainApp.change2PopLayer(eff);
			eff.setPosition(GameManager.cx + 5, GameManager.cy + 210 + yOffset, -103f);
			eff.show();
		}
	}

	public void skip()
	{
		// Before loading, a running process effect is discarded so loadEff can proceed; after
		// loading, the completion effect is kept.
		if (eff != null && bLoadEff)
		{
			eff.destroy();
			eff = null;
		}
		loadEff();
		step = 2;
		// Adding 10 s pushes both timers past their fade thresholds, so painting goes straight to
		// the final state.
		fBgTime += 10f;
		fLightTime += 10f;
	}
}
