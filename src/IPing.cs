using System;

/// <summary>
/// Pings the address set on it, blocking or in the background, and tells whether a reply came
/// within the time out (in seconds).
/// </summary>
public interface IPing
{
	string PingAddress { get; set; }

	bool PingSync(float timeOut);

	void PingAsync(float timeOut, Action<bool> callback);
}
