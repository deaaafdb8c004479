/*
 * Places a cloud at a random height and size on a random side of a strip of the given width, at
 * depth z. Without hugEdges, x lies between 75% and 125% of the half-width from the centre. For
 * example, width 20 gives 7.5 plus up to 5. With hugEdges, x snaps to exactly ±width/2, and
 * left-side clouds are mirrored by a negative x scale. CloudScale multiplies baseCloudScale by the
 * chosen size.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    public const float edgeMargin = 0.25f;
    public bool hugEdges = true;
    public float maxCloudHeight = 10f;
    public float minCloudHeight = 8.3f;
    public float baseCloudScale = 1.2f;
    public float minSize = 0.8f;
    public float maxSize = 1.3f;

    private float _scaleFactor;

    public float CloudScale
    {
        get { return baseCloudScale * _scaleFactor; }
    }

    public void RandomSpawn(float width, float z)
    {
        float height = Random.Range(minCloudHeight, maxCloudHeight);
        float size = Random.Range(minSize, maxSize);

        _scaleFactor = size;

        // The integer overload of Random.Range excludes its upper bound, so this is 0 or 1, giving
        // an even side choice.
        int mult = Random.Range(0, 2) == 0 ? -1 : 1;
        
        float pos = (0.75f * (width / 2f)) * mult + Random.Range(0, width * edgeMargin) * mult;
        if (hugEdges)
        {
            pos = (pos < 0) ? -(width / 2f) : width / 2f;
        }
        
        transform.position = new Vector3(pos, height, z);

        if (hugEdges && pos < 0)
        {
            transform.localScale = new Vector3(-size, size, size);
        }
        else
        {
            transform.localScale = new Vector3(size, size, size);
        }
    }
}
