// Stands in for the Unity engine's namespace UnityEngine.SocialPlatforms, which the game names in a
// using directive only; it holds the one interface the namespace is known by, empty.
namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { }
}
