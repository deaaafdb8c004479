/// <summary>
/// Which side of an AspectLayout follows the other.
/// </summary>
public enum AspectScaleMethod
{
	WidthFromHeight,
	HeightFromWidth
}
