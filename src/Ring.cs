/*
 * Scores or fails the run when a Player enters this trigger. A collider counts only if a Player
 * sits on it or on a parent.
 */
using UnityEngine;

public class Ring : MonoBehaviour {

	public bool BaseRing;
	public int Multiplier;

	private void OnTriggerEnter(Collider other)
	{
		var player = other.gameObject.GetComponentInParent <Player>();
		
		if(player == null)
			return;

		var gm = FindObjectOfType<GameManager>();

		// A base ring ends the run and adds no score. Any other ring adds BaseScore times
		// Multiplier, so a BaseScore of 1 and a Multiplier of 3 adds 3.
		if (BaseRing) { gm.SetFail(); return; }
		gm.Score.AddScore(gm.Score.BaseScore * Multiplier);
	}
}
