/*
 * Adapts the Facebook SDK to ISocialNetwork, turning each SDK result into a Result whose error is
 * empty on success. Init and Login both end in RetrieveProfile when a session exists; it chains
 * two Graph calls, reading birthday and gender and then the friend list, and reports once at the
 * end or at the first error. The cached friends and profile fields stay until the next successful
 * fetch or until Logout clears them.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace SocialModule.Network {
	/// <summary>
	/// The social network on top of Facebook: sign-in, the player's profile and friends, pictures
	/// and posts.
	/// </summary>
	public class FBWrapper : ISocialNetwork {
		public const string CANCELLED = "cancelled";

		/// <summary>
		/// Read permissions asked at login; RetrieveProfile reads the birthday and friend fields.
		/// </summary>
		static readonly string[] _permissions = { "public_profile", "user_friends", "user_birthday" };

		/// <summary>
		/// Starts as an empty array, so Friends can be iterated before any login.
		/// </summary>
		ISocialUser[] _friends = new ISocialUser[0];

		public bool IsLoggedIn { get { return FB.IsLoggedIn; } }
		public string UserId { get { return FB.UserId; } }
		public string Birthday { get; private set; }
		public string Gender { get; private set; }
		public ISocialUser[] Friends { get { return _friends; } }

		public void Init(Action<Result> callback) {
			// A repeat Init still reaches the callback without initialising again.
			if(FB.IsInitialized) {
				OnInitialised(callback);
				return;
			}
			FB.Init(() => OnInitialised(callback));
		}

		void OnInitialised(Action<Result> callback) {
			// FB.Init's callback is treated as able to run without initialisation having worked,
			// so this is checked again here.
			if(!FB.IsInitialized) {
				callback(new Result { error = "Facebook could not be initialised" });
				return;
			}
			// A session kept from an earlier run brings its profile back with it.
			if(FB.IsLoggedIn) {
				RetrieveProfile(callback);
				return;
			}
			callback(new Result());
		}

		/// <summary>
		/// A cancelled login fails with the error CANCELLED.
		/// </summary>
		public void Login(Action<Result> callback) {
			FB.LogInWithReadPermissions(_permissions, result => {
				// An SDK error is reported ahead of a cancellation; a result with no error in
				// which the player is still not logged in also counts as cancelled.
				if(!string.IsNullOrEmpty(result.Error)) {
					callback(new Result { error = result.Error });
				} else if(result.Cancelled || !FB.IsLoggedIn) {
					callback(new Result { error = CANCELLED });
				} else {
					RetrieveProfile(callback);
				}
			});
		}

		public void Logout() {
			FB.LogOut();
			// Clears everything RetrieveProfile filled in.
			_friends = new ISocialUser[0];
			Birthday = null;
			Gender = null;
		}

		public void RetrieveProfilePicture(string id, Action<Result, Texture2D> callback) {
			FB.API("/" + id + "/picture?type=square&height=128&width=128", HttpMethod.GET, result => {
				// A response with no error but no texture is reported with the error "No picture".
				if(!string.IsNullOrEmpty(result.Error) || result.Texture == null) {
					callback(new Result { error = string.IsNullOrEmpty(result.Error) ? "No picture" : result.Error }, null);
					return;
				}
				callback(new Result(), result.Texture);
			});
		}

		public void Post(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
			string mediaSource, string actionName, string actionLink, string reference,
			Dictionary<string, string[]> properties, Action<Result> callback) {
			FB.Feed(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, properties, result => {
				// The callback is optional; without it the result is ignored.
				if(callback == null) return;
				if(!string.IsNullOrEmpty(result.Error)) {
					callback(new Result { error = result.Error });
				} else if(result.Cancelled) {
					callback(new Result { error = CANCELLED });
				} else {
					callback(new Result());
				}
			});
		}

		/// <summary>
		/// Reads the player's birthday and gender, then the friends who play.
		/// </summary>
		void RetrieveProfile(Action<Result> callback) {
			FB.API("/me?fields=birthday,gender", HttpMethod.GET, me => {
				if(!string.IsNullOrEmpty(me.Error)) {
					callback(new Result { error = me.Error });
					return;
				}
				JObject profile = JObject.Parse(me.RawResult);
				// A field missing from the profile becomes null.
				Birthday = (string)profile["birthday"];
				Gender = (string)profile["gender"];

				// A single request, with a limit of 5000 friends.
				FB.API("/me/friends?fields=id,name&limit=5000", HttpMethod.GET, friends => {
					if(!string.IsNullOrEmpty(friends.Error)) {
						callback(new Result { error = friends.Error });
						return;
					}
					var list = new List<ISocialUser>();
					foreach(JToken friend in (JArray)JObject.Parse(friends.RawResult)["data"]) {
						list.Add(new SocialUser((string)friend["id"], (string)friend["name"]));
					}
					// Replaced only after a successful call, so a failed friends request keeps the
					// earlier list, while Birthday and Gender are already updated.
					_friends = list.ToArray();
					callback(new Result());
				});
			});
		}
	}
}
