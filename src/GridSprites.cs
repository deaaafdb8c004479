/*
 * Keeps sprite packages loaded from Resources and keyed by integer id, and serves sprites,
 * particles and path sounds from them. It also serves two global sprites and a path-break particle
 * set in the inspector. InitialiseSprites must run before any id lookup, because it creates the
 * dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridSprites : MonoBehaviour
{
    private static GridSprites _instance;
    public static GridSprites Instance
    {
        get
        {
            if (_instance != null)
            {
                return _instance;
            }

            _instance = FindObjectOfType(typeof(GridSprites)) as GridSprites;

            return _instance;
        }
    }

    private Dictionary<int, GridSpritePackage> sprites;
    public Sprite globalBramble;
    public Sprite globalBridge;
    public GameObject pathBreakParticle;

    public void InitialiseSprites( List<int> packages )
    {
        sprites = new Dictionary<int, GridSpritePackage>();
        for( int i = 0; i < packages.Count; i++ )
        {
            // Resources.Load returns null for a missing path, so a missing package is stored as
            // null. For a duplicate id the first package loaded is kept.
            GridSpritePackage package = Resources.Load<GridSpritePackage>( "SpritePackages/SpritePackage_" + packages[i] );

            if( !sprites.ContainsKey( packages[ i ] ) )
            {
                sprites.Add( packages[ i ], package );
            }
        }
    }



    public Sprite GetSprite( int id, SpriteDefinitions.SpriteTypes sprite )
    {
        // The indexer throws KeyNotFoundException for an id not passed to InitialiseSprites.
        return sprites[id].GetPackageSprite( sprite );
    }

    public GameObject GetParticle( int id )
    {
        return sprites[id].GetParticle();
    }

    public Sprite GetGlobalSprite( int id )
    {
        // Id 0 gives the bramble, 1 gives the bridge, and any other id gives null.
        switch( id )
        {
            case 0:
                {
                    return globalBramble;
                }
            case 1:
                {
                    return globalBridge;
                }
        }
        return null;
    }

    public GameObject GetPathBreakParticle()
    {
        return pathBreakParticle;
    }

    public AudioClip GetPathSound( int id )
    {
        return sprites[ id ].GetPathSound();
    }
}
