using System;
using SocialModule;
using SocialModule.Network;
using UserInterface.System;

namespace UserInterface
{
	/// <summary>
	/// Shown while the player signs in to Facebook. A sign-in that works shows the success popup, one
	/// that fails the failure popup, and a cancelled one just closes; onComplete runs after each.
	/// </summary>
	public class FacebookConnectPopup : Popup
	{
		private readonly Action _onComplete;

		public FacebookConnectPopup(Action onComplete = null)
		{
			_onComplete = onComplete;
		}

		protected override string UiToLoad
		{
			get { return "FacebookConnectPopup"; }
		}

		public void Connect()
		{
			SocialNetwork.Service.Login(result =>
			{
				SpawnedControl.Close();

				if (result.Succeeded)
				{
					PopupMachine.Spawn(new FacebookSuccessPopup(_onComplete), true);
				}
				else if (result.error == FBWrapper.CANCELLED)
				{
					if (_onComplete != null)
					{
						_onComplete();
					}
				}
				else
				{
					PopupMachine.Spawn(new FacebookFailurePopup(_onComplete), true);
				}
			});
		}
	}
}
