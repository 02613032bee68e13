/*
 * Bridges to a native iOS function that opens the store for a product id. The wrapper calls it
 * only on the iPhone player, so other platforms never touch the native symbol.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class storeManager
{
    /// <summary>
    /// __Internal binds to a function linked into the iOS app itself, not to a separate library.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _showStoreWithProduct(string productIdentifier);

    public static void showStoreWithProduct(string productIdentifier)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            _showStoreWithProduct(productIdentifier);
    }
}
