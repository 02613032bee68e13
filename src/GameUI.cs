using UnityEngine;

/// <summary>
/// The screens GameManager switches between, and the level bar and boost rings it feeds.
/// </summary>
public class GameUI : MonoBehaviour
{
    public LevelSystem LevelProgress;
    public BoostUI BoostUI;
    public GameObject TitleScreen;
    public GameObject WinScreen;
    public GameObject GameOverScreen;
}
