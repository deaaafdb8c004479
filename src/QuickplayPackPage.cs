using ParseModule;
using Purchasing;
using System;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

/// <summary>
/// Handles the visuals of the quickplay packs.
/// </summary>
public class QuickplayPackPage : MonoBehaviour
{
    [SerializeField]
    [Tooltip("List of icons to display for a page.")]
    private QuickplayPackLevel[] _levelIcons;
    [SerializeField]
    [Tooltip("Container for the displayed level icons.")]
    private GameObject _levelContainer;
    [SerializeField]
    [Tooltip("Container for purchase display.")]
    private GameObject _purchaceContainer;
    [SerializeField]
    [Tooltip("Container to display for the 'Coming Soon' display.")]
    private GameObject _comingSoonContainer;
    [SerializeField]
    [Tooltip("Name of the purchasible pack.")]
    private Text _purchaseName;
    [SerializeField]
    [Tooltip("Subpack descriptor.")]
    private Text _purchaseDescription;
    [SerializeField]
    [Tooltip("Text that displays the cost of the subpack.")]
    private Text _purchaseButtonText;
    [SerializeField]
    [Tooltip("Main pack icon for purchase display.")]
    private Image _purchaseIcon;
    [SerializeField]
    [Tooltip("Displays the size of the grid being played.")]
    private Text _gridSize;
    /// <summary>
    /// Pack index.
    /// </summary>
    private int _packIndex;
    /// <summary>
    /// Current page.
    /// </summary>
    private int _pageIndex;
    /// <summary>
    /// Current displayed subpack.
    /// </summary>
    private int _subpackIndex;
    /// <summary>
    /// The amount of pages for a pack instance.
    /// </summary>
    public int PageAmount { get { return _levelIcons.Length; } }
    /// <summary>
    /// Sets the page to a pack and page.
    /// </summary>
    /// <param name="packIndex"></param>
    /// <param name="pageIndex"></param>
    public void SetPage(int packIndex, int pageIndex)
    {
        _packIndex = packIndex;
        _pageIndex = pageIndex;
        int subPacks = QuickplayMediator.GetAvailableSubPacks(packIndex);
        // Walks through the subpacks in page-sized steps. currentLevels is the first level index
        // of this page, counted from the current subpack's start.
        int currentLevels = pageIndex * PageAmount;

        for (int i = 0; i < subPacks; ++i)
        {
            // Hit a locked pack. This can only occur once.
            if (i > 0 && !QuickplayMediator.PackUnlocked(packIndex, i))
            {
                SetPurchase(packIndex, i);
                return;
            }

            int levelsInPack = QuickplayMediator.GetPackSize(packIndex, i);

            // Page is inside of this subpack.
            if (currentLevels < levelsInPack)
            {
                SetLevels(packIndex, i, currentLevels);
                return;
            }

            // Subtract this pack's level count from the current level and continue to next pack.
            int pageCount = Mathf.CeilToInt((float)levelsInPack / PageAmount);
            // Subtracts whole pages, not the level count, because a subpack's last page may be
            // partly empty. Example: 20 levels with 9 icons per page subtracts 27.
            currentLevels -= pageCount * PageAmount;
        }

        // Reached only when the page lies past every subpack, meaning none were locked.
        SetComingSoon();
    }

