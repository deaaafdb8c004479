namespace UserInterface.System
{
	/// <summary>
	/// Control on a popup's UI. It reads its popup through Base and closes it.
	/// </summary>
	public class PopupControl : UiControl
	{
		/// <summary>
		/// The popup that spawned this UI; set before BeginPopup.
		/// </summary>
		public Popup Base { get; set; }

		public T GetPopup<T>() where T : Popup
		{
			return Base as T;
		}

		/// <summary>
		/// Called once the UI is spawned and linked to its popup.
		/// </summary>
		public virtual void BeginPopup()
		{
		}

		/// <summary>
		/// Ends the popup, which removes this UI and lets the next queued popup show.
		/// </summary>
		public virtual void Close()
		{
			Base.End();
		}

		/// <summary>
		/// The back key closes the popup unless a control overrides it.
		/// </summary>
		public virtual void Escape()
		{
			Close();
		}
	}
}
