/*
 * Works out which scoring zone of a platform the player landed in and passes the result on. Awake
 * gathers the PlatformArea components on this object; a collision with a Player measures the
 * horizontal distance from the platform center, picks a zone, then tells the player, an optional
 * effect and the GameManager.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class PlatformBody : MonoBehaviour
{
    public RadialEffect PerfectEffect;

    PlatformArea DefaultArea;

    PlatformArea[] areas;
    PlatformArea normalArea;
    void Awake()
    {
        areas = GetComponents<PlatformArea>();
        foreach (var area in areas)
        {
            // Both a zero-radius zone and a Normal-type zone become the default, so whichever of
            // them comes last in component order wins.
            if (area.Radius == 0) DefaultArea = area;

            if (area.areaType == PlatformArea.AreaType.Normal)
            {
                normalArea = area;
                DefaultArea = area;
            }
        }
        if (DefaultArea == null) Debug.LogWarning("There is no default platform area with radius `0`!");
    }

    private void OnDrawGizmosSelected()
    {
        foreach (var area in GetComponents<PlatformArea>())
        {
            Vector3 origin = transform.position;
            origin.x += area.Radius;
            Vector3 to = origin;
            to.y += 1;

            Gizmos.color = area.RadiusColor;
            Gizmos.DrawLine(origin, to);
        }
    }

    /// <summary>
    /// Picks the smallest positive radius that still covers the distance. With radii 0.5, 1.5 and
    /// 0, a landing at 1.0 gets the 1.5 zone; a landing at 2 falls back to the default zone.
    /// </summary>
    PlatformArea GetLandedArea(float landRadius)
    {
        PlatformArea outArea = null;

        foreach (var area in areas)
        {
            if (landRadius <= area.Radius && area.Radius > 0)
                if (outArea == null || outArea.Radius > area.Radius)
                    outArea = area;
        }

        if (outArea == null) outArea = DefaultArea;

        return outArea;
    }

    void OnCollisionEnter(Collision other)
    {
        var player = other.transform.GetComponentInParent<Player>();

        if (player == null)
            return;

        Vector3 diff = other.transform.position - transform.position;
        // Height is ignored so only the distance across the platform decides the zone.
        diff.y = 0;

        float x = diff.magnitude;

        var area = GetLandedArea(x);

        player.HandlePlatformLanding(area);

        if (PerfectEffect != null)
            if (area.areaType == PlatformArea.AreaType.Perfect)
                PerfectEffect.Show();

        Vector3 pos = other.transform.position;

        Platform platform = GetComponentInParent<Platform>();

        UnityEngine.Object.FindObjectOfType<GameManager>().HandlePlatform(platform, area, pos);
    }
}
