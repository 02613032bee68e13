/*
 * Shop screen that browses skins 0 to 9 with left and right buttons. Each change refreshes the buy
 * button and cost display, then tells ShopCamera which skin to show. The buy button equips an
 * owned skin or spends money on an unowned one. Skin 9 falls back to an in-app purchase when money
 * is short. An optional rewarded-video button sits beside the buy button, which shifts to make
 * room for it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
public class PopUpShop : MonoBehaviour
{
    public Image BuyButtonImage;
    public Button BuyButton;
    public int currentSkin;
    public ShopCamera Camera;
    public Button leftButton;
    public Button RightButton;
    [Header("Sprites")]
    public Sprite ButtonUse;
    public Sprite ButtonBuy;
    public RawImage IMG;
    public RawImage IMGSkin9;
    public Image CostCrystall;
    [Header("Cost")]
    public Text normalCost;
    public Text skinName;
    public GameObject GameObjectDonationCost;
    [Header("Donation Button")]
    public RectTransform DonationVideoButton;
    /// <summary>
    /// Static, so it is shared across shop instances; the first Awake sets it to four minutes
    /// before now, and the donation button resets it to now.
    /// </summary>
    static System.DateTime _lastShownTime;
    static bool isTimeInitialized;
    void Awake() 
    {
        // Lets an in-app skin purchase refresh the button state.
        IAPManager.instance.onSkinbuy.AddListener(UpdateButtons);
        currentSkin = SkinManager.instance.currentSkinID;
        onChangeSkin();
        if (!isTimeInitialized)
        {
            _lastShownTime = System.DateTime.Now;
            _lastShownTime = _lastShownTime.AddMinutes(-4);
            isTimeInitialized = true;
        }
    }

    private void OnEnable() 
    {
        UpdateButtons();
    }

    public void OnShopOpened()
    {
        // The donation button is shown only while this rewarded-video placement is not capped.
        if(!IronSource.Agent.isRewardedVideoPlacementCapped("50c_bonus_shop"))
        {
            DonationVideoButton.gameObject.SetActive(true);
            DonationVideoButton.GetComponent<OnShowAndClick>().OnShow();
            var pos = BuyButton.GetComponent<RectTransform>().anchoredPosition;
            // Moves the buy button left so it sits beside the donation button; the other paths put
            // it back at x = 0.
            pos.x=-75.8f;
            BuyButton.GetComponent<RectTransform>().anchoredPosition=pos;
            return;
        }

        DonationVideoButton.gameObject.SetActive(false);
            var pos2 = BuyButton.GetComponent<RectTransform>().anchoredPosition;
            pos2.x=0;
            BuyButton.GetComponent<RectTransform>().anchoredPosition=pos2;

        
    }

    public void OnDonationButtonPressed()
    {
        DonationVideoButton.gameObject.SetActive(false);
        _lastShownTime = System.DateTime.Now;
        var pos = BuyButton.GetComponent<RectTransform>().anchoredPosition;
            pos.x=0;
            BuyButton.GetComponent<RectTransform>().anchoredPosition=pos;
    }
    public void OnLeftPressed()
    {
        if (currentSkin > 0)
        {
        currentSkin--;
        }
        onChangeSkin();
    }
    public void OnRightPressed()
    {
        // Nine is the last skin index, and onChangeSkin disables RightButton there.
        if (currentSkin < 9)
        {
        currentSkin++;
        }
        onChangeSkin();
    }
    /// <summary>
    /// For an unowned normal skin, shows its cost and moves the crystal icon for 3- or 4-character
    /// costs (e.g. "500" to -37, "1500" to -43.5). For unowned skin 9, shows the cost only when
    /// affordable, otherwise the donation cost. An owned skin gets the Use sprite and hides all
    /// cost text.
    /// </summary>
    public  void UpdateButtons()
    {
        var skin = ShopManager.instance.requirements[currentSkin];
        skinName.gameObject.SetActive(true);
        if (!ShopManager.instance.IsSkinBuyed(currentSkin))
        {
            skinName.text = "";
        }
        else
        {
            skinName.text = "";
        }

        if(!ShopManager.instance.IsSkinBuyed(currentSkin))
        {
            BuyButtonImage.sprite = ButtonBuy;
            BuyButton.interactable = true;
            if (currentSkin != 9)
            {
                if(!ShopManager.instance.IsSkinBuyed(currentSkin))
                {
                normalCost.gameObject.SetActive(true);
                normalCost.text = ShopManager.instance.GetSkinCostFor(currentSkin).ToString();
                if(normalCost.text.Length == 3)
                {
                    CostCrystall.rectTransform.anchoredPosition = new Vector2(-37,0);
                }
                if(normalCost.text.Length == 4)
                {
                    CostCrystall.rectTransform.anchoredPosition = new Vector2(-43.5f,0);
                }
                GameObjectDonationCost.SetActive(false);
                }
                else
                {
                    normalCost.gameObject.SetActive(false);
                    GameObjectDonationCost.SetActive(false);
                }
                
            }
            else
            {
                int skinCost = ShopManager.instance.GetSkinCostFor(currentSkin);
                if(ShopManager.instance.player.Collector.collected >= skinCost)
                {
                    normalCost.gameObject.SetActive(true);
                    normalCost.text = ShopManager.instance.GetSkinCostFor(currentSkin).ToString();
                    GameObjectDonationCost.SetActive(false);
                    if(normalCost.text.Length > 4)
                    {
                        CostCrystall.rectTransform.anchoredPosition = new Vector2(-50,0);
                    }
                }
                else
                {
                    normalCost.gameObject.SetActive(false);
                    GameObjectDonationCost.SetActive(true);
                }
            }
        }
        else
        {
            BuyButtonImage.sprite = ButtonUse;
            BuyButton.interactable = true;
        }
        // Runs after the branches above and overrides them for owned skins, so the button is
        // disabled only for the skin already in use.
        if (ShopManager.instance.IsSkinBuyed(currentSkin))
        {
        if (!SkinManager.instance.IsSkinSelected(currentSkin))
        {
            BuyButton.interactable = true;
        }
        else
        {
            BuyButton.interactable = false;
        }
        BuyButtonImage.sprite = ButtonUse;
        normalCost.gameObject.SetActive(false);
        skinName.gameObject.SetActive(false);
        GameObjectDonationCost.SetActive(false);
        }
        // IMGSkin9 is updated only while skin 9 is shown, and stays enabled until it is bought.
        if(currentSkin == 9)
        {
            if(ShopManager.instance.IsSkinBuyed(9))
            {
                IMGSkin9.enabled = false;
            }
            else
            {
                IMGSkin9.enabled = true;
            }
        }
    }
    /// <summary>
    /// Disables the arrow buttons at the ends of the 0 to 9 range.
    /// </summary>
    void onChangeSkin()
    {
        RightButton.interactable = currentSkin != 9;
        leftButton.interactable = currentSkin != 0;
        UpdateButtons();
        Camera.OnChangeSkin(currentSkin);
    }
    /// <summary>
    /// The first branch does not change ownership, so at most one of the two branches runs.
    /// ConsumeMoney's result decides whether the skin is granted and equipped.
    /// </summary>
    public void OnBuyPressed()
    {
        if (ShopManager.instance.IsSkinBuyed(currentSkin))
        {
            SkinManager.instance.ChangeSkin(currentSkin);
            TryNewSkin.instance.onChangeSkin();
            BuyButton.interactable = false;
        }
        if(!ShopManager.instance.IsSkinBuyed(currentSkin))
        {
            if(currentSkin != 9)
            {
                if(ShopManager.instance.ConsumeMoney(ShopManager.instance.GetSkinCostFor(currentSkin)))
                {
                    ShopManager.instance.SetSkinBuy(currentSkin);
                    SkinManager.instance.ChangeSkin(currentSkin);
                    TryNewSkin.instance.onChangeSkin();
                    BuyButton.interactable = false;
                }
            }
            else
            {
                bool isBuyed = ShopManager.instance.ConsumeMoney(ShopManager.instance.GetSkinCostFor(currentSkin));
                if(isBuyed)
                {
                    ShopManager.instance.SetSkinBuy(currentSkin);
                    SkinManager.instance.ChangeSkin(currentSkin);
                    TryNewSkin.instance.onChangeSkin();
                    BuyButton.interactable = false;
                }
                else CodelessIAPStoreListener.Instance.InitiatePurchase("jumper.skin.10k");
            }
            
        }
        // Refreshes the buttons after any outcome, including a failed purchase.
        UpdateButtons();
    }
}
