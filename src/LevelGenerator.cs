/*
 * Maps level numbers to content. RequestNewLevel returns the GameLevel of the first Levels entry
 * that matches the index, either exactly or within an inclusive range, and falls back to
 * otherLevel. GetPreset picks a part preset, cycling through the last RepeatPresets entries once
 * the number passes the end of Presets.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Level Pool", menuName = "Parts", order = 2)]
[System.Serializable]
public class LevelsContainer : ScriptableObject
{
    [SerializeField]
    [HideInInspector]
    public LevelPart[] Parts;
}
public class LevelGenerator : MonoBehaviour
{
    [System.Serializable]
    public class Level
    {
        public int levelMinIndex;
        public int levelMaxIndex;
        public bool hasMinMaxIndex;

        public GameLevel gameLevel;
    }
    
    [System.Serializable]
    public struct LevelPreset
    {
        public int MinParts;
        public int MaxParts;
        public LevelPart[] AvailableParts;
    }

    public Level[] Levels;
    public GameLevel otherLevel;

    public LevelPreset[] Presets;
    public int RepeatPresets;

    public GameLevel RequestNewLevel(int levelIndex)
    {
        GameLevel gameLevel = null;
        foreach (var level in Levels)
        {
            if (!level.hasMinMaxIndex)
            {
                // Without a range, only levelMinIndex is compared, as an exact match.
                if (level.levelMinIndex == levelIndex)
                {
                    gameLevel = level.gameLevel;
                    break;
                }
            }
            else
            {
                if (levelIndex >= level.levelMinIndex && levelIndex <= level.levelMaxIndex)
                {
                    gameLevel = level.gameLevel;
                    break;
                }
            }
        }

        if (gameLevel == null)
        {
            gameLevel = otherLevel;
        }
        
        return gameLevel;
    }
    
    /// <summary>
    /// Level numbers start at 1. With 10 presets and RepeatPresets 3, level 12 gives 12 - 10 = 2, 2
    /// % 3 = 2 and 10 - 3 + 2 = 9, so Presets[8]; 13 gives Presets[9], and 14 gives Presets[7]
    /// again.
    /// </summary>
    public LevelPreset GetPreset(int levelNumber)
    {
        if (levelNumber > Presets.Length)
        {
            levelNumber = levelNumber - Presets.Length;
            levelNumber = levelNumber % RepeatPresets;
            if (levelNumber == 0)
            {
                levelNumber = RepeatPresets;
            }

            levelNumber = Presets.Length - RepeatPresets + levelNumber;
        }

        return Presets[levelNumber - 1];
    }
}
