using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives one puzzle attempt: setup from level data, the play timer, completion and star scoring,
/// the win and lose hand-off to GameState, and the roadblock goblin timer.
/// </summary>
public class Puzzle : MonoBehaviour
{
    // References to self and to AnimalIntroduction.
    private static Puzzle _instance;
    public AnimalIntroduction introductionHandler;
    // Timer constant of one second.
    public const float TIME_PENALTY = 1;
    private const float _PICKUP_BONUS = 5000f;

    // Game state, used to communicate with the GameState script you're currently in, most likely GameState.
    private GameState _gameState;

    // Special tile references, used to show the pickup location, and track which tile to remove and spawn the below pickup item onto.
    private GridElement _pickupPosition;

    // The score calculates and output for how well the puzzle was completed.
    private int _starRating;

    // World state variables.
    private int _startingTurns;
    private float _completedSquares;

    // Used to refer to the countdown clock clip for crossyroad which is all animal puzzles.
    private AudioSource _countdownSource;

    // All Lists are used as trackers throughout level gameplay to allow for volume and path overlap tracking, and track available end points.
    private readonly List<int> _lineLengths = new List<int>();
    public List<EndPoint> endPointsList = new List<EndPoint>();

    // Last Used Point on crossyroad style puzzles.
    private int _lastConnectedPoint = -1;
    private PuzzleData _puzzleData;

    // Penalty from hint usage, and count of how many hints were used.
    private float _hintPenalty;
    private int _hintsUsed;
    // Variables to keep track of line placements and moves, for achievements and separate trackers for star ratings.
    public int usedMoves;
    public bool quickPlayViewedPuzzle;

    // Moves used in this attempt and the best recorded moves for quick play.
    private int _movesUsed;
    private int _bestMoves;

    // Bool for BG scaling to be initialized.
    public bool isSizingBackground = true;
    public bool backgroundResolutionCheck = true;

    // Lists used for solution tracking on crossyroad levels.
    private List<GridElement> _startPoints = new List<GridElement>();
    private GoblinTimer _goblinTimer;
    public List<GridElement> startedRoadblockLines;
    private float _timer;
    private bool _timerActive;

    public delegate void TileNotification();
    public event TileNotification EmptyChanged;

    // Temporary holder for calculating stars and time and score.
    private CompletionData _tempData;
    private bool _lifeTaken;
    public int lastTime;
    private bool _soundStarted;

    // Pitch step added for each completed point.
    public float pitchJump = 1.0f;

    // Holding class for end points.
    public struct EndPoint
    {
        public GridElement element;
        public int id;
    }

    private struct TileFilled
    {
        public int filled;
        public int required;
    }

    /// <summary>
    /// Lazily found with FindObjectOfType on first access and cached; returns null when no Puzzle
    /// is in the scene.
    /// </summary>
    public static Puzzle Instance
    {
        get
        {
            if (_instance != null) return _instance;
            _instance = FindObjectOfType(typeof (Puzzle)) as Puzzle;
            return _instance;
        }
    }

    // For access to the highest sprite id in the grid by gamestate, for intro.
    public int HighestSpriteId { get; set; }
    public int HighestSpriteLineId { get; set; }

    // How many points there are required to solve and how many they actually have.
    public int RequiredPoints { get; set; }
    public int CompletedPoints { get; set; }

    // Turns management.
    public int AllowedTurns { get; set; }

    // Gameplay activity control.
    public bool PuzzleActive { get; set; }

    // The target achieved time for this complexity of puzzle.
    public float TargetTime { get; set; }
    public float TimePenalty { get; set; }

    // When the game is over for this round.
    public bool GameFinished { get; set; }
    public int TimeLimit { get; set; }

    public bool IsTimed
    {
        get { return TimeLimit > 0; }
    }

    public int[] ScoreThresholds { get; set; }
    public bool continueToScore { get; set; }
    public bool TuteLevel { get; set; }
    public int Bridges { get; set; }

    public bool IsQuickPlay { get; set; }

    public void TriggerEmptyChanged()
    {
        if (EmptyChanged != null)
            EmptyChanged();
    }

    private void Update()
    {
        if (_timerActive)
            _timer += Time.deltaTime;

        UpdateTimer();
        if (GameFinished)
            if (Input.GetMouseButtonDown(0))
                continueToScore = true;
    }

    private void OnDestroy()
    {
        if (AudioPool.Instance)
            AudioPool.Instance.ClearLineEffects();
    }

