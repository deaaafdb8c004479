/// <summary>
/// Quickplay intro popup whose close and okay buttons both just close it.
/// </summary>
public class QuickplayIntroPopupControl : AnimatedPopupControl
{
    public void ButtonClose()
    {
        Close();
    }

    public void ButtonOkay()
    {
        Close();
    }
}
