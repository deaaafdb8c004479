// Stands in for the Facebook SDK's FB calls: it initialises, nobody is ever logged in, a login answers as a cancelled one.
using System;
using System.Collections.Generic;
using Facebook.Unity;

public static class FB
{
	private const string _NOT_LOGGED_IN = "Not logged in";

	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn
	{
		get { return false; }
	}

	public static string UserId
	{
		get { return string.Empty; }
	}

	public static string AccessToken
	{
		get { return string.Empty; }
	}

	public static DateTime AccessTokenExpiresAt
	{
		get { return DateTime.MinValue; }
	}

	public static void Init(Action onInitComplete)
	{
		IsInitialized = true;
		onInitComplete();
	}

	/// <summary>
	/// No login dialog exists here, so every login ends as one the player cancelled.
	/// </summary>
	public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
	{
		callback(new FBResult(null, true));
	}

	public static void LogOut()
	{
	}

	public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
	{
		callback(new FBResult(_NOT_LOGGED_IN, false));
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string mediaSource, string actionName, string actionLink, string reference,
		Dictionary<string, string[]> properties, FacebookDelegate<IShareResult> callback)
	{
		callback(new FBResult(_NOT_LOGGED_IN, false));
	}
}
