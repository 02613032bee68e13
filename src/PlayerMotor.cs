/*
 * Moves the player's rigidbody every physics step from the steering direction and a forward speed,
 * with optional sideways borders. Movement stops while paused, and landings can change
 * ForwardSpeed through HandleForwardSpeed.
 */
using UnityEngine;

[RequireComponent(typeof(Player))]
public class PlayerMotor : MonoBehaviour
{
    public float ForwardSpeed;

    public float DirectionSpeed;

    [Range(0f, 1f)]
    public float ForwardDirectionDependence;

    Player Player;

    [Header("Borders")]
    public float BonusLevelBorders;
    private float _bordersOffset;
    private bool _isBordersUp;

    bool isPaused;

    void Awake()
    {
        Player = GetComponent<Player>();
    }

    void Start()
    {

    }

    public void SetPause(bool state)
    {
        isPaused = state;
    }

    void FixedUpdate()
    {
        if (isPaused == false)
            UpdateSpeed(Time.fixedDeltaTime);
    }

    void UpdateSpeed(float deltaTime)
    {
        // Clamping keeps diagonal input from moving faster than full input.
        Vector2 direction = Vector2.ClampMagnitude(Player.Direction, 1f);
        Vector3 velocity = new Vector3(direction.x, 0, direction.y);

        velocity *= DirectionSpeed;

        // Steering eats into forward speed: with direction (1, 0), dependence 0.5, DirectionSpeed
        // 4 and ForwardSpeed 10, the velocity is (4, 0, 5).
        float forwardMultiplier = 1f - (direction.magnitude * ForwardDirectionDependence);

        velocity.z += forwardMultiplier * ForwardSpeed;

        Rigidbody body = Player.Body.Rigidbody;

        Vector3 to = body.position + velocity * deltaTime;
        // With borders up, X stays within BonusLevelBorders of the base set in SetUpBorders.
        if (_isBordersUp == true) to.x = Mathf.Clamp(to.x, _bordersOffset - BonusLevelBorders, _bordersOffset + BonusLevelBorders);
        // MovePosition moves the body by position rather than by velocity, so it does not replace
        // the vertical velocity set by PlayerBody.
        body.MovePosition(to);
    }

    public void SetUpBorders(float basePos)
    {
        _isBordersUp = true;
        _bordersOffset = basePos;
    }

    public void HandleForwardSpeed(float forwardImpulse)
    {
        ForwardSpeed = forwardImpulse;
    }

    public void Stop()
    {

    }

    public void ResetBorders()
    {
        _isBordersUp = false;
    }
}
