/// <summary>
/// The stored best score and stars of one level.
/// </summary>
public struct ScoreHolder
{
	public float score;
	public int stars;

	public ScoreHolder(float score, int stars)
	{
		this.score = score;
		this.stars = stars;
	}
}
