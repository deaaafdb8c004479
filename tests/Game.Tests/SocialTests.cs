using ParseModule.LocalData;
using SocialModule;
using UserInterface.MessageSlide;

/// <summary>
/// Friends and messages, driven through the game's own popups with nobody signed in to Facebook.
/// </summary>
public class SocialTests
{
    [Fact]
    public void LifeMessageAcceptedInMessagesPopupAddsALifeAndLeavesTheList()
    {
        Scene.Fresh();
        // The map's message icon, as the scene holds it.
        new GameObject("PollMessages").AddComponent<PollMessages>();
        GameObject iconObject = new GameObject("MessageIcon");
        Text indicator = iconObject.AddComponent<Text>();
        MessageIconListener icon = iconObject.AddComponent<MessageIconListener>();
        Scene.Set(icon, "_indicator", indicator);

        SocialConduit.ReturnRetainedMessages(new List<Message> { new Message("Life") { senderId = "friend" } });
        int lives = GameStateController.GameState.Lives;
        EngineLoop.Step();
        Assert.Equal("1", indicator.text);

        PopupMachine.Spawn(new MessagesPopup(), true);
        MessagesPopupControl popup = Object.FindObjectOfType<MessagesPopupControl>();
        EngineLoop.Run(5);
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
        Scene.Fresh();
        PopupMachine.Spawn(new ConnectHelpPopup("CONH_SendLives"), true);
        ConnectHelpPopupControl help = Object.FindObjectOfType<ConnectHelpPopupControl>();
        EngineLoop.Run(5);

        help.Connect();
        EngineLoop.Run(5);
        FacebookConnectPopupControl connect = Object.FindObjectOfType<FacebookConnectPopupControl>();
        // Once open, the popup signs in to Facebook and closes when the login is cancelled.
        EngineLoop.Run(10);

        Assert.False(SocialNetwork.Service.IsLoggedIn);
        // The login was cancelled, so the connect popup closed without a success or failure popup.
        Assert.True(connect == null);
        Assert.True(Object.FindObjectOfType<FacebookSuccessPopupControl>() == null);
        Assert.True(Object.FindObjectOfType<FacebookFailurePopupControl>() == null);
    }
}
