/*
 * A tab button in the bestiary list. Spawn instantiates the tab prefab from Resources and records
 * its index, entry and callback. It then loads the entry's icon, or a shared locked icon, and sets
 * the initial selection. Touching the tab passes its index to the callback, and selection is
 * mirrored into the animator's Selected bool. SetNotification lights a badge when the got star
 * count has reached this entry's requirement but the seen count has not.
 */
using System;
using UnityEngine;

public class BestiaryTab : MonoBehaviour
{
    private const string _TAB_RESOURCE = "BestiaryTab";

    private const string _LOCKED_RESOURCE = "Bestiary/LockedIcon";

    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private Transform _iconContainer;

    [SerializeField]
    private GameObject _notification;

    private int _index;
    private Action<int> _triggerFunction;
    private bool _isSelected;
    private BestiaryEntry _entry;

    public static BestiaryTab Spawn(Transform newParent, int newIndex, BestiaryEntry entry, Action<int> triggerFunction, bool defaultSelected = false)
    {
        BestiaryTab spawn = Instantiate(Resources.Load<BestiaryTab>(_TAB_RESOURCE));

        if (spawn == null)
        {
            Debug.LogError("Could not spawn bestiary tab!");
            return null;
        }

        spawn.transform.SetParent(newParent, false);
        spawn._index = newIndex;
        spawn._triggerFunction = triggerFunction;
        spawn._entry = entry;

        // Locked entries show the shared locked icon whatever their own iconResource is.
        spawn.LoadIcon(entry.IsUnlocked ? entry.iconResource : _LOCKED_RESOURCE);
        spawn.SetSelected(defaultSelected);

        return spawn;
    }

    private void Start()
    {
        if (_animator == null)
            _animator = GetComponent<Animator>();
    }

    private void LoadIcon(string iconResource)
    {
        if (_iconContainer == null)
            return;

        Transform iconData = Resources.Load<Transform>(iconResource);
        if (iconData == null)
            return;

        Transform iconSpawn = Instantiate(iconData);
        if (iconSpawn == null)
            return;

        iconSpawn.SetParent(_iconContainer, false);
    }

    public void SetSelected(bool selected = true)
    {
        if (_animator != null)
            _animator.SetBool("Selected", selected);

        // The flag is stored even without an animator, so GetSelected still reports the state.
        _isSelected = selected;
    }

    public bool GetSelected()
    {
        return _isSelected;
    }

    public void TriggerTouch()
    {
        if (_triggerFunction == null)
            return;

        _triggerFunction(_index);
    }

    public void SetNotification(int got, int seen)
    {
        if (_notification == null)
            return;

        if (!_entry.IsUnlocked)
        {
            _notification.SetActive(false);
            return;
        }

        // The badge turns on only when the requirement is above seen and at or below got. With
        // requirement 5, seen 3 and got 6 it shows; with seen 5 it does not. For an unlocked entry
        // this method never turns it off.
        if ((_entry.starRequirement > seen) && (_entry.starRequirement <= got))
        {
            _notification.SetActive(true);
            // Moving it last among its siblings makes it render on top of them.
            _notification.transform.SetAsLastSibling();
        }
    }
}
