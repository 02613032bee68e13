/*
 * Each frame, stretches and turns the player's ball and narrows its trail from the velocity, and
 * does nothing while the player is dead. SkinManager hands it the current skin's trail. The squash
 * and turning modes depend on SkinManager's current skin and on TryNewSkin's trial or rent.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;

public class Squasher : MonoBehaviour
{
	[Range(0.0f, 0.9999f)]
	public float SquashFactor;
	
	public Player TargetPlayer;

	public float VelocityFactor;

	public TrailRenderer trail;
	[HideInInspector] public float StartTrailWidth;

	[Range(0f, 1000f)]
	public float RotationModificator;

	private float _pausedTrailTime;

	void Start()
	{
		if (trail != null)
		{
			StartTrailWidth = trail.startWidth;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (TargetPlayer.IsDead)
		{
			return;
		}
		
		// Only skin 0, with no trial or rented skin, squashes; every other case keeps factor 0 and
		// full scale.
		if(SkinManager.instance.currentSkinID == 0 && !TryNewSkin.instance.IsCustomSkinSelected()) VelocityFactor = 0.035f;
		else VelocityFactor = 0f;
		var velocity = TargetPlayer.Body.Rigidbody.velocity;
		// Sideways speed comes from the player's steering direction and motor speed, not from the
		// rigidbody.
		velocity.x = TargetPlayer.Direction.x * TargetPlayer.motor.DirectionSpeed;
		SquashFactor = velocity.magnitude * VelocityFactor;
		
		if (velocity.Equals(Vector3.zero))
			transform.rotation = Quaternion.identity;
		else
		{
			Vector3 rotVec = Vector3.zero;
			if (SkinManager.instance.IsCurrentSkinRotate() || (TryNewSkin.instance.IsCustomSkinSelected() && SkinManager.instance.IsCurrentSkinRotate(TryNewSkin.state_skin_id)))
			{
				rotVec = Vector3.back * velocity.x * RotationModificator;
			}

			// Skin 0 without a trial skin faces along its velocity. Other skins spin instead: by z
			// speed about the right axis and, when the skin rotates, by x speed about the back
			// axis.
			if (SkinManager.instance.currentSkinID > 0 || TryNewSkin.instance.IsCustomSkinSelected())
			{
				transform.Rotate((Vector3.right* velocity.z * RotationModificator) * Time.deltaTime + rotVec * Time.deltaTime);
			}
			else
			{
				transform.rotation = Quaternion.LookRotation(velocity);
			}
		}

		var targetScale = transform.localScale;
		targetScale.x = targetScale.y = 1f - (SquashFactor / 2f);
		// At speed 20 the factor is 0.7, giving x and y 0.65 and z 1.7.
		targetScale.z = 1f + SquashFactor;
		transform.localScale = targetScale;

		if (trail != null)
		{
			trail.startWidth = StartTrailWidth * (1f - (SquashFactor / 2f));
		}
	}

	public void PauseTrail()
	{
		if(trail!= null)
		{
			// A second call within the 0.1 s finds time at zero and keeps the length saved first.
			if (trail.time > 0)
				_pausedTrailTime = trail.time;
			trail.time = 0;
			// The tween moves time from 0 to 0 and serves only as a 0.1 s timer before the saved
			// length returns.
			trail.DOTime(0f, 0.1f).onComplete+=(() =>
			{
				trail.time = _pausedTrailTime;
			});
		}
	}

	public void Reset()
	{
		// Update rewrites localScale each frame while the player lives, so this tween alone sets
		// scale only after death.
		transform.DOScale(new Vector3(1f, 1f, 1f), 2f);
	}
}
