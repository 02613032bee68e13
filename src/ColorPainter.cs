/*
 * Tints every MeshRenderer under this object with one colour, chosen at random in Awake unless
 * IsRandomColor is off.
 */
using UnityEngine;

public class ColorPainter : MonoBehaviour
{
	public bool IsRandomColor = true;
	public Color color = Color.white;

	private void Awake() {
		if(IsRandomColor)
		color = Random.ColorHSV();
	}

	void Start () {
		PaintToColor();
	}

	public void PaintToColor() {
		MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
        foreach(MeshRenderer renderer in renderers)
		{
			renderer.material.color = color;
		}
    }

	private void Update() {
		
	}
}
