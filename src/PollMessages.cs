/*
 * Polls the message count and raises OnMessagesUpdated, playing a sound when the count rises. When
 * logged in, it reports the cached count and then polls every MessagePollRate seconds. When not
 * logged in, it polls once if no check has been recorded.
 */
using UnityEngine;

using System.Linq;
using Parse;
using System.Diagnostics;

using ParseModule;
using ParseModule.Data;
using ParseModule.DataWrapper;


using Debug = UnityEngine.Debug;

public class PollMessages : MonoBehaviour {
	public delegate void MessageUpdatedHandler(int count);
	public event MessageUpdatedHandler OnMessagesUpdated;
	public static PollMessages Instance;
	int _amount;

	void Awake() {
		Instance = this;
	}

	void Start() {
		if(UserInterface.System.StateMachine.State == null) return;
		if(SocialModule.SocialNetwork.Service.IsLoggedIn) {
			var rate = ConfigController.Config.MessagePollRate;
			var last = (int)Time.realtimeSinceStartup - SocialConduit.LastMessageCheck;
			// With rate 60 and the last check 45 seconds ago, the first poll comes in 15 seconds.
			// An overdue check polls at once.
			var firstPoll = Mathf.Max(rate - last, 0);

			if(OnMessagesUpdated != null) OnMessagesUpdated(SocialConduit.MessageCount);
			InvokeRepeating("Poll", firstPoll, rate);
		} else if(SocialConduit.LastMessageCheck < 0) { //Poll once if it hasn't already for a FB login
			SocialConduit.LastMessageCheck = (int)Time.realtimeSinceStartup;
			Poll();
		}
	}

	void Poll() {
		if(!Reachability.IsServerReachable || !UserController.IsUserLoggedIn()) return;
		SocialConduit.RetrieveMessages(count => {
			// Unity's == treats a destroyed component as null, so replies that arrive after
			// destruction are dropped.
			if(this == null) return;
			Debug.Log("Polled Messages: " + count);

			if(count > _amount) {
				AudioPool.Instance.PlaySound(Audio.GetClip("messageRecieved"));
			}

			if(OnMessagesUpdated != null) OnMessagesUpdated(count);
			_amount = count;
		});
	}
}
