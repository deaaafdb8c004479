using UnityEngine;

/// <summary>
/// One friend shown in a friend list. Shared by reference, so the panel showing it and the list
/// that owns it read the same selection.
/// </summary>
public class FriendPanelData
{
    public string socialNetworkId;
    public string name;
    public bool selected;
    public bool disabled;
    public int index;
    public Sprite profile;
    // Above zero loaded, zero loading, below zero not yet requested.
    public int profileRetrievalStatus = -1;

    public FriendPanelData(string socialNetworkId, string name, bool selected, int index)
    {
        this.socialNetworkId = socialNetworkId;
        this.name = name;
        this.selected = selected;
        this.index = index;
    }
}
