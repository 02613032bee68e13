/*
 * Spins the object continuously around Direction.
 */
using UnityEngine;

public class Rolling : MonoBehaviour
{
    public float RotationSpeed;
    public Vector3 Direction = Vector3.right;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by targetFrameRate makes RotationSpeed degrees per frame at the target rate: a
        // speed of 2 with a target of 60 turns 120 degrees per second.
        transform.Rotate(Direction, RotationSpeed * Time.deltaTime * Application.targetFrameRate);
    }
}
