using UnityEngine;

/// <summary>
/// Described where the options menu will be instantiated
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class OptionsSpawnPoint : MonoBehaviour
{
    private const string _OPTIONS_RESOURCE = "OptionsSpawn";

    /// <summary>
    /// Spawns the options menu as soon as this object starts.
    /// </summary>
    private void Start()
    {
        SpawnOptions();
    }

    public void SpawnOptions()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        if (rectTransform == null)
        {
            return;
        }

        // Loaded as a plain MonoBehaviour so any component type on the "OptionsSpawn" prefab is
        // accepted.
        MonoBehaviour optionsPrefab = Resources.Load<MonoBehaviour>(_OPTIONS_RESOURCE);
        if (optionsPrefab == null)
        {
            return;
        }

        //a MonoBehaviour is returned instead of the actual type here to increase flexibility
        //all this code should be similarly flexible
        MonoBehaviour menu = UserInterface.System.MainCanvas.Add<MonoBehaviour>(optionsPrefab, rectTransform, "OptionsMenu");
        if(menu == null)
        {
            return;
        }
    }
}
