using System;
using UnityEngine;

/// <summary>
/// Moves the map camera up and down the world as the player drags, and has the tiler swap maps in
/// and out so the view always stands on loaded maps.
/// </summary>
public class WorldScroller : MonoBehaviour
{
    /// <summary>
    /// World units across the screen; the visible height follows the screen's shape.
    /// </summary>
    private const float _SCREEN_BOX_WIDTH = 10f;

    public static WorldScroller instance;

    /// <summary>
    /// Asked when a drag starts; scrolling waits while it answers false.
    /// </summary>
    public Func<bool> canScrollCheck;

    /// <summary>
    /// Height above a map's base below which a quest needs the map below it in view.
    /// </summary>
    [SerializeField]
    private float _chunkTileBaseCutoff;

    private bool _dragging;
    private Vector3 _lastPointer;

    public float ScreenBoxHeight
    {
        get { return _SCREEN_BOX_WIDTH * Screen.height / Screen.width; }
    }

    public float ChunkTileBaseCutoff
    {
        get { return _chunkTileBaseCutoff; }
    }

    private void Awake()
    {
        instance = this;
    }

    public void CenterCamToZPos(float z)
    {
        Transform cam = Camera.main.transform;
        cam.position = new Vector3(cam.position.x, cam.position.y, ClampToWorld(z));
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && (canScrollCheck == null || canScrollCheck()))
        {
            _dragging = true;
            _lastPointer = Input.mousePosition;
        }

        if (!_dragging)
        {
            return;
        }

        if (!Input.GetMouseButton(0))
        {
            _dragging = false;
            return;
        }

        // The map follows the finger: dragging up moves the camera down the world.
        float dragged = (Input.mousePosition.y - _lastPointer.y) * ScreenBoxHeight / Screen.height;
        _lastPointer = Input.mousePosition;

        Transform cam = Camera.main.transform;
        cam.position = new Vector3(cam.position.x, cam.position.y, ClampToWorld(cam.position.z - dragged));
        Tile(cam.position.z);
    }

    private float ClampToWorld(float z)
    {
        return Mathf.Clamp(z, 0f, WorldMapTiler.Instance.WorldHeight);
    }

    /// <summary>
    /// Swaps a map in on the side the view leaves the loaded maps, one map at a time.
    /// </summary>
    private void Tile(float camZ)
    {
        WorldMapTiler tiler = WorldMapTiler.Instance;
        float halfView = ScreenBoxHeight / 2f;

        if (camZ + halfView > (tiler.Index + tiler.ChunkAmount) * tiler.ChunkHeight && tiler.Index + tiler.ChunkAmount < MapConstants.MapAmount())
        {
            tiler.TileChunk(true);
        }
        else if (camZ - halfView < tiler.Index * tiler.ChunkHeight && tiler.Index > 0)
        {
            tiler.TileChunk(false);
        }
    }
}
