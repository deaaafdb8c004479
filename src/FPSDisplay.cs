/*
 * Draws a smoothed frame time and frame rate in the top-left corner, and keeps itself across scene
 * loads with DontDestroyOnLoad.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour {
    float deltaTime = 0.0f;

    void Awake() {
        DontDestroyOnLoad(this);
    }

    void Update() {
        // This is an exponential moving average that moves 10% toward the latest delta each frame,
        // e.g. 0.020 and a 0.030 s frame give 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI() {
        int w = Screen.width;
        int h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
