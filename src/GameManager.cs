/*
 * Runs one level through the states Title, Playing, then Fail or Win, and on to revive or the next
 * level. Awake reads the saved level and crystals. Start builds the level (a bonus one when
 * BonusLevelUI.isNextLevelBonus is set), sets the ball above the first platform, then takes its
 * borders and progress span from that ball position, and holds play paused at the title. Update
 * acts only while Playing: it feeds joystick input, updates the progress bar and checks fall and
 * finish. Landings reach HandlePlatform, which scores them and tracks the perfect streak. The
 * static IsPause is shared with other scripts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a level from the title screen to the win or the fail: builds the track, starts play, scores
/// each landing, and switches the screens.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum GameState
    {
        Title,
        Playing,
        Fail,
        Win
    }

    /// <summary>
    /// While true the ball only bounces in place; static so PlayerBody can read it.
    /// </summary>
    public static bool IsPause;

    [Header("Injections")]
    public Player CurrentPlayer;
    public Level level;
    public GameUI UI;
    public ScoreManager Score;
    public SaveData save;
    public Joystick Joystick;
    public PopUps PopUps;
    public BonusLevelUI BonusLevel;

    /// <summary>
    /// How far above a platform the ball is put at the start and on revive.
    /// </summary>
    public float SpawnHeight = 2f;

    [Header("Runtime")]
    public GameState CurrentGameState;
    public float StartZ;
    public float TargetZ;

    private int _levelNumber;
    private int _perfectInRow;

    /// <summary>
    /// Runs before Start, so the level number and collected count are in place before the level is
    /// built.
    /// </summary>
    void Awake()
    {
        _levelNumber = save.GetLevel();
        FindObjectOfType<LevelColors>().LevelNumber = _levelNumber;

        CurrentPlayer.Collector.collected = save.GetCollected();
        // Every collection writes the whole total back to the save. The bool argument is not used.
        CurrentPlayer.Collector.onCollected.AddListener(SaveCollected);
    }

    void Start()
    {
        if (BonusLevelUI.isNextLevelBonus)
        {
            level.SetBonusLevel();
        }
        else
        {
            level.CreateLevel(_levelNumber);
            UI.LevelProgress.SetNormalLevel();
            UI.LevelProgress.SetLevel(_levelNumber);
        }

        // PlaceBall has to come first, because SetBorders and SetTarget both read the ball's
        // position.
        PlaceBall(level.FirstLevelPlatform());
        SetBorders();
        SetTarget();

        IsPause = true;
        CurrentPlayer.motor.SetPause(true);
        CurrentGameState = GameState.Title;
        UI.TitleScreen.SetActive(true);
        BonusLevel.ShowRounds(_levelNumber);

        DailyRewardManager.Load();
        PopUps.ShowDailyRewardFirstTime();
    }

    /// <summary>
    /// The title's play button.
    /// </summary>
    public void Play()
    {
        UI.TitleScreen.SetActive(false);
        IsPause = false;
        CurrentPlayer.motor.SetPause(false);
        CurrentGameState = GameState.Playing;
        level.StartGameplay();
    }

    void Update()
    {
        if (CurrentGameState != GameState.Playing) return;

        CurrentPlayer.Direction = Joystick.Direction;

        Vector3 ball = CurrentPlayer.Body.transform.position;
        // Fraction of the span covered. For example, StartZ 2, TargetZ 102 and the ball at z 52
        // give 0.5.
        UI.LevelProgress.UpdateProgress((ball.z - StartZ) / (TargetZ - StartZ));

        if (level.IsFall(ball))
        {
            SetFail();
        }
        else if (level.IsComplete(ball))
        {
            Win();
        }
    }

    public void HandlePlatform(Platform platform, PlatformArea area, Vector3 position)
    {
        // Recorded even outside Playing, so ContinueGamePlay and revive see the latest platform
        // touched.
        level.LastLandedPlatform = platform;

        if (CurrentGameState != GameState.Playing) return;

        // The score is BaseScore times the multiplier for the landed area type.
        Score.AddScore(Score.BaseScore * Score.GetMultiplier(area.areaType));

        // SuperPerfect lies inside the Perfect ring, so both count for the streak.
        if (area.areaType == PlatformArea.AreaType.Perfect || area.areaType == PlatformArea.AreaType.SuperPerfect)
        {
            // When OnPerfectLand reports true, the streak resets and the rings get -2. Otherwise
            // the streak before this landing is passed and then incremented: the first perfect
            // sends 0, the second sends 1.
            if (CurrentPlayer.OnPerfectLand())
            {
                _perfectInRow = 0;
                UI.BoostUI.TriggerRinds(-2);
            }
            else
            {
                UI.BoostUI.TriggerRinds(_perfectInRow++);
            }
        }
        else
        {
            _perfectInRow = 0;
            CurrentPlayer.ResetPerfectCounter();
        }
    }

    public void SetFail()
    {
        CurrentGameState = GameState.Fail;
        CurrentPlayer.Kill();
        UI.GameOverScreen.SetActive(true);
    }

    public void RevivePlayer()
    {
        // The revive spot is the platform closest to where the ball died, not the last one landed
        // on.
        PlaceBall(level.GetClosestPlatformOnDie(CurrentPlayer.Body.transform.position));
        CurrentPlayer.Revive();
        UI.GameOverScreen.SetActive(false);
        CurrentGameState = GameState.Playing;
    }

    void Win()
    {
        CurrentGameState = GameState.Win;
        // Freezes the body and motor, but IsPause stays false.
        CurrentPlayer.Body.Freeze();
        CurrentPlayer.motor.SetPause(true);

        UI.WinScreen.SetActive(true);
        UI.LevelProgress.Complete();
        Score.UpdateBestScore();
        // A bonus level is played between two regular levels and does not count as one.
        if (!UI.LevelProgress.isBonusedLevel) save.IncreaseLevel();
        BonusLevel.OnLevelEnd(_levelNumber);
        TryNewSkin.instance.OnWin();
    }

    /// <summary>
    /// The next level, or a due bonus level, joins on below the ball, and play goes on.
    /// </summary>
    public void ContinueGamePlay()
    {
        _levelNumber = save.GetLevel();
        FindObjectOfType<LevelColors>().LevelNumber = _levelNumber;

        Vector3 ball = CurrentPlayer.Body.transform.position;
        // Takes x and z from the ball, but height from the last landed platform, so the new track
        // starts level with it.
        Vector3 start = new Vector3(ball.x, level.LastLandedPlatform.transform.position.y, ball.z);

        // Marks older track for removal before the new level is joined on.
        level.MarkOnDestroy(2);
        if (BonusLevelUI.isNextLevelBonus)
        {
            level.CreateBonusLevel(_levelNumber, start);
            UI.LevelProgress.SetBonusLevel();
        }
        else
        {
            level.CreateLevel(_levelNumber, start);
            UI.LevelProgress.SetNormalLevel();
            UI.LevelProgress.SetLevel(_levelNumber);
        }

        SetBorders();
        SetTarget();
        UI.WinScreen.SetActive(false);
        CurrentPlayer.Revive();
        CurrentGameState = GameState.Playing;
    }

    public void RestartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public bool IsTittleScreen()
    {
        return CurrentGameState == GameState.Title;
    }

    void PlaceBall(Platform platform)
    {
        CurrentPlayer.Body.transform.position = platform.transform.position + Vector3.up * SpawnHeight;
    }

    void SetBorders()
    {
        // On a bonus level the borders are set around the ball's current x. Otherwise they are
        // reset.
        if (BonusLevelUI.isNextLevelBonus)
            CurrentPlayer.motor.SetUpBorders(CurrentPlayer.Body.transform.position.x);
        else
            CurrentPlayer.motor.ResetBorders();
    }

    void SetTarget()
    {
        StartZ = CurrentPlayer.Body.transform.position.z;
        // The progress span runs from the ball's z now to the last platform's z.
        TargetZ = level.GetLastPlatform().transform.position.z;
    }

    void SaveCollected(bool needScaleUp)
    {
        save.SetCollectables(CurrentPlayer.Collector.collected);
    }
}
