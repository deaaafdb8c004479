/// <summary>
/// One page of the bestiary diary, opened once the player's star total reaches its requirement.
/// </summary>
public class BestiaryEntry
{
    public string name;

    public string description;

    /// <summary>
    /// Picture of the page.
    /// </summary>
    public string leftResource;

    /// <summary>
    /// Small picture beside the description; may be empty.
    /// </summary>
    public string rightResource;

    public string iconResource;

    public int starRequirement;

    public bool IsUnlocked
    {
        get { return ParseModule.GameStateController.RetrieveUserTotalStarCount() >= starRequirement; }
    }
}
