// Stands in for the Unity engine's object model: UnityEngine.Object, GameObject, Component, Transform,
// Behaviour and MonoBehaviour (messages called by name, coroutines), done plainly. The frame loop that
// drives them is UnityEngine.StandIn.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		string _name = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool na = IsNull(a), nb = IsNull(b);
			if (na || nb) return na && nb;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Destroyed at the end of the current frame (now, outside a frame).
		public static void Destroy(Object obj) { Host.Destroy(obj); }

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			if (go != null) return go.Clone(null);
			Component c = original as Component;
			if (c != null)
			{
				GameObject copy = c.gameObject.Clone(null);
				return copy.components[c.gameObject.components.IndexOf(c)];
			}
			Object o = (Object)original.MemberwiseClone();
			o.name = original.name + "(Clone)";
			return o;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;      // a prefab placeholder from Resources.Load: not in the scene
		internal bool fromPrefab;   // made from a prefab: a component asked for is created on first request
		internal long serial;       // creation order
		bool _active = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			components.Add(new Transform { go = this });
			if (!asset) Host.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!_active || isAsset || destroyed) return false;
				Transform p = transform.parent;
				return (object)p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (_active == value) return;
			List<GameObject> tree = new List<GameObject>();
			Collect(tree);
			List<bool> before = tree.ConvertAll(g => g.activeInHierarchy);
			_active = value;
			for (int i = 0; i < tree.Count; i++)
			{
				if (before[i] == tree[i].activeInHierarchy) continue;
				foreach (Component c in tree[i].components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					if (value) Host.Activate(mb);
					else Host.Deactivate(mb);
				}
			}
		}

		internal void Collect(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform t in transform.children) t.gameObject.Collect(list);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy) Host.Activate(mb);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		internal Component GetComponent(Type t)
		{
			foreach (Component c in components)
				if (t.IsInstanceOfType(c)) return c;
			// A prefab had the components the code asks of it: they are made on first request.
			if (fromPrefab && !destroyed)
			{
				// Unlike Unity, which returns null for a missing component, this creates one,
				// making a requested Renderer as a MeshRenderer.
				if (t == typeof(Renderer)) t = typeof(MeshRenderer);
				if (!t.IsAbstract) return AddComponent(t);
			}
			return null;
		}

		// Only active objects are found, as in Unity.
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Host.Objects())
				if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		// Calls the method of that name on every MonoBehaviour of the object.
		public void SendMessage(string methodName, object value)
		{
			bool found = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				MethodInfo m = Host.FindMethod(mb.GetType(), methodName);
				if (m == null) continue;
				found = true;
				Host.Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			// A missing receiver is only logged with Debug.Log here, where Unity's default
			// RequireReceiver reports an error.
			if (!found) Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject g = new GameObject(parent == null ? name + "(Clone)" : name, false);
			g.layer = layer;
			g.tag = tag;
			g._active = _active;
			g.fromPrefab = fromPrefab || isAsset;
			Transform t = g.transform;
			t.localPosition = transform.localPosition;
			t.localRotation = transform.localRotation;
			t.localScale = transform.localScale;
			if (parent != null) { t._parent = parent; parent.children.Add(t); }
			foreach (Component c in components)
			{
				if (c is Transform) continue;
				Component copy = c.CloneFor(g);
				g.components.Add(copy);
			}
			foreach (Transform child in transform.children) child.gameObject.Clone(t);
			if (parent != null) return g;
			List<GameObject> tree = new List<GameObject>();
			g.Collect(tree);
			foreach (GameObject o in tree)
				if (o.activeInHierarchy)
					foreach (Component c in o.components.ToArray())
						if (c is MonoBehaviour) Host.Activate((MonoBehaviour)c);
			return g;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Renderer renderer { get { return go.renderer; } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }
		public override string name { get { return go.name; } set { go.name = value; } }

		internal virtual Component CloneFor(GameObject g)
		{
			// Fields are copied shallowly, so a copy's references still point at the original's
			// objects, unlike Unity's Instantiate, which remaps references inside the copied
			// hierarchy.
			Component c = (Component)MemberwiseClone();
			c.go = g;
			return c;
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		// Setting the parent keeps the world position and scale, as in Unity.
		public Transform parent
		{
			get { return _parent; }
			// World rotation is not kept: localRotation stays as it was, so under a rotated parent
			// the object turns, unlike Unity, which keeps world rotation too.
			set
			{
				Vector3 wp = position, ws = lossyScale;
				if ((object)_parent != null) _parent.children.Remove(this);
				_parent = value;
				if ((object)value != null)
				{
					value.children.Add(this);
					Vector3 ps = value.lossyScale;
					localPosition = Quaternion.Inverse(value.rotation) * (wp - value.position);
					localPosition = new Vector3(Div(localPosition.x, ps.x), Div(localPosition.y, ps.y), Div(localPosition.z, ps.z));
					localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
				}
				else { localPosition = wp; localScale = ws; }
			}
		}

		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		internal Vector3 position
		{
			get { return (object)_parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
		}
		internal Quaternion rotation { get { return (object)_parent == null ? localRotation.Norm() : _parent.rotation * localRotation; } }
		internal Vector3 lossyScale { get { return (object)_parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && go != null && go.activeInHierarchy)
					Host.Message(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running coroutine: stepped by Host after Update, as Unity does.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float waitUntil;
		internal int lastFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override Component CloneFor(GameObject g)
		{
			MonoBehaviour c = (MonoBehaviour)base.CloneFor(g);
			c.awoken = c.started = false;
			return c;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName);
			if (m == null) { Debug.Log("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Host.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
		}
	}
}
