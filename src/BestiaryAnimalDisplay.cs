using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the chosen animal of the bestiary store as a model, with its name, and marks its medal.
/// </summary>
public class BestiaryAnimalDisplay : MonoBehaviour
{
    [SerializeField]
    private Transform _animalParent;
    [SerializeField]
    private Text _name;

    private GameObject _spawned;
    private BestiaryMedal _medal;

    public void SpawnAnimal(int uniqueId, BestiaryMedal fromMedal)
    {
        if (_medal != null)
        {
            _medal.SetSelected(false);
        }
        _medal = fromMedal;
        if (_medal != null)
        {
            _medal.SetSelected(true);
            _name.text = _medal.Name;
        }

        if (_spawned != null)
        {
            Destroy(_spawned);
            _spawned = null;
        }

        // Each animal has a prefab "Animal_" plus its id, carrying the AnimalBuilder of its model.
        GameObject prefab = ParseModule.AssetLibrary.Load<GameObject>("Animal_" + uniqueId);
        if (prefab == null)
        {
            return;
        }

        _spawned = Instantiate(prefab);
        _spawned.transform.SetParent(_animalParent, false);
        AnimalBuilder builder = _spawned.GetComponent<AnimalBuilder>();
        if (builder != null)
        {
            builder.SpawnAnimal(true);
        }
    }
}
