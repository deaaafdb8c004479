using I2.Loc;
using ParseModule;
using Purchasing;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One animal of a path in the bestiary store: the path's own animal, owned once met in a level,
/// or one of its skins, owned once bought. It shows the animal's head, whether it is still locked,
/// whether it is new, and whether it is the one shown.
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
    private int _path;

    public int UniqueId { get; private set; }

    /// <summary>
    /// The skin's product; none for the path's own animal.
    /// </summary>
    public AnimalProduct Product { get; private set; }

    public bool IsOwned
    {
        get { return Product != null ? Product.IsConsumed() : GameStateController.GameState.IntroducedAnimals > _path; }
    }

    public string Name
    {
        get { return Product != null ? Product.Animal() : ScriptLocalization.Get("ANIMAL_" + UniqueId); }
    }

    public static BestiaryMedal Spawn(BestiaryMedal prefab, Transform parent, int path, int uniqueId, AnimalProduct product, BestiaryMedalContainer container)
    {
        BestiaryMedal medal = Instantiate(prefab);
        medal.transform.SetParent(parent, false);
        medal._path = path;
        medal.UniqueId = uniqueId;
        medal.Product = product;
        medal._container = container;

        medal._head.sprite = Resources.Load<Sprite>("AnimalHead_" + uniqueId);
        medal.Refresh();
        medal.SetSelected(false);
        return medal;
    }

    /// <summary>
    /// A skin that is owned is marked new until looked at.
    /// </summary>
    public void Refresh()
    {
        _locked.SetActive(!IsOwned);
        _notification.SetActive(Product != null && BestiaryMediator.ShowAnimalNotification(Product));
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
