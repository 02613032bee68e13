/*
 * Fits a RectTransform's anchors to the screen's safe area and reapplies them whenever that area
 * changes. When the static SafeAreaTest is set, a fixed rectangle replaces the real safe area.
 */
using UnityEngine;

public class PinToSafeArea : MonoBehaviour
{
    /// <summary>
    /// Starts as an empty rect so the first check differs and the anchors get applied.
    /// </summary>
    Rect lastSafeArea = new Rect(0, 0, 0, 0);
    RectTransform parentRectTransform;

    public static bool SafeAreaTest;

    void Start()
    {
        parentRectTransform = GetComponentInParent<RectTransform>();

        // Applies the anchors right away instead of waiting for the first frame update.
        Update();
    }

    void Update()
    {
        Rect safeArea = Screen.safeArea;

        if (SafeAreaTest)
            safeArea = new Rect(0f, 102f, 1125f, 2202f);

        if (lastSafeArea != safeArea)
            ApplySafeArea();
    }

    void ApplySafeArea()
    {
        Rect safeArea = Screen.safeArea;

        if (SafeAreaTest)
            safeArea = new Rect(0f, 102f, 1125f, 2202f);

        var transform = GetComponent<RectTransform>();

        // Converts pixel coordinates to 0–1 anchors: on a 1000×2000 screen, a safe area at y 100
        // with height 1800 gives anchorMin (0, 0.05) and anchorMax (1, 0.95).
        Vector2 anchorMin = safeArea.position;
        Vector2 anchorMax = safeArea.position + safeArea.size;
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;

        transform.anchorMin = anchorMin;
        transform.anchorMax = anchorMax;

        lastSafeArea = safeArea;
    }
}
