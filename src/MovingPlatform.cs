/*
 * Moves a rigidbody back and forth along X between two offsets from its start position with
 * DOTween, each leg chaining the next in its completion callback.
 */
using DG.Tweening;
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public Rigidbody body;
    public float FromX;
    public float ToX;
    public float duration;
    public AnimationCurve curve;

    private Vector3 startPosition;

    void Start()
    {
        startPosition = body.position;
        var offset = startPosition;
        offset.x += FromX;

        MoveTo();
    }
    void MoveBack()
    {
        var startOffset = FromX;
        Move(startOffset, () => MoveTo());
    }
    void MoveTo()
    {
        var startOffset = ToX;
        Move(startOffset, () => MoveBack());
    }

    /// <summary>
    /// Targets are relative to the X recorded in Start; the tween runs in the fixed update so it
    /// keeps pace with physics.
    /// </summary>
    void Move(float offsetX, TweenCallback callback)
    {
        body.DOMoveX(startPosition.x + offsetX, duration)
        .SetEase(curve)
        .OnComplete(callback)
        .SetUpdate(UpdateType.Fixed);
    }
}
