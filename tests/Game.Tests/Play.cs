using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine.StandIn;
using Xunit;

// Starts the game the way the player program does (scenes, frames, device), against the server
// stand-in on loopback, with a fresh data folder unless one is given.
public static class Play
{
	static GameServer.Server server;
	public static readonly List<string> Log = new List<string>();

	public static GameServer.Server Server
	{
		get
		{
			if (server == null) { server = new GameServer.Server(); server.Start(); }
			return server;
		}
	}

	public static string Start(string language = "English", string market = null, string account = null, string data = null)
	{
		if (data == null)
		{
			from = Server.Received.Count;
			data = Directory.CreateTempSubdirectory("game").FullName;
		}
		Environment.SetEnvironmentVariable("GAME_SERVER", "::1");
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:17480");
		Environment.SetEnvironmentVariable("GAME_DATA", data);
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
		Environment.SetEnvironmentVariable("GAME_MARKET", market);
		Environment.SetEnvironmentVariable("GAME_ACCOUNT", account);
		Host.Reset();
		Fresh();
		lock (Log) Log.Clear();
		Host.LogSink = s => { lock (Log) Log.Add(s); };
		Player.Scenes.Register();
		Host.LoadScene(Player.Scenes.First);
		return data;
	}

	// A new player from the start to the home screen: title, login, create ruler with the typed
	// name, resource download and data sync. Returns the data folder, to start again with it.
	public static string NewPlayer(string name, string language = "English", string market = null, string account = null)
	{
		string data = Start(language, market, account);
		Assert.True(Until("cr_name", 40), "no create-ruler screen");
		Tap("cr_name");
		Assert.True(Type(name));
		Assert.True(Until("txt \"" + name + "\"", 5));
		Tap("cr_btnNext");
		Assert.True(Until("cr_btnOK", 5));
		Tap("cr_btnOK");
		Assert.True(Until("mBtn4", 40), "no home screen:\n" + string.Join("\n", Screen()));
		return data;
	}

	static Dictionary<FieldInfo, object> statics;

	// A start is a new process on the device: the game's static fields begin with the values they
	// had before the first start.
	static void Fresh()
	{
		if (statics == null)
		{
			statics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(MainApp).Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters) continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) statics[f] = f.GetValue(null);
			}
		}
		foreach (KeyValuePair<FieldInfo, object> f in statics)
		{
			object v = f.Value;
			if (v is Array a) v = a.Clone();
			else if (v != null && v.GetType().Assembly == typeof(MainApp).Assembly && v.GetType().GetConstructor(System.Type.EmptyTypes) != null)
				v = Activator.CreateInstance(v.GetType());
			f.Key.SetValue(null, v);
		}
	}

	public static List<string> Screen() { return Host.Screen(); }

	public static bool Shown(string part) { return Host.Screen().Any(l => l.Contains(part)); }

	// Runs frames (30 a second of game time, faster than the clock) until the screen holds `part`.
	public static bool Until(string part, double seconds = 20) { return Until(() => Shown(part), seconds); }

	public static bool Until(Func<bool> done, double seconds = 20)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(seconds);
		while (DateTime.UtcNow < end)
		{
			Host.Frame();
			if (done()) return true;
			Thread.Sleep(5);
		}
		return false;
	}

	// Lets the given seconds of game time pass at the clock's pace.
	public static void Wait(double seconds) { Host.RunFrames((float)seconds, true); }

	public static void Tap(float x, float y)
	{
		Host.Down(x, y);
		Host.Frame();
		Host.Up(x, y);
		Host.Frame();
		Host.Frame();
	}

	// Taps the middle of the first sprite named `name` (or text equal to it), once the screen has
	// settled for a few frames.
	public static void Tap(string name)
	{
		for (int i = 0; i < 10; i++) Host.Frame();
		string line = Host.Screen().FirstOrDefault(l => l.StartsWith("img " + name + " ") || l.StartsWith("txt \"" + name + "\" "));
		Assert.True(line != null, name + " is not on the screen:\n" + string.Join("\n", Host.Screen()));
		string[] f = line.Substring(line.LastIndexOf(line.StartsWith("img") ? name : "\"") + (line.StartsWith("img") ? name.Length : 1)).Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x = F(f[0]), y = F(f[1]);
		if (f.Length > 3) { x += F(f[2]) / 2; y += F(f[3]) / 2; }
		Tap(x, y);
	}

	// The sub-menus' buttons (Resources/Text/en/SubMenu.txt). A player who has not paid sees them in
	// the Google build as 280x400 pictures 300 apart about the middle (CtrlMainSubMenu.cs:52-63),
	// listed as "c", the element Image2D.createEmpty gives them.
	static readonly string[][] items = {
		new[] { "en_sm_heroManage", "en_sm_troop", "en_sm_training" }, new[] { "en_sm_single", "en_sm_multi", "en_sm_ranking" },
		new[] { "en_sm_cardShop", "en_sm_shop", "en_sm_manaShop" }, new[] { "en_sm_dictionary", "en_sm_option" } };

	// The screen line of sub-menu button `name` (of a player who has not paid) once it has slid in.
	public static string Item(string name)
	{
		string[] m = items.First(s => s.Contains(name));
		return "img c " + (480 - (m.Length * 300 - 50) / 2 + Array.IndexOf(m, name) * 300) + " 70 280 400";
	}

	// Taps sub-menu button `name` (of a player who has not paid) once it has slid in.
	public static void TapItem(string name)
	{
		string line = Item(name);
		Assert.True(Until(line, 5), name + " is not on the screen:\n" + string.Join("\n", Host.Screen()));
		for (int i = 0; i < 10; i++) Host.Frame();
		Tap(F(line.Split(' ')[2]) + 140, 270);
	}

	public static bool Type(string text) { return Until(() => Host.Type(text), 5); }

	static int from;

	// The server received `part` from this player: since the last start with a fresh data folder
	// (the server runs on from test to test).
	public static bool Sent(string part) { return Server.Received.Skip(from).Any(r => r.Contains(part)); }

	public static bool Logged(string part) { lock (Log) return Log.Any(l => l.Contains(part)); }

	public static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
