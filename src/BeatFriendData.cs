using System.Collections.Generic;
using SocialModule;

/// <summary>
/// The friends the player overtook on a level; a default value (no list) means nobody was overtaken.
/// </summary>
public struct BeatFriendData
{
    public List<ISocialPlayer> overtakenFriends;
    public ISocialPlayer player;
    public LevelData levelData;
}
