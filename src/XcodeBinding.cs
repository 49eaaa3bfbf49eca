/*
 * Declares native functions that Unity resolves inside the app binary through the "__Internal"
 * library, and exposes static wrappers for game code to call. Of the wrappers, only getMarket
 * forwards to its native function. The rest write a Debug.Log line and, where they return a value,
 * hand back a fixed literal. No state is kept, so the calls can come in any order.
 */
using UnityEngine;


public class XcodeBinding : MonoBehaviour
{
	/// <summary>
	/// Each extern binds by its EntryPoint name, so the native side must export a C symbol with
	/// exactly that spelling for the call to resolve.
	/// </summary>
	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="_MakeMoney")]
	static extern void _MakeMoney(int nItem);
	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="_getMarket")]
	static extern int _getMarket();
	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="_getVersionName")]
	static extern string _getVersionName();

	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="_getVersionCode")]
	static extern string _getVersionCode();

	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="_getLanguage")]
	static extern string _getLanguage();

	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="_UpdateGame")]
	static extern void _UpdateGame();

	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="_ShowChartboost")]
	static extern void _ShowChartboost();

	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="_getCountry")]
	static extern string _getCountry();

	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="_getInstalledGame")]
	static extern int _getInstalledGame();

	/// <summary>
	/// These four take a function name and one string parameter, and differ only in the return type
	/// marshalled back.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "_Call")]
	private static extern void _Call(string func, string param);

	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="_CallInt")]
	private static extern int _CallInt(string func, string param);

	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="_CallBool")]
	private static extern bool _CallBool(string func, string param);

	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="_CallString")]
	private static extern string _CallString(string func, string param);

	/// <summary>
	/// Logs the name and the arguments joined with commas, so Call("buy", 3, "gold") logs
	/// "&gt;&gt;&gt; Call() &gt;&gt; buy,p&gt;&gt;&gt; 3,gold".
	/// </summary>
	public static void Call(string func, params object[] p)
	{
		Debug.Log (">>> Call() >> " + func + ",p>>> " + string.Join(",", p));
	}
	
	public static ReturnType CallEx<ReturnType>(string func, params object[] p)
	{
		// Nothing assigns returnValue, so callers get the default: 0 for int, false for bool, null
		// for string.
		ReturnType returnValue = default (ReturnType);
		
		Debug.Log (">>> CallEx() >> " + func + ",p>>> " + string.Join(",", p));
		
		return returnValue;
	}
	
	public static void UpdateGame()
	{
		Debug.Log (">>> UpdateGame()");
	}
	
	public static void ShowChartboost()
	{
		Debug.Log (">>> _ShowChartboost()");
	}
	
	/// <summary>
	/// This wrapper calls native code, so it needs _getMarket to be present in the built player.
	/// </summary>
	public static int getMarket()
	{
		return _getMarket();
	}

	public static string getVersionName()
	{
		Debug.Log (">>> getVersionName()");
		return "1.00.00";
	}
	
	public static string getVersionCode()
	{
		Debug.Log (">>> getVersionCode()");
		return "20131120";
	}
	
	public static string getLanguage()
	{
		Debug.Log (">>> getLanguage()");
		return "ko";
	}

	/// <summary>
	/// Only logs the item number and does nothing else.
	/// </summary>
	public static void MakeMoney(int nItem)
	{
		Debug.Log (">>> _MakeMoney(" + nItem + ")");
	}
	
	public static string getCountry()
	{
		Debug.Log (">>> getCountry()");
		return "KR";
	}
	
	public static int getInstalledGame()
	{
		Debug.Log (">>> getCountry()");
		return 1;
	}
}
