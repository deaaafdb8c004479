using UnityEngine;

/// <summary>
/// One map of the world, a chunk of the scrolling world: it lays out a node for each quest and the
/// roadblock node at its top, and sits at its own height in the world.
/// </summary>
public class WorldChunk : MonoBehaviour
{
    /// <summary>
    /// Sideways offset of the nodes, which alternate left and right up the map.
    /// </summary>
    private const float _NODE_SWAY = 1.5f;

    [SerializeField]
    private BezierSpline[] _questSplines;

    /// <summary>
    /// Where each quest's node stands, with the roadblock last.
    /// </summary>
    [HideInInspector]
    public Transform[] positionMarkers;

    [HideInInspector]
    public Icon[] icons;

    /// <summary>
    /// The roadblock node while it blocks the way; null once it is completed.
    /// </summary>
    public RoadBlockIcon Roadblock { get; private set; }

    public void SpawnNodes(int map, GameObject questPrefab, GameObject roadblockPrefab)
    {
        float height = WorldMapTiler.Instance.ChunkHeight;
        transform.localPosition = new Vector3(0f, 0f, map * height);

        int quests = MapConstants.QuestAmount(map);
        positionMarkers = new Transform[quests + 1];
        icons = new Icon[quests + 1];

        for (int i = 0; i <= quests; i++)
        {
            Transform marker = new GameObject("Marker" + i).transform;
            marker.SetParent(transform, false);
            // Evenly spaced up the map, so the roadblock is the highest node.
            marker.localPosition = new Vector3(i % 2 == 0 ? -_NODE_SWAY : _NODE_SWAY, 0f, height * (i + 1) / (quests + 2));
            positionMarkers[i] = marker;

            bool isRoadblock = i == quests;
            GameObject node = Instantiate(isRoadblock ? roadblockPrefab : questPrefab);
            // Named so that a tap can find it: Quest_0-1, Roadblock_0.
            node.name = isRoadblock ? "Roadblock_" + map : "Quest_" + map + "-" + i;
            node.transform.SetParent(marker, false);

            Icon icon = node.GetComponent<Icon>();
            // Roadblock levels are named by a quest of -1.
            icon.Init(isRoadblock ? new LevelData(map, -1, 0) : new LevelData(map, i, -1));
            icons[i] = icon;
        }

        Roadblock = icons[quests] as RoadBlockIcon;

        GoblinPath goblinPath = GetComponentInChildren<GoblinPath>();
        if (goblinPath != null)
        {
            goblinPath.Init(map);
        }
    }

    public BezierSpline GetBezier(int quest)
    {
        if (quest < 0 || quest >= _questSplines.Length)
        {
            return null;
        }
        return _questSplines[quest];
    }
}
