// Stands in for the Unity engine's runtime services: UnityEngine.Time, Screen, Application, Debug,
// SystemInfo, LayerMask, Input and TouchScreenKeyboard. Settings come from environment variables
// (GAME_DATA, GAME_LANGUAGE); the device's input comes from UnityEngine.StandIn.Host.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Time
	{
		static float _timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 580; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
		ChineseTraditional, Unknown
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool runInBackground { get; set; }

		// Setting GAME_DATA, else a folder under the user's home; made if missing.
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_DATA");
				if (string.IsNullOrEmpty(p))
					p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".gamedata");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		// Setting GAME_LANGUAGE (a name such as Korean or English), else English.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string s = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
				if (string.IsNullOrEmpty(s)) return SystemLanguage.English;
				SystemLanguage l;
				return Enum.TryParse(s.Trim(), true, out l) ? l : SystemLanguage.Unknown;
			}
		}

		public static void LoadLevel(string name) { Host.LoadScene(name); }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); Host.QuitRequested = true; }
	}

	public static class Debug
	{
		// One line: line breaks inside the message are written as \n.
		public static void Log(object message)
		{
			string s = message == null ? "Null" : message.ToString();
			Host.LogSink(s.Replace("\r\n", "\n").Replace("\n", "\\n"));
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn Device"; } }
	}

	public static class LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };

		// Unity's built-in layers keep their numbers; any other name gets its own layer from 8 up.
		public static int NameToLayer(string layerName)
		{
			int n;
			if (layers.TryGetValue(layerName, out n)) return n;
			n = 8 + layers.Count - 5;
			if (n > 31) return -1;
			layers[layerName] = n;
			return n;
		}
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		internal static bool held, down, up, escape;
		internal static Vector3 position;

		public static Vector3 mousePosition { get { return position; } }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKey(KeyCode key) { return key == KeyCode.Escape && escape; }
	}

	public enum TouchScreenKeyboardType { Default = 0 }

	// The device's keyboard: Host.Type fills the open one and marks it done.
	public class TouchScreenKeyboard
	{
		public string text;
		public bool done;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			TouchScreenKeyboard k = new TouchScreenKeyboard { text = text };
			Host.keyboard = k;
			return k;
		}
	}
}
