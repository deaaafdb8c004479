/*
 * Shows an integer in a UI text that counts between two values through the LerpBehaviour cycle.
 * LerpBetween or LerpTo set the endpoints and start the count, LerpUpdate writes each step, and
 * LerpReset snaps to the target. _current holds the last value written, so LerpTo carries on from
 * what is on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class LerpIntText : LerpBehaviour
{
    [SerializeField]
    private Text _displayText;

    private int _from;
    private int _to;
    private int _current;

    private bool _displayExtra;
    private int _extraAmount;

    public void LerpBetween(int from, int to)
    {
        _from = from;
        _to = to;

        LerpStart();
    }

    public void LerpTo(int to)
    {
        // Starting from _current lets a new target interrupt a running count without jumping back.
        _from = _current;
        _to = to;

        LerpStart();
    }

    public void SetTo(int to)
    {
        // The reset first shows the old target; the display is then overwritten with the new
        // value.
        LerpReset();

        _from = to;
        _to = to;

        SetDisplay(to);
    }

    protected virtual void SetDisplay(int newValue)
    {
        if(_displayText == null)
        {
            return;
        }

        _current = newValue;

        string text;

        if(!_displayExtra)
        {
            text = newValue.ToString();
        }
        else
        {
            text = string.Format("{0}/{1}", newValue, _extraAmount);
        }

        _displayText.text = text;
    }

    protected override void LerpReset()
    {
        base.LerpReset();

        SetDisplay(_to);

        _from = _to;
    }

    protected override void LerpUpdate(float progress)
    {
        base.LerpUpdate(progress);

        // The cast truncates toward zero: from 2 to 5 at progress 0.5 gives 3.5, which is shown as
        // 3.
        int setTo = (int)Mathf.Lerp(_from, _to, progress);

        // The sound plays once per integer step counted, not once per frame.
        if(_current != setTo)
        {
            AudioPool.Instance.PlaySound(Audio.GetClip("totemCountUp"));
        }

        SetDisplay(setTo);
    }

    public void SetExtra(bool show, int amount = 0)
    {
        _displayExtra = show;
        _extraAmount = amount;
    }
}
