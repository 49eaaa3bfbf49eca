// Stands in for the Unity engine's Java bridge, UnityEngine.AndroidJavaClass and AndroidJavaObject.
// UnityPlayer's currentActivity is the app shell stand-in, UnityEngine.StandIn.Shell.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal string className;

		/// <summary>
		/// Every call goes to Shell whatever className is, unlike Unity, which calls the Java
		/// method on that class or object.
		/// </summary>
		public void Call(string methodName, params object[] args) { Shell.Call(methodName, args); }

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			object r = Shell.Call(methodName, args);
			if (r == null) return default(ReturnType);
			return (ReturnType)Convert.ChangeType(r, typeof(ReturnType));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
				return (FieldType)(object)new AndroidJavaObject { className = "currentActivity" };
			throw new InvalidOperationException("no static field " + fieldName + " in " + className);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { this.className = className; }
	}
}
