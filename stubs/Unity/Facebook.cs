// Stands in for the Facebook SDK for Unity: FB, FBResult, Facebook.HttpMethod and the delegates
// FacebookDelegate, InitDelegate, HideUnityDelegate. Sign-in answers logged in with the account that
// setting GAME_ACCOUNT names (not logged in when it is unset); answers come on the next frame.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
	public string Error { get; private set; }
	public string Text { get; private set; }
	internal FBResult(string text, string error = null) { Text = text; Error = error; }
}

public static class FB
{
	static string userId = string.Empty;
	public static bool IsLoggedIn { get { return userId.Length > 0; } }
	public static string UserId { get { return userId; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		Host.Later(() => { if (onInitComplete != null) onInitComplete(); });
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		UnityEngine.Debug.Log("FB.Login " + scope);
		Host.Later(() =>
		{
			userId = Shell.Account() ?? string.Empty;
			if (callback != null) callback(new FBResult(IsLoggedIn ? "{\"user_id\":\"" + userId + "\"}" : "{\"canceled\":true}"));
		});
	}

	public static void Logout() { userId = string.Empty; }

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		UnityEngine.Debug.Log("FB.API " + method + " " + query);
		Host.Later(() =>
		{
			if (callback != null) callback(IsLoggedIn ? new FBResult("{\"id\":\"1\"}") : new FBResult(string.Empty, "not logged in"));
		});
	}

	internal static void Reset() { userId = string.Empty; }
}