    /// <summary>
    /// Sets the displaying subpack with correct level control.
    /// </summary>
    /// <param name="subpackIndex">Subpack index.</param>
    /// <param name="startIndex">Index to center of the subpack.</param>
    private void SetLevels(int packIndex, int subPackIndex, int startIndex)
    {
        _packIndex = packIndex;
        _subpackIndex = subPackIndex;
        int levelHolder = 0;

        // Find overall index of current start.
        for (int i = 0; i < subPackIndex; ++i)
        {
            // Sums the sizes of the earlier subpacks so the displayed numbers continue across
            // subpacks instead of restarting.
            levelHolder += QuickplayMediator.GetPackSize(packIndex, i);
        }

        ShowLevels();
        _comingSoonContainer.SetActive(false);
        int subpackSize = QuickplayMediator.GetPackSize(packIndex, subPackIndex);

        // Show levels that are within this subpack.
        for (int i = 0; i < _levelIcons.Length; ++i)
        {
            int showIndex = i + startIndex;
            // Icons past the end of the subpack are hidden on its last, partly filled page.
            bool showLevel = showIndex < subpackSize;
            _levelIcons[i].gameObject.SetActive(showLevel);
            if (showLevel)
            {
                _levelIcons[i].UpdateData(showIndex, packIndex, subPackIndex, showIndex + levelHolder);
            }
        }

        string size = QuickplayMediator.GetLevelSize(packIndex, subPackIndex, startIndex);
        _gridSize.text = size;
        // The grid size label is hidden when the size text is null or empty.
        _gridSize.gameObject.SetActive(!string.IsNullOrEmpty(size));
    }

    /// <summary>
    /// Sets the player to be able to purchase this next subpack.
    /// </summary>
    /// <param name="packIndex"></param>
    /// <param name="subPackIndex"></param>
    private void SetPurchase(int packIndex, int subPackIndex)
    {
        _packIndex = packIndex;
        _subpackIndex = subPackIndex;
        ShowLevels(false);
        _comingSoonContainer.SetActive(false);
        _purchaseIcon.sprite = QuickplayMediator.GetPackIcon(packIndex);
        SetPurchaseText(packIndex);
        _purchaseButtonText.text = QuickplayMediator.GetPackCost(packIndex, subPackIndex);
        _gridSize.gameObject.SetActive(false);
    }
    /// <summary>
    /// Sets the screen to show that more boosters are coming soon.
    /// </summary>
    private void SetComingSoon()
    {
        _levelContainer.SetActive(false);
        _purchaceContainer.SetActive(false);
        _comingSoonContainer.SetActive(true);
        _gridSize.gameObject.SetActive(false);
    }
    /// <summary>
    /// Sets the purchase text for the pack purchase menu.
    /// </summary>
    /// <param name="packIndex"></param>
    private void SetPurchaseText(int packIndex)
    {
        _purchaseName.text = I2.Loc.ScriptLocalization.Get("QPPACK_Booster");
        
        string original = QuickplayMediator.GetPackDescription(packIndex, _subpackIndex);
        string found = I2.Loc.ScriptLocalization.Get(original);
        _purchaseDescription.text = string.IsNullOrEmpty(found) ? original : found;
    }
    /// <summary>
    /// Sets whether the page shows the levels of the pack being displayed or the purchase of the next pack.
    /// </summary>
    /// <param name="show"></param>
    private void ShowLevels(bool show = true)
    {
        _levelContainer.SetActive(show);
        _purchaceContainer.SetActive(!show);
    }
    /// <summary>
    /// Used on purchase booster pack button.
    /// </summary>
    public void PurchaseSubpack()
    {
        // The callback reads _packIndex and _subpackIndex when it runs, so a SetPage call before
        // the purchase finishes changes which pack it reloads.
        QuickplayMediator.Purchase(_packIndex, _subpackIndex, delegate (PurchaseResult result)
        {        
            // Do nothing if the purchase wasn't successful.
            if (result != PurchaseResult.Success)
            {
                return;
            }

            // Assets were already downloaded, simply load the state.
            if (QuickplayMediator.PackFilesDownloaded(_packIndex, _subpackIndex))
            {
                StateMachine.LoadNewState(new QuickplayPackState(_packIndex, _pageIndex));
            }
            // Send user to download assets, they can press OK to load the state, or not to leave.
            else if (AssetLibrary.IsDownloadRequired())
            {
                PopupMachine.Spawn(new DownloadPopup(delegate () { StateMachine.LoadNewState(new QuickplayPackState(_packIndex, _pageIndex)); }), false);
            }
            return;
        });
    }
}
