using UnityEngine;
using UnityEngine.UI;
using Parse_Objects;
using Database;
using UserInterface.System;

/// <summary>
/// Handles the display for a level in the quickplay pack level select.
/// </summary>
public class QuickplayPackLevel : MonoBehaviour 
{
    [Header("Level Text")]
    [SerializeField]
    [Tooltip("Displays the level's index.")]
    private Text _levelText;
    [Header("Completion Display")]
    [SerializeField]
    [Tooltip("Half the star display.")]
    private GameObject _halfFlower;
    [SerializeField]
    [Tooltip("Full flower display that sits on top of the half star.")]
    private GameObject _fullFlower;
    /// <summary>
    /// Index displayed for the level to the user.
    /// </summary>
    private int _displayIndex;
    /// <summary>
    /// The dtailed data for this component.
    /// </summary>
    private int _packIndex, _subPackIndex, _levelIndex;

    /// <summary>
    /// Updates the data of the level.
    /// </summary>
    /// <param name="level"></param>
    /// <param name="pack"></param>
    /// <param name="subpack"></param>
    public void UpdateData(int level, int pack, int subpack, int displayIndex)
    {
        _packIndex = pack;
        _subPackIndex = subpack;
        _displayIndex = displayIndex;
        _levelIndex = level;
        UpdateIndex();
    }
    /// <summary>
    /// Updates what data is shown on the graphical spread.
    /// </summary>
    private void UpdateIndex()
    {
        UpdateLevelText(_displayIndex);
        UpdateStars(QuickplayMediator.GetLevelStars(_packIndex, _subPackIndex, _levelIndex));
    }
    /// <summary>
    /// Alters what flowers are shown.
    /// </summary>
    /// <param name="stars"></param>
    private void UpdateStars(int stars)
    {
        // 0 stars shows neither flower. 1 shows half. 2 or more shows the full flower.
        _halfFlower.SetActive(stars == 1);
        _fullFlower.SetActive(stars > 1);
    }
    /// <summary>
    /// Changes the text value displayed.
    /// </summary>
    /// <param name="index">Value.</param>
    private void UpdateLevelText(int index)
    {
        if (_levelText == null)
        {
            return;
        }

        // The display index is zero-based, so level 0 is shown as "1".
        _levelText.text = (index + 1).ToString();
    }
    /// <summary>
    /// Loads a quickplay level.
    /// </summary>
    public void PlayLevel()
    {
        LevelData data = new LevelData(_packIndex, _subPackIndex, _levelIndex, true);
        StateMachine.LoadNewState(new GameState(data));
    }
}
