/*
 * Shows one side of a battle: a column of up to six hero cards with tactic icons, a general in
 * army slot 0 and up to twenty soldiers in slots 1–20. enter builds the soldier formation for
 * battlingHero. draw redraws the cards every frame and, while bUpdate is set, shows or fades
 * soldiers once to match that hero's HP. showUseTacticsEff plays a tactic effect, and draw
 * disposes of it once it stops showing.
 */
using UnityEngine;

public class BtPlayer
{
	private const float FPS = 20f;

	/// <summary>
	/// Slot 0 is the general; slots 1–20 are soldiers that enter creates and die removes.
	/// </summary>
	public ArmyAnimation[] army = new ArmyAnimation[21];

	/// <summary>
	/// Indexed by the hero's class type from getCType: entries 0–2 are the player's troops and 3–5
	/// the enemy's, so the enemy side adds 3.
	/// </summary>
	private string[] strArmy = new string[6]
	{
		"soldier_arrow_p",
		"soldier_normal_p",
		"soldier_horse_p",
		"enemy_arrow_p",
		"enemy_normal_p",
		"enemy_horse_p"
	};

	public HeroCardS[] hero = new HeroCardS[6];

	public Image2D[] imgTactics = new Image2D[6];

	private EffectParticle[] eff = new EffectParticle[21];

	private int x;

	private int y;

	public int nSpeed = 1;

	private bool bPlayer;

	private EffectParticle effUseTactics;

	public HeroCardS battlingHero;

	private int nDamage;

	private int xTacticsPos;

	public bool bUpdate;

	private float hp = 20f;

	public BtPlayer(HeroCard[] pHero, int x, int y, bool bPlayer)
	{
		this.bPlayer = bPlayer;
		this.x = x;
		this.y = y;
		// Each hero keeps its input slot, so a null leaves a gap in the column. The used-tactic
		// flags are reset so every tactic is available again.
		for (int i = 0; i < pHero.Length; i++)
		{
			if (pHero[i] == null)
			{
				continue;
			}
			pHero[i].bUsedTactics = false;
			hero[i] = new HeroCardS(null, pHero[i]);
			hero[i].bShowEntryInfo = false;
			int tacticsIdx = hero[i].hc.getSelTactics();
			if (tacticsIdx >= 0)
			{
				imgTactics[i] = new Image2D("P/tactics_" + pHero[i].getSelTactics());
				imgTactics[i].setScale(0.75f);
			}
		}
		if (bPlayer)
		{
			army[0] = new ArmyAnimation("general");
			army[0].setPosition(GameManager.cx - 120, GameManager.cy + 190, 110f);
			xTacticsPos = 185;
		}
		else
		{
			army[0] = new ArmyAnimation("general_enemy");
			army[0].setPosition(GameManager.cx + 120, GameManager.cy + 190, 110f);
			xTacticsPos = -60;
		}
		for (int i = 1; i < army.Length; i++)
		{
			eff[i] = new EffectParticle("ArmyFadeIn");
		}
	}

	public void destroy()
	{
		for (int i = 0; i < eff.Length; i++)
		{
			if (eff[i] != null)
			{
				eff[i].destroy();
				eff[i] = null;
			}
		}
		for (int i = 0; i < hero.Length; i++)
		{
			if (hero[i] != null)
			{
				hero[i].destroy();
				if (imgTactics[i] != null)
				{
					imgTactics[i].destroy();
				}
			}
		}
		for (int i = 0; i < army.Length; i++)
		{
			if (army[i] != null)
			{
				army[i].destroy();
			}
		}
		if (effUseTactics != null)
		{
			effUseTactics.destroy();
			effUseTactics = null;
		}
	}

	public void draw()
	{
		hp = -1f;
		for (int i = 0; i < hero.Length; i++)
		{
			if (hero[i] != null)
			{
				if (battlingHero == hero[i])
				{
					// The battling hero is pushed 50 px toward the middle of the screen: right for
					// the player, left for the enemy.
					hero[i].draw(x + (bPlayer ? 50 : (-50)), y + i * 86);
					// Scales remaining HP to 0–20 soldiers; e.g. nLeftHP 50 with nHP 80 and
					// nKeepHP 20 gives 50*20/100 = 10.
					hp = (float)hero[i].hc.nLeftHP * 20f / (float)(hero[i].hc.nHP + hero[i].hc.nKeepHP);
				}
				else
				{
					hero[i].draw(x, y + i * 86);
				}
				if (imgTactics[i] != null)
				{
					if (!hero[i].hc.bUsedTactics)
					{
						imgTactics[i].draw(hero[i].dx + xTacticsPos, hero[i].dy + 12f);
					}
					else
					{
						imgTactics[i].hide();
					}
				}
			}
		}
		if (bUpdate)
		{
			for (int j = 0; j < 21; j++)
			{
				if (army[j] != null)
				{
					// With hp 10, slots 1–10 show and slots 11–20 fade out, and the fade plays
					// only if that soldier was visible. The general stays while hp is above 0.
					if ((j > 0 && j - 1 < hp) || (j == 0 && hp > 0f))
					{
						army[j].show();
					}
					else if (army[j].isShow())
					{
						eff[j].play();
						army[j].hide();
					}
				}
			}
			bUpdate = false;
		}
		if (effUseTactics != null && !effUseTactics.isShow())
		{
			effUseTactics.destroy();
			effUseTactics = null;
		}
	}