    // Initialize the puzzle with a required input amount of objects to complete, and turns we are allowed to take to complete the levle.
    public void InitPuzzle(PuzzleData puzzleData, int requiredPoints, int turns, int gridSize, bool isTuteLevel, int timeLimit = -1, bool isQuickPlay = false)
    {
        _puzzleData = puzzleData;
        _gameState = UserInterface.System.StateMachine.State as GameState;
        // Everything below, including star thresholds and the goblin timer, needs a GameState, so
        // outside one the puzzle is left unset.
        if (_gameState == null) return;

        AudioPool.Instance.StopAllSounds();
        IsQuickPlay = isQuickPlay;

        // Sets tile counters and progress for puzzle completion tracking.
        _completedSquares = 0;

        RequiredPoints = requiredPoints;
        // The moves boost adds 20 percent, rounded: 10 turns become 12, 7 become 8 (8.4 rounds
        // down).
        AllowedTurns = ParseModule.GameStateController.GameState.MovesBoost == 1 ? Mathf.RoundToInt(turns * 1.2f) : turns;
        // Kept so CalculatePuzzleScore can derive moves used as _startingTurns (with any moves
        // bought) minus the remaining AllowedTurns.
        _startingTurns = AllowedTurns;
        TimeLimit = timeLimit;
        CompletedPoints = 0;
        _starRating = 0;
        _timer = 0;

        PuzzleActive = false; // Restricted until animal showcase is done, or tapped past.
        _tempData = new CompletionData();

        // Must run before SetScoreThresholds and scoring, since it also sets _hintPenalty for the
        // grid size.
        TargetTime = SetTargetTime(gridSize);

        isSizingBackground = true;
        backgroundResolutionCheck = true;

        ScoreThresholds = SetScoreThresholds(gridSize);
        if (_gameState != null)
            _gameState.SetStarThresholds(ScoreThresholds);
        GameFinished = false;


        if (!isQuickPlay)
            StartCoroutine(CheckIntroStatus());

        // Get the manipulator for basic sound pitch data.
        float convertedRequiredPoints = requiredPoints;
        // Spreads half an octave of pitch across all points: with 5 required points each
        // completion raises pitch by 0.1. A requiredPoints of zero divides by zero, giving
        // infinity rather than an exception.
        pitchJump = 0.5f / convertedRequiredPoints;

        TuteLevel = isTuteLevel;
        _hintsUsed = 0;

        // Needs TimeLimit and RequiredPoints already set, because the goblin timer is initialised
        // from them.
        CheckGoblinTimer();

        if (isQuickPlay)
        {
            UpdateQuickPlayText();
            quickPlayViewedPuzzle = true;
        }

        UpdateMovesText();
    }

    private void UpdateQuickPlayText()
    {
        _movesUsed = 0;
        var pack = QuickplayMediator.TranslatePackIndex(_gameState.LevelData.map, _gameState.LevelData.quest);
        _bestMoves = ParseModule.GameStateController.GetQpMovesCount(pack, _gameState.LevelData.level);
        StartCoroutine(DelayTextUpdate());
    }

    /// <summary>
    /// Waits a frame end so this label write lands after the rest of the UI for the level has set
    /// up.
    /// </summary>
    private IEnumerator DelayTextUpdate()
    {
        yield return new WaitForEndOfFrame();
        _gameState.UpdateMovesText(AllowedTurns.ToString());
    }

    /// <summary>
    /// Returns the fill percentages for one and two stars; roadblock and quick play use 100 for
    /// both, so only a full fill counts there.
    /// </summary>
    private int[] SetScoreThresholds(int gridSize)
    {
        if (_gameState.IsRoadblock() || IsQuickPlay)
            return new[] {100, 100};

        // Objective target for how much of the screen is filled.
        switch (gridSize)
        {
            case (9*9):
                return new[] { 50, 75 };
            case (8*8):
                return new[] { 60, 80 };
            case (7*7):
                return new[] { 65, 80 };
            case (6*6):
                return new[] { 70, 85 };
            case (5*5):
                return new[] { 70, 90 };
            case (4*4):
                return new[] { 70, 90 };
            default:
                return new[] { 60, 80 };
        }
    }

    // Goals are the target time you can complete the puzzle, and the target turns for the puzzle.
    private int SetTargetTime(int gridSize)
    {
        switch (gridSize)
        {
            // 12 seconds. Faster than Cube One, and Pyramid Cube.
            case (9 * 9):
                _hintPenalty = 1.5f;
                return 12;

            // About 15 seconds on average. Still faster than cube four and cube five since they have more bridges.
            case (8 * 8):
                _hintPenalty = 1.4f;
                return 15;

            // About 20 Seconds.
            case (7 * 7):
                _hintPenalty = 1f;
                return 20;

            case (6 * 6):
                _hintPenalty = 0.8f;
                return 25;

            case (5 * 5):
                _hintPenalty = .7f;
                return 30;

            case (4 * 4):
                _hintPenalty = .6f;
                return 30;
            default:
                return 40;
        }
    }
    // Target picking up length of time.
    private float GetPickupTime(int gridSize)
    {
        switch (gridSize)
        {
            case (9 * 9):
                return 8;

            case (8 * 8):
                return 8;

            case (7 * 7):
                return 8;
            case (6 * 6):

                return 7;
            case (5 * 5):
                return 5;
            case (4 * 4):
                return 5;
            default:
                return 10;
        }
    }

