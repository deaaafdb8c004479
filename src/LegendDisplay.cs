/*
 * Shows how many introduced animals remain unseen and toggles an indicator from
 * LegendStorage.IsSeenLower; Start draws once from current values and subscribes, OnDestroy
 * unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LegendDisplay : MonoBehaviour
{
    #region Editor
    [SerializeField]
    public Text _legendLabel;
    [SerializeField]
    public GameObject _legendIndicator;
    #endregion

    private void Start()
    {
        UpdateDisplay(LegendStorage.Seen, ParseModule.GameStateController.GameState.IntroducedAnimals);
        LegendStorage.SeenChangeEvent += UpdateDisplay;
    }

    private void OnDestroy()
    {
        LegendStorage.SeenChangeEvent -= UpdateDisplay;
    }

    #region Update

    private void UpdateDisplay(int seen, int amount)
    {
        _legendIndicator.SetActive(LegendStorage.IsSeenLower());
        // For example 12 introduced and 9 seen shows 3.
        _legendLabel.text = (amount - seen).ToString();
	}

	#endregion
}
