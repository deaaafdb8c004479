/// <summary>
/// The result of a finished puzzle, handed from Puzzle to GameState.Win and the win popup.
/// </summary>
public class CompletionData
{
	public float score;
	public int usedMoves;
	public float timeTaken;
	public int stars;
	public int tilesFilled;
	public int tilesRequired;
	public int previousStarTotal;
}
