/*
 * Drives the watch scene UI. Init forwards the models and start index to AnimalCycle and clones
 * the pip template once per model. Cycle steps the index with wraparound, switches the shown model
 * and highlights the matching pip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

public class WatchControl : UiControl
{
    private int _index;
    private int _amount;

    public GameObject pip;
    private List<Image> _usedPips;
    public Sprite selectedPip;
    public Sprite unselectedPip;

    public void Init(List<WatchModelData> models, int startingIndex)
    {
        _index = startingIndex;
        _amount = models.Count;
        AnimalCycle.Instance.Init(models, _index);

        SpawnPips();
    }

    public void Close()
    {
        StateMachine.LoadNewState(new BestiaryState(BestiaryState.FromState.Landing));
    }

    public void Cycle(int direction)
    {
        _index += direction;
        // Stepping below zero jumps to the last pip. With 4 pips, 0 - 1 becomes 3, and 3 + 1 wraps
        // to 0 through the modulo.
        if (_index < 0)
        {
            _index = _usedPips.Count - 1;
        }
        _index %= _usedPips.Count;
        AnimalCycle.Instance.UpdateAnimal(_index);

        SelectCurrentPip();
    }

    public void ToggleBase()
    {
        AnimalCycle.Instance.ToggleBase();
    }

    private void SpawnPips()
    {
        _usedPips = new List<Image>();
        // The template counts as the first pip, so a list with zero models still has one pip.
        _usedPips.Add(pip.GetComponent<Image>());
        for (int i = 1; i < _amount; i++)
        {
            GameObject newPip = Instantiate(pip);
            // false keeps the clone's local layout values under the template's parent.
            newPip.transform.SetParent(pip.transform.parent, false);
            _usedPips.Add(newPip.GetComponent<Image>());
        }

        SelectCurrentPip();
    }

    private void SelectCurrentPip()
    {
        for (int i = 0; i < _usedPips.Count; i++)
        {
            _usedPips[i].sprite = unselectedPip;
        }

        _usedPips[_index].sprite = selectedPip;
    }
}
