/*
 * Picks a random empty grid tile for a timed score pickup, then spawns the pickup or a location
 * marker on it. SetPickupPosition must run first, because SpawnScorePickup and
 * RevealPickupLocation both read the stored tile. Both of those methods also destroy any existing
 * marker, so at most one marker is kept.
 */
using UnityEngine;

/*
 * The Pickups resource manager and tracker, will check for conditions and spawn timed and non-timed pickups based on the level parameters.
 */
public class Pickups : MonoBehaviour
{
    // Resource Instance file.
    private static Pickups _instance;
    private GridElement _scorePickupPosition;

    private GameObject _powerupPositionIndicator;

    public static Pickups Instance
    {
        get
        {
            if (_instance != null) return _instance;
            // If the scene holds no Pickups, this caches null and the search runs again on the
            // next access.
            _instance = FindObjectOfType(typeof(Pickups)) as Pickups;
            return _instance;
        }
    }

    public void SpawnScorePickup(float pickupTime)
    {
        var pickupGO = Instantiate(Resources.Load("Pickups/TimedPickup")) as GameObject;

        var pickupScript = pickupGO.GetComponent<GridPickup>();
        
        var tgp = new TimedGridPickup();

        // Removes a marker left by RevealPickupLocation so it does not remain once the real pickup
        // appears.
        ClearRevealBooster();

        if (pickupGO)
            pickupScript.Init(_scorePickupPosition, tgp, pickupTime);
    }

    private void ClearRevealBooster()
    {
        if ( _powerupPositionIndicator)
            Destroy( _powerupPositionIndicator);
        _powerupPositionIndicator = null;
    }

    public void RevealPickupLocation()
    {
        ClearRevealBooster();
        var indicatorGo = Instantiate(Resources.Load("Pickups/PickupLocation")) as GameObject;
        // Only x and y come from the tile. z is fixed at -1 instead of taken from the tile.
        indicatorGo.transform.position =
            new Vector3(_scorePickupPosition.gameObject.transform.position.x,
                _scorePickupPosition.gameObject.transform.position.y, -1);

        _powerupPositionIndicator = indicatorGo;
    }

    public void SetPickupPosition()
    {
        var grid = Grid.GridSize;
        var allEmptyList = new System.Collections.Generic.List<GridElement>();

        for (var x = 0; x < grid.x; x++)
        {
            for (var y = 0; y < grid.y; y++)
            {
                var element = Grid.Get(x, y);
                // The exact type check skips subclasses of GridEmptyElement.
                if (element.node.GetType() == typeof(GridEmptyElement))
                    allEmptyList.Add(element);
            }
        }

        // Random.Range with ints excludes the upper bound, so the count lets every empty tile be
        // chosen. With no empty tiles, indexing throws.
        var randomPick = Random.Range(0, allEmptyList.Count);

        // Each call replaces the tile that a later spawn or reveal will use.
        _scorePickupPosition = allEmptyList[randomPick];

        
    }
}

public class TimedGridPickup : IGridPickup
{
    public GridPickup Pickup { get; set; }

    /// <summary>
    /// Pickup stays null until Init runs, and TriggerPickup and DestroyPickup both call through it.
    /// </summary>
    public void Init(GridPickup pickup, float duration)
    {
        Pickup = pickup;
        Pickup.StartTimer(duration);
    }

    public void TriggerPickup()
    {
        DestroyPickup();
    }

    public void DestroyPickup()
    {
        Pickup.DestroyThisPickup();
    }
}
