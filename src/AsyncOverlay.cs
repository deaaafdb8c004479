/*
 * Shows a foreground overlay whose status text cycles through one, two and three trailing dots.
 * Open adds it to the main canvas and calls SetStatus, which rebuilds the three frames from the
 * status word. Update then advances a timer and swaps the frame each time _tickerTarget seconds
 * pass, until Close destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AsyncOverlay : MonoBehaviour
{
    [SerializeField]
    private Text
        _statusText;
    [SerializeField]
    private float
        _tickerTarget = 0.6f;

    private float _ticker = 0f;
    private int _tickerIndex = 0;
    private string[] _connectionTexts= new string[]
    {
        "Connecting.",
        "Connecting..",
        "Connecting..."
    };


    #region "Static Open"
    public static AsyncOverlay Open(string status = "Connecting")
    {
        AsyncOverlay overlay = UserInterface.System.MainCanvas.Add<AsyncOverlay>("AsyncOverlay", UserInterface.System.UiDepth.Foreground, "AsyncOverlay");
        overlay.SetStatus(status);

        return overlay;
    }
    #endregion


    public void SetStatus(string status)
    {
        _connectionTexts = new string[]
        {
            string.Format("{0}.", status),
            string.Format("{0}..", status),
            string.Format("{0}...", status)
        };

        _tickerIndex = 0;
        // Shows the three-dot frame at once; with _tickerIndex reset to 0, the next tick shows the
        // one-dot frame.
        _statusText.text = _connectionTexts[2];
    }


    public void Close()
    {
        Destroy(this.gameObject);
    }

    private void Update()
    {
        if (_ticker >= _tickerTarget)
        {
            // Subtracting instead of zeroing keeps the overshoot, so a slow frame does not push
            // later ticks back.
            _ticker -= _tickerTarget;

            UpdateStatus(_tickerIndex);
            _tickerIndex = (_tickerIndex + 1) % 3;
        }

        _ticker += Time.deltaTime;
    }

    private void UpdateStatus(int newIndex)
    {
        if (_statusText == null)
        {
            return;
        }

        _statusText.text = _connectionTexts[Mathf.Clamp(newIndex, 0, _connectionTexts.Length - 1)];
    }
}