    // This starts the puzzle past the introductions of animals, and starting checker states.
    public void StartPuzzle()
    {
        PuzzleActive = true;
        _timerActive = true;
        if (_gameState != null)
        {
            var gameControl = _gameState.GetControl<GameControl>();
            if (gameControl != null)
                gameControl.StartGameTriggered();
        }
        // Only take the life the first time.
        if (!IsQuickPlay)
        {
            AnalyticsEventHandler.levelAttempted.FireEvent(GridLoader.levelLoaded+1);
       
            // StartPuzzle can run again on the same attempt, for example through
            // EnforceTimePenalty, so the life is only taken once.
            if (!_lifeTaken)
            {
                LifeTracker.Instance.TakeLife(1);
                _lifeTaken = true;
            }

            if ( _goblinTimer != null && _gameState.IsRoadblock())
                _goblinTimer.StartGoblinTimer();
            
            if (!_gameState.IsRoadblock())
                ParseModule.GameStateController.UpdateLevelAttempts(_gameState.LevelData, null);
        }
        else
        {
            quickPlayViewedPuzzle = false;
            if (ParseModule.GameStateController.GetQpAttemptsCount(QuickplayMediator.TranslatePackIndex(_gameState.LevelData.map, _gameState.LevelData.quest), _gameState.LevelData.level) == 0)
            {
                AnalyticsEventHandler.quickPlayInitialLevelAttempt.FireEvent(_gameState.LevelData.quest, _gameState.LevelData.level);
            }
            ParseModule.GameStateController.UpdateQpAttempts(QuickplayMediator.TranslatePackIndex(_gameState.LevelData.map, _gameState.LevelData.quest), _gameState.LevelData.level, null);
            AnalyticsEventHandler.quickPlayReportLevelSize.FireEvent(Grid.GridSize.x);
        }
    }

    /// <summary>
    /// Despite the name, returns the filled fraction of empty-type tiles (0 to 1) and caches it in
    /// _completedSquares for star rating. A grid with no empty tiles divides zero by zero and gives
    /// NaN.
    /// </summary>
    public float GetEmptyAmount()
    {
        var grid = Grid.GridSize;
        var count = 0;
        var filledCount = 0;
        for (var x = 0; x < grid.x; x++)
        {
            for (var y = 0; y < grid.y; y++)
            {
                var element = Grid.Get(x, y).node;
                // Exact type match: subclasses of GridEmptyElement are not counted as fillable
                // here.
                if (element.GetType() != typeof(GridEmptyElement)) continue;
                count++;
                var nodeEle = element as GridEmptyElement;
                if (nodeEle != null && nodeEle.CompletedElement)
                    filledCount++;
            }
        }

        _completedSquares = filledCount/(float)count;
        return filledCount/(float)count;
    }

    /// <summary>
    /// Same count as GetEmptyAmount, returned as raw numbers for CompletionData.
    /// </summary>
    private TileFilled GetTileFillData()
    {
        var grid = Grid.GridSize;
        var count = 0;
        var filledCount = 0;
        for (var x = 0; x < grid.x; x++)
        {
            for (var y = 0; y < grid.y; y++)
            {
                var element = Grid.Get(x, y).node;
                if (element.GetType() != typeof(GridEmptyElement)) continue;
                count++;
                var nodeEle = element as GridEmptyElement;
                if (nodeEle != null && nodeEle.CompletedElement)
                    filledCount++;
            }
        }

        return new TileFilled() {filled = filledCount, required = count};
    }

    // Used in roadblock flows, to allow for a timer start from first point.
    public void HaltGoblinTimer()
    {
        if (_goblinTimer != null)
            _goblinTimer.gameFinished = true;
    }

