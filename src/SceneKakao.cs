/*
 * Plays the kakao logo effect and loads ElroRoLogo as soon as it stops playing.
 */
using UnityEngine;

public class SceneKakao : MonoBehaviour {
	EffectParticle effLogo;

	void Start () 
	{	
		effLogo = new EffectParticle("kakao");
		effLogo.play();
	}

	void Update () 
	{
		if (effLogo != null && !effLogo.isPlay())
		{
			Application.LoadLevel("ElroRoLogo");
		}
	}
}
