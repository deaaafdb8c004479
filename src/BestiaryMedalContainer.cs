using System.Collections.Generic;
using Purchasing;
using UnityEngine;
using UserInterface.System;

/// <summary>
/// The medals of one path's animals, a page at a time, with the page markers below them.
/// </summary>
public class BestiaryMedalContainer : MonoBehaviour
{
    private const string _MEDAL_RESOURCE = "BestiaryMedal";
    private const int _MEDALS_PER_PAGE = 6;

    [SerializeField]
    private BestiaryAnimalSelect _animalSelect;
    [SerializeField]
    private BestiaryMedalPips _pips;
    [SerializeField]
    private Transform _medalParent;

    private List<BestiaryMedal> _medals = new List<BestiaryMedal>();
    private int _category;

    /// <summary>
    /// Spawns a medal for each animal of the path and opens the page of the path's chosen animal.
    /// </summary>
    public void SpawnCategory(int category)
    {
        ClearMedals();
        _category = category;

        BestiaryMedal prefab = Resources.Load<BestiaryMedal>(_MEDAL_RESOURCE);
        // In the products' order: the path's own animal first, then its skins.
        List<AnimalProduct> animals = ProductList.AnimalProducts;
        for (int i = 0; i < animals.Count; i++)
        {
            if (animals[i].Path != category)
            {
                continue;
            }
            _medals.Add(BestiaryMedal.Spawn(prefab, _medalParent, animals[i], this));
        }

        int pages = Mathf.Max(1, Mathf.CeilToInt(_medals.Count / (float)_MEDALS_PER_PAGE));
        _pips.SpawnPips(pages, PageOf(GetMedalFromIndex(SelectedAnimals()[category])));
    }

    public BestiaryMedal GetMedalFromIndex(int uniqueId)
    {
        for (int i = 0; i < _medals.Count; i++)
        {
            if (_medals[i].UniqueId == uniqueId)
            {
                return _medals[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Turns to the page of the animal's medal and returns the medal.
    /// </summary>
    public BestiaryMedal ShowTutorial(int uniqueId)
    {
        BestiaryMedal medal = GetMedalFromIndex(uniqueId);
        _pips.SelectPip(PageOf(medal));
        return medal;
    }

    /// <summary>
    /// Shows only the medals of the page.
    /// </summary>
    public void SelectPip(int page)
    {
        for (int i = 0; i < _medals.Count; i++)
        {
            _medals[i].gameObject.SetActive(i / _MEDALS_PER_PAGE == page);
        }
    }

    /// <summary>
    /// Shows the tapped animal; an owned one also becomes the path's chosen animal.
    /// </summary>
    public void TapMedal(BestiaryMedal medal)
    {
        if (medal.IsOwned)
        {
            SelectedAnimals()[_category] = medal.UniqueId;
        }
        _animalSelect.RemoveTutorialOverlay();
        _animalSelect.SetDisplayIndex(medal.UniqueId, medal);
        medal.Refresh();
    }

    private int PageOf(BestiaryMedal medal)
    {
        int index = _medals.IndexOf(medal);
        return index < 0 ? 0 : index / _MEDALS_PER_PAGE;
    }

    /// <summary>
    /// The open book's choices, or the saved ones outside the book.
    /// </summary>
    private List<int> SelectedAnimals()
    {
        BestiaryState state = StateMachine.State as BestiaryState;
        return state != null ? state.SelectedAnimals : ParseModule.GameStateController.GameState.SelectedAnimals;
    }

    private void ClearMedals()
    {
        for (int i = 0; i < _medals.Count; i++)
        {
            Destroy(_medals[i].gameObject);
        }
        _medals.Clear();
    }
}