	public void showUseTacticsEff(int idx)
	{
		hero[idx].hc.bUsedTactics = true;
		int tacticsIdx = hero[idx].hc.getSelTactics();
		if (tacticsIdx >= 0)
		{
			if (effUseTactics != null)
			{
				effUseTactics.destroy();
			}
			effUseTactics = new EffectParticle("useTactics");
			Material newMaterial = Resources.Load("TT/tactics_" + tacticsIdx, typeof(Material)) as Material;
			if (newMaterial != null)
			{
				effUseTactics.obj.renderer.material = newMaterial;
			}
			effUseTactics.setPosition(hero[idx].dx + xTacticsPos + 28f, hero[idx].dy + 3f + 38f, -80f);
			effUseTactics.show();
		}
	}

	public void attack()
	{
		for (int i = 0; i < army.Length; i++)
		{
			if (army[i] != null)
			{
				army[i].state = ArmyAnimation.STATE.Attack;
			}
		}
	}

	public void stand()
	{
		for (int i = 0; i < army.Length; i++)
		{
			if (army[i] != null)
			{
				army[i].state = ArmyAnimation.STATE.Stand;
			}
		}
	}

	public void enter()
	{
		float z = 120f;
		int type = battlingHero.hc.getCType();
		float divScale = 0.9f;
		int divPos = 20;
		if (type == 2)
		{
			divScale = 0.7f;
			divPos = 60;
		}
		if (bPlayer)
		{
			for (int i = 1; i < army.Length; i++)
			{
				int idx = i - 1;
				if (army[i] != null)
				{
					army[i].destroy();
				}
				// The earlier soldier is destroyed before it is replaced, and the sprite suffix
				// alternates 1 and 2 between neighbours.
				army[i] = new ArmyAnimation(strArmy[type] + (idx % 2 + 1));
				// Formation of 4 columns by 5 rows; e.g. on the player side idx 5 is column 1, row
				// 1, placed at cx-152, cy-10, with each row shifted a further 7 px outward.
				army[i].setPosition(GameManager.cx - 100 - idx % 4 * 45 - idx / 4 * 7, GameManager.cy - 50 + idx / 4 * 40, z);
				// Each soldier gets a slightly smaller z than the one before, so overlapping
				// soldiers always draw in the same order.
				z -= 0.001f;
				// Later rows are larger: the default 0.9 + row/20 reaches 1.1 on row 4, and class
				// type 2 uses 0.7 + row/60, reaching about 0.77.
				army[i].setScale(divScale + (float)(idx / 4) / (float)divPos);
				army[i].show();
				eff[i].setPosition(army[i].getPosX(), army[i].getPosY());
				eff[i].play();
			}
		}
		else
		{
			for (int i = 1; i < army.Length; i++)
			{
				int idx = i - 1;
				if (army[i] != null)
				{
					army[i].destroy();
				}
				army[i] = new ArmyAnimation(strArmy[type + 3] + (idx % 2 + 1));
				army[i].setPosition(GameManager.cx + 100 + idx % 4 * 45 + idx / 4 * 7, GameManager.cy - 50 + idx / 4 * 40, z);
				z -= 0.001f;
				army[i].setScale(divScale + (float)(idx / 4) / (float)divPos);
				army[i].show();
				eff[i].setPosition(army[i].getPosX(), army[i].getPosY());
				eff[i].play();
			}
		}
		army[0].show();
		if (eff[0] == null)
		{
			eff[0] = new EffectParticle("ForceMan");
		}
		eff[0].setPosition(army[0].getPosX(), army[0].getPosY() - 50);
		eff[0].play();
	}

	public void die()
	{
		// The general is only hidden and kept for reuse, while soldiers are destroyed and nulled
		// so later loops skip them.
		army[0].hide();
		for (int i = 1; i < army.Length; i++)
		{
			if (army[i] != null)
			{
				army[i].destroy();
				army[i] = null;
			}
		}
	}

	public void setSpeed(int sp)
	{
		nSpeed = sp;
		for (int i = 0; i < army.Length; i++)
		{
			if (army[i] != null)
			{
				// Animation rate is the 20 FPS base times the multiplier, e.g. 2 gives 40.
				army[i].setSpeed(FPS * nSpeed);
			}
		}
	}

	public void pause()
	{
		for (int i = 0; i < army.Length; i++)
		{
			if (army[i] != null)
			{
				army[i].pause();
			}
		}
	}

	public void resume()
	{
		for (int i = 0; i < army.Length; i++)
		{
			if (army[i] != null)
			{
				army[i].resume();
			}
		}
	}
}
