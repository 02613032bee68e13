/*
 * Shows how many of skins 0–9 are bought. Awake hooks Start to onSkinBuy so the label redraws
 * after each purchase, which needs ShopManager.instance already set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinsCountText : MonoBehaviour
{
	private void Awake()
	{
		ShopManager.instance.onSkinBuy.AddListener(Start);
	}

	private void Start()
	{
		GetComponent<Text>().text = " SKINS \n " + GetSkinsCount() + "/10";
	}

	int GetSkinsCount()
	{
		int count = 0;

		for (int i = 0; i < 10; i++)
		{
			if(ShopManager.instance.IsSkinBuyed(i)) count++;
		}

		return count;
	}
}
