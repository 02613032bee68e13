/*
 * Repeatedly spawns the ball prefab every DropTimeRate seconds at a random point on the XZ plane
 * around the dispenser, parented to it, and scales an optional indicator to match that area.
 */
using UnityEngine;
using System.Collections;


public class BallDispenser : MonoBehaviour {

	[Header("Injections")]
	public GameObject BallPrefab;
	public Transform RadiusScale;

	public float DropTimeRate;
	public float RandomRadius;

	private void Start() {
		StartCoroutine(IterateDropBalls(DropTimeRate));
	}

	private IEnumerator IterateDropBalls(float delay) {
		while(true) {
			yield return new WaitForSeconds(delay);
			DropBall();
		}
	}

	public void DropBall() {
		Vector3 dropPos = transform.position;
		// RandomRadius works as a diameter here. With 4, offsets land within 2 units of the
		// centre, and the indicator is scaled to 4.
		Vector2 randomPosition = Random.insideUnitCircle * (RandomRadius  * 0.5f);
		dropPos.x += randomPosition.x;
		dropPos.z += randomPosition.y;

		Instantiate(BallPrefab, dropPos, Quaternion.identity, this.transform);
	}

	private void Update() {
		if(RadiusScale != null)
			RadiusScale.localScale = Vector3.one * RandomRadius;
	}
}
