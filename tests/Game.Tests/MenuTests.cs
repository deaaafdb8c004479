/// <summary>
/// The options menu, the music, the language switch, the back key and the version display, driven
/// through the game's own classes.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// The menu opened from the splash screen.
    /// </summary>
    private static MenuPopupControl ShowMenu()
    {
        Object.FindObjectOfType<SplashControl>().ShowMenu();
        // The menu popup gets a second of engine time to appear before it is looked up.
        EngineLoop.RunSeconds(1f);
        return Object.FindObjectOfType<MenuPopupControl>();
    }

    [Fact]
    public void MusicTurnedOffInTheMenuStaysOffAfterARestart()
    {
        Scene.Fresh();
        Scene.Launch();
        MenuPopupControl menu = ShowMenu();
        // The music toggle reads on when music is disabled, so a fresh player's toggle is off.
        Assert.False(Scene.Get<Toggle>(menu, "_musicToggle").isOn);

        menu.DisableMusic(true);
        menu.Close();
        EngineLoop.RunSeconds(1f);
        // Unity's overloaded == reports a destroyed object as null, so this checks that Close
        // destroyed the popup within the second.
        Assert.True(menu == null);

        // The restart has to bring back the choice from saved data, so both the volume and the
        // toggle are checked after it.
        Scene.Restart();
        Scene.Launch();
        Assert.Equal(0f, AudioPool.Instance.MusicVolume);
        Assert.True(Scene.Get<Toggle>(ShowMenu(), "_musicToggle").isOn);
    }

    [Fact]
    public void NewMusicReplacesTheMenuMusicUnderTheSameAmbience()
    {
        Scene.Fresh();
        Scene.Launch();
        AudioPool pool = AudioPool.Instance;
        // Both music tracks loop, as the pool is set up in the editor.
        pool.music.loop = true;
        pool.secondaryMusic.loop = true;
        // Three seconds on the map let the menu music start on the main source and the ambience on
        // the secondary one.
        StateMachine.LoadNewState(new MapState(true));
        EngineLoop.RunSeconds(3f);
        Assert.Same(Audio.GetClip("menuMusic"), pool.music.clip);
        Assert.True(pool.secondaryMusic.isPlaying);

        pool.PlayNewMusic(Audio.GetClip("totemMusic"), Audio.GetClip("menuAmbience"), 0.7f);
        // Two seconds after the switch, the main source plays the new track and the secondary
        // source holds the ambience clip given.
        EngineLoop.RunSeconds(2f);

        Assert.Same(Audio.GetClip("totemMusic"), pool.music.clip);
        Assert.True(pool.music.isPlaying);
        Assert.Same(Audio.GetClip("menuAmbience"), pool.secondaryMusic.clip);
    }

    [Fact]
    public void LanguageGlobalSwitchesTheLanguageAndTheFont()
    {
        Scene.Fresh();
        GameObject label = new GameObject("Label");
        Text text = label.AddComponent<Text>();
        label.AddComponent<LocalizedFont>();
        EngineLoop.Step();
        // Starting at -1, which is not an English or Chinese id, lets the asserts show that the
        // event fired.
        int announced = -1;
        LanguageGlobal.LanguageUpdate listener = id => announced = id;
        LanguageGlobal.LanguageUpdatedEvent += listener;

        LanguageGlobal.Change(LanguageGlobal.CHINESE_I);

        Assert.Equal(LanguageGlobal.CHINESE_I, announced);
        Assert.Equal(LanguageGlobal.CHINESE_I, LanguageGlobal.GetCurrentId());
        // The LocalizedFont on the label swaps the Text's font when the language changes.
        Assert.Equal("Regular", text.font.name);

        // Any id outside the list is English.
        LanguageGlobal.Change(42);
        Assert.Equal(LanguageGlobal.ENGLISH_I, announced);
        Assert.Equal(LanguageGlobal.ENGLISH_I, LanguageGlobal.GetCurrentId());
        // The event is static, so the listener is removed to keep it out of later tests.
        LanguageGlobal.LanguageUpdatedEvent -= listener;
    }

    [Fact]
    public void BackKeyOnTheSplashAsksToLeaveAndThenClosesThatPopup()
    {
        Scene.Fresh();
        Scene.Launch();

        // A single press: the key is held for one step and released on the next.
        PressBack();
        AppExitConfirmationPopupControl confirm = Object.FindObjectOfType<AppExitConfirmationPopupControl>();
        Assert.NotNull(confirm);
        EngineLoop.RunSeconds(1f);

        // With the popup up, the back key goes to it and not to the splash state.
        PressBack();
        EngineLoop.RunSeconds(1f);
        Assert.True(confirm == null);
        Assert.False(PopupMachine.IsPopupActive);
        // The splash state survives the second press, because the popup took the key.
        Assert.IsType<SplashState>(StateMachine.State);
    }

    [Fact]
    public void VersionDisplayShowsTheBuildsVersionInItsLocalisedText()
    {
        Scene.Fresh();
        Scene.Launch();

        VersionDisplay display = Scene.Get<VersionDisplay>(ShowMenu(), "_versionDisplay");

        // Scene.Get reads the component's private field by name.
        Assert.Equal("Version D1.0b1", Scene.Get<Text>(display, "_displayText").text);
    }

    private static void PressBack()
    {
        // The key stays down for one engine step and is then released, so the input is seen as one
        // press.
        Input.SetKey(KeyCode.Escape, true);
        EngineLoop.Step();
        Input.SetKey(KeyCode.Escape, false);
        EngineLoop.Step();
    }
}
