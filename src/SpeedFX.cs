/*
 * Drives a particle system's emission rate from a rigidbody's speed, full or along Z or Y. Below
 * SpeedThreshold nothing is emitted; above it the rate rises linearly.
 */
using UnityEngine;

public class SpeedFX : MonoBehaviour
{
	public enum RelationType
	{
		Magnitude, Z, Y
	}

	public RelationType speedType;
	public float SpeedThreshold;

	public float RateFactor;
	
	public Rigidbody VelocityTarget;

	private ParticleSystem FX;

	private void Awake()
	{
		FX = GetComponent<ParticleSystem>();

		var FXModule = FX.emission;
		// Zeroed here so nothing is emitted before the first Update.
		FXModule.rateOverTime = new ParticleSystem.MinMaxCurve(0);
	}

	// Update is called once per frame
	void Update()
	{
		var playerSpeed = VelocityTarget.velocity;
		var DirectionSpeed = playerSpeed.magnitude;
		
		if (speedType == RelationType.Z) DirectionSpeed = playerSpeed.z;
		if (speedType == RelationType.Y) DirectionSpeed = playerSpeed.y;
		
		float rate = 0f;
		
		if (DirectionSpeed >= SpeedThreshold)
		{
			// Threshold 10, factor 2 and speed 15 give (15 − 10) × 2 = 10 particles per second.
			rate = (DirectionSpeed - SpeedThreshold) * RateFactor;
		}

		var FXModule = FX.emission;
		FXModule.rateOverTime = new ParticleSystem.MinMaxCurve(rate);
	}
}
