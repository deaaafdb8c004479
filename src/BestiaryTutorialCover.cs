/*
 * A tutorial overlay that moves its tracker onto a target transform every frame while a target is
 * set. When tapped it runs the stored callback, stops tracking and hides itself.
 */
using UnityEngine;

public class BestiaryTutorialCover : MonoBehaviour
{
    [SerializeField]
    private BestiaryAnimalSelect _select;
    [SerializeField]
    private Transform _tracker;

    private System.Action _callback;
    private Transform _tracking;

    public void SetCallback(System.Action callback)
    {
        _callback = callback;
    }

    public void SetTracking(Transform tracking)
    {
        _tracking = tracking;
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void Tapped()
    {
        if (_callback != null)
        {
            _callback();
        }

        _tracking = null;
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (_tracking == null)
        {
            return;
        }

        _tracker.position = _tracking.position;
    }
}
