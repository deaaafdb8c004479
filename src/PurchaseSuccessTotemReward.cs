/*
 * Shows a totem reward as an icon and a counter. Prepare picks the icon, the count duration and
 * the starting value, and Lerp later counts to the packet's end value.
 */
using UnityEngine;

public class PurchaseSuccessTotemReward : MonoBehaviour
{
    [SerializeField]
    private LerpIntText _lerpIntText;

    [SerializeField]
    private GameObject[] _icons;

    public void Lerp(TotemRewardPacket packet)
    {
        LerpBetween(packet.from, packet.to);
    }

    public void LerpBetween(int from, int to)
    {
        _lerpIntText.LerpBetween(from, to);
    }

    public void LerpTo(int to)
    {
        _lerpIntText.LerpTo(to);
    }

    public void Prepare(TotemRewardPacket packet)
    {
        SetType(packet.type);

        // Life rewards show as "count/max", for example 3/5.
        if(packet.type == TotemRewardPacket.Type.Life)
        {
            _lerpIntText.SetExtra(true, LifeTracker.MaxLives);
        }

        // Duration grows by 0.15 per unit counted: from 2 to 5 gives 0.45. Equal values give zero.
        _lerpIntText.SetLerpTime((packet.to - packet.from) * 0.15f);
        _lerpIntText.SetTo(packet.from);
    }

    public void SetType(TotemRewardPacket.Type type)
    {
        SetType((int)type);
    }

    public void SetType(int type)
    {
        // Activates only the icon whose index matches the type's integer value.
        for(int i = 0; i < _icons.Length; i++)
        {
            _icons[i].SetActive(i == type);
        }
    }
}
