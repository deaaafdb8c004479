/*
 * Closes the popup and opens the watch state. It passes one model per animal, named "Animal_" plus
 * the animal's id with its watch scale, then a goblin model at 0.1 scale, and starts at index 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UserInterface.System;

public class WatchTutorialPopupControl : AnimatedPopupControl
{
	public void OpenWatch()
	{
		Close();

		Dictionary<int, Animal> animalMap = PathMediator._allAnimals;

		List<WatchModelData> models = new List<WatchModelData>();

		// Model order follows the dictionary's enumeration order.
		foreach (KeyValuePair<int, Animal> entry in animalMap)
		{
			models.Add(new WatchModelData(string.Format("Animal_{0}", entry.Value.id), entry.Value.watchScale));
		}

		models.Add(new WatchModelData("WatchGoblin", 0.1f));

		StateMachine.LoadNewState(new WatchState(models, 0));
	}
}
