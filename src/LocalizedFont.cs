using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps the Text font to match the current language and follows later changes.
/// </summary>
[RequireComponent(typeof(Text))]
public class LocalizedFont : MonoBehaviour
{   
    [SerializeField]
    private Text _usingText = null;
    [SerializeField]
    private FontType _fontType = FontType.Standard;
    [SerializeField]
    private int _languageIndex = 0;

    public enum FontType
    {
        Standard,
        Handwritten
    };

    private const string _STANDARD = "Fonts/Regular";
    private const string _HANDWRITTEN = "Fonts/RegularHand";
    private const string _CHINESE = "Fonts/Regular";


    private void Start()
    {
        UpdateFont(LanguageGlobal.GetCurrentId());
        LanguageGlobal.LanguageUpdatedEvent += UpdateFont;
    }

    private void OnDestroy()
    {
        LanguageGlobal.LanguageUpdatedEvent -= UpdateFont;
    }

    /// <summary>
    /// Finds the string to use for the font resource directory.
    /// </summary>
    private string FindResourceString(int language)
    {
        // Only the five Latin-script languages honour the handwritten option. Every other language
        // uses the standard font.
        switch (language)
        {
            case LanguageGlobal.ENGLISH_I:
            case LanguageGlobal.SPANISH_I:
            case LanguageGlobal.ITALIAN_I:
            case LanguageGlobal.GERMAN_I:
            case LanguageGlobal.FRENCH_I:
                return _fontType == FontType.Standard ? _STANDARD : _HANDWRITTEN;
            
            case LanguageGlobal.CHINESE_I:
                return _CHINESE;
            
            default:
                return _STANDARD;
        }
    }
    /// <summary>
    /// Uses the language index to pick the appropriate font resource.
    /// </summary>
    private void UpdateFont(int language)
    {
        // do nothing if the language is currently set to the defined one (this object will change when
        // the language does).
        if (_languageIndex == language)
        {
            return;
        }

        // Find the text object, return if null.
        FindText();
        if (_usingText == null)
        {
            if (Log.Validate(Log.Type.Ui, Log.Verbosity.Error))
            {
                Debug.LogWarning("Text component could not be found!", this);
            }
            
            return;
        }
        
        // Load the relevant resource, return if null as the text will be a nice warning anyway.
        string resourceString = FindResourceString(language);
        // The font path is relative to a Resources folder, with no file extension.
        Font selection = Resources.Load<Font>(resourceString);

        if (selection == null)
        {
            if (Log.Validate(Log.Type.Ui, Log.Verbosity.Error))
            {
                Debug.LogWarning("Localized font \"" + resourceString + "\" could not be found!", this);
            }

            return;
        }

        // the resource is valid, update the text asset.
        _usingText.font = selection;
        _languageIndex = language;
    }

    private void FindText()
    {
        if (_usingText == null)
        {
            _usingText = GetComponent<Text>();
        }
    }
}
