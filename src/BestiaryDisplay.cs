/*
 * Fills a bestiary detail panel from one entry. The star requirement is always shown. An unlocked
 * entry supplies the title and description keys and its image and icon resource paths. A locked
 * entry gets fixed placeholder keys and one placeholder image. SetEntry stores the entry and
 * refreshes the panel. Spawned prefabs are tracked so each refresh destroys the previous ones
 * before loading new ones. The description's width is set to one of two serialized values,
 * depending on whether an icon was actually spawned.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class BestiaryDisplay : MonoBehaviour
{
    [SerializeField]
    private Text _title;

    [SerializeField]
    private Text _description;

    [SerializeField]
    private Text _starRequirement;

    [SerializeField]
    private Transform _imageContainer;

    [SerializeField]
    private Transform _iconContainer;

    [SerializeField]
    private RectTransform _descRect;

    [SerializeField]
    private float _descNoIcon;

    [SerializeField]
    private float _descWithIcon;

    private BestiaryEntry _usingEntry;

    private GameObject _spawnedImage;

    private GameObject _spawnedIcon;

    public void SetEntry(BestiaryEntry entry)
    {
        _usingEntry = entry;
        UpdateInfo();
    }

    private void UpdateInfo()
    {
        _starRequirement.text = _usingEntry.starRequirement.ToString();
        if (!_usingEntry.IsUnlocked)
        {
            ShowLocked();
            return;
        }

        _title.text = ScriptLocalization.Get(_usingEntry.name);
        _description.text = ScriptLocalization.Get(_usingEntry.description);
        // leftResource becomes the main image and rightResource the side icon.
        ShowResources(_usingEntry.leftResource, _usingEntry.rightResource);
    }

    private void ShowLocked()
    {
        ClearSpawns();
        _title.text = ScriptLocalization.Get("BEST_LockedMark");
        _description.text = ScriptLocalization.Get("BEST_LockedDesc");
        // No icon path is passed, so LoadIcon takes its empty branch and sets the description to
        // the no-icon width.
        ShowResources("Bestiary/Locked");
    }

    private void ShowResources(string imageResource, string iconResource = null)
    {
        ClearSpawns();
        LoadImage(imageResource);
        LoadIcon(iconResource);
    }

    private void LoadImage(string resource)
    {
        // Cheap opt-out
        if (string.IsNullOrEmpty(resource))
            return;

        GameObject imageData = Resources.Load<GameObject>(resource);
        if (imageData == null)
            return;

        GameObject spawn = Instantiate(imageData);
        if (spawn == null)
            return;

        // The image is recorded only after a successful spawn, so ClearSpawns destroys only what
        // this panel created. Making it the first sibling draws it behind the container's other
        // children.
        _spawnedImage = spawn;
        spawn.transform.SetParent(_imageContainer, false);
        spawn.transform.SetAsFirstSibling();
    }

    private void LoadIcon(string resource)
    {
        // Cheap opt-out
        if (string.IsNullOrEmpty(resource))
        {
            // Every failure path still resets the width, so a previous entry's icon layout does
            // not carry over.
            AdjustDescriptionSize(false);
            return;
        }

        GameObject iconData = Resources.Load<GameObject>(resource);
        if (iconData == null)
        {
            AdjustDescriptionSize(false);
            return;
        }

        GameObject spawn = Instantiate(iconData);
        if (spawn == null)
        {
            AdjustDescriptionSize(false);
            return;
        }

        AdjustDescriptionSize(true);
        _spawnedIcon = spawn;
        spawn.transform.SetParent(_iconContainer, false);
        spawn.transform.SetAsFirstSibling();
    }

    private void AdjustDescriptionSize(bool withIcon)
    {
        // Only the width changes; the height is kept from the current sizeDelta.
        _descRect.sizeDelta = new Vector2(withIcon ? _descWithIcon : _descNoIcon, _descRect.sizeDelta.y);
    }

    private void ClearSpawns()
    {
        if (_spawnedIcon != null)
        {
            Destroy(_spawnedIcon);
            _spawnedIcon = null;
        }

        if (_spawnedImage != null)
        {
            Destroy(_spawnedImage);
            _spawnedImage = null;
        }
    }
}
