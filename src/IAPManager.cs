/*
 * Listens to the codeless IAP store for completed purchases. Only the product whose id equals
 * SKIN_10K has an effect: skin 9 is marked as bought in ShopManager, put on through SkinManager,
 * and onSkinbuy is raised. Any other product is ignored.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

/// <summary>
/// Hears the store's purchases: the paid skin 9 is given and put on the ball.
/// </summary>
public class IAPManager : MonoBehaviour
{
    private const string SKIN_10K = "jumper.skin.10k";

    public static IAPManager instance;

    public static bool isADDisabled;

    public UnityEvent onSkinbuy = new UnityEvent();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Every instance subscribes, including a duplicate that was just destroyed, and OnDestroy
        // removes the handler again.
        CodelessIAPStoreListener.Instance.onPurchaseComplete += OnPurchaseComplete;
    }

    void OnDestroy()
    {
        CodelessIAPStoreListener.Instance.onPurchaseComplete -= OnPurchaseComplete;
    }

    public static bool IsAdDisabled()
    {
        return isADDisabled;
    }

    void OnPurchaseComplete(Product product)
    {
        if (product.definition.id != SKIN_10K) return;

        ShopManager.instance.SetSkinBuy(9);
        SkinManager.instance.ChangeSkin(9);
        onSkinbuy.Invoke();
    }
}
