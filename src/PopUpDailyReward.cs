/*
 * Shows a seven-day reward strip and pays out today's reward. Past days are faded and ticked, and
 * today is highlighted only while its reward is untaken. TakeReward either flies gems to the main
 * gem counter, paying the player per gem, or picks a random skin, previews it in a popup and plays
 * a box-breaking animation. That animation grants the skin, or, if it is already owned, turns it
 * into gems. Init(Color) must run first, since its tint is cached for later fades and redraws.
 * OnAnimationDone fires when a payout animation ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class PopUpDailyReward : MonoBehaviour
{
    /// <summary>
    /// Its ClosePopUps is hooked to OnAnimationDone by AddCloseEvent.
    /// </summary>
    public PopUps parent;
    /// <summary>
    /// Indexed by currentDay in TakeReward: a positive entry pays gems, and zero or less gives a
    /// random skin.
    /// </summary>
    public int[] rewards;
    /// <summary>
    /// Faded tint for labels and gems of days already collected.
    /// </summary>
    public Color AlphaColor = new Color(1,1,1,0.3f);
    /// <summary>
    /// Invoked when the gem flight or the skin animation finishes; RemoveCloseEvent clears every
    /// listener on it.
    /// </summary>
    public UnityEvent OnAnimationDone = new UnityEvent();
    public int currentDay;
    public Player player;

    public Button RewardButton;
    public Text[] Collected;
    public Image[] GemsPos;
    public Image[] GemsInDay;
    public Image[] currentDaysArrows;
    public Text[] DayLabel;

    public Image SkinPopUp;
    public RawImage SkinIcon;
    public Text SkinName;
    /// <summary>
    /// Tint passed to Init(Color); it is reused with alpha 0 as the fade-out target and to redraw
    /// after a reward.
    /// </summary>
    private Color _cacheColor;

    public Camera skinPreview;
    public Transform IngameBallPos;
    public Texture2D pixel;
    public RenderTexture RenderTexture;

    public Image[] gems;
    public Image mainGem;
    public Button getButton;

    /// <summary>
    /// Skin index picked in TakeReward and read later by OnPopUpPressed when the box animation
    /// ends.
    /// </summary>
    private int _skinToGive;
    private bool isPopUpOpened;

    [Header("PopUpParts")]
    public Image[] BoxParts;
    public Sprite BoxTopParts;
    public Sprite BoxBottomParts;


    public void Init(Color c)
    {
        skinPreview.backgroundColor = c;
        _cacheColor = c;
        SkinPopUp.color = c;
        Init(DailyRewardManager.GetCurrentDay()); 
    }
    public void OnClosePressed()
    {
    }
    /// <summary>
    /// RemoveCloseEvent is registered too, so after the first invocation all listeners are dropped
    /// and the popups close only once per call here.
    /// </summary>
    public void AddCloseEvent()
    {
        OnAnimationDone.AddListener(parent.ClosePopUps);
        OnAnimationDone.AddListener(RemoveCloseEvent);
    }
    public void RemoveCloseEvent()
    {
        OnAnimationDone.RemoveAllListeners();
    }
    public void ReInit()
    {
        Init(DailyRewardManager.GetCurrentDay());
    }
    /// <summary>
    /// day is a zero-based index, so Collected, DayLabel and GemsInDay need at least day+1 entries
    /// and currentDaysArrows needs seven. For example, with day 2 untaken, days 0 and 1 are faded
    /// and ticked, day 2 is white with an arrow and a black label, later days are white, and the
    /// button is enabled.
    /// </summary>
    public void Init(int day)
    {
        currentDay = day;
        isPopUpOpened = false;
        bool rewardTaken = DailyRewardManager.IsRewardTaken();

        for (int i = 0; i < day; i++)
        {
            Collected[i].enabled = true;
            DayLabel[i].color = AlphaColor;
            GemsInDay[i].color = AlphaColor;
        }
        // The arrow marks only the current day, and only while its reward is still untaken.
        for(int i = 0; i < 7; i++)
        {
            if (i == day)
            {
                if (!rewardTaken)
                currentDaysArrows[i].enabled = true;
                else
                currentDaysArrows[i].enabled = false;
            }
            else
            {
                currentDaysArrows[i].enabled = false;
            }
        }

        if (!rewardTaken)
        {
            DayLabel[day].color = Color.white;
            GemsInDay[day].color = Color.white;
            Collected[day].enabled = false;
        }
        else
        {
            Collected[day].enabled = true;
            DayLabel[day].color = AlphaColor;
            GemsInDay[day].color = AlphaColor;
        }

        // Later days are reset as well, because Init runs again on the same objects after a reward
        // is taken or the day changes.
        for (int i = day+1; i < DayLabel.Length; i++)
        {
            DayLabel[i].color = Color.white;
            GemsInDay[i].color = Color.white;
            Collected[i].enabled = false;
        }
        // Overrides the white set above, so an untaken current day gets a black label.
        if(!rewardTaken)
            DayLabel[day].color = Color.black;
        RewardButton.interactable = !rewardTaken;
    }
    /// <summary>
    /// Shakes every box part for one second, then scatters it. Parts after index 2 fly off widely
    /// and fade over 3 s. Parts 0 and 1 switch to the top and bottom sprites and move up and down
    /// respectively. Part 2 moves a random vertical distance. t keeps the last part's tweener, so
    /// its completion starts the reward step.
    /// </summary>
    public void OnPopUpPressed()
    {
        Tweener t = null;
        for (int i = 0;i < BoxParts.Length;i++)
        {
            var box = BoxParts[i];
            // Copy of i so each completion callback sees its own part index.
            int j = i;

            t  = box.transform.DOShakePosition(1f, Vector3.one*15f,10,90, false, false).OnComplete(()=> 
            {
                if (j > 2)
                {
                    box.transform.DOMove(transform.position + new Vector3(560f, 560f, 560f)*Random.Range(-1f,1f),1f);
                    box.transform.DOLocalRotate(transform.localRotation.eulerAngles + new Vector3(0f, 0f, 260f)*Random.Range(-1f,1f), 1f);
                    box.DOColor(Color.clear, 3);
                    return;
                }
                float XOffset = 0f;
                if (j == 0)
                {
                    XOffset = Random.Range(0,1f);
                    box.sprite = BoxTopParts;
                }
                if (j == 1)
                {
                    XOffset = Random.Range(-1,0f);
                    box.sprite = BoxBottomParts;
                }
                if (j == 2)
                {
                    XOffset = Random.Range(-1,1f);
                }
                box.transform.DOMove(transform.position + new Vector3(0f,560f,0f) * XOffset, 1f);
                box.transform.DOLocalRotate(transform.localRotation.eulerAngles + new Vector3(0f, 0f, 360f/4f) * Random.Range(-1f,1f), 1f);
                box.DOColor(Color.clear, 1.5f);
            });
        }
        
        
        
        // With no box parts, t stays null and the reward step never runs.
        if(t != null)
        t.onComplete+=()=>{
            // An unowned skin is granted and faded in, then the popup shrinks toward
            // (Screen.width/2, -Screen.height/2) before OnAnimationDone fires. An owned skin is
            // replaced by scattered gems that fly to the main gem.
            if (!ShopManager.instance.IsSkinBuyed(_skinToGive))
            {
                ShopManager.instance.SetSkinBuy(_skinToGive);
                SkinIcon.DOColor(Color.white, 1f).OnComplete(()=>
                {
                    Color c = _cacheColor;
                    c.a = 0;
                    SkinPopUp.DOColor(c,0.3f);
                    SkinIcon.DOColor(c,0.3f);
                    SkinPopUp.transform.DOScale(new Vector3(0,0,1),1.2f);
                    SkinPopUp.rectTransform.DOAnchorPos(new Vector2(Screen.width/2f, -Screen.height/2f), 1.2f).OnComplete(()=>
                    {
                        OnAnimationDone.Invoke();
                    });
                });
            }
            else
            {
            SkinIcon.texture = pixel;
            SkinIcon.color = _cacheColor;
            Color c = _cacheColor;
            c.a = 0;
            SkinPopUp.DOColor(c,1f); 
            SkinName.DOColor(c,1f); 
            SkinIcon.DOColor(c,0.1f);
            SkinPopUp.rectTransform.DOScale(new Vector3(0,0,0),1.5f);
            for (int i = 0; i < gems.Length;i++)
            {
                var gem = gems[i];
                gem.rectTransform.anchoredPosition = new Vector2(0,0);
                gem.transform.localScale = new Vector3(2,2,2);
                gem.enabled = true;
                float x = Random.Range(-Screen.width/2f,Screen.width/2f);
                float y = Random.Range(-Screen.height/2f,Screen.height/2f);
                Tween t1 = gem.rectTransform.DOAnchorPos(new Vector2(x,y),0.3f);
                // Stored as a float so gemIndex/12 gives a fractional delay, e.g. gem 6 waits 0.5
                // s before flying.
                float gemIndex = i;
                t1.onComplete+=()=>
                {
                    gem.DOColor(Color.white,gemIndex/12).OnComplete(()=>
                    {
                        Tween move = gem.rectTransform.DOMove(mainGem.transform.position,0.15f);
                        gem.rectTransform.DOScale(new Vector3(0.9f,0.9f,1),0.15f);
                        move.onComplete+=()=>
                                { 
                                   gem.enabled = false; 
                                 };
                        move.onComplete+=()=>
                                { 
                                    // Each gem pays 10 here, and the completion of the array's
                                    // last gem fires OnAnimationDone.
                                    player.Collector.Collect(10,false);
                                    if (gem == gems[gems.Length-1])
                                    { 
                                        OnAnimationDone.Invoke();
                                    } 
                                };
                    });
                };
            }
            }
            isPopUpOpened = false;
        };
    }
    /// <summary>
    /// The reward is marked taken first, so the Init(_cacheColor) redraw that follows disables the
    /// button and ticks today.
    /// </summary>
    public void TakeReward()
    {
        DailyRewardManager.TakeReward();
        if (rewards[currentDay] > 0)
        {
            // Days 0 to 4 spawn 5 gems worth 40 each, e.g. day 3 pays 200 in total. On later days
            // the count is 0, so no gems spawn and OnAnimationDone is not invoked from here.
            SpawnGems(GetGemsByDay(),GemsPos[currentDay].transform.position,GetMoneyPerGem());
            Init(_cacheColor);
        }
        else
        {
            // The integer overload excludes the upper bound, so the index is 0 to 8.
            _skinToGive = Random.Range(0,9);
            for (int i = 0;i<IngameBallPos.childCount;i++)
            {
                // Destroy takes effect only at frame end, so the count does not shrink and each
                // index names another old ball.
                Destroy(IngameBallPos.GetChild(i).gameObject);
            }
            // The skin prefab is placed under IngameBallPos at a quarter scale, while SkinIcon
            // shows RenderTexture.
            GameObject g = Instantiate(SkinManager.instance.PlayerSkins[_skinToGive]);
            g.transform.SetParent(IngameBallPos);
            g.transform.localScale = g.transform.localScale/4;
            g.transform.localPosition = Vector3.zero;
            SkinName.text = ShopManager.instance.GetName(_skinToGive);
            SkinName.color = Color.white;
            SkinIcon.texture = RenderTexture;
            SkinIcon.color = new Color(1,1,1,0);
            SkinPopUp.gameObject.SetActive(true);
            // The popup starts at zero scale at (92,-92) and grows to 0.3 while moving to the
            // centre in 0.3 s. It then settles at 0.25 and starts OnPopUpPressed by itself.
            SkinPopUp.transform.localScale = new Vector3(0,0,0);
            SkinPopUp.rectTransform.anchoredPosition = new Vector2(92,-92);
            SkinPopUp.transform.DOScale(new Vector3(0.3f,0.3f,1),0.3f).OnComplete(()=>
            {
                SkinPopUp.transform.DOScale(new Vector3(0.25f,0.25f,1),0.1f).OnComplete(OnPopUpPressed);
            });
            
            SkinPopUp.rectTransform.DOAnchorPos(new Vector2(0,0),0.3f);
            Init(_cacheColor);
            isPopUpOpened = true;
            FindObjectOfType<LevelColors>().PrevewCamera.gameObject.SetActive(true);
        }
    }   
    /// <summary>
    /// Gem count per day: 5 for days 0 to 4, and 0 otherwise.
    /// </summary>
    private int GetGemsByDay()
    {
        switch (currentDay)
        {
            case 0:
                return 5;
            case 1:
                return 5;
            case 2:
                return 5;
            case 3:
                return 5;
            case 4:
                return 5;
            default:
            return 0;
        }
    }
    /// <summary>
    /// Money paid per gem: 40 for days 0 to 4, and 0 otherwise.
    /// </summary>
    private int GetMoneyPerGem()
    {
        switch (currentDay)
        {
            case 0:
                return 40;
            case 1:
                return 40;
            case 2:
                return 40;
            case 3:
                return 40;
            case 4:
                return 40;
            default:
            return 0;
        }
    }
    /// <summary>
    /// count must not exceed gems.Length. Gem i uses a colour tween of i/8 s as a delay, then flies
    /// to mainGem. The last gem, index count-1, collects with true and invokes OnAnimationDone,
    /// while the others collect with false.
    /// </summary>
    private void SpawnGems(int count, Vector3 pos, int moneyToAdd)
    {
        for (int i =0; i < count;i++)
        {
            var gem = gems[i];
            gem.rectTransform.position = pos;
            gem.transform.localScale = new Vector3(1f,1f,1f);
            int index = i;
            gem.DOColor(Color.white,i/8f).OnComplete(()=>
            {
                gem.enabled = true;
                // X first moves to three quarters of the main gem's x, e.g. 400 becomes 300, then
                // finishes at 400 while Y moves over the full second.
                gem.rectTransform.DOMoveX(mainGem.transform.position.x - mainGem.transform.position.x/4,0.5f).OnComplete(()=>
                {
                    gem.rectTransform.DOMoveX(mainGem.transform.position.x,0.5f); 
                });
                gem.rectTransform.DOMoveY(mainGem.transform.position.y,1f).OnComplete(()=>
                                { 
                                   gem.enabled = false;
                                   if (index == count-1) 
                                   {
                                   player.Collector.Collect(moneyToAdd,true);
                                    OnAnimationDone.Invoke(); 
                                   }
                                   else
                                   {
                                       player.Collector.Collect(moneyToAdd,false);
                                   }
                                    
                                 }); 
            });
        }
    }
}
