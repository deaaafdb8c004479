using System;
using System.Collections;
using I2.Loc;
using ParseModule;
using UnityEngine;
using UserInterface.System;

/// <summary>
/// The totem of the totem scene: a spin turns it for a while, lands on a random prize, puts the
/// prize in the player's data and shows it in the success popup, whose closing ends the spin.
/// </summary>
public class TotemMachine : MonoBehaviour
{
    private const float _SPIN_TIME = 3f;
    // When each of the three parts of the totem comes to rest during the spin.
    private const float _TOP_STOP = 1.5f;
    private const float _MID_STOP = 2.2f;
    private const float _LOW_STOP = 2.9f;

    /// <summary>
    /// Each slot of the totem, with the amount it gives; every slot is equally likely.
    /// </summary>
    private static readonly TotemRewardPacket.Type[] _slotTypes =
    {
        TotemRewardPacket.Type.Life,
        TotemRewardPacket.Type.Hint,
        TotemRewardPacket.Type.Hint,
        TotemRewardPacket.Type.Booster,
        TotemRewardPacket.Type.Spin
    };
    private static readonly int[] _slotAmounts = { 1, 1, 2, 1, 1 };

    public static TotemMachine Instance;

    private static Action _startActions;
    private static Action _endActions;

    public bool spinning;

    public static void SetStartActions(Action actions)
    {
        _startActions = actions;
    }

    public static void SetEndActions(Action actions)
    {
        _endActions = actions;
    }

    /// <summary>
    /// Ends the spin once its prize has been shown.
    /// </summary>
    public static void CallEnd()
    {
        if (Instance != null)
        {
            Instance.spinning = false;
        }

        if (_endActions != null)
        {
            _endActions();
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    public void Spin()
    {
        spinning = true;

        if (_startActions != null)
        {
            _startActions();
        }

        StartCoroutine(SpinRoutine());
    }

    private IEnumerator SpinRoutine()
    {
        AudioPool.Instance.StartTotemSpin(_SPIN_TIME, _TOP_STOP, _MID_STOP, _LOW_STOP);

        int slot = UnityEngine.Random.Range(0, _slotTypes.Length);

        yield return new WaitForSeconds(_SPIN_TIME);

        TotemRewardPacket packet = Give(_slotTypes[slot], _slotAmounts[slot]);

        PopupMachine.Spawn(new PurchaseSuccessPopup(ScriptLocalization.Get("TOTEM_" + packet.type), null, packet));
    }

    private static TotemRewardPacket Give(TotemRewardPacket.Type type, int amount)
    {
        int from = Count(type);

        switch (type)
        {
            case TotemRewardPacket.Type.Life:
                GameStateController.UpdateVirtualGoods(GameStateController.VirtualGoodType.Life, amount);
                break;
            case TotemRewardPacket.Type.Hint:
                GameStateController.UpdateVirtualGoods(GameStateController.VirtualGoodType.Hint, amount);
                break;
            case TotemRewardPacket.Type.Booster:
                GameStateController.UpdateVirtualGoods(GameStateController.VirtualGoodType.RevealLocation, amount);
                break;
            case TotemRewardPacket.Type.Spin:
                RewardSpins.Give(amount);
                break;
        }

        return new TotemRewardPacket(type, from, Count(type));
    }

    private static int Count(TotemRewardPacket.Type type)
    {
        switch (type)
        {
            case TotemRewardPacket.Type.Life:
                return GameStateController.GameState.Lives;
            case TotemRewardPacket.Type.Hint:
                return GameStateController.GameState.Hints;
            case TotemRewardPacket.Type.Booster:
                return GameStateController.GameState.RevealLocationBooster;
            default:
                return GameStateController.GameState.SpinTokens;
        }
    }
}
