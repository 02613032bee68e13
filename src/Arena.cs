using UnityEngine;

/// <summary>
/// The round area bots pick their destinations in.
/// </summary>
public class Arena : MonoBehaviour
{
    public float Radius;

    public float GetRadius()
    {
        return Radius;
    }
}
