/*
 * Gives a bot a new random Destination inside the arena right away, then again every
 * ChangeDestinationTime seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Player))]
public class BotBehaviour : MonoBehaviour {

	public float ChangeDestinationTime;
	[Header("Runtime")]
	public Vector2 Destination;
	public Player player;

	private void Start() {
		player = GetComponent<Player>();

		StartCoroutine(ChangeDestinationCoroutine());
	}

	private IEnumerator ChangeDestinationCoroutine() {
		while(true) {

			FindDestination();

			yield return new WaitForSeconds(ChangeDestinationTime);
		}
	}

	private void FindDestination() {
		// The arena is looked up on every pick, so a changed radius is used the next time.
		float radius = FindObjectOfType<Arena>().GetRadius();
		Destination = Random.insideUnitCircle * radius;
	}

	private void Update() {

	}
}
