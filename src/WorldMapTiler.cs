/*
 * Keeps three world map chunks in a ring of slots, storing map m in slot m % 3, with Index the
 * lowest loaded map. Start gets the scroller, loads the node prefabs, waits for end of frame and
 * calls Init. Init spawns chunks around unlocked progress, centers the camera, initialises the
 * decorator and positions the clouds. As the view moves, the scroller calls TileChunk to replace
 * the bottom or top slot. Chunks at or below CloudEdge come from the asset library, and the others
 * use a clouded placeholder. The helper methods reach a map's chunk through the same modulo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ParseModule;
using UnityEngine;
using UserInterface;
using UserInterface.System;

public class WorldMapTiler : MonoBehaviour
{
    /// <summary>
    /// Each map spans 30 units of z, so map m begins at world z m * 30.
    /// </summary>
    private const float _CHUNK_HEIGHT = 30f;
    public const int _LOADED_CHUNKS = 3;
    public static WorldMapTiler Instance;
    private WorldScroller scroller;

    //BASE MAPS
    private WorldChunk[] _chunks = new WorldChunk[_LOADED_CHUNKS];
    
    //QUESTS
    private GameObject questNodePrefab;
    private GameObject roadblockNodePrefab;
    private GameObject completedRoadblockNodePrefab;

    //DECO
    public WorldMapDecorator decorator;
    [HideInInspector]
    public int Index { get; private set; }
    
    //All levels beyond this will be removed by clouds
    private const float initialCloudBuffer = 4.25f;
    private const float rollingCloudBuffer = 2.25f;
    private const bool usingCloudCover = true;
    
    private int _mapToLoad = -1; //Set a load flag
    
    //CLOUDS
    public float CloudEdge { get { return Mathf.Max(initialCloudBuffer, UnlockedProgress.map + rollingCloudBuffer); } }

    /// <summary>
    /// Both properties return unlocked progress, or a default LevelData when there is no state.
    /// </summary>
    private LevelData Progress { get {return StateMachine.State != null ? StorageMediator.UnlockedProgress : new LevelData(); } }
    private LevelData UnlockedProgress { get { return StateMachine.State != null ?  StorageMediator.UnlockedProgress : new LevelData(); } }

    public int TopMap
    {
        get
        {
            // Slot of map Index + 2. For example, Index 4 gives (4 + 2) % 3 = 0.
            return (Index + _LOADED_CHUNKS - 1) % _LOADED_CHUNKS;
        }
    }
    
    public int BottomMap
    {
        get
        {
            return Index % _LOADED_CHUNKS;
        }
    }

    public List<int> MapsLoaded
    {
        get
        {
            // Builds a new list of Index through Index + 2 on each read.
            var maps = new List<int>();
            for (int i = Index; i < Index + _LOADED_CHUNKS; i++)
            {
                maps.Add(i);
            }
            return maps;
        }
    }
    
    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    private IEnumerator Start()
    {
        scroller = WorldScroller.instance;
        // Scrolling is allowed only while no popup is active and the options ring is closed.
        scroller.canScrollCheck = () => !PopupMachine.IsPopupActive && !OptionsSpawn.RingOpen;
        
        questNodePrefab = Resources.Load<GameObject>("Node");
        roadblockNodePrefab = Resources.Load<GameObject>("Roadblock");
        completedRoadblockNodePrefab = Resources.Load<GameObject>("CompletedRoadblockNode");
        
        yield return new WaitForEndOfFrame();
        
        Init(UnlockedProgress);
    }

    private void Init(LevelData progress)
    {
        LoadMapOnPosition(progress);
        decorator.Init(MapsLoaded);
        SetUpClouds();
    }
    
    public void SetUpClouds()
    {
        CloudBox.Instance.SetUp(CloudEdge * ChunkHeight);
        // For example, CloudEdge 5.25 gives a box of 157.5 and a wall at ceil(5.25) * 30 = 180.
        // The wall is capped at 20 past the world's top.
        float cloudHeightPos = Mathf.Min((Mathf.CeilToInt(CloudEdge)) * ChunkHeight, (MapConstants.MapAmount() * ChunkHeight) + 20);
        CloudWall.Instance.Position(cloudHeightPos);
    }

    public void CenterMapOnPosition()
    {
        LevelData prog = Progress;
        // MapsLoaded still reflects the old Index here and in the loop below, because Index is
        // updated only afterwards.
        bool loaded = MapsLoaded.Contains(prog.map);

        // The progress map's chunk is reused if already loaded. Otherwise it is spawned up front
        // so its marker can be read before the slots change.
        WorldChunk chunk = loaded ? _chunks[prog.map % _LOADED_CHUNKS] : SpawnNewChunk(prog.map);
        float questZ = chunk.positionMarkers[prog.quest].localPosition.z; //z pos in chunk

        //Check if the chunk needs to spawn a map below
        bool needsBelow = NeedsMapBelow(prog.map, questZ);
        int start = StartMap(prog.map, needsBelow);
        
        //Spawn others if new maps need to be loaded--Might need to load new but existing maps if using the quick scroll
        for (int i = 0; i < _LOADED_CHUNKS; i++)
        {
            int pos = (start + i);
            if (!MapsLoaded.Contains(pos))
            {
                int chunkPos = pos % _LOADED_CHUNKS;
                // The slot's previous chunk object is destroyed before the new one takes its
                // place.
                Destroy(_chunks[chunkPos].gameObject); // Destroy the old and replace
                _chunks[chunkPos] = pos != prog.map ? SpawnNewChunk(pos) : chunk;
            }
        }

        Index = start;
        CenterCameraOnPosition(questZ, prog.map);
    }

    /// <summary>
    /// Gets the index of the map that will start the loaded map arrangement
    /// </summary>
    /// <param name="needsBelow">Does the current quest require the map below it</param>
    /// <returns>The starting map index</returns>
    private int StartMap(int map, bool needsBelow)
    {
        // For example, with MapAmount 6, last map 5 always needs the map below, giving start 4.
        // Because 4 + 3 > 6, start drops to 3, loading maps 3, 4 and 5.
        int start = map;
        if (needsBelow)
        {
            start--;
        }

        if (start + _LOADED_CHUNKS > MapConstants.MapAmount())
        {
            start--;
        }

        return start;
    }

    private void CenterCameraOnPosition(float questZ, int map)
    {
        // Converts chunk-local z to world z. For example, map 2 with local z 12 gives 72.
        questZ += map * ChunkHeight;
        scroller.CenterCamToZPos(questZ);
    }

    private void LoadMapOnPosition(LevelData progress)
    {
        //Spawn the chunk you know you require
        WorldChunk current = SpawnNewChunk(progress.map);
        float questZ = current.positionMarkers[progress.quest].localPosition.z;
        
        //Check if the chunk needs to spawn a map below
        bool needsBelow = NeedsMapBelow(progress.map, questZ);
        
        //Add the current chunk to the chunk array
        _chunks[progress.map % _LOADED_CHUNKS] = current;
        
        //Spawn others
        int start = StartMap(progress.map, needsBelow);
        
        //Spawn others
        for (int i = 0; i < _LOADED_CHUNKS; i++)
        {
            int pos = (start + i);
  
            if (pos == progress.map)
            {
                continue;
            }

            int chunkPos = pos % _LOADED_CHUNKS;
            _chunks[chunkPos] = SpawnNewChunk(pos);
        }

        Index = start;
        CenterCameraOnPosition(questZ, progress.map);
    }

    private bool NeedsMapBelow(int map, float questZ)
    {
        // True when the quest marker sits less than a third of the screen box height above the
        // scroller's base cutoff, except on map 0. Also true on the last map.
        return (questZ - scroller.ScreenBoxHeight / 3.0f < scroller.ChunkTileBaseCutoff && map > 0) ||
               map == MapConstants.MapAmount() - 1;
    }

    #region properties

    public float ChunkHeight
    {
        get { return _CHUNK_HEIGHT; }
    }

    public int ChunkAmount
    {
        get { return _chunks.Length; }
    }

    public float WorldHeight
    {
        get
        {
            return (ChunkHeight* MapConstants.MapAmount());
        }
    }

    #endregion

    /// <summary>
    /// Moves quest icons between the top and bottom maps. Called by scroller
    /// </summary>
    public void TileChunk(bool addToTop)
    {
        // Scrolling up reuses the bottom slot for map Index + 3, and scrolling down reuses the top
        // slot for Index - 1. For example, Index 4 going up loads map 7 into slot 1 and leaves
        // Index at 5.
        int indexInLoaded = addToTop ? BottomMap : TopMap;
        int mapToLoad = addToTop ? Index + ChunkAmount : Index - 1;
        Index += addToTop ? 1 : -1;

        // Uncovered maps load asynchronously, and the old chunk stays until the callback replaces
        // it. Covered maps get the clouded placeholder at once.
        if (ChunkUncovered(mapToLoad))
        {
            // Check if we are already loading this map
            AsyncLoadChunk(mapToLoad, indexInLoaded);
        }
        else
        {
            Destroy(_chunks[indexInLoaded].gameObject);
            _chunks[indexInLoaded] = SpawnNewChunk(mapToLoad);
        }
    }

    private WorldChunk SpawnNewChunk(int chunkIndex)
    {
        // Every covered map uses the same clouded resource, but SetupChunk still receives the real
        // index.
        GameObject go = ChunkUncovered(chunkIndex) ? ParseModule.AssetLibrary.Load<GameObject>("chunk" + chunkIndex) : Resources.Load<GameObject>("ChunkClouded");
        GameObject newChunk = Instantiate(go);
        newChunk.transform.parent = transform;

        return SetupChunk(newChunk, chunkIndex);
    }

    private void AsyncLoadChunk(int chunkIndex, int indexInLoaded)
    {
        // Records the latest requested map. A callback for any other map returns early, so a fast
        // scroll cannot place a stale map into a slot.
        _mapToLoad = chunkIndex;
        string chunkName = "chunk" + chunkIndex;
        AssetLibrary.Load<GameObject>(chunkName, (GameObject chunk) =>
        {
            if (chunkIndex != _mapToLoad)
            {
                return;
            }
            Destroy(_chunks[indexInLoaded].gameObject);
            GameObject newChunk = Instantiate(chunk);
            WorldChunk final = newChunk.GetComponent<WorldChunk>();
            _chunks[indexInLoaded] = final;

            newChunk.transform.parent = transform;
            // With no delay given, the coroutine waits one frame before setting up nodes and
            // updating scores.
            StartCoroutine(YieldThenAction(()=>
            {
                SetupChunk(newChunk,chunkIndex);
                decorator.UpdateScores(chunkIndex);
            }));
        });
    }

    private IEnumerator YieldThenAction(Action action, WaitForSeconds delay = null)
    {
        yield return delay;
        if (action != null)
        {
            action();
        }
    }

    private bool ChunkUncovered(int chunk)
    {
        return chunk <= CloudEdge;
    }

    private WorldChunk SetupChunk(GameObject chunk, int chunkIndex)
    {
        WorldChunk chunkScript = chunk.GetComponent<WorldChunk>();
        // For example, 2 completed roadblocks give maps 0 and 1 the completed roadblock prefab.
        GameObject roadblock = ParseModule.GameStateController.GameState.RoadblocksCompleted > chunkIndex ? completedRoadblockNodePrefab : roadblockNodePrefab;
        chunkScript.SpawnNodes(chunkIndex, questNodePrefab,roadblock);
        return chunkScript;
    }

    private void AsyncLoadAsset<T>(string asset, Action<T> callback) where T : UnityEngine.Object
    {
        StartCoroutine(AsyncLoad<T>(asset, callback));
    }

    private IEnumerator AsyncLoad<T>(string asset, Action<T> callback) where T : UnityEngine.Object
    {
        // Waits for the asynchronous load, then passes the asset cast to T to the callback.
        ResourceRequest req = Resources.LoadAsync<T>(asset);
        yield return req;
        if (callback != null)
        {
            callback((T)req.asset);
        }
    }

    #region ForcedRefreshes

    //Called from LevelPasser
    public void RefreshQuests()
    {
        // Refreshes every icon in all three loaded chunks.
        for (int i = 0; i < _chunks.Length; i++)
        {
            for (int j = 0; j < _chunks[i].icons.Length; j++)
            {
                _chunks[i].icons[j].Refresh();
            }
        }
    }
    
    //Gets roadblock from the actively loaded chunks
    public RoadBlockIcon FindActiveRoadblock()
    {
        // Returns the first roadblock in slot order that reports IsCurrent, or null when no loaded
        // chunk has one.
        RoadBlockIcon rb;
        for (int i = 0; i < _chunks.Length; i++)
        {
            rb = _chunks[i].Roadblock;
            
            if(rb == null)
            {
                continue;
            }
            
            if (rb.IsCurrent())
            {
                return rb;
            }
        }
        return null;
    }

    #endregion

    ///
    /// HELPERS
    ///
    
    public Vector3 GetIconPosition(int map, int quest)
    {
        return _chunks[Map(map)].positionMarkers[quest].position;
    }

    public Icon GetIcon(int map, int quest)
    {
        return _chunks[Map(map)].icons[quest];
    }
    
    public BezierSpline GetSpline(int map, int quest)
    {
        return _chunks[Map(map)].GetBezier(quest);
    }

    public int Map(int map)
    {
        // For example, map 7 lives in slot 1. These helpers read whatever chunk occupies that
        // slot, so the requested map must currently be loaded.
        return map%_LOADED_CHUNKS;
    }
}
