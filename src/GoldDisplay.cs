/*
 * Keeps a label in step with the wallet's currency: Start writes the current value and subscribes,
 * and OnDestroy unsubscribes so the static event does not keep calling a destroyed object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldDisplay : MonoBehaviour
{
	#region Editor
	[SerializeField]
	public Text _goldLabel;
    #endregion

    private void Start()
    {
        UpdateGold(ParseModule.WalletController.Currency);
        ParseModule.WalletController.CurrencyUpdatedEvent += UpdateGold;
    }

    private void OnDestroy()
    {
        ParseModule.WalletController.CurrencyUpdatedEvent -= UpdateGold;
    }

	#region Update

	private void UpdateGold(int newGold)
	{
        if (_goldLabel == null)
        {
            return;
        }

		_goldLabel.text = newGold.ToString();
	}

    #endregion
}
