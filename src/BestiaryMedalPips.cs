/*
 * Manages a row of page pips with left and right arrows for paging through medals. SpawnPips
 * rebuilds the row. SelectPip highlights one index, shows each arrow only when a page exists in
 * that direction, and forwards the index to the medal container. NextPip and PreviousPip step from
 * the current index, and each pip calls SelectPip when tapped.
 */
using UnityEngine;

public class BestiaryMedalPips : MonoBehaviour
{
    [SerializeField]
    private BestiaryMedalContainer _medalContainer;

    [SerializeField]
    private GameObject _pipPrefab;

    [SerializeField]
    private Transform _spawnParent;

    [SerializeField]
    private CanvasGroup _group;

    [SerializeField]
    private CanvasGroup _leftArrow;

    [SerializeField]
    private CanvasGroup _rightArrow;

    private BestiaryMedalPip[] _pips;
    private int _currentPip = -1;

    public void SpawnPips(int amount, int initialSelected = 0)
    {
        ClearPips();

        _pips = new BestiaryMedalPip[amount];
        for (int i = 0; i < amount; i++)
            _pips[i] = BestiaryMedalPip.SpawnPip(i, _pipPrefab, _spawnParent, this);

        SelectPip(initialSelected);
        // The whole row is hidden when there is only one page or none.
        ShowGroup(_group, amount > 1);
    }

    public void ClearPips()
    {
        if (_pips == null)
            return;

        for (int i = 0; i < _pips.Length; i++)
            Destroy(_pips[i].gameObject);

        _pips = null;
        // Resetting to -1 means the first SelectPip after a respawn is never skipped by the
        // same-index check.
        _currentPip = -1;
    }

    public void SelectPip(int index)
    {
        if (_pips == null)
            return;

        // Out-of-range requests are clamped. With 3 pips, index 5 becomes 2, so NextPip on the
        // last pip lands on the current index and returns early.
        index = Mathf.Clamp(index, 0, _pips.Length - 1);
        if (_currentPip == index)
            return;

        for (int p = 0; p < _pips.Length; p++)
            _pips[p].SetSelected(p == index);

        _currentPip = index;

        ShowGroup(_leftArrow, index > 0);
        ShowGroup(_rightArrow, index < _pips.Length - 1);

        if (_medalContainer == null)
            return;

        _medalContainer.SelectPip(_currentPip);
    }

    public void NextPip()
    {
        SelectPip(_currentPip + 1);
    }

    public void PreviousPip()
    {
        SelectPip(_currentPip - 1);
    }

    private void ShowGroup(CanvasGroup group, bool show)
    {
        group.alpha = show ? 1f : 0f;
        group.interactable = show;
        group.blocksRaycasts = show;
    }
}
