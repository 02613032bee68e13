/*
 * Handles the player rigidbody's vertical motion: landings set a fresh bounce, and each time the
 * body starts falling an extra downward impulse is added. Freeze and Revive switch it between a
 * kinematic, inert state and normal physics.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PlayerBody : MonoBehaviour
{
    public float FallImpulse;
    [Header("Runtime")]
    public Rigidbody Rigidbody;
    /// <summary>
    /// False after Freeze, which stops the fall impulse in FixedUpdate.
    /// </summary>
    bool IsAlive;

    Vector3 prevVelocity;

    bool _markForDead;

    [Header("Other")]
    public float PauseImpulse;
    void Awake()
    {
        Rigidbody = GetComponent<Rigidbody>();
    }

    public void MarkForDead()
    {
        // Shrinks to nothing over half a second, then destroys the object.
        transform.DOScale(Vector3.zero, 0.5f).onComplete += () => { Destroy(gameObject); };
    }

    void Start()
    {
        Rigidbody.velocity = Vector3.zero;
        prevVelocity = Vector3.zero;
        IsAlive = true;

    }

    void FixedUpdate()
    {
        if (!IsAlive) return;

        Vector3 velocity = Rigidbody.velocity;
        // Fires only on the step where vertical velocity turns from rising or level to falling, so
        // the impulse comes once per jump.
        if (prevVelocity.y >= 0 && velocity.y < 0)
        {
            Vector3 impulse = new Vector3(0, -FallImpulse, 0);
            Rigidbody.AddForce(impulse, ForceMode.Impulse);
        }
        prevVelocity = velocity;
    }

    public void HandlePlatform(float forwardImpulse, float bounceImpulse)
    {
        Vector3 velocity = new Vector3(0, bounceImpulse, forwardImpulse);
        // While paused the landing only bounces straight up with PauseImpulse, with no forward
        // push.
        if (GameManager.IsPause) velocity = new Vector3(0, PauseImpulse, 0);

        // Both the normal and the paused velocity are doubled.
        Rigidbody.velocity = velocity * 2;
    }

    public void Freeze()
    {
        Rigidbody.useGravity = false;
        Rigidbody.velocity = Vector3.zero;
        Rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
        Rigidbody.isKinematic = true;
        IsAlive = false;
    }

    public void Revive()
    {
        Rigidbody.isKinematic = false;
        Rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        Rigidbody.useGravity = true;
        IsAlive = true;
    }
}
