/*
 * Fills the first ten children's Text labels with skin prices at Start. The panel needs at least
 * ten children, and ShopManager.instance must already be set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollablePanel : MonoBehaviour {

	public RectTransform _rectTransform;
	public float ClampValues;

	public PopUpShop PopUpShop;
    void Start()
	{
		_rectTransform = GetComponent<RectTransform>();
		
		for (int i = 0; i < 10; i++)
		{
			// Child index i is used directly as the skin index, so sibling order must match skin
			// order.
			transform.GetChild(i).GetComponentInChildren<Text>().text = "" + ShopManager.instance.GetSkinCostFor(i);
		}
	}
}
