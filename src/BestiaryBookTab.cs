/*
 * One tab in the bestiary book's tab strip. Init stores the tab's index and owning group and sets
 * its icon. The icon comes either from a sprite or from a prefab loaded from Resources and
 * parented under the image. SelectTab asks the group to select this index unless the tab is
 * already selected. The selected flag drives the animator's "Selected" bool, and a notification
 * object can be shown or hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestiaryBookTab : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private Image _terrainSprite;
    [SerializeField]
    private Animator _tabAnimator;
    [SerializeField]
    private GameObject _notification;

    private int _index;
    private BestiaryBookTabGroup _parentGroup;
    private bool _isSelected;
    #endregion
    
    private void Start()
    {
        // Falls back to an Animator and an Image on this same object when the inspector fields are
        // empty.
        if (_tabAnimator == null)
        {
            _tabAnimator = GetComponent<Animator>();
        }
        if (_terrainSprite == null)
        {
            _terrainSprite = GetComponent<Image>();
        }
    }

    public void SetSelected(bool selected = true)
    {
        if (_tabAnimator != null)
        {
            _tabAnimator.SetBool("Selected", selected);
        }
        _isSelected = selected;
    }

    public bool GetSelected()
    {
        return _isSelected;
    }

    public void SetNotification(bool show)
    {
        if (_notification == null)
        {
            return;
        }

        _notification.SetActive(show);
    }

    private void SetSprite(Sprite newSprite)
    {
        if (_terrainSprite == null)
        {
            return;
        }
        _terrainSprite.sprite = newSprite;
    }

    private void HideSprite()
    {
        if (_terrainSprite == null)
        {
            return;
        }
        _terrainSprite.enabled = false;
    }

    private void SpawnSprite(string resource)
    {
        // The image itself is hidden and the loaded prefab is shown as its child instead. A
        // missing resource leaves the image hidden with no icon.
        HideSprite();
        var iconPrefab = Resources.Load<GameObject>(resource);
        if (iconPrefab == null)
        {
            return;
        }
        var icon = Instantiate(iconPrefab);
        if (icon == null)
        {
            return;
        }
        icon.transform.SetParent(_terrainSprite.transform, false);
    }

    public void Init(int index, Sprite newSprite, BestiaryBookTabGroup parentGroup)
    {
        _index = index;
        SetSprite(newSprite);
        _parentGroup = parentGroup;
        SetNotification(false);
    }

    public void Init(int index, string iconResource, BestiaryBookTabGroup parentGroup)
    {
        _index = index;
        SpawnSprite(iconResource);
        _parentGroup = parentGroup;
        SetNotification(false);
    }

    public void SelectTab()
    {
        if (_isSelected)
        {
            return;
        }
        // The selected look is set by the group, which calls SetSelected on every tab. The
        // notification is cleared on tap.
        _parentGroup.TappedTab(_index);
        SetNotification(false);
    }
}
