using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// Localised texts read from the terms file, and the language switch.
/// </summary>
public class LocalisationTests
{
    private static void Fresh()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "LocalisationTests_" + Guid.NewGuid().ToString("N"));
        EngineLoop.Reset();
    }

    [Fact]
    public void ConnectHelpShowsTheEnglishTextOfItsTerm()
    {
        Fresh();
        PopupMachine.Spawn(new ConnectHelpPopup("CONH_InviteFriends"), true);

        ConnectHelpPopupControl control = Object.FindObjectOfType<ConnectHelpPopupControl>();
        Text mainText = control.transform.Find("_mainText").GetComponent<Text>();
        Assert.Equal("Connect to Facebook to invite your friends.", mainText.text);
    }

    [Fact]
    public void LanguageGlobalSwitchesTheLanguageAndTheFont()
    {
        Fresh();
        GameObject label = new GameObject("Label");
        Text text = label.AddComponent<Text>();
        label.AddComponent<LocalizedFont>();
        EngineLoop.Step();
        int announced = -1;
        LanguageGlobal.LanguageUpdate listener = id => announced = id;
        LanguageGlobal.LanguageUpdatedEvent += listener;

        LanguageGlobal.Change(LanguageGlobal.CHINESE_I);

        Assert.Equal(LanguageGlobal.CHINESE_I, announced);
        Assert.Equal(LanguageGlobal.CHINESE_I, LanguageGlobal.GetCurrentId());
        Assert.Equal("Regular", text.font.name);

        // Any id outside the list is English.
        LanguageGlobal.Change(42);
        Assert.Equal(LanguageGlobal.ENGLISH_I, announced);
        Assert.Equal(LanguageGlobal.ENGLISH_I, LanguageGlobal.GetCurrentId());
        LanguageGlobal.LanguageUpdatedEvent -= listener;
    }
}
