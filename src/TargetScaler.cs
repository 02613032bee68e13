using UnityEngine;

using DG.Tweening;

/// <summary>
/// Этот компонент анимирует изменения размера цели.
/// </summary>
public class TargetScaler : MonoBehaviour 
{
	/// <summary>
	/// Время полного цикла: уменьшение и возврат занимают по TimeOfScale / 2.
	/// </summary>
	public float TimeOfScale = 1f;
	/// <summary>
	/// Насколько изменяется размер цели.
	/// </summary>
	public float ScaleModificator = 0.5f;

	private Vector3 _baseScale;
	private PlatformArea[] areas;
	private float[] areasRarius;

	void Awake()
	{
		// The base scale and radii are captured before the first tween changes them.
		_baseScale = transform.localScale;

		areas = gameObject.GetComponents<PlatformArea>();
		areasRarius = new float[areas.Length];

		for (int i = 0; i < areas.Length; i++)
		{
			areasRarius[i] = areas[i].Radius;
		}
	}
	
	void OnEnable()
	{
		// Each return tween calls OnEnable again, so the shrink-and-grow repeats endlessly. At
		// ScaleModificator 0.5 the target pulses down to half size.
		transform.DOScale(_baseScale * this.ScaleModificator, TimeOfScale / 2).onComplete+= (() =>
		{
			transform.DOScale(_baseScale, TimeOfScale / 2).onComplete+=OnEnable;
		});
	}

	void OnDisable()
	{
		// Ends the loop, so enabling again runs one loop and not two.
		transform.DOKill();
	}

	void FixedUpdate()
	{
		for (int i = 0; i < areas.Length; i++)
		{
			// Only scale.x is read, so the tween is assumed uniform. A radius of 2 drops to 1 at
			// half scale.
			areas[i].Radius = areasRarius[i] * (transform.localScale.x / _baseScale.x);
		}
	}
}
