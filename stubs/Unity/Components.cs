// Stands in for the Unity engine's built-in components: UnityEngine.Renderer, MeshRenderer, Camera,
// TextMesh, AudioSource, ParticleSystem, Animation and AnimationState. They hold what is set; nothing is
// drawn or played. What plays reports playing for a plain fixed time (one second of Time.time).
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Renderer : Component
	{
		internal Material _material;
		public Material material { get { if (_material == null) _material = new Material(); return _material; } set { _material = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		float _aspect = -1;
		public float orthographicSize = 5;
		public float depth;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);

		// Unless set, the aspect follows the camera's part of the screen.
		public float aspect
		{
			get { return _aspect > 0 ? _aspect : (rect.width * Screen.width) / (rect.height * Screen.height); }
			set { _aspect = value; }
		}

		// The camera of the object tagged MainCamera or named "Main Camera", else the first camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Host.Cameras())
				{
					if (c.gameObject.tag == "MainCamera" || c.gameObject.name == "Main Camera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public TextAnchor anchor;
		public float characterSize = 1;
		public int fontSize;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float startTime;
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1, pitch = 1, pan, panLevel = 1;
		// A looping source plays until stopped, another one for the plain fixed time.
		public bool isPlaying { get { return playing && (loop || Time.time < startTime + 1f); } }
		public void Play() { playing = true; startTime = Time.time; }
		public void Stop() { playing = false; }
	}

	public class ParticleSystem : Component
	{
		float startTime = float.NegativeInfinity, pausedAt = -1;
		public bool isPlaying { get { return pausedAt < 0 && Time.time < startTime + 1f; } }
		public bool IsAlive() { return isPlaying; }
		public void Play()
		{
			startTime = pausedAt >= 0 ? Time.time - pausedAt : Time.time;
			pausedAt = -1;
		}
		public void Pause() { if (isPlaying) pausedAt = Time.time - startTime; }
		public void Stop() { startTime = float.NegativeInfinity; pausedAt = -1; }
		public void Clear() { }
	}

	public class AnimationState
	{
		internal string name;
		public float speed = 1;
	}

	public class Animation : Behaviour, IEnumerable
	{
		internal readonly List<AnimationState> states = new List<AnimationState>();

		internal AnimationState State(string name)
		{
			foreach (AnimationState s in states) if (s.name == name) return s;
			AnimationState n = new AnimationState { name = name };
			states.Add(n);
			return n;
		}

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
	}
}
