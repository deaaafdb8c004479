using System;
using System.Collections;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using UnityEngine;

using Ping = System.Net.NetworkInformation.Ping;

/// <summary>
/// Pings PingAddress. The background ping is polled once a frame, so its callback runs on the main
/// thread. With no address set, a ping fails at once.
/// </summary>
public class UnityPing : MonoBehaviour, IPing
{
	public string PingAddress { get; set; }

	public static IPing Spawn()
	{
		GameObject pingObject = new GameObject("UnityPing");
		DontDestroyOnLoad(pingObject);
		return pingObject.AddComponent<UnityPing>();
	}

	public bool PingSync(float timeOut)
	{
		if (string.IsNullOrEmpty(PingAddress))
		{
			return false;
		}

		try
		{
			using (Ping ping = new Ping())
			{
				return ping.Send(PingAddress, (int)(timeOut * 1000)).Status == IPStatus.Success;
			}
		}
		catch (Exception)
		{
			return false;
		}
	}

	public void PingAsync(float timeOut, Action<bool> callback)
	{
		StartCoroutine(PingRoutine(timeOut, callback));
	}

	private IEnumerator PingRoutine(float timeOut, Action<bool> callback)
	{
		bool succeeded = false;

		if (!string.IsNullOrEmpty(PingAddress))
		{
			Ping ping = new Ping();
			Task<PingReply> reply = ping.SendPingAsync(PingAddress, (int)(timeOut * 1000));

			while (!reply.IsCompleted)
			{
				yield return null;
			}

			succeeded = reply.Status == TaskStatus.RanToCompletion && reply.Result.Status == IPStatus.Success;
			ping.Dispose();
		}

		callback(succeeded);
	}
}
