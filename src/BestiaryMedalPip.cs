/*
 * A single dot in a row of medal pips. It shows or hides its highlight object and, when tapped,
 * reports its own index to the owning BestiaryMedalPips, which decides the selection.
 */
using UnityEngine;

public class BestiaryMedalPip : MonoBehaviour
{
    [SerializeField]
    private GameObject _selectedPip;

    private BestiaryMedalPips _container;
    private int _index = -1;

    public void SetSelected(bool isSelected)
    {
        _selectedPip.SetActive(isSelected);
    }

    /// <summary>
    /// Returns null when the prefab or parent is missing, or when the spawned object has no
    /// BestiaryMedalPip component.
    /// </summary>
    public static BestiaryMedalPip SpawnPip(int index, GameObject prefab, Transform parent, BestiaryMedalPips container)
    {
        if (prefab == null || parent == null)
            return null;

        GameObject spawn = Instantiate(prefab);
        if (spawn == null)
            return null;

        spawn.transform.SetParent(parent, false);

        BestiaryMedalPip pip = spawn.GetComponent<BestiaryMedalPip>();
        if (pip == null)
            return null;

        pip._index = index;
        pip._container = container;
        return pip;
    }

    public void Tap()
    {
        _container.SelectPip(_index);
    }
}
