using System.Collections.Generic;
using ParseModule;
using SocialModule;
using UnityEngine;
using UnityEngine.UI;
using UserInterface;
using UserInterface.System;

/// <summary>
/// The roadblock at the end of a map. Its goblin levels open the way, and so do tickets sent by
/// friends; once enough tickets have arrived the player can open the road here.
/// </summary>
public class RoadblockPopupControl : AnimatedPopupControl
{
    private const int _TICKETS_NEEDED = 3;

    [SerializeField]
    private Text _ticketCount;
    [SerializeField]
    private GameObject _unblockButton;

    private LevelData _data;

    public void SetData(LevelData data)
    {
        _data = data;

        int tickets = Tickets();
        _ticketCount.text = string.Format("{0}/{1}", tickets, _TICKETS_NEEDED);
        _unblockButton.SetActive(tickets >= _TICKETS_NEEDED);
    }

    public void PlayLevels()
    {
        Close();
        PopupMachine.Spawn(new RoadblockLevelsPopup(_data));
    }

    /// <summary>
    /// Players not logged in get a connect prompt instead, as for the other friend requests.
    /// </summary>
    public void AskFriends()
    {
        Close();

        if (!SocialNetwork.Service.IsLoggedIn)
        {
            PopupMachine.Spawn(new ConnectHelpPopup("CONH_RequestTicket"));
        }
        else
        {
            PopupMachine.Spawn(new RequestTicketPopup());
        }
    }

    public void Unblock()
    {
        if (Tickets() < _TICKETS_NEEDED)
        {
            return;
        }

        Close();
        ClearRoadblock(_data.map);
    }

    private static int Tickets()
    {
        List<string> friends = GameStateController.GameState.RbFriendIDs;
        return friends == null ? 0 : friends.Count;
    }

    /// <summary>
    /// Opens the next map: the roadblock counts as completed, its tickets and levels start afresh
    /// for the next one. On the map the roadblock's goblin falls and the nodes open; elsewhere the
    /// map is built again.
    /// </summary>
    public static void ClearRoadblock(int map)
    {
        RoadBlockIcon roadblock = WorldMapTiler.Instance != null ? WorldMapTiler.Instance.FindActiveRoadblock() : null;

        GameStateController.GameState.RoadblocksCompleted = map + 1;
        GameStateController.GameState.RbFriendIDs = new List<string>();
        GameStateController.GameState.RbQuestsCompleted = 0;
        UserController.Save(null, true, false);

        if (roadblock != null)
        {
            roadblock.Clear();
            WorldMapTiler.Instance.RefreshQuests();
            return;
        }
        StateMachine.LoadNewState(new MapState(false));
    }
}