    /// <summary>
    /// Runs every frame; the label only changes when the floored remaining seconds change. At 75
    /// seconds left it shows "1:15", at 5 seconds "0:05".
    /// </summary>
    private void UpdateTimer()
    {
        if (_gameState != null && IsTimed)
        {
            // Sets up the timer label.
            var curT = Mathf.FloorToInt(TimeLimit - _timer);
            // The countdown clip starts once, when three whole seconds remain.
            if (curT == 3 && !_soundStarted)
            {
                _countdownSource = AudioPool.Instance.PlaySound(Audio.GetClip("goblinCountDown"));
                _soundStarted = true;
            }
            // After lastTime reaches zero this returns early every frame, so the loss below fires
            // at most once.
            if (curT == lastTime || curT < 0) return;

            // Creates the correct MM:SS format.
            var secString = (curT%60) + "";
            if (secString.Length == 1)
                secString = "0" + secString;
            var labelString = string.Format("{0}:{1}", (curT/60), secString);
            lastTime = curT;

            // Assumes a goblin timer exists whenever TimeLimit is positive.
            if (curT <= 0 && !_goblinTimer.gameFinished)
            {
                _goblinTimer.gameFinished = true;
                _goblinTimer.StopGoblinCoroutine();

                AudioPool.Instance.StopGrowLoop();
                Lose();
            }


            _gameState.UpdateMovesText(labelString);
        }
    }

    public bool GetTimerActive()
    {
        return _timerActive;
    }

    // Ensures the grid rotations are locked until everything has been introduced to the player, and the grid is positioned and sized correctly.
    private IEnumerator CheckIntroStatus()
    {
        GridInput.Instance.StopInput(true);
        yield return null;

        // Shows the introduction if it already has not been shown yet.
        while (isSizingBackground && backgroundResolutionCheck)
            yield return null;
        yield return null;

        // Check to see if an animal has already been shown.
        var animalIntro = -1;

        // An intro plays only when this grid's highest sprite id equals the count of animals
        // already introduced, so each animal is shown once, in order. Timed levels skip it.
        if (!IsTimed && HighestSpriteId == ParseModule.GameStateController.GameState.IntroducedAnimals)
        {
            animalIntro = HighestSpriteLineId;
            ParseModule.GameStateController.GameState.IntroducedAnimals++;
            ParseModule.UserController.Save(null, false, false);
            LegendStorage.TriggerSeen();
        }

        if (animalIntro != -1)
        {
            introductionHandler.ShowcaseAnimal(animalIntro, HighestSpriteId);
        }
        else
        {
            GridInput.Instance.StopInput(false);
            if (!string.IsNullOrEmpty(_puzzleData.isTutorial))
                CheckTutorialMisc();
        }
    }

    public void SimulateTurnHelp()
    {
        // Lines are already drawn, we just need to complete it and perform
        // those tasks automatically.
        GridInput.Instance.SimulateEndMouse();
        CompletedTurn();
        GridInput.Instance.gridCursor.EndMouseCursor();
    }

