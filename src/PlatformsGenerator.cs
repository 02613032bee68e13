/*
 * Holds spacing settings for generating platforms.
 */
using Random = UnityEngine.Random;
using UnityEngine;

public class PlatformsGenerator : MonoBehaviour
{
    public float VerticalOffset;
    public float VerticalRange;
    public float ForwardOffset;
    public float ForwardRange;
    public float NextSideOffset;
    public float NextSideRange;
    public float SideOffset;
    public float SideRange;

    public int MinNeighbours;
    public int AdditionalNeighbours;

    public int Levels;

    public Vector3 CursorGenerator;

    [Header("Injections")]
    public GameObject PlatformPrefab;
    void Start()
    {

    }

    /// <summary>
    /// Places one platform prefab at CursorGenerator, unrotated, as a child of this object.
    /// </summary>
    void Generate()
    {
        Vector3 pos = CursorGenerator;

        Instantiate(PlatformPrefab, pos, Quaternion.identity, this.transform);
    }

    void Update()
    {

    }
}
