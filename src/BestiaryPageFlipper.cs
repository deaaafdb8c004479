/*
 * Switches the bestiary book between its store page and its diary page with a page-flip animation.
 * DisplayDiary and DisplayAnimal set the main tab and category tab animator bools at once, then
 * start the flip. After a short delay the flip's callback fills the page and toggles which page
 * and title are shown. Starting a new flip stops one still waiting, so that flip's callback never
 * runs and only the latest page content is applied.
 */
using System.Collections;
using UnityEngine;
using UserInterface.System;

public class BestiaryPageFlipper : MonoBehaviour
{
    #region Variables
    // Constants
    private const int _STORE_TAB_INDEX = 0;
    private const int _DIARY_TAB_INDEX = 1;

    private const string _MAIN_TAB_ANIMATE = "Selected";
    private const string _DIARY_TAB_ANIMATE = "Show";

    // Inspector Variables
    [SerializeField]
    private BestiaryDisplay _bestiaryDisplay;
    [SerializeField]
    private BestiaryAnimalSelect _animalSelect;
    [SerializeField]
    private Animator _flipAnimator;
    [SerializeField]
    private Animator[] _mainTabs;
    [SerializeField]
    private Animator _bestiaryTabContainer;
    [SerializeField]
    private Animator[] _categoryTabs;
    [SerializeField]
    private GameObject _storeTitle;
    [SerializeField]
    private GameObject _diaryTitle;

    // Normal Variables
    private IEnumerator _playingFlip;
    #endregion

    public void DisplayDiary(int category, int index)
    {
        SelectTab(_DIARY_TAB_INDEX);
        SelectCategoryTab(category);
        // The page content changes partway through the flip, inside the callback, not when this
        // method is called.
        PlayFlip(() =>
        {
            _bestiaryDisplay.SetEntry(BestiaryData.GetEntry(category, index));
            _bestiaryDisplay.gameObject.SetActive(true);
            _animalSelect.gameObject.SetActive(false);
            _storeTitle.SetActive(false);
            _diaryTitle.SetActive(true);
        });
    }

    public void DisplayAnimal(int index)
    {
        SelectTab(_STORE_TAB_INDEX);
        PlayFlip(() =>
        {
            _animalSelect.SetCategory(index);
            _bestiaryDisplay.gameObject.SetActive(false);
            _animalSelect.gameObject.SetActive(true);
            _storeTitle.SetActive(true);
            _diaryTitle.SetActive(false);
        });
    }

    #region Flip
    /// <summary>
    /// reverseAnimation picks the "Right" trigger instead of "Left"; both callers here use the
    /// default.
    /// </summary>
    private void PlayFlip(System.Action callback, bool reverseAnimation = false)
    {
        if (_playingFlip != null)
        {
            StopCoroutine(_playingFlip);
            _playingFlip = null;
        }
        _playingFlip = FlipAnimation(callback, reverseAnimation);
        StartCoroutine(_playingFlip);
    }

    private IEnumerator FlipAnimation(System.Action callback, bool reverseAnimation)
    {
        AudioPool.Instance.PlaySound(Audio.GetClip("pageTurn"));
        _flipAnimator.SetTrigger(reverseAnimation ? "Right" : "Left");
        // The page content is swapped 0.08 seconds after the flip trigger fires.
        yield return new WaitForSeconds(0.08f);
        if (callback != null)
        {
            callback();
        }
    }
    #endregion

    #region Selection
    private void SelectTab(int index)
    {
        for (int i = 0; i < _mainTabs.Length; i++)
        {
            _mainTabs[i].SetBool(_MAIN_TAB_ANIMATE, i == index);
        }
        // The category tab container is shown only while the diary tab is selected.
        _bestiaryTabContainer.SetBool(_DIARY_TAB_ANIMATE, index == _DIARY_TAB_INDEX);
    }

    private void SelectCategoryTab(int index)
    {
        for (int i = 0; i < _categoryTabs.Length; i++)
        {
            _categoryTabs[i].SetBool(_MAIN_TAB_ANIMATE, i == index);
        }
    }
    #endregion
}
