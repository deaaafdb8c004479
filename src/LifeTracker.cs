using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Counts the player's lives. Starting a level takes one; below the player's max of lives one life
/// comes back every refill period, also while the game is closed. A player with unlimited lives (a
/// max of lives below zero in the game state) loses none. Listeners hear of every change and, once
/// a second, of the time left to the next life.
/// </summary>
public class LifeTracker : MonoBehaviour
{
    private const double _REFILL_MINUTES = 30;
    private const string _PREF_NEXT_LIFE = "life_NextLife";

    public static event Action<int, TimeSpan> LifeUpdatedEvent;

    private static LifeTracker _instance;

    private float _ticker;

    // The one tracker, made when first asked for and kept across scenes.
    public static LifeTracker Instance
    {
        get
        {
            if (_instance != null) return _instance;
            _instance = FindObjectOfType(typeof(LifeTracker)) as LifeTracker;
            if (_instance != null) return _instance;

            GameObject tracker = new GameObject("LifeTracker");
            DontDestroyOnLoad(tracker);
            _instance = tracker.AddComponent<LifeTracker>();
            return _instance;
        }
    }

    public int Life
    {
        get
        {
            Refill();
            return Lives;
        }
    }

    public static int MaxLives
    {
        get { return ParseModule.GameStateController.GameState.MaxLives; }
    }

    private static int Lives
    {
        get { return ParseModule.GameStateController.GameState.Lives; }
    }

    public bool UnlimitedLives()
    {
        return ParseModule.GameStateController.GameState.MaxLives < 0;
    }

    public void TakeLife(int amount)
    {
        if (UnlimitedLives())
            return;

        Refill();
        // The refill clock starts when the first life of a full set goes.
        if (Lives >= MaxLives)
            NextLife = DateTime.UtcNow.AddMinutes(_REFILL_MINUTES);

        ParseModule.GameStateController.UpdateVirtualGoods(ParseModule.GameStateController.VirtualGoodType.Life, -amount);
        RaiseUpdate();
    }

    // Time left until the next life comes back; zero when lives are full or unlimited.
    public TimeSpan GetRemaining()
    {
        if (UnlimitedLives() || Lives >= MaxLives)
            return TimeSpan.Zero;

        TimeSpan remaining = NextLife - DateTime.UtcNow;
        return remaining < TimeSpan.Zero ? TimeSpan.Zero : remaining;
    }

    private void Update()
    {
        _ticker += Time.deltaTime;
        if (_ticker < 1f)
            return;
        _ticker = 0;

        Refill();
        RaiseUpdate();
    }

    // Gives back a life for each refill period passed, up to MaxLives.
    private void Refill()
    {
        if (UnlimitedLives() || Lives >= MaxLives)
            return;

        DateTime next = NextLife;
        DateTime now = DateTime.UtcNow;
        int gained = 0;
        while (Lives + gained < MaxLives && next <= now)
        {
            gained++;
            next = next.AddMinutes(_REFILL_MINUTES);
        }

        if (gained == 0)
            return;

        NextLife = next;
        ParseModule.GameStateController.UpdateVirtualGoods(ParseModule.GameStateController.VirtualGoodType.Life, gained);
        RaiseUpdate();
    }

    // When the next life comes back; a clock that was never started starts now.
    private static DateTime NextLife
    {
        get
        {
            string saved = PlayerPrefs.GetString(_PREF_NEXT_LIFE, string.Empty);
            long ticks;
            if (long.TryParse(saved, NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks))
                return new DateTime(ticks, DateTimeKind.Utc);

            DateTime next = DateTime.UtcNow.AddMinutes(_REFILL_MINUTES);
            NextLife = next;
            return next;
        }
        set
        {
            PlayerPrefs.SetString(_PREF_NEXT_LIFE, value.Ticks.ToString(CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
        }
    }

    private void RaiseUpdate()
    {
        if (LifeUpdatedEvent != null)
            LifeUpdatedEvent(Lives, GetRemaining());
    }
}
