/*
 * Picks one random promotion on Start and shows its preview icon, hiding the orb if no promotion
 * or icon is found; Tap loads the full promotion object and spawns a CrossPromotionPopup holding
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossPromotionOrb : MonoBehaviour
{
    [SerializeField]
    private Image _icon;
    

    private string _promo;


    private void Start()
    {
        _promo = CrossPromotionMediator.GetRandomAvailablePromotion();

        if (string.IsNullOrEmpty(_promo))
        {
            gameObject.SetActive(false);
            return;
        }

        Sprite icon = CrossPromotionMediator.GetPromotionIcon(_promo);

        if (icon == null)
        {
            gameObject.SetActive(false);
            return;
        }

        _icon.enabled = true;
        _icon.sprite = icon;
    }


    public void Tap()
    {
        if (string.IsNullOrEmpty(_promo))
        {
            gameObject.SetActive(false);
            return;
        }


        GameObject promotion = CrossPromotionMediator.GetPromotionObject(_promo);

        // The full bundle is checked under a different name from the preview, so it can be absent
        // even after the icon showed; the tap then does nothing.
        if (promotion == null)
        {
            return;
        }

        UserInterface.System.PopupMachine.Spawn(new CrossPromotionPopup(promotion), false);
    }
}
