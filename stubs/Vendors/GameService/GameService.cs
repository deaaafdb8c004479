// Stands in for the platform game service (SocialModule.GameService: Google Play / Game Center sign-in): nobody is signed in.
using System;

namespace SocialModule
{
	public class GameService
	{
		private static GameService _service;

		public static GameService Service
		{
			get
			{
				if (_service == null) _service = new GameService();
				return _service;
			}
		}

		public bool IsLoggedIn
		{
			get { return false; }
		}

		public void Init(Action<Result> callback)
		{
			callback(new Result());
		}

		/// <summary>
		/// No game service account exists here, so a login fails.
		/// </summary>
		public void Login(Action<Result, ISocialUser> callback)
		{
			callback(new Result { error = "No game service signed in" }, null);
		}

		public void ShowAchievements()
		{
		}
	}
}
