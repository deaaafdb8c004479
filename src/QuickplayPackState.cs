/*
 * UI state for a single quickplay pack, which opens on a chosen page of 30 levels. The LevelData
 * constructor works out that page from a level's position. Each sub-pack starts a new page, and
 * the count stops at the first locked sub-pack. BeginState passes pack and page to the control and
 * starts the menu music. Escape returns to the quickplay menu.
 */
using UnityEngine;
using UserInterface.System;

public class QuickplayPackState : UiState
{
    private const int _PER_PAGE = 30;

    public QuickplayPackState(int packIndex)
    {
        PackIndex = packIndex;
        InitialPageIndex = 0;
    }

    public QuickplayPackState(int packIndex, int pageIndex)
    {
        PackIndex = packIndex;
        InitialPageIndex = pageIndex;
    }

    /// <summary>
    /// The map field is the pack, quest is the sub-pack and level is the index within it.
    /// </summary>
    public QuickplayPackState(LevelData data)
    {
        PackIndex = data.map;

        int totalPages = 0;
        int subPacks = QuickplayMediator.GetAvailableSubPacks(PackIndex);

        bool restrict = false;
        // Sub-pack 0 is never checked. Setting subPacks to p ends the loop at the first locked
        // one, so with 4 sub-packs and sub-pack 2 locked, subPacks becomes 2.
        for (int p = 1; p < subPacks; p++)
        {
            if (QuickplayMediator.PackUnlocked(PackIndex, p))
            {
                continue;
            }

            subPacks = p;
            restrict = true;
        }

        for (int p = 0; p < subPacks; p++)
        {
            int size = QuickplayMediator.GetPackSize(PackIndex, p);
            totalPages += Mathf.CeilToInt(size/(float)_PER_PAGE);
        }
        // Counts one more page past the unlocked ones when a locked sub-pack cut the count.
        if (restrict)
        {
            totalPages++;
        }

        int offset = 0;
        for (int q = 0; q < data.quest; q++)
        {
            // Each sub-pack starts on a new page, so an earlier one counts its whole pages.
            offset += Mathf.CeilToInt(QuickplayMediator.GetPackSize(PackIndex, q)/(float)_PER_PAGE) * _PER_PAGE;
        }

        // Level number counted from 1 across sub-packs' pages. Level 4 in quest 1, after a
        // 45-level quest 0 that takes 2 pages, gives 65, which is page 3, index 2.
        int levelValue = data.level + 1 + offset;
        int pageTarget = Mathf.CeilToInt(levelValue/(float)_PER_PAGE);

        // Keeps the page within the counted pages. If totalPages is 2 and the target is page 3,
        // the index is 1.
        InitialPageIndex = Mathf.Min(totalPages, pageTarget) - 1;
    }

    public override string SceneToLoad
    {
        get { return "Quickplay"; }
    }

    protected override string UiToLoad
    {
        get { return "QuickplayPackUi"; }
    }

    public int PackIndex { get; private set; }
    public int InitialPageIndex { get; private set; }

    public override void BeginState()
    {
        base.BeginState();
        GetControl<QuickplayPackControl>().Init(PackIndex, InitialPageIndex);
        AudioPool.Instance.ForceNewMusicTrack(Audio.GetClip("quickplayMenuMusic"), null, .7f, 0f);
    }

    /// <summary>
    /// Going back always loads the quickplay menu state.
    /// </summary>
    public override void Escape()
    {
        base.Escape();
        StateMachine.LoadNewState(new QuickplayState());
    }
}
