// The engine stand-in's host side (not an engine type): the player program and tests drive the Unity
// engine stand-in through it. It runs frames as the Unity player does, keeps the scene's objects,
// loads scenes registered by the player, feeds the device's input and keyboard, and lists the screen.
//
// The screen listing (Screen()): one line per drawing object that is active in the hierarchy:
//   img NAME x y w h   an ex2D sprite: NAME is its atlas element's name, else its texture's name (the
//                      Resources path it was loaded by), else its GameObject's name; x y is the top-left
//                      corner of the drawn rectangle (after anchor and clipping), w h its drawn size.
//   txt "TEXT" x y     a SysFontText or TextMesh at the point it is placed (its pivot), or a GUI.Label
//                      drawn in the last frame at its rectangle's top-left (\, " and line breaks
//                      escaped as \\, \" and \n).
// Coordinates are the game's: 0..960 right, 0..580 down, rounded to whole pixels. Each object is seen
// through the camera of highest depth (later camera on a tie) that renders its layer (cullingMask) and
// shows it inside its viewport rectangle; an orthographic camera maps world units to its part of the
// 960x580 screen. Objects no camera shows, empty texts and fully transparent or zero-size items are
// left out. Draw order: camera depth, then camera creation order, then farther first (world z
// descending), then creation order; GUI labels come last, in the order they were drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace UnityEngine.StandIn
{
	public static class Host
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Action> later = new List<Action>();
		static readonly Queue<KeyValuePair<char, Vector2>> events = new Queue<KeyValuePair<char, Vector2>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static List<string> labels = new List<string>(), shownLabels = new List<string>();
		static string pendingScene;
		static bool inFrame, clearing;
		static long serial;
		static int frameCount;
		internal static TouchScreenKeyboard keyboard;

		public static Action<string> LogSink = Console.WriteLine;
		// Set by Application.Quit; the player ends the run when it sees it.
		public static bool QuitRequested;

		// As Unity, an exception thrown on another thread (a socket callback) is logged and the run goes on.
		static Host() { System.Runtime.ExceptionServices.ExceptionHandling.SetUnhandledExceptionHandler(e => { LogException(e); return true; }); }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// At the end of the current frame, or now when no frame is running.
		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name)) { Debug.Log("Level '" + name + "' couldn't be loaded"); return; }
			if (inFrame) pendingScene = name;
			else ApplyScene(name);
		}

		static void ApplyScene(string name)
		{
			pendingScene = null;
			DestroyAll();
			shownLabels = new List<string>();
			scenes[name]();
		}

		static void DestroyAll()
		{
			clearing = true;
			foreach (GameObject g in objects.ToArray())
				if ((object)g.transform._parent == null) DestroyNow(g);
			clearing = false;
			objects.Clear();
			coroutines.Clear();
			toDestroy.Clear();
		}

		// One frame: the shell's answers and other callbacks queued before it are delivered, then
		// Awake/OnEnable and Start where due, Update, coroutines, OnGUI; destroys and a scene load
		// requested during the frame are applied at its end. The device's events apply one a frame,
		// in order; a button or key edge lasts that one frame.
		public static void Frame(float dt = 1f / 30)
		{
			inFrame = true;
			frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			if (events.Count > 0)
			{
				KeyValuePair<char, Vector2> e = events.Dequeue();
				if (e.Key == 'b') Input.escape = true;
				else
				{
					Input.position = new Vector3(e.Value.x * UnityEngine.Screen.width / 960f, UnityEngine.Screen.height - e.Value.y * UnityEngine.Screen.height / 580f, 0);
					if (e.Key == 'd') { Input.held = true; Input.down = true; }
					if (e.Key == 'u') { Input.held = false; Input.up = true; }
				}
			}
			Action[] acts = later.ToArray();
			later.Clear();
			foreach (Action a in acts) Run(a);

			foreach (MonoBehaviour mb in Behaviours())
				if (Live(mb) && !mb.awoken) Activate(mb);
			foreach (MonoBehaviour mb in Behaviours())
				if (Live(mb) && mb.enabled && !mb.started) { mb.started = true; Message(mb, "Start"); }
			foreach (MonoBehaviour mb in Behaviours())
				if (Live(mb) && mb.enabled && mb.started) Message(mb, "Update");
			StepCoroutines();
			labels = new List<string>();
			foreach (MonoBehaviour mb in Behaviours())
				if (Live(mb) && mb.enabled && mb.started)
				{
					GUI.matrix = new Matrix4x4();
					GUI.groups.Clear();
					Message(mb, "OnGUI");
				}
			shownLabels = labels;

			while (toDestroy.Count > 0)
			{
				Object[] d = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in d) DestroyNow(o);
			}
			inFrame = false;
			if (pendingScene != null) ApplyScene(pendingScene);
			Input.down = Input.up = Input.escape = false;
		}

		// Frames at 30 a second; realTime keeps to the clock between them.
		public static void RunFrames(float seconds, bool realTime)
		{
			int n = Math.Max(1, (int)Math.Round(seconds * 30));
			Stopwatch sw = Stopwatch.StartNew();
			for (int i = 0; i < n && !QuitRequested; i++)
			{
				Frame(1f / 30);
				if (realTime)
				{
					int wait = (int)((i + 1) * 1000 / 30 - sw.ElapsedMilliseconds);
					if (wait > 0) Thread.Sleep(wait);
				}
			}
		}

		// Destroys everything and clears scenes, time, input, keyboard, the shell's and FB's state.
		public static void Reset()
		{
			inFrame = false;
			pendingScene = null;
			DestroyAll();
			scenes.Clear();
			later.Clear();
			events.Clear();
			labels = new List<string>();
			shownLabels = new List<string>();
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.held = Input.down = Input.up = Input.escape = false;
			Input.position = Vector3.zero;
			keyboard = null;
			frameCount = 0;
			QuitRequested = false;
			Shell.Reset();
			FB.Reset();
		}

		// The device, in game coordinates (x 0..960 right, y 0..580 down).
		public static void Down(float x, float y) { events.Enqueue(new KeyValuePair<char, Vector2>('d', new Vector2(x, y))); }
		public static void Move(float x, float y) { events.Enqueue(new KeyValuePair<char, Vector2>('m', new Vector2(x, y))); }
		public static void Up(float x, float y) { events.Enqueue(new KeyValuePair<char, Vector2>('u', new Vector2(x, y))); }
		public static void Back() { events.Enqueue(new KeyValuePair<char, Vector2>('b', Vector2.zero)); }

		// Fills the open keyboard and marks it done; false when none is open.
		public static bool Type(string text)
		{
			if (keyboard == null || keyboard.done) return false;
			keyboard.text = text;
			keyboard.done = true;
			return true;
		}

		// ---- the engine's side ----

		internal static void Register(GameObject g) { g.serial = ++serial; objects.Add(g); }
		internal static GameObject[] Objects() { return objects.ToArray(); }

		internal static IEnumerable<Camera> Cameras()
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components)
				{
					Camera cam = c as Camera;
					if (cam != null && cam.enabled) yield return cam;
				}
			}
		}

		// Runs on the next frame, before Update (the shell's answers come this way).
		internal static void Later(Action a) { later.Add(a); }

		internal static void GuiLabel(string text, float x, float y) { labels.Add(Txt(text, x, y)); }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components)
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && !mb.go.destroyed && mb.go.activeInHierarchy; }

		internal static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
			if (mb.enabled && Live(mb)) Message(mb, "OnEnable");
		}

		internal static void Deactivate(MonoBehaviour mb)
		{
			if (mb.awoken && mb.enabled) Message(mb, "OnDisable");
			foreach (Coroutine c in coroutines) if (c.owner == (object)mb) c.done = true;
		}

		internal static MethodInfo FindMethod(Type t, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(t, out byName)) methods[t] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (Type b = t; found == null && b != null && b != typeof(MonoBehaviour); b = b.BaseType)
				foreach (MethodInfo m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length > 0)) found = m;
			byName[name] = found;
			return found;
		}

		internal static void Message(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m != null) Invoke(mb, m, null);
		}

		// A message that is a coroutine (returns IEnumerator) is started as one.
		internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(mb, args);
				if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}

		static void Run(Action a)
		{
			try { a(); }
			catch (Exception e) { LogException(e); }
		}

		// As Unity, an exception in a message or coroutine is logged and the run goes on.
		static void LogException(Exception e) { Debug.Log("Exception: " + e); }

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = mb, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.lastFrame = frameCount;
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { LogException(e); c.done = true; return; }
			c.wait = c.routine.Current;
			WaitForSeconds w = c.wait as WaitForSeconds;
			if (w != null) c.waitUntil = Time.time + w.seconds;
		}

		static bool Ready(Coroutine c)
		{
			if (c.wait is WaitForSeconds) return Time.time >= c.waitUntil;
			if (c.wait is WWW) return ((WWW)c.wait).isDone;
			if (c.wait is AsyncOperation) return ((AsyncOperation)c.wait).isDone;
			if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
			return true;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.lastFrame == frameCount) continue;
				if (!Live(c.owner)) { c.done = true; continue; }
				if (Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Destroy(Object o)
		{
			if (Object.IsNull(o)) return;
			if (inFrame) toDestroy.Add(o);
			else DestroyNow(o);
		}

		static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			GameObject g = o as GameObject;
			Component comp = o as Component;
			if (g != null)
			{
				if (g.isAsset) return;
				List<GameObject> tree = new List<GameObject>();
				g.Collect(tree);
				foreach (GameObject t in tree)
					foreach (Component c in t.components.ToArray())
						if (c is MonoBehaviour) Gone((MonoBehaviour)c);
				Transform p = g.transform._parent;
				if ((object)p != null) p.children.Remove(g.transform);
				foreach (GameObject t in tree)
				{
					t.destroyed = true;
					foreach (Component c in t.components) c.destroyed = true;
					if (!clearing) objects.Remove(t);
				}
			}
			else if (comp != null)
			{
				if (comp is Transform) return;
				if (comp is MonoBehaviour) Gone((MonoBehaviour)comp);
				comp.go.components.Remove(comp);
				comp.destroyed = true;
			}
			else o.destroyed = true;
		}

		static void Gone(MonoBehaviour mb)
		{
			if (mb.go.activeInHierarchy) Deactivate(mb);
			if (mb.awoken) Message(mb, "OnDestroy");
			foreach (Coroutine c in coroutines) if (c.owner == (object)mb) c.done = true;
		}

		// ---- the screen listing (see the top of this file) ----

		struct View
		{
			public float left, top, w, h, kx, ky, cx, cy;
			public View(Camera c)
			{
				Vector3 p = c.transform.position;
				float hh = c.orthographicSize, hw = hh * c.aspect;
				w = c.rect.width * 960; h = c.rect.height * 580;
				left = c.rect.x * 960; top = (1 - c.rect.y - c.rect.height) * 580;
				kx = w / (2 * hw); ky = h / (2 * hh);
				cx = p.x - hw; cy = p.y + hh;
			}
			public float X(float wx) { return left + (wx - cx) * kx; }
			public float Y(float wy) { return top + (cy - wy) * ky; }
			public bool Shows(float x, float y, float rw, float rh) { return x <= left + w && x + rw >= left && y <= top + h && y + rh >= top; }
		}

		struct Item
		{
			public string line;
			public float depth, z;
			public int cam, order;
			public long serial;
		}

		public static List<string> Screen()
		{
			List<Camera> cams = new List<Camera>(Cameras());
			List<Item> items = new List<Item>();
			int order = 0;
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				Vector3 p = g.transform.position, s = g.transform.lossyScale;
				foreach (Component comp in g.components)
				{
					order++;
					exSprite sp = comp as exSprite;
					SysFontText st = comp as SysFontText;
					TextMesh tm = comp as TextMesh;
					float ww = 0, wh = 0, wl = p.x, wt = p.y;
					string text = null;
					if (sp != null)
					{
						if (!sp.enabled || sp.color.a <= 0) continue;
						ww = sp.width * Math.Abs(s.x); wh = sp.height * Math.Abs(s.y);
						wl -= ww * ((int)sp.anchor % 3) / 2; wt += wh * ((int)sp.anchor / 3) / 2;
						if (sp.clipInfo != null && sp.clipInfo.clipped)
						{
							wl += sp.clipInfo.left * ww; wt -= sp.clipInfo.top * wh;
							ww *= 1 - sp.clipInfo.left - sp.clipInfo.right; wh *= 1 - sp.clipInfo.top - sp.clipInfo.bottom;
						}
						if (ww <= 0 || wh <= 0) continue;
					}
					else if (st != null) { if (st.enabled && st.FontColor.a > 0) text = st.Text; }
					else if (tm != null) { if (tm.color.a > 0) text = tm.text; }
					else continue;
					if (sp == null && string.IsNullOrEmpty(text)) continue;

					int best = -1;
					for (int i = 0; i < cams.Count; i++)
					{
						if ((cams[i].cullingMask & (1 << g.layer)) == 0) continue;
						if (best >= 0 && cams[i].depth < cams[best].depth) continue;
						View v = new View(cams[i]);
						if (v.Shows(v.X(wl), v.Y(wt), ww * v.kx, wh * v.ky)) best = i;
					}
					if (best < 0) continue;
					View bv = new View(cams[best]);
					float x = bv.X(wl), y = bv.Y(wt);
					string line = sp != null
						? "img " + SpriteName(sp, g) + " " + R(x) + " " + R(y) + " " + R(ww * bv.kx) + " " + R(wh * bv.ky)
						: Txt(text, x, y);
					items.Add(new Item { line = line, depth = cams[best].depth, cam = best, z = p.z, serial = g.serial, order = order });
				}
			}
			items.Sort((a, b) =>
			{
				int c = a.depth.CompareTo(b.depth);
				if (c == 0) c = a.cam.CompareTo(b.cam);
				if (c == 0) c = b.z.CompareTo(a.z);
				if (c == 0) c = a.serial.CompareTo(b.serial);
				if (c == 0) c = a.order.CompareTo(b.order);
				return c;
			});
			List<string> lines = items.ConvertAll(i => i.line);
			lines.AddRange(shownLabels);
			return lines;
		}

		static string SpriteName(exSprite sp, GameObject g)
		{
			if (sp.atlas != null && sp.index >= 0 && sp.index < sp.atlas.elements.Length) return sp.atlas.elements[sp.index].name;
			foreach (Component c in g.components)
			{
				Renderer r = c as Renderer;
				if (r == null) continue;
				Texture t = r._material == null ? null : r._material.mainTexture;
				if (t != null && !string.IsNullOrEmpty(t.name)) return t.name;
			}
			return g.name;
		}

		static string R(float f) { return ((int)Math.Round(f, MidpointRounding.AwayFromZero)).ToString(CultureInfo.InvariantCulture); }

		static string Txt(string text, float x, float y)
		{
			return "txt \"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n") + "\" " + R(x) + " " + R(y);
		}
	}
}
