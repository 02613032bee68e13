using UnityEngine;

/// <summary>
/// A hand-made level that LevelGenerator hands out by level index.
/// </summary>
[CreateAssetMenu(fileName = "Game Level", menuName = "Game Level", order = 3)]
public class GameLevel : ScriptableObject
{
}
