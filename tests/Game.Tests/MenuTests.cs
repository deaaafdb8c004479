using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UserInterface;
using UserInterface.System;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// The options menu, the back key and the version display, driven through the game's own classes.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// A fresh engine in a new data folder, with the splash screen up as the launch leaves it.
    /// </summary>
    private static void Fresh()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "MenuTests_" + Guid.NewGuid().ToString("N"));
        Launch();
    }

    /// <summary>
    /// Starts the game again on the same data: the first scene's objects, then the splash state.
    /// </summary>
    private static void Launch()
    {
        EngineLoop.Reset();
        new GameObject("Reachability", typeof(Reachability), typeof(DontDestroyOnLoad));
        Object.Instantiate(Resources.Load<GameObject>("AudioPool"));
        StateMachine.LoadNewState(new SplashState());
        EngineLoop.RunSeconds(1f);
    }

    [Fact]
    public void MusicTurnedOffInTheMenuStaysOffAfterARestart()
    {
        Fresh();
        Object.FindObjectOfType<SplashControl>().ShowMenu();
        EngineLoop.RunSeconds(1f);
        MenuPopupControl menu = Object.FindObjectOfType<MenuPopupControl>();
        Assert.False(Get<Toggle>(menu, "_musicToggle").isOn);

        menu.DisableMusic(true);
        menu.Close();
        EngineLoop.RunSeconds(1f);
        Assert.True(menu == null);

        Launch();
        Assert.Equal(0f, AudioPool.Instance.MusicVolume);
        Object.FindObjectOfType<SplashControl>().ShowMenu();
        EngineLoop.RunSeconds(1f);
        Assert.True(Get<Toggle>(Object.FindObjectOfType<MenuPopupControl>(), "_musicToggle").isOn);
    }

    [Fact]
    public void BackKeyOnTheSplashAsksToLeaveAndThenClosesThatPopup()
    {
        Fresh();
        EscapeCatcher.Spawn();

        PressBack();
        AppExitConfirmationPopupControl confirm = Object.FindObjectOfType<AppExitConfirmationPopupControl>();
        Assert.NotNull(confirm);
        EngineLoop.RunSeconds(1f);

        // With the popup up, the back key goes to it and not to the splash state.
        PressBack();
        EngineLoop.RunSeconds(1f);
        Assert.True(confirm == null);
        Assert.False(PopupMachine.IsPopupActive);
        Assert.IsType<SplashState>(StateMachine.State);
    }

    [Fact]
    public void VersionDisplayShowsTheBuildsVersionInItsLocalisedText()
    {
        Fresh();
        // The display as the menu's prefab holds it.
        GameObject label = new GameObject("Version");
        VersionDisplay display = label.AddComponent<VersionDisplay>();
        Set(display, "_displayText", label.AddComponent<Text>());
        Set(display, "_localizedTag", "OPTP_Version");
        EngineLoop.Step();

        Assert.Equal("Version D1.0b1", label.GetComponent<Text>().text);
    }

    private static void PressBack()
    {
        Input.SetKey(KeyCode.Escape, true);
        EngineLoop.Step();
        Input.SetKey(KeyCode.Escape, false);
        EngineLoop.Step();
    }

    private static T Get<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    private static void Set(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
