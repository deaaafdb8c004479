using System;
using System.Collections.Generic;
using UnityEngine;
using UserInterface;
using UserInterface.System;

/// <summary>
/// A small leaderboard of friends' scores, or, for a player not signed in, a prompt to connect.
/// </summary>
public class MiniScorePanel : MonoBehaviour
{
    private const string _ROW_RESOURCE = "MiniScore";

    [SerializeField]
    private Transform _content;
    [SerializeField]
    private GameObject _connectPrompt;
    [SerializeField]
    private GameObject _questTotalLabel;

    private readonly List<MiniScoreControl> _rows = new List<MiniScoreControl>();
    private Action _onConnect;

    public List<MiniScoreControl> Init(List<MiniScoreData> scores)
    {
        return Init(scores, false);
    }

    /// <summary>
    /// One row per entry, in order; a null list leaves the panel empty.
    /// </summary>
    public List<MiniScoreControl> Init(List<MiniScoreData> scores, bool questTotals)
    {
        Clear();
        _connectPrompt.SetActive(false);
        _questTotalLabel.SetActive(questTotals);

        if (scores == null)
        {
            return new List<MiniScoreControl>();
        }

        MiniScoreControl prefab = Resources.Load<MiniScoreControl>(_ROW_RESOURCE);
        for (int i = 0; i < scores.Count; i++)
        {
            MiniScoreControl row = Instantiate(prefab);
            row.transform.SetParent(_content, false);
            row.Init(scores[i]);
            _rows.Add(row);
        }
        return new List<MiniScoreControl>(_rows);
    }

    /// <summary>
    /// Shows the connect prompt; onConnect runs once the connect attempt is over.
    /// </summary>
    public void Init(Action onConnect)
    {
        Clear();
        _questTotalLabel.SetActive(false);
        _connectPrompt.SetActive(true);
        _onConnect = onConnect;
    }

    public void Connect()
    {
        PopupMachine.Spawn(new FacebookConnectPopup(_onConnect), true);
    }

    private void Clear()
    {
        for (int i = 0; i < _rows.Count; i++)
        {
            Destroy(_rows[i].gameObject);
        }
        _rows.Clear();
    }
}
