/*
 * Builds and manages the row of book tabs for the bestiary control. SpawnTerrainTabs creates nine
 * tabs with terrain sprites from the control, flagging tabs whose path has an animal that needs a
 * notification. SpawnDiaryTabs creates one tab per entry of a diary category, using the entry's
 * icon. Both destroy the previous tabs first and then select tab 0. TappedTab and SelectIndex mark
 * the chosen tab selected and forward its index to the control's SelectBookTab.
 */
using Purchasing;
using UnityEngine;

public class BestiaryBookTabGroup : MonoBehaviour
{
    #region Variables
    // Constants
    private const string _TERRAIN_TAB_RESOURCE = "BestiaryTerrainTab";
    private const int _TERRAIN_AMOUNT = 9;

    // Normal Variables
    private BestiaryBookTab[] _tabs;
    [SerializeField]
    private UserInterface.System.BestiaryControl _control;
    [SerializeField]
    private Transform _tabParent;

    private int _current;
    #endregion

    public void SpawnTerrainTabs()
    {
        ClearTabs();

        _tabs = new BestiaryBookTab[_TERRAIN_AMOUNT];
        var tabToSpawn = Resources.Load<BestiaryBookTab>(_TERRAIN_TAB_RESOURCE);
        if (tabToSpawn == null)
        {
            return;
        }

        for (int i = 0; i < _TERRAIN_AMOUNT; i++)
        {
            var spawnedTab = Instantiate(tabToSpawn);
            if (spawnedTab == null)
            {
                continue;
            }
            // Tab i uses terrain sprite i; GetTerrainSprite returns null for an index beyond the
            // sprite array.
            spawnedTab.Init(i, _control.GetTerrainSprite(i), this);
            spawnedTab.transform.SetParent(_tabParent, false);
            _tabs[i] = spawnedTab;

            spawnedTab.SetNotification(IsTabNew(i));
        }
        // Selecting goes through BestiaryBookTab.SelectTab, which calls TappedTab here and from
        // there the control's SelectBookTab.
        _tabs[0].SelectTab();
    }

    public void SpawnDiaryTabs(int category)
    {
        ClearTabs();

        // The tab count follows the category's entry count; zero entries leave an empty array and
        // no tab to select.
        int amountToSpawn = BestiaryData.GetEntryCount(category);
        _tabs = new BestiaryBookTab[amountToSpawn];
        var tabToSpawn = Resources.Load<BestiaryBookTab>(_TERRAIN_TAB_RESOURCE);
        if (tabToSpawn == null)
        {
            return;
        }

        for (int i = 0; i < amountToSpawn; i++)
        {
            var spawnedTab = Instantiate(tabToSpawn);
            if (spawnedTab == null)
            {
                continue;
            }
            spawnedTab.Init(i, BestiaryData.GetEntry(category, i).iconResource, this);
            spawnedTab.transform.SetParent(_tabParent, false);
            _tabs[i] = spawnedTab;
        }
        if (amountToSpawn > 0)
        {
            _tabs[0].SelectTab();
        }
    }

    #region Event Handling
    public void TappedTab(int index)
    {
        // Unlike SelectIndex, this leaves _current unchanged.
        for (int i = 0; i < _tabs.Length; i++)
        {
            _tabs[i].SetSelected(index == i);
        }
        _control.SelectBookTab(index);
    }

    public void SelectIndex(int index)
    {
        for (int i = 0; i < _tabs.Length; i++)
        {
            _tabs[i].SetSelected(i == index);
        }
        _current = index;
        _control.SelectBookTab(index);
    }

    public void SelectFirst()
    {
        // SelectFirst and SelectLast do nothing when there are no tabs.
        if (_tabs.Length <= 0)
        {
            return;
        }
        SelectIndex(0);
    }

    public void SelectLast()
    {
        if (_tabs.Length <= 0)
        {
            return;
        }
        SelectIndex(_tabs.Length - 1);
    }
    #endregion
#region Notifications
    /// <summary>
    /// Tab i is lit when any entry of category i has a star requirement in the range above seen and
    /// up to got. With seen 3 and got 5, requirements 4 and 5 count but 3 and 6 do not. Only the
    /// first min(tab count, category count) tabs are updated.
    /// </summary>
    public void SetNotifications(int got, int seen)
    {
        int tabsToCheck = Mathf.Min(_tabs.Length, BestiaryData.GetCategoryCount());
        for (int i = 0; i < tabsToCheck; i++)
        {
            bool tabHasNotification = false;
            int entriesToCheck = BestiaryData.GetEntryCount(i);
            for (int j = 0; j < entriesToCheck; j++)
            {
                var entry = BestiaryData.GetEntry(i, j);
                if (entry.starRequirement > seen && entry.starRequirement <= got)
                {
                    tabHasNotification = true;
                }
            }

            _tabs[i].SetNotification(tabHasNotification);
        }
    }

    /// <summary>
    /// A tab is new when any animal product whose Path equals the tab index passes
    /// BestiaryMediator.ShowAnimalNotification.
    /// </summary>
    public bool IsTabNew(int index)
    {
        var animals = ProductList.AnimalProducts;
        for (int i = 0; i < animals.Count; i++)
        {
            if (animals[i].Path != index)
            {
                continue;
            }
            if (BestiaryMediator.ShowAnimalNotification(animals[i]))
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    private void ClearTabs()
    {
        if (_tabs == null)
        {
            return;
        }
        // Collects the tab objects and releases the array before destroying them; slots that were
        // null stay null in the collected list.
        GameObject[] tabsToDestroy = new GameObject[_tabs.Length];
        for (int i = 0; i < _tabs.Length; i++)
        {
            if (_tabs[i] == null)
            {
                continue;
            }
            tabsToDestroy[i] = _tabs[i].gameObject;
            _tabs[i] = null;
        }
        _tabs = null;

        for (int i = 0; i < tabsToDestroy.Length; i++)
        {
            Destroy(tabsToDestroy[i]);
        }
    }
}
