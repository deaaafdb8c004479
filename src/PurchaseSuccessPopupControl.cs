/*
 * Shows the purchase result. BeginPopup reads the PurchaseSuccessPopup data, toggles the purchase
 * or totem objects, shows the product name and icon, and prepares the totem reward counter. A
 * totem purchase keeps the popup invisible for a fixed delay before the entry animation starts.
 * After the animation the counter plays, and closing leads to a follow-up: the totem end call and
 * a possible rate prompt, or the connect prompt after a store purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseSuccessPopupControl : AnimatedPopupControl
{
    [Header("Dynamic")]
    [SerializeField]
    private Transform _iconSpawnParent;
    [SerializeField]
    private Text _nameText;

    //to hide the popup during idle on totem pack display
    [SerializeField]
    private CanvasGroup _canvasGroup;
    private const float _TOTEM_ENTRY_DELAY = 1.5f;

    [SerializeField]
    [Header("Toggled")]
    private GameObject[] _useForPurchase;
    [SerializeField]
    private GameObject[] _useForTotem;
    private bool _isTotem;

    [SerializeField]
    private PurchaseSuccessTotemReward _totemReward;
    private bool _packetPrepared;

    public override void BeginPopup()
    {
        PurchaseSuccessPopup popup = GetPopup<PurchaseSuccessPopup>();
        if (popup == null)
        {
            // Without popup data nothing is set up and the entry animation never starts.
            Debug.LogError("No popup found for purchase success popup!", this);
            return;
        }

        ShowVersionObjects(popup.IsTotem);
        SetName(popup.ProductName);
        SpawnResource(popup.SuccessImg, _iconSpawnParent);
        // The counter is prepared before entry so its start value is already showing when the
        // popup appears.
        PrepareTotemPacket();

        if (!popup.IsTotem)
        {
            _isTotem = false;
            base.BeginPopup();
        }
        else
        {
            _isTotem = true;
            // The entry animation waits for DelayEntry, which keeps the canvas transparent for 1.5
            // seconds.
            StartCoroutine(DelayEntry(() =>
            {
                base.BeginPopup();
            }));
        }
    }

    public override void BeginPostAnimation()
    {
        base.BeginPostAnimation();

        AudioPool.Instance.PlaySound(Audio.GetClip("successPurchase"));

        // The counter starts only after entry, and only if PrepareTotemPacket enabled it.
        PlayPacket();
    }

    System.Collections.IEnumerator DelayEntry(System.Action onFinished)
    {
        _canvasGroup.alpha = 0f;

        yield return new WaitForSeconds(_TOTEM_ENTRY_DELAY);

        _canvasGroup.alpha = 1f;

        if (onFinished != null)
        {
            onFinished();
        }
    }

    private void PrepareTotemPacket()
    {
        PurchaseSuccessPopup popup = GetPopup<PurchaseSuccessPopup>();
        if (popup == null || _totemReward == null)
        {
            return;
        }

        // The reward is hidden unless the purchase is a totem that carries a packet, and
        // _packetPrepared stays false, so PlayPacket does nothing.
        if (!popup.UsePacket || !popup.IsTotem)
        {
            _totemReward.gameObject.SetActive(false);

            return;
        }

        _totemReward.Prepare(popup.TotemPacket);

        _packetPrepared = true;
    }

    private void PlayPacket()
    {
        if (!_packetPrepared)
        {
            return;
        }

        PurchaseSuccessPopup popup = GetPopup<PurchaseSuccessPopup>();
        if (popup == null || _totemReward == null)
        {
            return;
        }

        _totemReward.Lerp(popup.TotemPacket);
    }

    private void ShowVersionObjects(bool isTotem = false)
    {
        for(int i = 0; i < _useForPurchase.Length; i++)
        {
            _useForPurchase[i].SetActive(!isTotem);
        }

        for(int i = 0; i < _useForTotem.Length; i++)
        {
            _useForTotem[i].SetActive(isTotem);
        }
    }

    private void SetName(string productName)
    {
        _nameText.text = productName;
    }

    private void SpawnResource(GameObject resource, Transform useParent)
    {
        if(useParent == null || resource == null)
        {
            return;
        }

        // The icon keeps its local layout under the parent because SetParent is called with false.
        Transform newInstance = Instantiate(resource).transform;

        if(newInstance == null)
        {
            Debug.LogError("Could not spawn success resource!", this);
            return;
        }

        newInstance.SetParent(useParent, false);
    }

    public override void Close()
    {
        base.Close();

        if (_isTotem)
        {
            TotemMachine.CallEnd();

            // PlayerPrefs.GetInt returns 0 for a missing key, so the rate popup is allowed until a
            // negative value is stored.
            int showRate = PlayerPrefs.GetInt("ShowRatePopup");
            if (showRate >= 0)
            {
                // The rate popup also requires saved progress at or beyond the LevelData
                // threshold.
                if(StorageMediator.Progress.CompareTo(new LevelData(0, 5, 0, string.Empty)) >= 0)
                {
                    UserInterface.System.PopupMachine.Spawn(new RateAppPopup(), false);
                }
            }
        }
        else
        {
            PostPurchaseConnectPopup.SpawnIfUnconnected();
        }
    }
}
