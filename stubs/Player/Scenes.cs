// Stands in for the Unity player's scenes: builds the objects each scene of the game holds, under the
// names the game loads them by (Application.LoadLevel) and finds its objects by (GameObject.Find).
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static class Scenes
	{
		public const string First = "Band";

		public static void Register()
		{
			Host.RegisterScene("Band", () => {
				MainCamera();
				new GameObject("_SceneManager").AddComponent<SceneBand>();
			});
			Host.RegisterScene("Kakao", () => {
				MainCamera();
				new GameObject("_SceneManager").AddComponent<SceneKakao>();
			});
			Host.RegisterScene("ElroRoLogo", () => {
				MainCamera();
				new GameObject("_SceneManager").AddComponent<SceneElroroLogo>();
			});
			Host.RegisterScene("MainGame", () => {
				int popup = 1 << LayerMask.NameToLayer("popup");
				MainCamera().cullingMask = ~popup;
				Camera cam = new GameObject("_PopupCam").AddComponent<Camera>();
				cam.cullingMask = popup;
				cam.depth = 1;
				cam.orthographicSize = 290;	// the scene's own setting: the game sets only the main camera's size and the popup camera's aspect
				new GameObject("_MSR").AddComponent<MSR>();
				new GameObject("_SceneManager").AddComponent<SceneMainGame>();
			});
		}

		static Camera MainCamera()
		{
			GameObject o = new GameObject("Main Camera");
			o.tag = "MainCamera";
			return o.AddComponent<Camera>();
		}
	}
}
