/*
 * Colors a platform's scoring zones from a palette entry, one renderer per zone, and keeps a spawn
 * point for collectables.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
    public Transform CollectableSpawn;

    [Header("Paint areas")]
    public MeshRenderer NormalArea;
    public MeshRenderer GoodArea;
    public MeshRenderer PerfectArea;
    public MeshRenderer SuperPerfectArea;

    public void SetColor(LevelColors.PlatformColor color)
    {
        PaintArea(NormalArea, color.Normal);
        PaintArea(GoodArea, color.Good);
        PaintArea(PerfectArea, color.Perfect);
        PaintArea(SuperPerfectArea, color.SuperPerfect);

        // When the normal zone's renderer has exactly two materials, it gets the normal color on
        // the first and the good color on the second.
        PaintAreaDouble(NormalArea, color.Normal, color.Good);
    }

    void PaintArea(MeshRenderer area, Color color)
    {
        // Missing zones are skipped, so a platform may omit any of them.
        if (area != null)
            area.material.color = color;
    }

    void PaintAreaDouble(MeshRenderer area, Color color, Color good)
    {
        if (area != null && area.materials.Length == 2)
        {
            area.materials[0].color = color;
            area.materials[1].color = good;
        }
    }
}
