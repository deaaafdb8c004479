using UserInterface.System;

/// <summary>
/// Points the player at the hint button on the level that teaches hints.
/// </summary>
public class TutorialHintPopup : Popup
{
	protected override string UiToLoad
	{
		get { return "TutorialHintPopup"; }
	}
}
