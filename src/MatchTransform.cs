/*
 * Copies the parent's world position and rotation every frame after Update, leaving scale alone.
 */
using UnityEngine;

public class MatchTransform : MonoBehaviour
{
    public Transform parent;

    private void LateUpdate()
    {
        transform.position = parent.position;
        transform.rotation = parent.rotation;
    }
}
