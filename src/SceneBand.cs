/*
 * Picks the startup logo: non-Band builds jump straight to the Kakao or ElroRoLogo scene, while
 * Band builds play a logo effect that Update watches, loading ElroRoLogo when the effect ends.
 */
using UnityEngine;
using System.Collections;

public class SceneBand : MonoBehaviour {
	EffectParticle effLogo;

	void Start () 
	{	
		def.MARKET = GameManager.CallAndroidFunc<int>("getMarket");
		// A size of 290 with a 48:29 aspect shows 580 units vertically and 580 * 48 / 29 = 960
		// units horizontally.
		Camera.main.orthographicSize = 290;
		Camera.main.aspect = 48.0f / 29.0f;
		if (def.isBandApp() == false)
		{
			if (def.isKakaoApp())
			{
				Application.LoadLevel("Kakao");
			}
			else
			{
				Application.LoadLevel("ElroRoLogo");
			}
		}
		else
		{
			effLogo = new EffectParticle("band");
			effLogo.play();
		}
	}

	void Update () 
	{
		if (effLogo != null && !effLogo.isPlay())
		{
			Application.LoadLevel("ElroRoLogo");
		}
	}

	IEnumerator nextScene()
	{
		yield return new WaitForSeconds(3.0f);
		Application.LoadLevel("ElroRoLogo");
	}
}
