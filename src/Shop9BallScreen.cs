/*
 * Pins a UI element to the on-screen position of a ball, seen through camFrom. It updates only
 * while the ball is in front of the camera along z, and otherwise leaves the element where it last
 * was.
 */
using UnityEngine;

public class Shop9BallScreen : MonoBehaviour {

	public Camera camFrom;
	public GameObject BallToFollow;

	private RectTransform basePos;
	public float OffsetY;
	public float yMod;
	public float OffsetX;
	// Use this for initialization
	void Start () {
		basePos = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		if(BallToFollow.transform.position.z < camFrom.transform.position.z){
			Vector3 pos =  camFrom.WorldToScreenPoint(BallToFollow.transform.position);


			Vector3 posBase = basePos.anchoredPosition;
			posBase.x = pos.x + OffsetX;
			// Only the y axis is divided by yMod. A screen y of 600 with yMod 2 and OffsetY 50
			// gives 350.
			posBase.y = pos.y/yMod + OffsetY;
			basePos.anchoredPosition = posBase;
		}
	}
}
