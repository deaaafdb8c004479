using UnityEngine;

namespace SocialModule {
	/// <summary>
	/// A person on the social network: the player or a friend.
	/// </summary>
	public interface ISocialUser {
		string Id { get; }
		string Name { get; }
		Texture2D Avatar { get; set; }
	}
}
