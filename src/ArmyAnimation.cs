/*
 * Wraps a prefab loaded from the Army/ folder together with its BoneAnimation, maps each STATE to
 * a named clip, and passes play checks, speed, pause and resume through to the animation.
 */
using SmoothMoves;
using UnityEngine;

public class ArmyAnimation : CustomObject
{
	public enum STATE
	{
		Stand,
		Attack,
		Order
	}

	private const string strPrefabSMSprite = "Army/";

	private BoneAnimation ani;

	public string strImageName;

	private STATE _state;

	/// <summary>
	/// Setting the state plays the matching clip at once; while ani is null only the field changes.
	/// </summary>
	public STATE state
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
			if (ani != null)
			{
				switch (_state)
				{
				case STATE.Stand:
					ani.Play("stand");
					break;
				case STATE.Attack:
					ani.Play("attack");
					break;
				case STATE.Order:
					ani.Play("order");
					break;
				}
			}
		}
	}

	public ArmyAnimation(string str)
	{
		setObject(strPrefabSMSprite + str);
		ani = GetComponent<BoneAnimation>();
		obj.name = str;
		// ani must already be assigned here, or the setter would skip playing the stand clip.
		state = STATE.Stand;
		ani.mFinalImportScale = 100f;
	}

	public bool isPlaying()
	{
		return ani.isPlaying;
	}

	public bool isPlaying(string s)
	{
		return ani.IsPlaying(s);
	}

	public void setSpeed(float sp)
	{
		foreach (AnimationState item in ani.animation)
		{
			item.speed = sp;
		}
	}

	public void pause()
	{
		ani.animation.enabled = false;
	}

	public void resume()
	{
		ani.animation.enabled = true;
	}
}
