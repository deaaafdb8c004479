/*
 * Popup that can reuse an already-created control instead of spawning one from a resource. It does
 * so only when PreloadedUi has been set; otherwise it defers to the base spawn.
 */
using UnityEngine;
using UserInterface.System;

public abstract class PreloadablePopup<T> : Popup where T : PopupControl
{
	protected PreloadablePopup()
	{

	}

	protected T PreloadedUi { get; set; }

	protected override void SpawnUi(string resourceName)
	{
		if (PreloadedUi == null)
		{
			base.SpawnUi(resourceName);

			return;
		}

		// The preloaded control stands in for a spawned one and is then started like any new
		// popup.
		SpawnedUi = PreloadedUi.gameObject;
		SpawnedControl = PreloadedUi;

		if (SpawnedControl == null)
		{
			return;
		}

		SpawnedControl.Base = this;

		SpawnedControl.BeginPopup();
	}
}
