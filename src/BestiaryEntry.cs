using Newtonsoft.Json;

/// <summary>
/// One page of the bestiary diary, opened once the player's star total reaches its requirement.
/// </summary>
public class BestiaryEntry
{
    [JsonProperty("name")]
    public string name;

    [JsonProperty("description")]
    public string description;

    /// <summary>
    /// Picture of the page.
    /// </summary>
    [JsonProperty("leftResource")]
    public string leftResource;

    /// <summary>
    /// Small picture beside the description; may be empty.
    /// </summary>
    [JsonProperty("rightResource")]
    public string rightResource;

    [JsonProperty("iconResource")]
    public string iconResource;

    [JsonProperty("starRequirement")]
    public int starRequirement;

    public bool IsUnlocked
    {
        get { return ParseModule.GameStateController.RetrieveUserTotalStarCount() >= starRequirement; }
    }
}
