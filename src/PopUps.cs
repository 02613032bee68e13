/*
 * Switches the menu between the title screen and two popups: daily reward and shop. Each Show
 * method first calls ClosePopUps to reset every panel and camera. It then tints the background
 * with half the level camera's background colour at full alpha, hides the title and play button,
 * and shows the close button. UpdateBG restores the win or title screen on close.
 */
using UnityEngine;

public class PopUps : MonoBehaviour
{
    public GameObject BackGround;
    public GameObject TittleSceen;
    public GameObject OverLay;
    public GameObject CloseButton;
    public GameObject MainMenuPlay;
    public PopUpDailyReward DailyReward;
    public PopUpShop Shop;

    public Camera MainCam;
    public Camera ShopCam;
    /// <summary>
    /// Static, so the automatic daily popup is attempted once per app run; the flag is set even
    /// when ShowDailyReward returns early.
    /// </summary>
    static bool _firstTimeShowDailyReward;
    public void ShowDailyRewardFirstTime()
    {
        if(_firstTimeShowDailyReward)
        return;
        ShowDailyReward();
        _firstTimeShowDailyReward = true;
    }
    public void ShowDailyReward()
    {
        ClosePopUps();
        GameManager gm = FindObjectOfType<GameManager>();
        // Returns after ClosePopUps, leaving the title screen shown when reward data is not loaded
        // or the game is not on the title screen.
        if(!DailyRewardManager.IsDataLoaded() || !gm.IsTittleScreen())
        return;
        // Halving also halves alpha, e.g. (0.8,0.4,0.2,1) becomes (0.4,0.2,0.1,0.5), so alpha is
        // set back to 1.
        var color = FindObjectOfType<LevelColors>().MainCamera.backgroundColor / 2f;
        color.a = 1;
        BackGround.GetComponent<UnityEngine.UI.Image>().color = color;
        TittleSceen.SetActive(false);
        OverLay.SetActive(true);
        DailyReward.gameObject.SetActive(true);
        DailyReward.Init(color);
        UpdateBG(true);
        MainMenuPlay.SetActive(false);
        CloseButton.SetActive(true);
    }
    public void ShowShop()
    {
        ClosePopUps();
        var color = FindObjectOfType<LevelColors>().MainCamera.backgroundColor / 2f;
        color.a = 1;
        BackGround.GetComponent<UnityEngine.UI.Image>().color = color;
        Shop.OnShopOpened();
        ShopCam.gameObject.SetActive(true);
        TittleSceen.SetActive(false);
        OverLay.SetActive(true);
        Shop.gameObject.SetActive(true);
        MainMenuPlay.SetActive(false);
        UpdateBG(true);
        CloseButton.SetActive(true);
    }
    public void ClosePopUps()
    {
        MainCam.gameObject.SetActive(true);
        TittleSceen.SetActive(true);
        OverLay.SetActive(true);
        if(DailyReward.gameObject.activeSelf)
        DailyReward.OnClosePressed();
        DailyReward.gameObject.SetActive(false);
        Shop.gameObject.SetActive(false);
        UpdateBG(false);
        CloseButton.SetActive(false);
        MainMenuPlay.SetActive(true);
        ShopCam.gameObject.SetActive(false);
    }
    /// <summary>
    /// true hides both game screens behind the background; false shows the win screen in the Win
    /// state and the title screen otherwise.
    /// </summary>
    public void UpdateBG(bool state)
    {
        BackGround.SetActive(state);
        var gm = FindObjectOfType<GameManager>();
        if(state)
        {
            gm.UI.WinScreen.SetActive(false);
            gm.UI.TitleScreen.SetActive(false);
            return;
        }
        if (gm.CurrentGameState == GameManager.GameState.Win)
        {
            gm.UI.WinScreen.SetActive(true);
            gm.UI.TitleScreen.SetActive(false);
        }
        else
        {
            gm.UI.WinScreen.SetActive(false);
            gm.UI.TitleScreen.SetActive(true);
        }
    }
}