    // Based on completion, trigger the level ending and then score sequence or continue play.
    private IEnumerator CheckCompletion()
    {
        // Threshold 0 is the one-star fill percentage; 60 means the filled fraction must reach
        // 0.6.
        if (GetEmptyAmount() < ScoreThresholds[0] * 0.01 && RequiredPoints == CompletedPoints)
        {
            // Handle non-filling
            var state = UserInterface.System.StateMachine.State as GameState;
            if (!IsQuickPlay)
            {
                if (state != null)
                    state.ShowFillError(true);
            }
            else
            {
                _gameState.DisplayQuickplayError();
            }
        }
        else if (RequiredPoints == CompletedPoints && PuzzleActive)
        {
            AudioPool.Instance.StopGrowLoop();
            AudioPool.Instance.PlaySound(Audio.GetClip("puzzleComplete"));
            GridInput.Instance.StopInput(true);

            // Counts the turn for a line still held down when the puzzle completes, since the
            // normal mouse-up path will not run once input stops.
            if (GridInput.Instance.touchDown)
                CompletedTurn();

            if (!IsQuickPlay)
            {
                if (_countdownSource != null)
                    _countdownSource.Stop();

                if (_gameState.IsRoadblock() && _goblinTimer != null)
                {
                    _goblinTimer.GoblinFall();
                    _goblinTimer.StopGoblinCoroutine();
                }
            }



            PuzzleActive = false;
            _timerActive = false;
            GameFinished = true;
            continueToScore = false;

            if (!TuteLevel)
                AchievementTriggers.UnlockQuickThinking(_timer);
            AchievementTriggers.UnlockCrossyRoad();

            var state = UserInterface.System.StateMachine.State as GameState;
            if (state != null)
                state.ShowTapToContinue(true);
            if (!_gameState.IsRoadblock())
                UpdateMovesText();

            // Must run before the quick play remap below, because it sets _starRating.
            var score = CalculatePuzzleScore();
            if (IsQuickPlay)
            {
                // In quick play a full fill earns 2 stars only when moves used equal the number of
                // points, meaning one move per line, and 1 star otherwise. Less than a full fill
                // earns 0.
                if (_starRating == 3 && GetMovesUsed() == RequiredPoints)
                {
                    _starRating = 2;
                }
                else if (_starRating == 3)
                {
                    _starRating = 1;
                }
                else
                {
                    _starRating = 0;
                }
                
            }
            
            TileFilled fillData = GetTileFillData();
            var data = new CompletionData()
            {
                score = score,
                usedMoves = GetMovesUsed(),
                timeTaken = _timer,
                stars = _starRating,
                tilesFilled = fillData.filled,
                tilesRequired = fillData.required,
                previousStarTotal = ParseModule.GameStateController.RetrieveUserTotalStarCount()
            };
            _tempData = data;
            
            if (IsQuickPlay)
            {
                var packIndex = QuickplayMediator.TranslatePackIndex(_gameState.LevelData.map, _gameState.LevelData.quest);
                ParseModule.GameStateController.UpdateQpStarCount(packIndex, _gameState.LevelData.level, _starRating, null);
                ParseModule.GameStateController.UpdateQpMovesCount(packIndex, _gameState.LevelData.level, GetMovesUsed(), null);
                AnalyticsEventHandler.quickPlayLevelFinish.FireEvent(packIndex, _gameState.LevelData.level, _starRating);
                
                if (ParseModule.GameStateController.GetQpAttemptsCount(packIndex, _gameState.LevelData.level) == 1)  // This attempt is their first.
                {
                    AnalyticsEventHandler.quickPlayInitialLevelComplete.FireEvent(packIndex, _gameState.LevelData.level);
                }
            }

            // Waits for walking animals, then for the line's animation to play out; a tap sets
            // continueToScore and skips both.
            while (GridPathObjects.Instance.CheckAnyWalking())
            {
                if (continueToScore) break;
                yield return null;
                }
            if (!continueToScore)
            {
                float animationLength =
                    GridPathObjects.Instance.PlayAnimationLength(GridInput.Instance.activeLineId);
                float degradeRate = 1.0f/animationLength;

                float i = 0.0f;
                while (i < 1)
                {
                    i += Time.deltaTime*degradeRate;	// Increment over time
                    if (continueToScore) break;
                    yield return null;
                }
            }

            if (state != null)
                state.ShowTapToContinue(false);
            WinLevel();
        }
        else
        {
            // The first point plays at pitch 1.0 and each later one steps up by pitchJump.
            AudioPool.Instance.PlaySound(Audio.GetClip("star1"), 1.0f + (pitchJump* (CompletedPoints -1)));
        }
    }

    // Extra turns for playing later, until you fail
    public void AddMovesContinue(int amount = 5)
    {
        AllowedTurns += amount;
        _startingTurns += amount;
        UpdateMovesText();
        GridInput.Instance.StopInput(false);
        _timerActive = true;

        AnalyticsEventHandler.virtualPurchase.FireEvent("Buy More Moves");
    }

    public void PointDisconnected(int id)
    {
        CompletedPoints--;
        var state = UserInterface.System.StateMachine.State as GameState;
        if (state != null)
            state.ShowFillError(false);
    }

    // Handle all win logic, asynchronous view reveals.
    public void WinLevel()
    {
        if (!_gameState.IsRoadblock() && !IsQuickPlay)
        {
            // Stars are read before _gameState.Win, so they still hold the previous best; first
            // completions and improvements are reported against it.
            var attempts = ParseModule.GameStateController.GameState.Attempts[_gameState.LevelData.map][_gameState.LevelData.quest][_gameState.LevelData.level];
            var stars = 0;
            if (ParseModule.GameStateController.RetrieveUserStarCount(_gameState.LevelData) > 0)
                stars = ParseModule.GameStateController.GameState.Stars[_gameState.LevelData.map][_gameState.LevelData.quest][_gameState.LevelData.level];
            if (stars == 0)
            {
                AnalyticsEventHandler.initialComplete.FireEvent((GridLoader.levelLoaded + 1));
                AnalyticsEventHandler.newStarRating.FireEvent(_tempData.stars, attempts, (GridLoader.levelLoaded + 1));

                if (_tempData.stars == 3)
                {
                    AchievementTriggers.ProgressThreeStarsEarned();
                }
            }
            else if (stars < _tempData.stars)
            {
                AnalyticsEventHandler.newStarRating.FireEvent(_tempData.stars, attempts, (GridLoader.levelLoaded + 1));
                if (_tempData.stars == 3)
                {
                    AchievementTriggers.ProgressThreeStarsEarned();
                }
            }
        }
        LevelAnalytics.SaveLevelComplete(GridLoader.levelLoaded + 1, _tempData.timeTaken, _tempData.score, _tempData.usedMoves, _tempData.stars);
        _gameState.Win(_tempData);
    }

