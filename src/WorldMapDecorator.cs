using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts the player's scores on the loaded maps: each quest node shows its stars.
/// </summary>
public class WorldMapDecorator : MonoBehaviour
{
    public void Init(List<int> maps)
    {
        for (int i = 0; i < maps.Count; i++)
        {
            UpdateScores(maps[i]);
        }
    }

    public void UpdateScores(int map)
    {
        int quests = MapConstants.QuestAmount(map);
        for (int i = 0; i < quests; i++)
        {
            WorldMapTiler.Instance.GetIcon(map, i).Refresh();
        }
    }
}
