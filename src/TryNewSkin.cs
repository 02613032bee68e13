/*
 * Offers the player an unbought skin to try after a run of wins, and handles renting or buying it.
 * Trial state lives in static fields, so it survives scene reloads. A rent is saved in PlayerPrefs
 * with an expiry and restored in Awake, which applies the trial or rented skin through SkinManager
 * and so needs it awake first. Squasher and SkinManager read IsCustomSkinSelected, isRent and
 * state_skin_id to decide how the ball looks and behaves.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TryNewSkin : MonoBehaviour
{
	public const string IS_PLAYER_RENT = "IS_RENT";
	public const string TIME_TILL_PLAYER_RENT = "RENT_TIME_LEFT";
	public const string SKIN_INDEX_PLAYER_RENT = "RENT_SKIN_INDEX";

	public static TryNewSkin instance;

	public static int winsTillShowOffer;
	public static int currentWins;


	public int skinToTry;
	public GameObject UIToShow;
	public Button BuyButton;
	public Transform IngameBallPos;
	
	
	/// <summary>
	/// state is 1 while a skin is being tried and 2 once the end-level offer has shown;
	/// state_skin_id is the skin offered or rented.
	/// </summary>
	public static byte state;
	public static int state_skin_id;
	public Image popUp;
	public Image EndLevelpopUp;


	public bool isRent;
	public DateTime rentTime;
	
	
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
		
		// Because this field is static, the default of 3 is set only while it is zero or less, and
		// later changes carry over.
		if(winsTillShowOffer<=0) winsTillShowOffer = 3;

		// The rent flag and expiry are strings; the expiry holds DateTime ticks written by
		// SetRent. An expired rent is not restored.
		if (PlayerPrefs.GetString(IS_PLAYER_RENT, "0").Equals("1") && new DateTime(long.Parse(PlayerPrefs.GetString(TIME_TILL_PLAYER_RENT, "100"))) > DateTime.Now)
		{
			var Time = long.Parse(PlayerPrefs.GetString(TIME_TILL_PLAYER_RENT, "100"));
			var PlayertRenteSkinID = PlayerPrefs.GetInt(SKIN_INDEX_PLAYER_RENT, 0);
			
			state = 1;
			isRent = true;
			skinToTry = PlayertRenteSkinID;
			state_skin_id = PlayertRenteSkinID;
			
			rentTime = new DateTime(Time);
		}

		// state is static, so a trial begun before a scene reload is applied again here.
		if (state == 1 || (isRent && rentTime > DateTime.Now))
		{
			skinToTry = state_skin_id;
			SkinManager.instance.UpdatePlayerSkin(skinToTry);
		}
	}

	public void ShowPopUP()
	{
		int[] availableSkins = new int[0];

		// Only skins 0–8 can be offered.
		for (int i = 0; i < 9; i++)
		{
			if (!ShopManager.instance.IsSkinBuyed(i))
			{
				Array.Resize(ref availableSkins, availableSkins.Length + 1);
				availableSkins[availableSkins.Length - 1] = i;
			}
		}
		
		// Callers must ensure an unbought skin exists: with none, Range(0, 0) returns 0 and
		// indexing the empty array throws. OnWin checks this through HasUnopenedSkins.
		skinToTry = availableSkins[UnityEngine.Random.Range(0, availableSkins.Length)];
		state_skin_id = skinToTry;
		
		var lvlColors = FindObjectOfType<LevelColors>(); lvlColors.PrevewCamera.gameObject.SetActive(true);
		
		var co = lvlColors.MainCamera.backgroundColor;
		co.a = 1;

		popUp.color = co;

		// The backing panel takes 70% of the camera color: (0.5, 0.2, 1.0) becomes (0.35, 0.14,
		// 0.7), with alpha forced back to 1.
		var colorS = co / 100f * 70f;
		colorS.a = 1;
		popUp.transform.parent.GetComponent<Image>().color = colorS;
		popUp.transform.parent.gameObject.SetActive(true);
		
		for (int i = 0; i < IngameBallPos.childCount; i++)
		{
			Destroy(IngameBallPos.GetChild(i).gameObject);
		}
		// The preview is a quarter-scale copy placed at IngameBallPos; skin 7 is also flipped 180°
		// about x.
		var currentSkinObject = Instantiate(SkinManager.instance.PlayerSkins[state_skin_id]);
		currentSkinObject.transform.SetParent(IngameBallPos);
		currentSkinObject.transform.localScale = currentSkinObject.transform.localScale / 4f;
		currentSkinObject.transform.localPosition = Vector3.zero;
		if(state_skin_id == 7) currentSkinObject.transform.localRotation = Quaternion.Euler(-180f, 0, 0f);
	}

	public void OnWin()
	{
		EnableEndGamePopUp();
		currentWins++;
		// The offer comes after winsTillShowOffer wins, while a skin is left to offer.
		if (currentWins >= winsTillShowOffer && HasUnopenedSkins()) { currentWins = 0; ShowPopUP(); }
	}

	public bool NeedToShowRequest()
	{
		return false;
	}

	public void onChangeSkin()
	{
		if (isRent)
		{
			isRent = false;
			// Switching skins ends a rent and clears its saved flag and expiry.
			PlayerPrefs.SetString(TIME_TILL_PLAYER_RENT, "0");
			PlayerPrefs.SetString(IS_PLAYER_RENT, "0");
		}
	}

	private bool HasUnopenedSkins()
	{
		for (int i = 0; i < 9; i++)
		{
			if (!ShopManager.instance.IsSkinBuyed(i))
			{
				return true;
			}
		}

		return false;
	}

	public void OnTryNewSkinPressed()
	{
		state = 1;
		SkinManager.instance.UpdatePlayerSkin(skinToTry);
	}

	public void EnableEndGamePopUp()
	{
		if (NeedToShowRequest() && state == 1)
		{
			var lvlColors = FindObjectOfType<LevelColors>(); lvlColors.PrevewCamera.gameObject.SetActive(true);
			
			var co = lvlColors.MainCamera.backgroundColor;
			co.a = 1;
				
			EndLevelpopUp.color = co;

			var colorS = co / 100f * 70f;
			colorS.a = 1;
			EndLevelpopUp.transform.parent.GetComponent<Image>().color = colorS;
				
			for (int i = 0; i < IngameBallPos.childCount; i++)
			{
				Destroy(IngameBallPos.GetChild(i).gameObject);
			}

			var currentSkinObject = Instantiate(SkinManager.instance.PlayerSkins[state_skin_id]);
			currentSkinObject.transform.SetParent(IngameBallPos);
			currentSkinObject.transform.localScale = currentSkinObject.transform.localScale / 4f;
			currentSkinObject.transform.localPosition = Vector3.zero;
			if(state_skin_id == 7) currentSkinObject.transform.localRotation = Quaternion.Euler(-180f, 0, 0f);

			// The button shows the cost and is disabled when the coins can't cover it; state 2
			// marks the offer as shown.
			BuyButton.GetComponentInChildren<Text>().text = "buy " + ShopManager.instance.GetSkinCostFor(state_skin_id);

			if (!ShopManager.instance.HasMoney(ShopManager.instance.GetSkinCostFor(state_skin_id)))
			{
				BuyButton.interactable = false;
			}

			UIToShow.SetActive(true);
			state = 2;
		}
	}

	public bool IsCustomSkinSelected()
	{
		return isRent || state == 1;
	}

	public void SetRent()
	{
		isRent = true;
		// A rent lasts one day from now; the ticks string and skin index are what Awake reads
		// back.
		rentTime = DateTime.Now.AddDays(1);
		PlayerPrefs.SetString(TIME_TILL_PLAYER_RENT, rentTime.Ticks.ToString());
		PlayerPrefs.SetString(IS_PLAYER_RENT, "1");
		PlayerPrefs.SetInt(SKIN_INDEX_PLAYER_RENT, state_skin_id);
	}

	public void TryToRent()
	{
		// In the editor the reward callback is called directly with a placement instead of showing
		// an ad.
		if (!Application.isEditor)
		{
			RewardedVideoManager.instance.RequestAd("Rent_skin");
		}
		else
		{
			RewardedVideoManager.instance.RewardedVideoAdRewardedEvent(new IronSourcePlacement("Rent_skin", "Skin_time", 1));
		}
		
		UIToShow.SetActive(false);
	}

	public void TryToBuy()
	{
		// Uses skinToTry; with too few coins nothing changes and the offer stays open.
		if (ShopManager.instance.ConsumeMoney(ShopManager.instance.GetSkinCostFor(skinToTry)))
		{
			UIToShow.SetActive(false);
			ShopManager.instance.SetSkinBuy(skinToTry);
			SkinManager.instance.ChangeSkin(skinToTry);
		}
	}

	public void OnClosePressed()
	{
		// The key is written only on the first call, so later calls measure from that first close.
		if (!PlayerPrefs.HasKey("last_play_time"))
		{
			PlayerPrefs.SetString("last_play_time", DateTime.Now.Ticks.ToString());
		}

		long time = long.Parse(PlayerPrefs.GetString("last_play_time", "1"));

		// new TimeSpan(1) is one tick, so winsTillShowOffer rises by 3 only when the stored time
		// is under one tick old.
		if (DateTime.Now.Ticks - time < new TimeSpan(1).Ticks)
		{
			winsTillShowOffer += 3;
		}
	}

	public void OnLose()
	{
	}
}
