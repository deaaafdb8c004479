/// <summary>
/// The stored best score and stars of one level.
/// </summary>
public struct ScoreHolder
{
	public float score;
	public int stars;
}
