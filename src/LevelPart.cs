/*
 * One chunk of track whose End transform marks where the next chunk is placed. Its SetColor
 * overloads colour every Platform and ColoredPart beneath it. They either sample four gradients at
 * each object's relative z or give all of them one PlatformColor.
 */
using System.Collections.Generic;

using UnityEngine;

public class LevelPart : MonoBehaviour
{
    public Transform End;

    public IEnumerable<Platform> GetPlatforms()
    {
        return GetComponentsInChildren<Platform>();
    }

    public void SetColor(Gradient[] gradients, float startPos, float endPos)
    {
        foreach (Platform platform in GetComponentsInChildren<Platform>())
        {
            // Normalises z against the level span: with startPos 0 and endPos 200, a platform at z
            // 50 samples each gradient at 0.25, so colours shift gradually from the first part to
            // the last.
            float level = (platform.transform.position.z - startPos) / (endPos - startPos);

            LevelColors.PlatformColor color = new LevelColors.PlatformColor();
            color.Normal = gradients[0].Evaluate(level);
            color.Good = gradients[1].Evaluate(level);
            color.Perfect = gradients[2].Evaluate(level);
            color.SuperPerfect = gradients[3].Evaluate(level);

            platform.SetColor(color);
        }

        // ColoredPart objects are sampled the same way, so they take the colours of platforms at
        // the same z.
        foreach (ColoredPart part in GetComponentsInChildren<ColoredPart>())
        {
            float level = (part.transform.position.z - startPos) / (endPos - startPos);

            LevelColors.PlatformColor color = new LevelColors.PlatformColor();
            color.Normal = gradients[0].Evaluate(level);
            color.Good = gradients[1].Evaluate(level);
            color.Perfect = gradients[2].Evaluate(level);
            color.SuperPerfect = gradients[3].Evaluate(level);

            part.SetColor(color);
        }
    }

    /// <summary>
    /// Gives every Platform and ColoredPart below this part the same four colours, whatever their
    /// position.
    /// </summary>
    public void SetColor(LevelColors.PlatformColor color)
    {
        foreach (Platform platform in GetComponentsInChildren<Platform>())
        {
            LevelColors.PlatformColor platformColor = new LevelColors.PlatformColor();
            platformColor.Normal = color.Normal;
            platformColor.Good = color.Good;
            platformColor.Perfect = color.Perfect;
            platformColor.SuperPerfect = color.SuperPerfect;

            platform.SetColor(platformColor);
        }

        foreach (ColoredPart part in GetComponentsInChildren<ColoredPart>())
        {
            LevelColors.PlatformColor platformColor = new LevelColors.PlatformColor();
            platformColor.Normal = color.Normal;
            platformColor.Good = color.Good;
            platformColor.Perfect = color.Perfect;
            platformColor.SuperPerfect = color.SuperPerfect;

            part.SetColor(platformColor);
        }
    }
}
