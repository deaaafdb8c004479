/*
 * On begin, instantiates the CrossPromotionPopup's promotion prefab under _spawnParent and hands
 * it this popup's close. A missing popup, prefab or CrossPromotionSpawn component closes the popup
 * at once.
 */
using UnityEngine;
using UserInterface.System;

public class CrossPromotionPopupControl : PopupControl 
{
	[SerializeField]
	private Transform _spawnParent;
	
	#region Setup

	public override void BeginPopup()
	{
		base.BeginPopup();

		SpawnPromotion();
	}

	private void SpawnPromotion()
	{
		CrossPromotionPopup popup = GetPopup<CrossPromotionPopup>();

		if(popup == null)
		{
			Close();
			return;
		}

		GameObject prefab = popup.GetPromotion();

		if(prefab == null)
		{
			Close();
			return;
		}

		GameObject spawn = GameObject.Instantiate(prefab);

		if(spawn == null)
		{
			Close();
			return;
		}

		// Passing false keeps the prefab's local layout rather than its world position.
		spawn.transform.SetParent(_spawnParent, false);

		CrossPromotionSpawn controller = spawn.GetComponent<CrossPromotionSpawn>();

		if(controller == null)
		{
			// A spawn lacking the controller is destroyed so nothing orphaned stays under the
			// parent.
			Destroy(spawn);
			Close();
			return;
		}

		// The spawn calls this back only when its own close animation ends.
		controller.Init(CloseCallback);
	}

	#endregion

	void CloseCallback()
	{
		Close();
	}
}
