/*
 * An empty MonoBehaviour with no fields or behaviour.
 */
using ParseModule;
using UnityEngine;

public class AppleWatchDemo : MonoBehaviour
{
}
