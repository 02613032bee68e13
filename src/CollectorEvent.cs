using UnityEngine;
using DG.Tweening;

/// <summary>
/// A pickup that also adds its value to the bonus-level crystal count shown on the bonus screen.
/// </summary>
public class CollectorEvent : Collectable {
    public override void OnTriggerEnter(Collider other)
    {
        // Runs first, so the base pickup is collected and destroyed before the bonus count goes
        // up. Only a Collector's touch counts, as in the base.
        base.OnTriggerEnter(other);
        if (other.GetComponent<Collector>() != null)
            BonusLevelUI.BonusLevelCrystalCollected+=value;
    }
}
