using UnityEngine;
using DG.Tweening;

/// <summary>
/// A pickup that also adds its value to the bonus-level crystal count shown on the bonus screen.
/// </summary>
public class CollectorEvent : Collectable {
    public override void OnTriggerEnter(Collider other)
    {
        // Runs first, so the base pickup is collected and destroyed before the bonus count goes
        // up.
        base.OnTriggerEnter(other);
        BonusLevelUI.BonusLevelCrystalCollected+=value;
    }
}
