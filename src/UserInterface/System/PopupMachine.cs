using System.Collections.Generic;

namespace UserInterface.System
{
	/// <summary>
	/// Shows popups one after another. A spawned popup waits in the queue while another is showing,
	/// unless it is spawned to show at once on top.
	/// </summary>
	public static class PopupMachine
	{
		/// <summary>
		/// Showing popups, the front one last.
		/// </summary>
		private static readonly List<Popup> _active = new List<Popup>();

		private static readonly Queue<Popup> _queue = new Queue<Popup>();

		public static bool IsPopupActive
		{
			get { return _active.Count > 0; }
		}

		public static void Spawn(Popup popup, bool showNow = false)
		{
			if (showNow || !IsPopupActive)
			{
				Show(popup);
				return;
			}

			_queue.Enqueue(popup);
		}

		/// <summary>
		/// Hands the back key to the front popup; false when none is showing.
		/// </summary>
		public static bool Escape()
		{
			if (!IsPopupActive)
			{
				return false;
			}

			_active[_active.Count - 1].Escape();
			return true;
		}

		/// <summary>
		/// Called when a popup ends; once none is showing, the next queued one shows.
		/// </summary>
		internal static void Ended(Popup popup)
		{
			if (!_active.Remove(popup))
			{
				return;
			}

			if (!IsPopupActive && _queue.Count > 0)
			{
				Show(_queue.Dequeue());
			}
		}

		private static void Show(Popup popup)
		{
			_active.Add(popup);
			popup.Begin();
		}
	}
}
