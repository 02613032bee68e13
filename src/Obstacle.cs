/*
 * Fails the game when any collider belonging to a Player hierarchy hits this object.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    private void OnCollisionEnter(Collision other)
    {
        var player = other.transform.GetComponentInParent<Player>();

        if (player == null)
            return;

        Object.FindObjectOfType<GameManager>().SetFail();
    }
}
