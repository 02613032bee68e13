/*
 * Describes one scoring zone of a platform: its type, the impulses it gives on landing, and its
 * radius.
 */
using UnityEngine;

public class PlatformArea : MonoBehaviour
{
    public enum AreaType
    {
        Normal,
        Good,
        Perfect,
        SuperPerfect
    }

    public AreaType areaType;
    public float ForwardImpulse;
    public float BounceImpulse;

    /// <summary>
    /// Landing distance up to this value counts for the zone; zero marks a fallback zone.
    /// </summary>
    public float Radius;

    [Header("Editor")]
    public Color RadiusColor;
}
