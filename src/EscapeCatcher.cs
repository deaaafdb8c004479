using UnityEngine;

/// <summary>
/// Lazily created singleton that survives scene loads. Only one instance ever runs, because Spawn
/// returns early once it exists.
/// </summary>
public class EscapeCatcher : MonoBehaviour
{
    private static EscapeCatcher _instance;


    public static void Spawn()
    {
        if (_instance != null)
        {
            return;
        }

        GameObject o = new GameObject("EscapeCatcher");
        _instance = o.AddComponent<EscapeCatcher>();

        DontDestroyOnLoad(o);
    }

    /// <summary>
    /// Catches any Androoid back key presses.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Propogate the escape down.
            PropagateEscape();
        }
    }

    /// <summary>
    /// Propogates a back key press down to machines.
    /// </summary>
    private void PropagateEscape()
    {
        // Popups get the back key first. The state machine sees it only when no popup handled it.
        if (UserInterface.System.PopupMachine.Escape())
        {
            return;
        }

        UserInterface.System.StateMachine.Escape();
    }
}
