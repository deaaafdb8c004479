/*
 * Drives the animal page of the bestiary. SetCategory spawns the medals for a category and
 * displays that category's selected animal, taken from the active BestiaryState or else from the
 * saved game state. Displaying an animal also marks it as seen. For category 0, when the control's
 * tutorial flag is set and no popup is open, it shows an overlay that tracks the tutorial animal's
 * medal and taps it when the overlay is tapped, then clears the flag.
 */
using Purchasing;
using UnityEngine;
using UserInterface.System;

public class BestiaryAnimalSelect : MonoBehaviour
{
    #region Variables
    // Constants
    private const int _TUTORIAL_PATH_INDEX = 0; // Index in first category
    private const int _TUTORIAL_ANIMAL = 21; // Animal unique Id which will be shown for the tutorial

    [SerializeField]
    private BestiaryMedalContainer _medalContainer;
    [SerializeField]
    private BestiaryAnimalDisplay _animalDisplay;
    [SerializeField]
    private BestiaryTutorialCover _tutorialOverlay;
    [SerializeField]
    private BestiaryControl _mainControl;
    #endregion

    public void SetDisplayIndex(int index, BestiaryMedal fromMedal)
    {
        _animalDisplay.SpawnAnimal(index, fromMedal);
        BestiaryMediator.SetAnimalSeen(index, true);
    }

    public void SetCategory(int index)
    {
        _medalContainer.SpawnCategory(index);
        BestiaryState state = StateMachine.State as BestiaryState;
        // Without a BestiaryState the method returns right after displaying, so the tutorial
        // checks below run only while a BestiaryState is active.
        if (state == null)
        {
            int selectedAnimal = ParseModule.GameStateController.GameState.SelectedAnimals[index];
            SetDisplayIndex(selectedAnimal, _medalContainer.GetMedalFromIndex(selectedAnimal));
            return;
        }
        else
        {
            int selectedAnimal = state.SelectedAnimals[index];
            SetDisplayIndex(selectedAnimal, _medalContainer.GetMedalFromIndex(selectedAnimal));
        }
        if (PopupMachine.IsPopupActive)
        {
            return;
        }
        if (_mainControl == null)
        {
            return;
        }
        if (!_mainControl.IsTutorial)
        {
            return;
        }
        if (index != _TUTORIAL_PATH_INDEX)
        {
            return;
        }
        ShowTutorial();
        _mainControl.IsTutorial = false;
    }

    /// <summary>
    /// Shows the overlay only if a product with this unique id exists and is consumed. A match that
    /// is not consumed, or no match at all, returns without showing anything.
    /// </summary>
    public void ShowTutorial(int animalIndex)
    {
        bool hasSeenAnimal = false;
        var animalProducts = ProductList.AnimalProducts;
        for (int i = 0; i < animalProducts.Count; i++)
        {
            if (animalProducts[i].UniqueId != animalIndex)
            {
                continue;
            }
            if (!animalProducts[i].IsConsumed())
            {
                return;
            }
            hasSeenAnimal = true;
            break;
        }
        if (!hasSeenAnimal)
        {
            return;
        }
        BestiaryMedal medal = _medalContainer.ShowTutorial(animalIndex);
        _tutorialOverlay.SetActive(true);
        // Tapping the overlay taps the medal, and the overlay follows the medal's transform each
        // frame.
        _tutorialOverlay.SetCallback(medal.TapMedal);
        _tutorialOverlay.SetTracking(medal.transform);
    }

    [ContextMenu("Debug Tutorial Index 9")]
    public void ShowTutorialDebug()
    {
        ShowTutorial(9);
    }

    public void RemoveTutorialOverlay()
    {
        _tutorialOverlay.SetActive(false);
    }

    public void ShowTutorial()
    {
        ShowTutorial(_TUTORIAL_ANIMAL);
    }
}
