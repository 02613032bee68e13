/*
 * A trigger pickup. When a Collector touches it, its value is added, an optional effect is spawned
 * and the pickup destroys itself.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Collectable : MonoBehaviour
{
	public int value = 1;

	public GameObject CollectFX; 

	public virtual void OnTriggerEnter(Collider other)
	{
		Collector collector = other.GetComponent<Collector>();
		if (collector == null)
		{
			return;
		}

		collector.Collect(value);

		if(CollectFX != null) {
			Instantiate(CollectFX, this.transform.position, Quaternion.identity);
		}

		Destroy(gameObject);
	}
}
