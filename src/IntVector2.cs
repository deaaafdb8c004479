/// <summary>
/// A whole-number pair: grid positions and sizes (x columns, y rows) and screen resolutions.
/// </summary>
public struct IntVector2
{
	public int x;
	public int y;

	public IntVector2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public override string ToString()
	{
		return string.Format("({0}, {1})", x, y);
	}
}
