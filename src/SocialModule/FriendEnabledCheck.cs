namespace SocialModule {
	/// <summary>
	/// Says whether the friend with this social network id may be picked.
	/// </summary>
	public delegate bool FriendEnabledCheck(string id);
}
