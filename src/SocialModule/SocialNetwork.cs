/*
 * Creates one FBWrapper on first access and returns it as the shared service.
 */
using UnityEngine;
using SocialModule.Network;

namespace SocialModule {
	public static class SocialNetwork {

		static ISocialNetwork _service;
		public static ISocialNetwork Service {
			get {
				if(_service == null) _service = new FBWrapper();
				return _service;
			}
		}
	}
}
