/*
 * Starts the Facebook connect once the open animation has finished and ignores Escape.
 * TestFakeConnect instead waits 1.5 seconds and then calls the given callback.
 */
using UnityEngine;
using System.Collections;
using System;

namespace UserInterface
{
	public class FacebookConnectPopupControl : AnimatedPopupControl
	{
		#region Testing
		public void TestFakeConnect(Action callback)
		{
			StartCoroutine(FakeConnect(callback));
		}

		private IEnumerator FakeConnect(Action callback)
		{
			yield return new WaitForSeconds(1.5f);
			
			if(callback != null)
				callback();
		}
		#endregion
		
		public override void BeginPostAnimation ()
		{
			base.BeginPostAnimation();

			// Runs after the base step, so the connect starts only once the popup is fully open.
			GetPopup<FacebookConnectPopup>().Connect();
		}

		public override void Escape()
		{
			// No-op
		}
	}
}
