/*
 * Shows one friend: a shortened name, a profile image, and a selection toggle bound to a
 * FriendPanelData record. Setting Selected writes through to the toggle and the record, except for
 * disabled records, which always show the toggle off.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using SocialModule;

public class FriendPanel : MonoBehaviour {

	#region VARIABLES

    public string socialNetworkId;
    public Image profile;
    public Text nameText;
    public Toggle toggle;
    public FriendPanelData data;

    private bool selected;

    #endregion

    #region PROPERTIES

    public bool Selected
    {
        get { return selected; }
        set
        {
            // For a disabled record, only the toggle is cleared. Both the field and the record
            // keep their values.
            if (data.disabled)
            {
                toggle.isOn = false;
                return;
            }
            // An unchanged value writes nothing.
            if (selected == value)
                return;
            selected = value;
            toggle.isOn = selected;
            data.selected = selected;
        }
    }
    
    public bool Active
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    #endregion

    #region INITIAL SET UP

    public void SetUp(FriendPanelData friend)
    {
        data = friend;
        string lastName = LastName(data.name);
        // "Ana Maria Lopez" shows as "Ana M.", because the last name is everything after the first
        // word. A single word such as "Ana" shows as is.
        nameText.text = lastName.Length > 0 ? string.Format("{0} {1}.", FirstName(data.name), lastName[0]) : FirstName(data.name);
        socialNetworkId = data.socialNetworkId;
        Selected = data.selected;
        SetState();
    }

    #endregion

    #region ACTION METHODS

    private string FirstName(string name)
    {
        return GetStringComponent(name, 0);
    }

    private string LastName(string name)
    {
        // Skips the first word and one space. For "Ana" the index is 4, which is past the end, so
        // the result is empty.
        var index = FirstName(name).Length + 1;
        if (index >= name.Length)
        {
            return string.Empty;
        }
        return name.Substring(index, name.Length - index);
    }

    private string GetStringComponent(string text, int component)
    {
        var components = text.Split(' ');

        // Asking for a word past the end returns an empty string.
        return components.Length > component ? components[component] : string.Empty;
    }

    public void UpdateSelectionStatus()
    {
        if (data == null)
        {
            return;
        }

        Selected = data.selected;
    }

    public void UpdateProfilePicture()
    {
        if (data == null)
        {
            return;
        }
        profile.sprite = data.profile;
    }

    public void SetState()
    {
        if (!data.disabled)
        {
            toggle.isOn = selected;
            toggle.image.color = Color.white;
        }
        else
        {
            toggle.isOn = false;
            toggle.image.color = new Color(.85f, .85f, .85f, 1);
        }
    }


    #endregion
}
