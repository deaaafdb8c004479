/// <summary>
/// Names the sprites of an animal's sprite package: line pieces, line ends growing into a tile,
/// start tiles by the direction the line leaves, and homes by the direction lines come in.
/// </summary>
public static class SpriteDefinitions
{
	public enum SpriteTypes
	{
		Horizontal,
		Vertical,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		ProgressAbove,
		ProgressBelow,
		ProgressLeft,
		ProgressRight,
		Source,
		StartUp,
		StartDown,
		StartLeft,
		StartRight,
		End,
		EndUp,
		EndDown,
		EndLeft,
		EndRight,
		EndUpDown,
		EndRightLeft,
		EndUpRight,
		EndUpLeft,
		EndDownRight,
		EndDownLeft
	}
}
