/*
 * Animates a slide-out settings panel and stores a haptic toggle. Swtich flips the open state, and
 * Update moves the background and crystal every frame toward the open or closed positions while
 * blending the background color. The haptic flag is static, so other code can read it. It is
 * loaded from PlayerPrefs only when iOS haptic feedback reports support.
 */
using UnityEngine;

using UnityEngine.UI;



public class SettingUI : MonoBehaviour {


	


	public RectTransform bgPos;

	public Image bgImage;

	public Image bgImage2;



	/// <summary>
	/// Static and false by default, so it stays off wherever the support check in Start fails.
	/// </summary>
	public static bool isHapticOn;


	public Image hapticImage;

	[Header("Don't touch pls")]
	public float ClosetState;					
	public float OpenedState;
	private float _OpenedState;

	[Header("Background Color")]
	public Color OpenedColor;

	public Color ClosedColor;

	public float colorChangeSpeed;

	

	[Header("Opening Speed")]

	public float Speed;



	bool State;

	[Header("Haptic Color")]
	public Color HapticOnColor;
	public Color HapticOffColor;

	[Header("Cristall")]

	public RectTransform cristall;

	public float CristalClosedPos;

	public float CristalOpenedPos;

	// Use this for initialization

	void Start () {

		if(iOSHapticFeedback.Instance!=null && hapticImage!=null && iOSHapticFeedback.Instance.IsSupported()){

			// An unset key reads as 1, so haptics default to on.
			isHapticOn = PlayerPrefs.GetInt("settings.Haptic", 1)==1;

			hapticImage.color = isHapticOn? HapticOnColor : HapticOffColor;

		}

	}



	public void Swtich(){

		State = !State;
		_OpenedState = OpenedState;
		if (IAPManager.IsAdDisabled())
		{
			// When ads are disabled the open position moves 48 units lower in x. The value is
			// recomputed on every toggle, so a change made during play is picked up.
			_OpenedState -= 48f;
		}
		

	}



	// Update is called once per frame

	void Update () {



		Vector3 pos = bgPos.anchoredPosition;



		Color bgColor = bgImage.color;



		Vector3 cristalPos = cristall.anchoredPosition;



		if(State){



			// Positions move at Speed units per second. The color below instead moves a fixed
			// fraction colorChangeSpeed of the remaining gap each frame, not scaled by deltaTime.
			pos.x = Mathf.MoveTowards(pos.x, _OpenedState, Speed*Time.deltaTime);



			bgColor = Color.Lerp(bgColor, OpenedColor, colorChangeSpeed);

			cristalPos.x = Mathf.MoveTowards(cristalPos.x, CristalOpenedPos, Speed* Time.deltaTime);



		}else{

			pos.x = Mathf.MoveTowards(pos.x, ClosetState,   Speed*Time.deltaTime);

			bgColor = Color.Lerp(bgColor, ClosedColor, colorChangeSpeed);

			cristalPos.x = Mathf.MoveTowards(cristalPos.x, CristalClosedPos, Speed* Time.deltaTime);



		}

		bgImage.color = bgColor;
		
		// Both background images share one color, taken from bgImage.
		bgImage2.color = bgColor;

		bgPos.anchoredPosition = pos;

		cristall.anchoredPosition = cristalPos;

	}



	public void SwtichHaptic(){

		isHapticOn = !isHapticOn;

		hapticImage.color = isHapticOn? HapticOnColor : HapticOffColor;

		// Written without PlayerPrefs.Save, so it reaches disk at the next save.
		PlayerPrefs.SetInt("settings.Haptic", isHapticOn? 1 : 0);

	}

}
