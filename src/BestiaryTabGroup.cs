/*
 * A scrolling list of diary entry tabs. SpawnCategory replaces all tabs with one per entry of a
 * category and marks the first or last tab as initial. SelectIndex highlights a tab, scrolls to it
 * and tells the control. Notification counts are stored so that tabs spawned later get the same
 * state. IncreaseTab steps through the tabs and reports how far a step went past either end.
 */
using System.Collections;
using System.Collections.Generic;
using Purchasing;
using UnityEngine;

public class BestiaryTabGroup : MonoBehaviour
{
    [SerializeField]
    private UserInterface.System.BestiaryControl _control;
    private int _got;
    private int _seen;

    [SerializeField]
    private ScrollRectEnsureVisible _enVis;

    private List<BestiaryTab> _tabs = new List<BestiaryTab>();
    private int _current = -1;

    public void SpawnTab(BestiaryEntry entry, bool initial = false)
    {
        var spawned = BestiaryTab.Spawn(transform, _tabs.Count, entry, SelectIndex, initial);
        _tabs.Add(spawned);
        UpdateNotifications();

        if (initial)
        {
            SetScrollTarget(spawned.transform as RectTransform);
        }
    }

    public void SelectIndex(int index)
    {
        for (int i = 0; i < _tabs.Count; i++)
        {
            _tabs[i].SetSelected(i == index);
        }
        _current = index;
        SetScrollTarget(_tabs[index].transform as RectTransform);
        _control.SelectTab(index);
    }

    void SetScrollTarget(RectTransform target)
    {
        StartCoroutine(SetTargetDelay(target));
    }

    /// <summary>
    /// Centering waits one frame after it is requested.
    /// </summary>
    IEnumerator SetTargetDelay(RectTransform target)
    {
        yield return null;
        _enVis.CenterOnItem(target);
    }

    public void SetNotifications(int got, int seen)
    {
        _got = got;
        _seen = seen;
        UpdateNotifications();
    }

    private void UpdateNotifications()
    {
        for (int i = 0; i < _tabs.Count; i++)
        {
            _tabs[i].SetNotification(_got, _seen);
        }
    }

    public void SelectReverseIndex(int index)
    {
        index = Mathf.Abs(index);
        // Negative and positive values are treated alike: 1 or -1 selects the last tab, 2 or -2
        // the one before it.
        SelectIndex(_tabs.Count - index);
    }

    public void SpawnCategory(int index, bool inverseSelection = false)
    {
        for (int i = 0; i < _tabs.Count; i++)
        {
            Destroy(_tabs[i].gameObject);
        }
        _tabs.Clear();
        int amount = BestiaryData.GetEntryCount(index);
        for (int i = 0; i < amount; i++)
        {
            var entry = BestiaryData.GetEntry(index, i);
            SpawnTab(entry, inverseSelection ? i == amount - 1 : i == 0);
        }
        // _current is set directly, without SelectIndex, so the control is not told about this
        // selection.
        _current = inverseSelection ? amount - 1 : 0;
    }

    public int IncreaseTab(int amount = 1)
    {
        // Returns 0 after selecting, a negative value for a step below the first tab, and a
        // positive overshoot past the end. With 5 tabs and _current 4, a step of 1 gives index 5
        // and returns 1.
        int index = _current + amount;
        if (index < 0)
        {
            return index;
        }
        if (index >= _tabs.Count)
        {
            return (index + 1 - _tabs.Count);
        }
        SelectIndex(index);
        return 0;
    }
}
