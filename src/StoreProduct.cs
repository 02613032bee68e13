/*
 * Opens a product's store page. On iPhone it goes through storeManager's native call; elsewhere it
 * opens a store link with Application.OpenURL.
 */
using UnityEngine;

public class StoreProduct : MonoBehaviour 
{
    public void ShowBangIO()
    {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			storeManager.showStoreWithProduct("1442294783");
		}
		else
			Application.OpenURL("market://details?id=com.pelraren.bangio");	
    }
}
