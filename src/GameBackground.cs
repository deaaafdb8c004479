using UnityEngine;
using Ads;
using System.Collections;
using UnityEngine.UI;
using UserInterface.System;

public class GameBackground : MonoBehaviour {
    // the image you want to use as a background
    public Texture2D backgroundImage;
    /// <summary>
    /// 16:9. The plane is always this wide for its height, and the screen may show less of it.
    /// </summary>
    private const float aspectRatio = 1.7777778f;
    public AudioClip ambience;
    /// <summary>
    /// 0 to 1 across the plane. 0.5 keeps the plane centred, and other values shift it within the
    /// clamp below.
    /// </summary>
    public float centering = 0.5f;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private IEnumerator Start() {

        //do it after all is instantiated
        yield return null;

        SetPlane();
        ResolutionDetector.ResolutionChanged += OnResolutionChanged;

        AdVendor.Banner.onBannerDisplayChanged += OnAdChanged;
    }

    private void OnDestroy() {
        ResolutionDetector.ResolutionChanged -= OnResolutionChanged;

        AdVendor.Banner.onBannerDisplayChanged -= OnAdChanged;
    }
    /// <summary>
    /// When a banner is shown or hidden, the camera view changes, so the plane is refitted.
    /// </summary>
    private void OnAdChanged(bool show, float screenPercentage) {
        StartCoroutine(SetPlaneDelay());
    }

    /// <summary>
    /// Raises the resolution changed event. The class is then resized appropriately.
    /// </summary>
    private void OnResolutionChanged(IntVector2 newRes, bool isPortrait) {
        StartCoroutine(SetPlaneDelay());
    }

    private IEnumerator SetPlaneDelay() {
        //unity updates the camera 1 frame later
        yield return null;
        SetPlane();
    }

    private void SetPlane() {
        float height = Camera.main.orthographicSize * 2f;     //the height of the camera view 
        float width = height * aspectRatio;                   //the width of the camera view
        transform.localScale = new Vector3(width, height, 0.100f);

        //Evaluate the texture, position wise
        GetComponent<Renderer>().material.mainTexture = backgroundImage;

        //Crop the background according to resolution

        float croppedWidth = height * ScreenRatio();

        //center at x1/2 where x1 is the new width
        //shift to zero where x0 = 0
        float xPos = -width * centering + width / 2;

        //scale of the new crop
        float newScale = Mathf.Max(0f, (width - croppedWidth) / 2);
        //clamps it so the background wont be erroneous. the background will always cover the entire screen
        xPos = Mathf.Clamp(xPos, -newScale, newScale);

        transform.localPosition = new Vector3(xPos, 0, 0);
        if (Puzzle.Instance == null) {
            return;
        }

        Puzzle.Instance.isSizingBackground = false;
    }

    /// <summary>
    /// gets the ratio of the screen. Modified function since Screen.Ratio is for NGUI only
    /// </summary>
    private float ScreenRatio() {
        return (float)Screen.width / Screen.height;
    }
}
