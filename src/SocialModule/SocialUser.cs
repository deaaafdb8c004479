/*
 * Holds a social user's id and name, set once at construction, plus an avatar texture assigned
 * later.
 */
using UnityEngine;

namespace SocialModule {
	public class SocialUser : ISocialUser {
		public SocialUser(string id, string name) {
			Id = id;
			Name = name;
		}

		public string Id { get; private set; }
		public string Name { get; private set; }
		public Texture2D Avatar { get; set; }
	}
}
