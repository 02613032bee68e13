/*
 * Keeps a running total of collected value and raises onCollected after each addition.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class Collector : MonoBehaviour {

	public int collected;
	public UnityBoolEvent onCollected = new UnityBoolEvent();

	[System.Serializable]
	public class UnityBoolEvent : UnityEvent<bool> { }

	public void Collect(int value) {
		collected += value;

		onCollected.Invoke(true);
	}

	/// <summary>
	/// The flag is passed to listeners; CollectorText uses it to decide whether to play its scale
	/// effect.
	/// </summary>
	public void Collect(int value, bool state) {
		collected += value;

		onCollected.Invoke(state);
	}
}
