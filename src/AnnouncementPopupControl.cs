/*
 * Fills an announcement popup from Announcement data. Init turns its textures into sprites,
 * localizes the title and body, labels the buttons by whether a url exists, and grants any
 * attached reward. The bottom, image and full-screen buttons open the url when there is one, then
 * close through the animated Close; the second bottom button only closes.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class AnnouncementPopupControl : AnimatedPopupControl
{
    #region UNITY PANEL

    private ParseModule.LocalData.Announcement _announcement;

    public Button fullScreenButton;

    public Button fullScreenContainer;

    public Button imageButton;

    public Text popupText;

    public Text buttonText;

    public Button bottomButton;

    public Button rightButton;

    public Text rightButtonText;

    public Text headerText;

    #endregion

    #region PUBLIC METHODS

    public void Init(ParseModule.LocalData.Announcement data)
    {
        _announcement = data;
        DisplayImage();
        LocalizeText();

        // With a url, the main button reads as go-to-link and a right button appears as Okay.
        // Without one, only the main Okay button shows.
        if (!string.IsNullOrEmpty(_announcement.url))
        {
            buttonText.text = ScriptLocalization.Get("ANNOUNCE_GoToLink");
            ShowExtraButton(true, ScriptLocalization.Get("ANNOUNCE_Okay"));
        }
        else
        {
            buttonText.text = ScriptLocalization.Get("ANNOUNCE_Okay");
            ShowExtraButton(false, string.Empty);
        }
        // The reward is granted as soon as Init runs, not on a button press. Each Init call grants
        // it again.
        if (!string.IsNullOrEmpty(_announcement.unit))
        {
            GrantReward(_announcement.unit, _announcement.amount);
        }
    }

    private void LocalizeText()
    {
        // The title and textInfo are used as localization keys. An empty title falls back to
        // ANNOUNCE_Default.
        headerText.text = string.IsNullOrEmpty(_announcement.title) ? ScriptLocalization.Get("ANNOUNCE_Default") : ScriptLocalization.Get(_announcement.title);
        popupText.text = ScriptLocalization.Get(_announcement.textInfo);
    }

    private void DisplayImage()
    {
        Texture2D popTex = _announcement.popImage;
        Texture2D fullscreen = _announcement.fullScreen;

        //display the fullscreen image if we have it
        if (fullscreen)
        {
            //Sprite for fullscreen
            Sprite fullSprite = Sprite.Create(fullscreen, new Rect(0, 0, fullscreen.width, fullscreen.height), new Vector2(0.5f, 0.5f));
            // The sprite spans the whole texture with a centred pivot.
            fullScreenButton.image.sprite = fullSprite;
            AspectRatioFitter aspectRatio = fullScreenButton.GetComponent<AspectRatioFitter>();
            if (aspectRatio != null)
            {
                // The float cast avoids integer division. For example, 1920x1080 gives 1.78 rather
                // than 1.
                aspectRatio.aspectRatio = fullscreen.width / (float)fullscreen.height;
            }
        }
        else
        {
            // With no full-screen texture, both the button and its container are hidden.
            fullScreenButton.gameObject.SetActive(false);
            fullScreenContainer.gameObject.SetActive(false);
        }
        
        //display the popup image if we have it
        if (popTex)
        {
            //Sprite for the pop up
            Sprite popSprite = Sprite.Create(popTex, new Rect(0, 0, popTex.width, popTex.height), new Vector2(0.5f, 0.5f));
            imageButton.image.sprite = popSprite;

            LayoutElement layout = imageButton.GetComponent<LayoutElement>();

            if (layout != null)
            {
                // Height is the texture's height-to-width ratio times the preferred width. For
                // example, a 400x200 texture with a preferred width of 300 gives 150.
                layout.preferredHeight = (float)popTex.height / popTex.width * layout.preferredWidth;
            }
        }
        else
        {
            imageButton.gameObject.SetActive(false);
        }
    }

    public void HandleBottomButton()
    {
        if (!string.IsNullOrEmpty(_announcement.url))
        {
            Application.OpenURL(_announcement.url);
        }

        Close();
    }

    public void HandleBottomButtonTwo()
    {
        Close();
    }

    public void HandleImageButton()
    {
        if(!string.IsNullOrEmpty(_announcement.url))
        {
            Application.OpenURL(_announcement.url);
        }

        Close();
    }

    public void HandleFullImageButton()
    {
        if(!string.IsNullOrEmpty(_announcement.url))
        {
            Application.OpenURL(_announcement.url);
        }

        Close();
    }

    /// <summary>
    /// Each missing reference ends the method early, so the label is never set when rightButton is
    /// absent.
    /// </summary>
    private void ShowExtraButton(bool showButton, string showText)
    {
        if(rightButton == null)
        {
            return;
        }

        rightButton.gameObject.SetActive(showButton);

        if(rightButtonText == null)
        {
            return;
        }

        rightButtonText.text = showText;
    }

    #endregion

    #region PRIVATE METHODS

    /// <summary>
    /// acorn adds straight to the wallet currency, and the other three go through
    /// UpdateVirtualGoods. Any other unit string does nothing.
    /// </summary>
    private void GrantReward(string unit, int amount)
    {
        switch(unit)
        {
            case "acorn":
                ParseModule.WalletController.Currency += amount;
                break;
            case "life":
                ParseModule.GameStateController.UpdateVirtualGoods(ParseModule.GameStateController.VirtualGoodType.Life, amount);
                break;
            case "hint":
                ParseModule.GameStateController.UpdateVirtualGoods(ParseModule.GameStateController.VirtualGoodType.Hint, amount);
                break;
            case "spinToken":
                ParseModule.GameStateController.UpdateVirtualGoods(ParseModule.GameStateController.VirtualGoodType.SpinToken, amount);
                break;
        }
    }

    #endregion
}
