/*
 * Cycles material colors along a gradient over a repeating period of GradientMaxTime seconds, in
 * the editor as well as in play. Each material in the array is shifted along the gradient by
 * GradientOffset times its index.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MaterialColor : MonoBehaviour
{
    private float _gradientTime = 0f;

    public float GradientMaxTime;
    public float GradientOffset;
    public Material[] GradientMaterial;
    public Gradient Gradient;

    [ContextMenu("Clear")]
    public void Clear()
    {
        _gradientTime = 0f;
    }


    void Update()
    {
        // The timer wraps to zero once it passes the period, restarting the gradient.
        _gradientTime += Time.deltaTime;

        if (_gradientTime > GradientMaxTime)
            _gradientTime = 0f;

        int index = 0;
        foreach (var mat in GradientMaterial)
        {
            mat.SetColor("_Color", Gradient.Evaluate(Evaluate(_gradientTime / GradientMaxTime, GradientOffset * index)));
            mat.SetColor("_MKGlowColor", Gradient.Evaluate(Evaluate(_gradientTime / GradientMaxTime, GradientOffset * index)));
            mat.SetColor("_MKGlowTexColor", Gradient.Evaluate(Evaluate(_gradientTime / GradientMaxTime, GradientOffset * index)));
            index++;
        }
    }

    /// <summary>
    /// Adds the offset to a 0–1 position and subtracts 1 once if the sum exceeds 1, e.g. 0.8 + 0.5
    /// gives 0.3.
    /// </summary>
    public float Evaluate(float value, float offset)
    {
        float outValue = value + offset;
        if (outValue > 1.0f)
            outValue--;

        return outValue;
    }
}
