/*
 * Popup that loads the RoadblockPopup UI and passes the level it was built with to its control.
 */
using UserInterface.System;

namespace UserInterface
{
    public class RoadblockPopup : Popup
    {
        private readonly LevelData _data;

        public RoadblockPopup(LevelData data)
        {
            _data = data;
        }

        protected override string UiToLoad
        {
            get { return "RoadblockPopup"; }
        }

        /// <summary>
        /// The data reaches the control only after the base Begin, and nothing is passed when the
        /// control is missing.
        /// </summary>
        public override void Begin()
        {
            base.Begin();
            RoadblockPopupControl control = GetControl<RoadblockPopupControl>();
            if (control == null)
            {
                return;
            }
            control.SetData(_data);
        }
    }
}
