/*
 * Tilts the ring 45 degrees on x and turns it on z in proportion to how far the player still is
 * from a stop point StopDistance past the ring.
 */
using UnityEngine;

public class RingRotator : MonoBehaviour {

	PlayerBody body;
	GameManager gm;
	public float RotationSpeed;
	public float StopDistance;
	void Start () {

		gm = FindObjectOfType<GameManager>();
		// The player body is cached once, so it must already exist when Start runs.
		body = gm.CurrentPlayer.Body;
	}
	
	void FixedUpdate ()
	{
		// With StartZ 0, ring z 90 and StopDistance 10, the denominator is 100. A body at z 25
		// gives progress 0.75, and a body at or past z 100 gives 0 or less.
		float progress = 1 - (body.transform.position.z - gm.StartZ) / (transform.position.z + StopDistance - gm.StartZ);
		// The lower bound keeps the angle at zero once the body passes the stop point. Values
		// above 1 only occur while the body is behind StartZ.
		progress = Mathf.Clamp(progress, 0f, 100f);
		transform.rotation = Quaternion.Euler(new Vector3(45f, 0, RotationSpeed * progress));

	}
}
