/*
 * Shows the pending message count and sets the animator's Wobble flag while the count is above
 * zero. Instance is whichever object last ran Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageIconListener : MonoBehaviour
{
    [SerializeField]
    private Text _indicator;
    [SerializeField]
    private Animator _wobbleAnimator;

    public static MessageIconListener Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        _indicator.text = SocialConduit.MessageCount.ToString();
        PollMessages.Instance.OnMessagesUpdated += UpdateIndicator;
        // Runs once for the current count, so the wobble state is right before any update arrives.
        UpdateIndicator(SocialConduit.MessageCount);
    }

    public void UpdateIndicator(int count)
    {
        _indicator.text = count.ToString();
        if (_wobbleAnimator != null)
        {
            _wobbleAnimator.SetBool("Wobble", count > 0);
        }
    }
}
