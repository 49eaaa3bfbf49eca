/*
 * Shows the logo while asking the Android side to check permissions; after onGranted, MainGame
 * loads after 1.5 seconds or on the first mouse release, whichever comes first.
 */
using UnityEngine;
using System.Collections;

public class SceneElroroLogo : MonoBehaviour 
{
	bool bGranted = false;

	void Start () 
	{	
		Camera.main.aspect = 48.0f / 29.0f;
		GameManager.CallAndroidFunc("checkPermission");
	}

	void Update () 
	{
		// Taps are ignored until the permission check reports success.
		if (!bGranted)
			return;

		if (Input.GetMouseButtonUp(0)) {
			Application.LoadLevel("MainGame");
		}
	}

	public void onGranted()
	{
		bGranted = true;
		StartCoroutine("nextScene");
	}

	IEnumerator nextScene()
	{
		yield return new WaitForSeconds(1.5f);
		Application.LoadLevel("MainGame");
	}
}
