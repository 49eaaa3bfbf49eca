// Stands in for the SmoothMoves plug-in's SmoothMoves.BoneAnimation: it holds the clip played and
// reports playing for a plain fixed time (one second of Time.time); nothing is animated.
using UnityEngine;

namespace SmoothMoves
{
	public class BoneAnimation : MonoBehaviour
	{
		string clip;
		float startTime = float.NegativeInfinity;
		public float mFinalImportScale = 1;

		public bool isPlaying { get { return Time.time < startTime + 1f; } }
		public bool IsPlaying(string name) { return isPlaying && clip == name; }

		public void Play(string name)
		{
			clip = name;
			startTime = Time.time;
			(animation ?? gameObject.AddComponent<Animation>()).State(name);
		}
	}
}
