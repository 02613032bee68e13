/*
 * Shows exactly one of two objects depending on a haptic flag. At Start, hasHaptic returns false,
 * so WithoutHaptic is the one shown.
 */
using UnityEngine;

public class SettingSelector : MonoBehaviour {

	public GameObject WithHaptic;
	public GameObject WithoutHaptic;
	// Use this for initialization
	void Start () {
		SetSettings(hasHaptic());
	}
	
	public void SetSettings(bool state)
	{
		WithHaptic.gameObject.SetActive(state);
		WithoutHaptic.gameObject.SetActive(!state);
	}

	public bool hasHaptic()
	{
		return false;
	}
}
