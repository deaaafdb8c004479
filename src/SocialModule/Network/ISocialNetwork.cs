using System;
using System.Collections.Generic;
using UnityEngine;

namespace SocialModule.Network {
	/// <summary>
	/// The social network the game signs in to, its friends and its posts.
	/// </summary>
	public interface ISocialNetwork {
		bool IsLoggedIn { get; }
		string UserId { get; }
		string Birthday { get; }
		string Gender { get; }
		ISocialUser[] Friends { get; }

		void Init(Action<Result> callback);
		void Login(Action<Result> callback);
		void Logout();
		void RetrieveProfilePicture(string id, Action<Result, Texture2D> callback);
		void Post(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
			string mediaSource, string actionName, string actionLink, string reference,
			Dictionary<string, string[]> properties, Action<Result> callback);
	}
}
