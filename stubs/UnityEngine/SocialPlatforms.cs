// Part of the Unity engine stand-in: UnityEngine.SocialPlatforms, named by a using line only.
namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
	}
}
