/*
 * Shows the spin-token count in a label, starting from the game state value and updating whenever
 * any of three static events reports a new amount; OnDestroy removes all three handlers so none
 * keeps calling a destroyed display.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotemSpinDisplay : MonoBehaviour
{
    #region Editor
    [SerializeField]
    public Text _spinsLabel;
    #endregion

    private void Start()
    {
        UpdateSpins(ParseModule.GameStateController.GameState.SpinTokens);
        TotemLever.SpinsUpdatedEvent += UpdateSpins;
        RewardSpins.SpinsUpdatedEvent += UpdateSpins;
        ParseModule.GameStateController.TokensUpdateEvent += UpdateSpins;
    }

    private void OnDestroy()
    {
        TotemLever.SpinsUpdatedEvent -= UpdateSpins;
        RewardSpins.SpinsUpdatedEvent -= UpdateSpins;
        ParseModule.GameStateController.TokensUpdateEvent -= UpdateSpins;
    }

    #region Update

    private void UpdateSpins(int amount)
    {
        if (_spinsLabel == null)
        {
            return;
        }
        _spinsLabel.text = amount.ToString();
    }

    #endregion
}
