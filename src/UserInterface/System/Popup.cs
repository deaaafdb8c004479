using UnityEngine;

namespace UserInterface.System
{
	/// <summary>
	/// A popup's data and lifetime. Begin spawns its UI (UiToLoad) onto the MainCanvas at popup
	/// depth; End removes the UI and reports to the PopupMachine.
	/// </summary>
	public abstract class Popup
	{
		protected abstract string UiToLoad { get; }

		protected GameObject SpawnedUi { get; set; }

		protected PopupControl SpawnedControl { get; set; }

		public virtual void Begin()
		{
			SpawnUi(UiToLoad);

			// A UI destroyed without End, as by a reset, still reports the popup as gone.
			if (SpawnedControl != null)
			{
				SpawnedControl.OnClose += UiClosed;
			}
		}

		public virtual void End()
		{
			if (SpawnedUi != null)
			{
				Object.Destroy(SpawnedUi);
			}

			PopupMachine.Ended(this);
		}

		/// <summary>
		/// Hands the back key to the control.
		/// </summary>
		public virtual void Escape()
		{
			if (SpawnedControl != null)
			{
				SpawnedControl.Escape();
			}
		}

		public T GetControl<T>() where T : PopupControl
		{
			return SpawnedUi == null ? null : SpawnedUi.GetComponent<T>();
		}

		/// <summary>
		/// The control is linked to this popup before BeginPopup, so it can read the popup's data.
		/// </summary>
		protected virtual void SpawnUi(string resourceName)
		{
			SpawnedUi = MainCanvas.AddGameObject(resourceName, UiDepth.Popup);

			if (SpawnedUi == null)
			{
				return;
			}

			SpawnedControl = SpawnedUi.GetComponent<PopupControl>();

			if (SpawnedControl == null)
			{
				return;
			}

			SpawnedControl.Base = this;

			SpawnedControl.BeginPopup();
		}

		private void UiClosed()
		{
			PopupMachine.Ended(this);
		}
	}
}