    public void CompletePath()
    {
        // Store info about activity line.
        var activeLine = GridInput.Instance.activeLineId;
        CompletedPoints++;

        // Tell gamestate our current line is finished
        _gameState.LineCompleted();

        // Checks for level end.

        StartCoroutine(CheckCompletion());


        if (!IsQuickPlay && _goblinTimer != null && _gameState.IsRoadblock() && PuzzleActive)
        {
            // Finishing the same line again does not reset the goblin timer; only a different line
            // does.
            if (_lastConnectedPoint != activeLine)
            {
                _lastConnectedPoint = activeLine;
                // Timer is only adjusted based on incrementing id lines being finished.
                _goblinTimer.ResetGoblinTimer();
            }
        }
    }

    /// <summary>
    /// Called once per drawn move. Timed and quick play levels do not spend AllowedTurns; the
    /// running-out check is skipped once every point is linked.
    /// </summary>
    public void CompletedTurn()
    {
        UpdateUsedMoves();
        
        if (!IsTimed && !IsQuickPlay)
            AllowedTurns--;

        if (RequiredPoints != CompletedPoints)
        {
            UpdateMovesText();
            CheckTurns();
        }
    }

    public void UpdateUsedMoves()
    {
        _movesUsed++;
        UpdateMovesText();
    }

    public void ResetQuickPlayUsedMoves()
    {
        _movesUsed = 0;
        UpdateMovesText();
    }

    public int GetMovesUsed()
    {
        return _movesUsed;
    }

    public int GetBestMoves()
    {
        return _bestMoves;
    }

    public bool CheckTurns()
    {
        // Ends the game if and when all turns are used up, and the level is not solved.
        GridInput.Instance.LockOrientation(false);
        // Exact zero test: a positive AllowedTurns never triggers a loss here.
        if (AllowedTurns == 0 && PuzzleActive && RequiredPoints != CompletedPoints)
        {
            if (_gameState != null)
            {
                GridInput.Instance.StopInput(true);
                _timerActive = false;
            }
            if (_gameState == null)
            {
                Debug.LogError("Not in GameState, but game is being played!");
            }
            else
            {
                Lose();
            }
            return true;
        }
        return false;
    }

    private void Lose()
    {
        LevelAnalytics.SaveFail(GridLoader.levelLoaded+1);
        AnalyticsEventHandler.levelFailed.FireEvent((GridLoader.levelLoaded+1));
        _gameState.Lose();
    }

    /// <summary>
    /// Starts a cooldown of frames plus 5 frames and 0.1 seconds even when it then returns false. A
    /// timer still at zero counts as eligible so the first hint can start the puzzle.
    /// </summary>
    public bool CheckHintEligibility(int frames)
    {
        // Helps to stop spamming when your position doesn't change.
        if (!hintEligable)
            return false;
        
        StartCoroutine(WaitHintLength(frames));
        
        if (PuzzleActive && _timerActive)
            return true;
        if (_timer == 0)
            return true;
        return false;
    }

    // Prevents spamming and timer state jank.
    public bool hintEligable = true;
    private IEnumerator WaitHintLength(int frames)
    {
        hintEligable = false;
        
        int i = 0;
        while (i < frames + 5)
        {
            yield return null;
            i++;
        }

        yield return new WaitForSeconds(0.1f);

        hintEligable = true;
    }

    public void EnforceTimePenalty()
    {
        // If the PZ is not active then it is his first hint.
        if (!PuzzleActive)
            StartPuzzle();
        _hintsUsed++;
        UpdateMovesText();
    }

    public void CheckTutorialMisc()
    {
        var lastLevel = _gameState.LevelData;
        if (_puzzleData.isTutorial == "hint_pop")
        {
            // Point at hint.
            if ((StorageMediator.GetScore(lastLevel.map, lastLevel.quest, lastLevel.level)).score <= 0 &&
                ParseModule.UserController.LocalUser.GameState.Hints == ParseModule.Constants.INITIAL_HINTS)
            {
                UserInterface.System.PopupMachine.Spawn(new TutorialHintPopup(), false);
            }
        }
    }

