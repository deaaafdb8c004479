namespace UserInterface.System
{
	/// <summary>
	/// Layers of the MainCanvas, from back to front.
	/// </summary>
	public enum UiDepth
	{
		Panel,
		Popup,
		Foreground
	}
}
