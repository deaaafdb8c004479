using Purchasing;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One animal of a path in the bestiary store: the path's own animal or one of its skins. It shows
/// the animal's head, whether it is still locked, whether it is new, and whether it is the one
/// shown.
/// </summary>
public class BestiaryMedal : MonoBehaviour
{
    [SerializeField]
    private Image _head;
    [SerializeField]
    private GameObject _locked;
    [SerializeField]
    private GameObject _notification;
    [SerializeField]
    private GameObject _selected;

    private BestiaryMedalContainer _container;

    private AnimalProduct _product;

    public int UniqueId
    {
        get { return _product.UniqueId; }
    }

    public bool IsOwned
    {
        get { return _product.IsConsumed(); }
    }

    public string Name
    {
        get { return _product.Animal(); }
    }

    public static BestiaryMedal Spawn(BestiaryMedal prefab, Transform parent, AnimalProduct product, BestiaryMedalContainer container)
    {
        BestiaryMedal medal = Instantiate(prefab);
        medal.transform.SetParent(parent, false);
        medal._product = product;
        medal._container = container;

        medal._head.sprite = product.AnimalHead();
        medal.Refresh();
        medal.SetSelected(false);
        return medal;
    }

    /// <summary>
    /// An animal that is owned is marked new until looked at.
    /// </summary>
    public void Refresh()
    {
        _locked.SetActive(!IsOwned);
        _notification.SetActive(BestiaryMediator.ShowAnimalNotification(_product));
    }

    public void SetSelected(bool selected)
    {
        _selected.SetActive(selected);
    }

    public void TapMedal()
    {
        _container.TapMedal(this);
    }
}
