/*
 * Caches Animal objects keyed by animal ID, each built from the "Animal_" prefab with that ID.
 * ReturnAnimalByID maps a path ID through the user's SelectedAnimals to a cached animal, so that
 * animal must already have been added.
 */
#region using

using System.Collections.Generic;
using UnityEngine;

#endregion

public static class PathMediator {
    #region Public Declarations

    public static Dictionary<int, Animal> _allAnimals = new Dictionary<int, Animal>();

    #endregion

    #region Initialization

    public static void InitialiseAnimals(List<int> ownedAnimals) {
        for (int i = 0; i < ownedAnimals.Count; i++) {
            AddAvailableAnimal(ownedAnimals[i]);
        }
    }

    #endregion

    #region Public Methods

    public static Animal ReturnAnimalByID(int pathId) {
        return _allAnimals[ParseModule.GameStateController.GameState.SelectedAnimals[pathId]]; //Return designated animal
    }

    public static void AddAvailableAnimal(int animalId) {
        GameObject prefab = ParseModule.AssetLibrary.Load<GameObject>("Animal_" + animalId);
        Animal animal = prefab.GetComponent<AnimalBuilder>().GetAnimal();
        // Dictionary.Add throws on a repeated key, so each ID may be added only once.
        _allAnimals.Add(animalId, animal);
    }

    #endregion
}
