/*
 * Slows game time on request. On entering a trigger it restores normal time when StopSlowMo is
 * set, then raises onCollide for Collector objects only.
 */
using UnityEngine;
using UnityEngine.Events;

public class SlowMotion : MonoBehaviour
{
	public UnityEvent onCollide = new UnityEvent();
	
	public bool StopSlowMo;
	
	private void OnTriggerEnter(Collider other)
	{
		if (StopSlowMo)
		{
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
		}

		if (other.GetComponent<Collector>() == null) return;
		
		onCollide?.Invoke();
	}

	public void SetSlowMo()
	{
		Time.timeScale = 0.35f;
		// Physics steps shrink with the time scale: 0.02 × 0.35 = 0.007 s, so there are as many
		// steps per real second as at full speed.
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
	}
}
