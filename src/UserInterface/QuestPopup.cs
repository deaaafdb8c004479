/*
 * Popup for a quest. The questComplete flag picks either the QuestPopup or QuestCompletePopup UI,
 * and the quest data goes to the control on Begin. Closing a completed quest's popup loads the
 * totem state with the same data.
 */
using UserInterface.System;

namespace UserInterface
{
    public class QuestPopup : Popup
    {
        private LevelData _questData;
        private bool _questComplete;

        public QuestPopup(LevelData data, bool questComplete = false)
        {
            _questComplete = questComplete;
            _questData = data;
        }

        protected override string UiToLoad
        {
            // The flag chooses which UI prefab is loaded.
            get { return _questComplete ? "QuestCompletePopup" : "QuestPopup"; }
        }

        public override void Begin()
        {
            base.Begin();
            QuestPopupControl control = GetControl<QuestPopupControl>();
            if (control == null)
            {
                return;
            }
            control.SetData(_questData);
        }

        /// <summary>
        /// A completed quest always moves on to the totem state after the base End runs.
        /// </summary>
        public override void End()
        {
            base.End();
            if (_questComplete)
            {
                StateMachine.LoadNewState(new TotemState(_questData));
                return;
            }

            if (StateMachine.State.GetType() != typeof(MapState))
            {
                return;
            }
        }
    }
}
