using UnityEngine;

public class SceneKakao : MonoBehaviour {
	EffectParticle e;

	void Start () 
	{	
		// Plays the Kakao logo effect, then moves to the company logo when it ends.
		e = new EffectParticle("kakao");
		e.play();
	}

	void Update () 
	{
		if (e != null && !e.isPlay())
		{
			Application.LoadLevel("ElroRoLogo");
		}
	}
}
