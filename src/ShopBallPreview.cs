/*
 * Controls one shop preview ball. Positioning moves the parent object, while the Rigidbody bounces
 * the child. MoveIn and MoveOut set a target that FixedUpdate approaches in fixed steps, with an
 * optional teleport once the target is reached. ImpulseDown pushes a ball that has arrived into
 * the floor, and each physics step of contact pushes it back by half the impulse vector and
 * reports to ShopCamera, which decides when to swap balls.
 */
using UnityEngine;

public class ShopBallPreview : MonoBehaviour
{
    public Rigidbody _rigidbody;
    public Vector3 impulse;
    public ShopCamera cam;

    /// <summary>
    /// Vector3.zero in these two fields means no target or no teleport, so the world origin cannot
    /// be used as either.
    /// </summary>
    private Vector3 MovePosition;
    private Vector3 TeleportPos;

    public GameObject parent;
    private bool _isOnPosition;
    public TrailRenderer trail;

    void Awake()
    {
        parent = transform.parent.gameObject;
    }

    void OnCollisionStay(Collision other)
    {
        // This runs on every physics step of contact, so the camera is notified repeatedly while
        // the ball touches something.
        _rigidbody.AddForce(impulse / 2, ForceMode.VelocityChange);
        cam.OnCurrentBallHit(this);
    }

    public void MoveIn(Vector3 pos)
    {
        var refpos = transform.position;
        // Lifts the ball to height 1.6 and clears its velocity, so it enters without carrying
        // motion from before.
        refpos.y = 1.6f;
        transform.position = refpos;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        MovePosition = pos;
        TeleportPos = Vector3.zero;

        _isOnPosition = false;
    }

    public void MoveOut(Vector3 pos, Vector3 tp)
    {
        MovePosition = pos;
        TeleportPos = tp;
    }

    void FixedUpdate()
    {
        if (MovePosition != Vector3.zero)
        {
            var newPos = parent.transform.position;
            newPos = MoveTo(newPos, MovePosition, .05f);

            parent.transform.position = newPos;

            // Arrival is a distance under 0.01. At 0.05 per axis per step, a target 1 unit away on
            // one axis takes 20 physics steps.
            if (Vector3.Distance(newPos, MovePosition) < .01f)
            {
                if (TeleportPos != Vector3.zero)
                {
                    // The trail is turned off around the jump so the teleport does not leave a
                    // streak across the scene.
                    if (trail != null)
                        trail.enabled = false;
                    parent.transform.position = TeleportPos;
                    if (trail != null)
                        trail.enabled = true;
                }
                _isOnPosition = true;
                TeleportPos = Vector3.zero;

                MovePosition = Vector3.zero;
            }
        }
    }

    public void TpTo(Vector3 pos)
    {
        parent.transform.position = pos;
    }

    public void SetOnPosition()
    {
        _isOnPosition = true;
    }

    public void ImpulseDown()
    {
        // A ball still travelling to its spot ignores the push, so a skin change cannot start
        // until the current ball has arrived.
        if(!_isOnPosition) return;
        
        GetComponent<Rigidbody>().AddForce(Vector3.down*8, ForceMode.Impulse);
    }

    /// <summary>
    /// Each axis moves independently by up to speed, so the path is not a straight line and the
    /// axes can finish at different steps.
    /// </summary>
    Vector3 MoveTo(Vector3 from, Vector3 to, float speed)
    {
        var pos = from;
        
        pos.x = Mathf.MoveTowards(from.x, to.x, speed);
        pos.y = Mathf.MoveTowards(from.y, to.y, speed);
        pos.z = Mathf.MoveTowards(from.z, to.z, speed);

        return pos;
    }
}
