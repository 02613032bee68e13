/*
 * Spins this object about Y more as the player is farther from a stop point set beyond it.
 */
using UnityEngine;

public class PlatformRotator : MonoBehaviour
{
    PlayerBody body;
    GameManager gm;

    public float RotationSpeed;
    public float StopDistance;
    void Start()
    {
        gm = Object.FindObjectOfType<GameManager>();
        body = gm.CurrentPlayer.Body;
    }

    private void FixedUpdate()
    {
        // Fraction of the path left: with StartZ 0, this at z 40, StopDistance 10 and the player
        // at z 25, x is 0.5; past z 50 it goes negative and clamps to 0.
        float x = 1 - ((body.transform.position.z - gm.StartZ) / ((transform.position.z + StopDistance) - gm.StartZ));

        x = Mathf.Clamp(x, 0, 100);
        transform.rotation = Quaternion.Euler(new Vector3(0, RotationSpeed * x, 0));
    }
}