    // Returns the score at the end of the puzzle, updates local count of used moves.
    public float CalculatePuzzleScore()
    {
        for (var i = 0; i < RequiredPoints; i++)
        {
            _lineLengths.Add(0);
        }

        var grid = Grid.GridSize;

        var lineElements = new List<GridElement>();

        var specialsCount = 0;
        var starCount = (float) 0;
        for (var x = 0; x < grid.x; x++)
        {
            for (var y = 0; y < grid.y; y++)
            {
                var element = Grid.Get(x, y);
                PerformScoringTally(element.node.GetType().ToString(), element);
                lineElements.Add(element);

                if (element.node.GetType() == typeof(GridStartElement) ||
                    element.node.GetType() == typeof(GridEndElement) ||
                    element.node.GetType() == typeof(GridMultiEndElement) ||
                    element.node.GetType() == typeof(GridBridgeElement) ||
                    element.node.GetType() == typeof(GridBlockedElement) ||
                    element.node.GetType() == typeof(GridCollectionElement))
                    specialsCount++;
            }
        }

        for (var i = 0; i < _lineLengths.Count; i++)
        {
            starCount += _lineLengths[i];
        }

        var totalSquares = grid.x*grid.y;
        var totalNonFillable = specialsCount;
        var totalValid = starCount;

        // Uses the fraction cached by the last GetEmptyAmount call, not a fresh count.
        if (_completedSquares >= (ScoreThresholds[0] * .01))
            _starRating = 1;

        if (_completedSquares >= (ScoreThresholds[1] * .01))
            _starRating = 2;

        // Three stars when filled line tiles cover every non-special tile of the whole grid.
        if (totalSquares - totalNonFillable <= totalValid)
            _starRating = 3;

        // Get time related increases.
        var timePenalties = (_timer)+ (_hintsUsed*_hintPenalty +1);
        var timerMod = TargetTime / (timePenalties + 1);

        var rawUsedMoves = (_startingTurns - AllowedTurns);
        usedMoves = rawUsedMoves;

        var movesAboveMinimum = rawUsedMoves - RequiredPoints;
        starCount = (totalValid + RequiredPoints)*timerMod*Grid.GridSize.x;
        // Integer division: 0 extra moves keep the full 200, 1 extra gives 100, 2 extra give 66,
        // and 200 or more extra moves score zero.
        starCount *= 200/System.Math.Max(movesAboveMinimum + 1, 1);
        starCount = Mathf.Round(starCount);

        return starCount;
    }

    // Primitive scoring based on counted elements and their completion status.
    private void PerformScoringTally(string type, GridElement element)
    {
        switch (type)
        {
            case "GridEmptyElement":
            case "GridCollectionElement":
                // A GridCollectionElement only counts if its node is also a GridEmptyElement. The
                // line id indexes _lineLengths and must be below RequiredPoints.
                var emptyElement = element.node as GridEmptyElement;
                if (emptyElement != null && emptyElement.CompletedElement)
                    _lineLengths[element.node.GetCurrentLineID()]++;
                break;
        }
    }

    private void UpdateMovesText()
    {
        if (_gameState != null && !IsTimed)
            _gameState.UpdateMovesText(AllowedTurns.ToString());
    }

    /// <summary>
    /// When several end points share an id, the last in the list is used.
    /// </summary>
    public void HighlightEndPoint(int id)
    {
        GridElement elementToHighlight = null;
        for (var i = 0; i < endPointsList.Count; i++)
        {
            if (endPointsList[i].id == id)
                elementToHighlight = endPointsList[i].element;
        }
        if (elementToHighlight != null)
            StartCoroutine(ContinuedPulse(elementToHighlight));
    }

    // Used when you connect an inner custom start point, and want it to pulse
    // too after.
    public void ShowHome(int id)
    {
        GridElement homeToReveal = null;
        for (var i = 0; i < endPointsList.Count; i++)
        {
            if (endPointsList[i].id == id)
                homeToReveal = endPointsList[i].element;
        }
        if (homeToReveal != null)
        {
            // Plays a shake to give partial strength indication.
            StartCoroutine(HomeJiggle(homeToReveal));
            StartCoroutine(HomePulsate(homeToReveal));
        }
    }

    public GridElement ReturnEndPoint(int id)
    {
        GridElement requestedEndPoint = null;
        for (var i = 0; i < endPointsList.Count; i++)
        {
            if (endPointsList[i].id == id)
                requestedEndPoint = endPointsList[i].element;
        }
            return requestedEndPoint;
    }
    
    // Pulses the blocked out lines to indicate to the player they can return there as needed.
    private IEnumerator ContinuedPulse(GridElement point)
    {
        float animationLength = 4;
        float degradeRate = 1.0f/animationLength;
        
        var i = 0.0f;
        while (GridInput.Instance.touchDown && PuzzleActive)
        {
            StartCoroutine(HomeJiggle(point));
            StartCoroutine(HomePulsate(point));
            while (i < 1)
            {
                i += Time.deltaTime * degradeRate; // Increment over time
                if (!GridInput.Instance.touchDown)
                    break;

                yield return null;
            }
            i = 0;
        }

    }

