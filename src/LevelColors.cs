/*
 * Keeps per-level colour presets and applies them to the scene. Start sets the camera backgrounds,
 * fog and ground material at once, while SoftRepaint fades the cameras toward the current preset
 * over one second with DOTween. GetPreset chooses a preset from LevelNumber. GetPlatformColors
 * turns that preset's platform colours into four gradients, which Level.Repaint hands to each
 * LevelPart to sample by z.
 */
using DG.Tweening;
using UnityEngine;

public class LevelColors : MonoBehaviour
{
    [System.Serializable]
    public struct LevelPreset
    {
        public PlatformColor[] PlatformColors;
        public Color BackgroundColor;
    }

    /// <summary>
    /// One colour per grade; GetPlatformColors builds one gradient per field, in the order Normal,
    /// Good, Perfect, SuperPerfect.
    /// </summary>
    [System.Serializable]
    public struct PlatformColor
    {
        public Color Normal;
        public Color Good;
        public Color Perfect;
        public Color SuperPerfect;
    }

    public LevelPreset[] LevelPresets;

    [HideInInspector]
    public int LevelNumber;

    public Camera MainCamera;
    public Camera ShopCamera;
    public Camera PrevewCamera;

    public Material GroundMaterial;
    public int TEST_PRESET;

    public void Start()
    {
        var background = GetPreset().BackgroundColor;

        var mainColor = background;
        mainColor.a = 1;

        // The shop camera gets half the background brightness and the ground 10% more; alpha is
        // reset to 1 because scaling a Color scales alpha too.
        var shopColor = background / 2;
        shopColor.a = 1;

        MainCamera.backgroundColor = mainColor;
        ShopCamera.backgroundColor = shopColor;
        PrevewCamera.backgroundColor = mainColor;

        RenderSettings.fogColor = mainColor;

        var groundColor = background * 1.1f;
        groundColor.a = 1;
        GroundMaterial.color = groundColor;
    }

    public void SoftRepaint()
    {
        var backgroundColor = GetPreset().BackgroundColor;

        MainCamera.DOColor(backgroundColor, 1);
        // Half brightness with alpha kept at 1, as in Start.
        var shopColor = backgroundColor / 2;
        shopColor.a = 1;
        ShopCamera.DOColor(shopColor, 1);
        PrevewCamera.DOColor(backgroundColor, 1);

        // Fog and ground change at once while the cameras fade.
        RenderSettings.fogColor = backgroundColor;

        var groundColor = backgroundColor * 1.1f;
        groundColor.a = 1;
        GroundMaterial.color = groundColor;
    }

	/// <summary>
	/// Clamps TEST_PRESET into 0–3.
	/// </summary>
	public void CheckPreset()
	{
		if (TEST_PRESET < 0)
		{
			TEST_PRESET = 0;
		}

		if (TEST_PRESET >= 4)
		{
			TEST_PRESET = 3;
		}
	}

    private LevelPreset GetPreset()
    {
        // The % binds before the - 1. With four presets, level numbers 1–3 give indices 0–2, and 4
        // gives -1, which is wrapped to 3; 5 starts over at 0. An empty array makes the % throw.
        int index = LevelNumber % LevelPresets.Length - 1;

		if (index < 0)
		{
			index = LevelPresets.Length - 1;
		}

		return LevelPresets[index];
    }

    private Color GetRandomColor( Color[] colors )
    {
        // An empty array yields white.
        if( colors.Length == 0 ) return Color.white;
        int index = UnityEngine.Random.Range( 0, colors.Length );
        return colors[index];
    }

    private PlatformColor GetRandomColor( PlatformColor[] colors )
    {
        // An empty array yields a default PlatformColor.
        if( colors.Length == 0 ) return new PlatformColor();
        int index = UnityEngine.Random.Range( 0, colors.Length );
        return colors[index];
    }

    public Gradient[] GetPlatformColors()
    {
        var levelPreset = GetPreset();
        var platformColors = levelPreset.PlatformColors;
        var gradients = new Gradient[4];

        // Index i is the type passed to GenerateGradient: 0 Normal, 1 Good, 2 Perfect, 3
        // SuperPerfect.
        for (var i = 0; i < 4; i++)
        {
            gradients[i] = GenerateGradient(platformColors, i);
        }

        return gradients;
    }

    /// <summary>
    /// Builds one gradient with a key for each preset colour, taking the field chosen by type;
    /// every alpha key is 1, so the gradient is opaque.
    /// </summary>
    private Gradient GenerateGradient(PlatformColor[] platformColors, int type)
    {
        Gradient gradient = new Gradient();
        
        var colors = new GradientColorKey[platformColors.Length];
        var alphas = new GradientAlphaKey[platformColors.Length];

        for (int i = 0; i < platformColors.Length; i++)
        {
            colors[i] = new GradientColorKey();
            alphas[i] = new GradientAlphaKey();
            
            // Keys are spaced evenly from 0 to 1, e.g. three colours sit at 0, 0.5 and 1; a lone
            // colour sits at 0.
            float point = platformColors.Length == 1 ? 0 : (float)i / (platformColors.Length - 1);
            colors[i].time = point;
            alphas[i].time = point;
            
            switch (type)
            {
                case 0:
                    colors[i].color = platformColors[i].Normal;
                    alphas[i].alpha = 1f;
                    break;
                case 1:
                    colors[i].color = platformColors[i].Good;
                    alphas[i].alpha = 1f;
                    break;
                case 2:
                    colors[i].color = platformColors[i].Perfect;
                    alphas[i].alpha = 1f;
                    break;
                case 3:
                    colors[i].color = platformColors[i].SuperPerfect;
                    alphas[i].alpha = 1f;
                    break;
            }
        }
        
        gradient.SetKeys(colors, alphas);

        return gradient;
    }
}
