using ParseModule.LocalData;
using UserInterface.MessageSlide;

/// <summary>
/// Friends, messages and save conflicts, driven through the game's own popups with nobody signed in.
/// </summary>
public class SocialTests
{
    [Fact]
    public void MapsMessageIconCountsTheMessagesThatMessagesPopupAccepts()
    {
        Scene.Fresh();
        Scene.Launch();
        // Lives from a player who isn't among the friends and from the game itself.
        SocialConduit.ReturnRetainedMessages(new List<Message> { new Message("Life") { senderId = "stranger" }, new Message("Life") });
        int lives = GameStateController.GameState.Lives;

        StateMachine.LoadNewState(new MapState());
        Scene.RunUntil(() => Object.FindObjectOfType<MapControl>() != null, 5f);
        EngineLoop.RunSeconds(1f);
        Text indicator = Scene.Get<Text>(Object.FindObjectOfType<MessageIconListener>(), "_indicator");
        Assert.Equal("2", indicator.text);

        Object.FindObjectOfType<MapControl>().OpenMessages();
        EngineLoop.RunSeconds(1f);
        MessagesPopupControl popup = Object.FindObjectOfType<MessagesPopupControl>();
        Assert.Equal(2, Object.FindObjectsOfType<MessageSlideControl>().Length);
        popup.AcceptAll();
        EngineLoop.Step();

        Assert.Equal(lives + 2, GameStateController.GameState.Lives);
        Assert.Equal(0, SocialConduit.MessageCount);
        Assert.Empty(Object.FindObjectsOfType<MessageSlideControl>());

        popup.Okay();
        Assert.Equal("0", indicator.text);
    }

    [Fact]
    public void CancelledFacebookConnectClosesWithoutASuccessOrFailurePopup()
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

        // The login was cancelled, so the connect popup closed without a success or failure popup.
        Assert.True(connect == null);
        Assert.True(Object.FindObjectOfType<FacebookSuccessPopupControl>() == null);
        Assert.True(Object.FindObjectOfType<FacebookFailurePopupControl>() == null);
    }

    private bool _loggedIn;

    [Fact]
    public void SaveConflictAsksWhichSaveToKeepAndKeepsEitherChoice()
    {
        Scene.Fresh();
        Scene.Launch();
        // A server is reached (the first scene's check finds none on these machines).
        Object.Destroy(Object.FindObjectOfType<Reachability>());
        EngineLoop.Step();
        typeof(Reachability).GetProperty("IsServerReachable").SetValue(null, true);
        int hints = GameStateController.GameState.Hints;

        ConflictPopupControl conflict = LoginWithAServerSaveOf(hints + 5);
        // Nobody is signed in to Facebook or the game service, so the device's own account is asked about.
        Assert.Equal(ConflictPopup.Service.Mock, conflict.GetService());
        Assert.False(_loggedIn);
        conflict.UseServer();
        EngineLoop.RunSeconds(1f);
        Assert.True(conflict == null);
        Assert.True(_loggedIn);
        Assert.Equal(hints + 5, GameStateController.GameState.Hints);
        Assert.Equal(new DateTime(2016, 3, 1), GameStateController.GameState.LastCompletedLevel);

        LoginWithAServerSaveOf(hints + 9).UseLocal();
        EngineLoop.RunSeconds(1f);
        Assert.True(_loggedIn);
        Assert.Equal(hints + 5, GameStateController.GameState.Hints);
        ParseModule.ServerData.GameState saved = null;
        Server.FetchGameState(Database.UserStore.DeviceId, (result, state) => saved = state);
        Assert.Equal(hints + 5, saved.Hints);
    }

    /// <summary>
    /// The server holds this device's save with those hints and more changes (from another session), and
    /// the launch's login runs.
    /// </summary>
    private ConflictPopupControl LoginWithAServerSaveOf(int hints)
    {
        ParseModule.LocalData.GameState server = FileIO.Deserialize<ParseModule.LocalData.GameState>(FileIO.Serialize(GameStateController.GameState));
        server.Hints = hints;
        server.LastCompletedLevel = new DateTime(2016, 3, 1);
        server.Changes += 20;
        Server.SaveGameState(Database.UserStore.DeviceId, server, null);

        _loggedIn = false;
        UserController.Login(() => _loggedIn = true);
        EngineLoop.RunSeconds(1f);
        return Object.FindObjectOfType<ConflictPopupControl>();
    }
}