    /// <summary>
    /// Rocks the tile forward one unit, back two, and forward one, over about 0.14 seconds, then
    /// resets rotation to zero.
    /// </summary>
    private IEnumerator HomeJiggle(GridElement element)
    {
        float animationLength = 0.035f;
        float degradeRate = 1.0f/animationLength;
        var i = 0.0f;

        while (i < 1.0f)
        {
            i += Time.deltaTime * degradeRate;	// Increment over time
            element.transform.localEulerAngles += Vector3.forward*(degradeRate * 0.025f);
            yield return null;
        }
        i = 0;
        while (i < 2)
        {
            i += Time.deltaTime*degradeRate;	// Increment over time
            element.transform.localEulerAngles -= Vector3.forward*(degradeRate*0.025f);

            yield return null;
        }
        i = 0;
        while (i < 1)
        {
            i += Time.deltaTime*degradeRate;	// Increment over time
            element.transform.localEulerAngles += Vector3.forward*(degradeRate * 0.025f);

            yield return null;
        }
        element.transform.localEulerAngles = new Vector3(0,0,0);
    }

    private IEnumerator HomePulsate(GridElement element)
    {
        float result = 0;

        for (var deg = 1.0f; deg < 1.3; deg+= 0.05f)
        {
            result = deg;
            element.transform.localScale = new Vector3(result, result, result);
            yield return new WaitForSeconds(0.01f);
        }

        for (var deg = 1.3f; deg > 1f; deg-= 0.05f)
        {
            result = deg;
            element.transform.localScale = new Vector3(result, result, result);
            yield return new WaitForSeconds(0.01f);
        }
    }

    private void CheckGoblinTimer()
    {
        // Roadblock levels only; the goblin timer gets TimeLimit before the 5-second extension
        // below.
        if (TimeLimit > -1 && _gameState.IsRoadblock())
        {
            _goblinTimer = gameObject.AddComponent<GoblinTimer>();
            _goblinTimer.Init(TimeLimit, RequiredPoints, this);

            _goblinTimer.camerashake = Camera.main.gameObject.AddComponent<CameraShake>();
            _goblinTimer.camerashake.shakeAmount = (0.025f);
            _goblinTimer.camerashake.OverridePosition(new Vector3(0,0,Camera.main.transform.localPosition.z));

            // Since the roadblock goblins grow at the last start tile in the sequence, it gives it an
            // extra 5 seconds to make it more streamlined to the starting tile behaviours.
            if (RequiredPoints == 1)
                TimeLimit += 5;
        }
    }

    public void GetStartPoints()
    {
        var grid = Grid.GridSize;
        for (var x = 0; x < grid.x; x++)
            for (var y = 0; y < grid.y; y++)
            {
                var element = Grid.Get(x, y);
                if (element.node.GetType() == typeof (GridStartElement))
                    _startPoints.Add(element);
            }
    }

    /// <summary>
    /// With a roadblock line in progress, the newest line is pulled back; otherwise 10 percent of
    /// TimeLimit is added to elapsed time, and only while more than 4 seconds are left.
    /// </summary>
    public void IssueRoadblockPenalty()
    {
        if (startedRoadblockLines.Count > 0)
        {
            GridInput.Instance.touchDown = false;
            GridInput.Instance.GoblinBacktrackLine(startedRoadblockLines[0]);
        }
        else if (lastTime > 4)
        {
            var penalty = Mathf.FloorToInt(TimeLimit*0.1f);

            _timer += penalty;
        }
    }
    // Removal of completed lines from the list of tracked lines (For timer penalty tracking)
    public void RemoveCompletedPoint(int id)
    {
         if (!_gameState.IsRoadblock()) return;

         var elementCase = -1;
        for (var i = 0; i < startedRoadblockLines.Count; i++)
        {
            if (startedRoadblockLines[i].node.GetCurrentLineID() == id)
                elementCase = i;
        }
        if (elementCase != -1)
            startedRoadblockLines.RemoveAt(elementCase);
    }

    // Only add uncompleted puzzles.
    public void AddStartPoint()
    {
        if (!_gameState.IsRoadblock()) return;

        for (var i = 0; i < _startPoints.Count; i++)
        {
            if (_startPoints[i].node.GetCurrentLineID() == GridInput.Instance.activeLineId)
                startedRoadblockLines.Insert(0 ,_startPoints[i]);
        }
    }
}
