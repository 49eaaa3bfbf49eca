/*
 * Sends messages to the Unity console only while bDebug is set, which is off by default.
 */
using System.Diagnostics; 


public class MyDebug
{
    public static bool bDebug = false;
    public static void Log(string s)
    {
        if (bDebug)
        {
            UnityEngine.Debug.Log(s);
        }
    }
}//end of class 
