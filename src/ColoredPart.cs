/*
 * Paints a platform's scoring areas from a LevelColors.PlatformColor, skipping any area left
 * unassigned.
 */
using UnityEngine;

public class ColoredPart : MonoBehaviour
{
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
        // If the normal area has exactly two materials, the first keeps Normal and the second
        // takes Good. With any other count this call changes nothing.
        PaintAreaDouble(NormalArea, color.Normal, color.Good);
    }

    private void PaintArea(MeshRenderer area, Color color)
    {
        if (area != null)
            area.material.color = color;
    }

    private void PaintAreaDouble(MeshRenderer area, Color color, Color good)
    {
        if (area != null && area.materials.Length == 2)
        {
            area.materials[0].color = color;
            area.materials[1].color = good;
        }
    }
}
