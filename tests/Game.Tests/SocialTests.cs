using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ParseModule;
using ParseModule.LocalData;
using SocialModule;
using UnityEngine;
using UnityEngine.UI;
using UserInterface;
using UserInterface.MessageSlide;
using UserInterface.System;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// Friends and messages, driven through the game's own popups with nobody signed in to Facebook.
/// </summary>
public class SocialTests
{
    private static void Fresh()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "SocialTests_" + Guid.NewGuid().ToString("N"));
        EngineLoop.Reset();
        new GameObject("Reachability").AddComponent<Reachability>();

        // The scene's audio pool, with the object its effect sources go on.
        GameObject pool = new GameObject("AudioPool");
        AudioPool audio = pool.AddComponent<AudioPool>();
        typeof(AudioPool).GetField("_effectObject", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(audio, pool);
        EngineLoop.Step();
    }

    /// <summary>
    /// Stands in for the popup's animation clip reaching its last state.
    /// </summary>
    private static void Animate(Component control, string state)
    {
        control.GetComponentInChildren<Animator>().Play(state);
        EngineLoop.Run(5);
    }

    [Fact]
    public void LifeMessageAcceptedInMessagesPopupAddsALifeAndLeavesTheList()
    {
        Fresh();
        // The map's message icon, as the scene holds it.
        new GameObject("PollMessages").AddComponent<PollMessages>();
        GameObject iconObject = new GameObject("MessageIcon");
        Text indicator = iconObject.AddComponent<Text>();
        MessageIconListener icon = iconObject.AddComponent<MessageIconListener>();
        typeof(MessageIconListener).GetField("_indicator", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(icon, indicator);

        SocialConduit.ReturnRetainedMessages(new List<Message> { new Message("Life") { senderId = "friend" } });
        int lives = GameStateController.GameState.Lives;
        EngineLoop.Step();
        Assert.Equal("1", indicator.text);

        PopupMachine.Spawn(new MessagesPopup(), true);
        MessagesPopupControl popup = Object.FindObjectOfType<MessagesPopupControl>();
        Animate(popup, "PopupOnscreen");
        MessageSlideControl slide = Object.FindObjectOfType<MessageSlideControl>();
        slide.Apply();
        EngineLoop.Step();

        Assert.Equal(lives + 1, GameStateController.GameState.Lives);
        Assert.Equal(0, SocialConduit.MessageCount);
        Assert.True(slide == null);

        popup.Okay();
        Assert.Equal("0", indicator.text);
    }

    [Fact]
    public void FailedFacebookConnectLeavesThePlayerSignedOut()
    {
        Fresh();
        PopupMachine.Spawn(new ConnectHelpPopup("CONH_SendLives"), true);
        ConnectHelpPopupControl help = Object.FindObjectOfType<ConnectHelpPopupControl>();
        Animate(help, "PopupOnscreen");

        help.Connect();
        Animate(help, "PopupOutscreen");
        FacebookConnectPopupControl connect = Object.FindObjectOfType<FacebookConnectPopupControl>();
        // Once open, the popup signs in to Facebook and closes when the login is cancelled.
        Animate(connect, "PopupOnscreen");
        Animate(connect, "PopupOutscreen");

        Assert.False(SocialNetwork.Service.IsLoggedIn);
        // The login was cancelled, so the connect popup closed without a success or failure popup.
        Assert.True(connect == null);
        Assert.True(Object.FindObjectOfType<FacebookSuccessPopupControl>() == null);
        Assert.True(Object.FindObjectOfType<FacebookFailurePopupControl>() == null);
    }
}
