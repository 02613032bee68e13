/*
 * Keeps a ball invisible until the player comes within range along z. It then grows in and steps
 * toward the player each physics tick, and shrinks to nothing once the player has reached or
 * passed its z.
 */
using UnityEngine;
using DG.Tweening;

public class BallFollowPlayer : MonoBehaviour
{
    private Vector3 StartPos;
    public float AwakeDistance;
    public float MoveSpeed;
    [Header("Graphics")]
    public Vector3 MovingScale;
    public float scaleIncreaseSpeed;
    private PlayerBody PlayerBody;
    private bool isAwaked;
    private bool isDestroyed;

    void Start()
    {
        PlayerBody = FindObjectOfType<PlayerBody>();
        StartPos = this.transform.position;
        this.transform.localScale = Vector3.zero;
    }

    void FixedUpdate()
    {
        // Example: AwakeDistance 10, ball z 50 and player z 42 give 8, which is under 10, so the
        // ball reacts.
        if ((transform.position.z - PlayerBody.transform.position.z) < AwakeDistance)
        {
            if (PlayerBody.transform.position.z < transform.position.z)
            {
                if(!isAwaked)
                {
                    isAwaked = true;
                    transform.DOScale(MovingScale, scaleIncreaseSpeed);
                }


                transform.LookAt(PlayerBody.transform);
                // Moves MoveSpeed units per physics step, with no time scaling.
                transform.position += (PlayerBody.transform.position - transform.position).normalized * MoveSpeed;
            }
            else
            {
			    if(!isDestroyed)
                {
                    isDestroyed = true;
                    transform.DOScale(Vector3.zero, 0.2f);
                }
            }
        }
    }
}
