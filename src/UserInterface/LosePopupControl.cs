namespace UserInterface
{
    /// <summary>
    /// Shown when the moves run out: play the level again, or go back to the map.
    /// </summary>
    public class LosePopupControl : AnimatedPopupControl
    {
        public void RestartLevel()
        {
            Close();
            GetPopup<LosePopup>().RestartLevel();
        }

        public void MapReturn()
        {
            Close();
            GetPopup<LosePopup>().MapReturn();
        }
    }
}
