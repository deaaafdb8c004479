using UnityEngine;

namespace UserInterface.System
{
    /// <summary>
    /// Baseclass for ui objects, raises OnClose when destroyed.
    /// </summary>
    public class UiControl : MonoBehaviour
    {
        public delegate void UiDelegate();
        public event UiDelegate OnClose;

        /// <summary>
        /// Raises OnClose when the object is destroyed; subclasses overriding this must call the
        /// base.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (OnClose != null)
            {
                OnClose();
            }
        }
    }
}
