/*
 * Ties together the player's body, motor and steering input, and counts consecutive perfect
 * landings. Kill and Revive toggle the body's physics and the motor's pause together, clearing the
 * steering direction each time.
 */
using System;
using UnityEngine;

public class Player : MonoBehaviour
{
    [Header("Injections")]
    public PlayerBody Body;
    public Collector Collector;

    [Header("Runtime")]
    public Vector2 Direction;
    public PlayerMotor motor;

    public bool IsDead;

    int _perfectInRow;
    public int PerfectInRowNeed;

    void Awake()
    {
        motor = GetComponent<PlayerMotor>();
    }

    public void Kill()
    {
        Body.Freeze();
        motor.SetPause(true);
        Direction = Vector2.zero;
        IsDead = true;
    }

    public void Revive()
    {
        Body.Revive();
        motor.SetPause(false);
        Direction = Vector2.zero;
        IsDead = false;
    }

    /// <summary>
    /// Returns true on each PerfectInRowNeed-th call in a row and restarts the count; with a need
    /// of 3 the third call returns true. A need of 1 or less returns true every time.
    /// </summary>
    public bool OnPerfectLand()
    {
        _perfectInRow++;
        if (_perfectInRow >= PerfectInRowNeed)
        {
            _perfectInRow = 0;
            return true;
        }
        return false;
    }

    public void ResetPerfectCounter()
    {
        _perfectInRow = 0;
        UnityEngine.Object.FindObjectOfType<GameManager>().UI.BoostUI.TriggerRinds(-1);
    }

    /// <summary>
    /// Forwards the zone's impulses to the body, which sets the bounce velocity.
    /// </summary>
    public void HandlePlatformLanding(PlatformArea landArea)
    {
        Body.HandlePlatform(landArea.ForwardImpulse, landArea.BounceImpulse);
    }
}
