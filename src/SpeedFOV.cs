/*
 * Widens a camera's field of view as a rigidbody speeds up, using its full speed or just its Z or
 * Y velocity. The result is kept between the camera's starting view and MaximumFov.
 */
using UnityEngine;

public class SpeedFOV : MonoBehaviour
{
	public enum RelationType
	{
		Magnitude, Z, Y
	}

	public RelationType speedType;
	
	public float MaximumFov;

	public float VelocityToFOVModificator;

	public Camera CameraWithDefaultFOV;

	public Rigidbody VelocityTarget;

	private float DefaultFOV;

	// Start is called before the first frame update
	void Start()
	{
		DefaultFOV = CameraWithDefaultFOV.fieldOfView;
	}

	// Update is called once per frame
	void Update()
	{
		var playerSpeed = VelocityTarget.velocity;
		var DirectionSpeed = playerSpeed.magnitude;
		
		if (speedType == RelationType.Z) DirectionSpeed = playerSpeed.z;
		if (speedType == RelationType.Y) DirectionSpeed = playerSpeed.y;
		
		// With default 60, maximum 90, modificator 0.01 and speed 50: 60 + 30 × 0.5 = 75. A
		// negative Z or Y speed clamps back to the default.
		float FOV = DefaultFOV + (MaximumFov - DefaultFOV)  * (VelocityToFOVModificator * DirectionSpeed);
		FOV = Mathf.Clamp(FOV, DefaultFOV, MaximumFov);
		
		CameraWithDefaultFOV.fieldOfView = FOV;
	}
}
