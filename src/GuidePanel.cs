/*
 * Runs a step-by-step tutorial overlay. Each step tweens the _Center, _SliderX and _SliderY
 * properties of a shared material, swaps in a text sprite, and points a follow helper at a scene
 * object. Awake waits two seconds, then loads the saved step, or resets it to 0 when IsReset is
 * set. It either destroys the panel or polls each second until Car.IsLoaded and shows step 1.
 * ClickGuide saves the current step and, after a delay, shows the next one; once the step equals
 * MaxGuideStep (7 or 4, chosen in Start by version), the panel is destroyed.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using static UIExtension;

/// <summary>
/// 引导逻辑
/// </summary>
///
public class GuidePanel : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened panel.
    /// </summary>
    public static GuidePanel Instance;
    public Material mMaterial;

    [Header("引导合成的手指")]
    public GameObject HanderMove;//合成引导的手指
    public Transform Close;
    public Transform SkipBtn;
    GuideFollwo mGuideFollow;
    /// <summary>
    /// Starts at 7, and Start overwrites it before any step can be shown.
    /// </summary>
    public int MaxGuideStep { get; private set; } = 7;
    /// <summary>
    /// Only step 7 sets this to true, so it never fires on the shorter 4-step path.
    /// </summary>
    public ReactiveProperty<bool> GuideEnd= new ReactiveProperty<bool>(false);
    int CountGuideStpe = 5;
    public bool IsReset = true;
    /// <summary>
    /// Progress is stored under "GAME_GUIDESTEP" with a default of 0, and only this class can write
    /// it.
    /// </summary>
    public int GetGuideStep
    {
        
        get
        {
           
            return PlayerPrefsExtension.GetPlayerPrefsInt("GAME_GUIDESTEP", 0);
        }
        private set
        {
           
            PlayerPrefsExtension.SetPlayerPrefsInt("GAME_GUIDESTEP",value);
        }
    }
    void Awake()
    {
        Instance = this;
        // Everything inside runs two seconds after Awake, by which time Start has normally set
        // MaxGuideStep and mGuideFollow.
        Observable.Timer(TimeSpan.FromSeconds(2))
        .Subscribe(_ =>
        {
            HideCanvasGroup(Close);
            HideCanvasGroup(SkipBtn);
            if (IsReset)
            {
                GetGuideStep = 0;
            }

          
            ShowingIndex = GetGuideStep;
            // When IsReset is true, ShowingIndex was just forced to 0, so only
            // LoadingView.GameIsFristEnter decides whether the tutorial is skipped.
            if (ShowingIndex > 0 || !LoadingView.GameIsFristEnter)
            {
                HideCanvasGroup(transform);
                Destroy(gameObject);
            }
            else
            {
                //清除所有缓存
                PlayerPrefs.DeleteAll();

                bool isStart = false;
                // The interval keeps ticking until the panel is destroyed through AddTo(this), so
                // isStart makes ShowGuide(1) run only once.
                Observable.Interval(TimeSpan.FromSeconds(1))
               .Subscribe(_1 =>
               {
                   if (isStart)
                       return;
                   if (Car.IsLoaded)
                   {
                       isStart = true;
                       ShowGuide(1);
                   }
               })
               .AddTo(this);
            }

            // The close button, the skip button and a tap on the panel itself all advance with no
            // delay.
            Close.GetButton().onClick.AddListener(() =>
            {
                ClickGuide(0);
            });

            SkipBtn.GetButton().onClick.AddListener(() =>
            {
                ClickGuide(0);
            });

            transform.GetButton().onClick.AddListener(() =>
            {
                ClickGuide(0);
            });



        });
    }


    private void Start()
    {
        if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.TOP_BUZZ)
        {
            MaxGuideStep = 7;

        }
        else
        {
            MaxGuideStep = 4;
        }
        Transform hander = transform.Find("Hander");
        mGuideFollow = hander.GetComponent<GuideFollwo>();
    }
    private void Update()
    {
        // Re-sorting every frame keeps the overlay drawn above any sibling added later.
        transform.SetAsLastSibling();
        // On step 5 any key or tap advances the guide, even one that also hits a button.
        if (ShowingIndex == 5)
        {
            if (Input.anyKeyDown)
            {
                ClickGuide(0);
            }
        }
    }

    /// <summary>
    /// The saved step is the one being left. For example, on step 3 GAME_GUIDESTEP becomes 3 and
    /// step 4 follows after delayTime. On the 4-step version, clicking on step 4 destroys the
    /// panel, so steps 5 to 7 never appear.
    /// </summary>
    public void ClickGuide(float delayTime)
    {
        GetGuideStep = ShowingIndex;
        if (ShowingIndex == MaxGuideStep)
        {
            Debug.Log("删除引导");
            HideCanvasGroup(transform);
            Destroy(gameObject);
        }
        else
        {
            // The step is taken at the click, so two calls on one step (a button and the any-key
            // check on step 5) move on only once.
            int step = ShowingIndex;
            Observable.Timer(TimeSpan.FromSeconds(delayTime))
         .Subscribe(_ =>
         {
             if (ShowingIndex == step)
                 ShowGuide(step + 1);
         });
        }
    }

    public int GetGuideIndex
    {
        get
        {
            // Every read of this property also writes the step to the log.
            Debug.Log(ShowingIndex);
            return ShowingIndex;
        }
    }
   
    int ShowingIndex;


   public Sprite[] TextIcons;
   public UnityEngine.UI.Image ShowImage;

    float MoveTime = 0.5f;
    /// <summary>
    /// The index must be at least 1 and no larger than TextIcons.Length, because SetText reads
    /// TextIcons[index - 1]. The hand is hidden on every step and is only shown again by the step-3
    /// coroutine.
    /// </summary>
    public void ShowGuide(int index)
    {
        Debug.Log("ShowGuide:" + index);

        ShowingIndex = index;
        SetText(index);
        HideCanvasGroup(HanderMove);
        switch (index)
        {
            case 1:
            case 2:
                // Steps 1 and 2 frame the same buy button and differ only in the analytics event
                // name.
                float posy_buy = AutoFitScreen(-580, -681);
                SetAni(0, posy_buy, 120, 70);
                mGuideFollow.Target = GameObject.Find("buyBtn").transform;
                if (index == 1)
                {

                    Util.Singleton<AdControl>.Instance.UMStatistics("ShowGuideStep1");
                }
                else
                {

                    Util.Singleton<AdControl>.Instance.UMStatistics("ShowGuideStep2");
                }
                break;
            case 3:
                SetAni(0, 0, 1500, 1500);
                Util.Singleton<AdControl>.Instance.UMStatistics("ShowGuideStep3");
                mGuideFollow.Target = null;
                // The cloned cars on parking spaces 1 and 2 become the start and end points of the
                // hand animation.
                mStaratPoint = GameObject.Find("ParkSpace_1").transform.Find("Car(Clone)");
                mEndPoint = GameObject.Find("ParkSpace_2").transform.Find("Car(Clone)");
                // The coroutine is started by name so that StopCoroutine("mHanderMove") on step 4
                // can stop it.
                StartCoroutine("mHanderMove");

                break;
            case 4:
                StopCoroutine("mHanderMove");
                float posy_complete = AutoFitScreen(-560.8f, -565f);
                SetAni(0, posy_complete, 120, 50);
                mGuideFollow.Target = GameObject.Find("ConvertCoinGetPanel(Clone)").transform.Find("Btn1");
                Util.Singleton<AdControl>.Instance.UMStatistics("ShowGuideStep4");
                break;
            case 5:
                // The size snaps to zero first, so the highlight grows from nothing to 70 by 20 at
                // the skip button.
                SetScale(0, 0);
                float SkipImagePosY = AutoFitScreen(593, 698);
              
                SetAni(-201.8f, SkipImagePosY, 70, 20);
                ShowCanvasGroup(SkipBtn);
                mGuideFollow.Target = transform.Find("SkipBtn");
                mGuideFollow.Target = null;
                Util.Singleton<AdControl>.Instance.UMStatistics("ShowGuideStep5");
                break;
            case 6:
                HideCanvasGroup(SkipBtn);
                float pos_y_land = AutoFitScreen(593, 698);
                SetAni(-90f, pos_y_land, 40, 30);
                mGuideFollow.Target = GameObject.Find("Canvas/GameView").transform.Find("UI/Anchor_Top/progress/Image (2)");
                Util.Singleton<AdControl>.Instance.UMStatistics("ShowGuideStep6");
                break;
            case 7:
                // Step 7 sets the center and size directly instead of tweening them.
                SetPos(0, 0);
                SetScale(0, 0);
                ShowCanvasGroup(Close);
                mGuideFollow.Target = null;
                Util.Singleton<AdControl>.Instance.UMStatistics("ShowGuideStep7");
                GuideEnd.Value = true;
                break;
        }


    }


    Transform mStaratPoint;
    Transform mEndPoint;
    /// <summary>
    /// Every two seconds the hand is placed on the start car, moved to the end car over one second,
    /// and hidden when the move completes. The loop ends if either car is destroyed; otherwise it
    /// runs until step 4 stops it.
    /// </summary>
    System.Collections.IEnumerator mHanderMove()
    {
        WaitForSeconds delay = new WaitForSeconds(2f);
        while (true)
        {

            if (mStaratPoint == null || mEndPoint == null)
                break;
            ShowCanvasGroup(HanderMove);
            HanderMove.transform.position = mStaratPoint.position;
            HanderMove.transform.DOMove(mEndPoint.transform.position, 1).OnComplete(() => {
                HideCanvasGroup(HanderMove);
            });
            yield return delay;
        }
        yield return null;

    }





    void SetText(int index)
    {
        // TextIcons[0] is the sprite for step 1.
        ShowImage.sprite = TextIcons[index - 1];
        ShowImage.SetNativeSize();
    }

 
    public  void ShowPanel()
    {
        SetScale(1500, 1500);
        ShowCanvasGroup(this.transform);
        this.transform.SettingLast();
    }

    public void HidePanel()
    {
        HideCanvasGroup(this.transform);

    }
    public  void SetAni(float posx,float posy,float showWitch,float showHeight)
    {
        // All three properties tween together over MoveTime (0.5 s); the z and w components of
        // _Center stay 0.
        mMaterial.DOVector(new Vector4(posx, posy, 0, 0), "_Center", MoveTime);
        mMaterial.DOFloat(showWitch, "_SliderX", MoveTime);
        mMaterial.DOFloat(showHeight, "_SliderY", MoveTime);

    }

    void SetPos(float x, float y)
    {
        // Unlike SetAni, these setters apply immediately with no tween.
        mMaterial.SetVector("_Center", new Vector4(x, y, 0, 0));
    }

    void SetScale(float x, float y)
    {
        mMaterial.SetFloat("_SliderX", x);
        mMaterial.SetFloat("_SliderY", y);
    }


    /// <summary>
    /// Pairs y1 with the 750/1334 design ratio (about 0.562) and y2 with the 1440/2960 ratio (about
    /// 0.486), then hands both pairs and the current width/height ratio to M_Math.GetY for the
    /// final Y.
    /// </summary>
    float AutoFitScreen(float y1,float y2)
    {
        float device_width = 750;//你设计的手机宽度
        float device_height = 1334;//你设计的手机高度
        float current_width = Screen.width;
        float current_hight = Screen.height;

        float currentDevice_width = 1440;
        float currentDevice_height = 2960;

        float designRatio = device_width / device_height;
        float currentDeviceRatio = currentDevice_width / currentDevice_height;

        float posy = M_Math.GetY(designRatio, y1, currentDeviceRatio, y2, current_width / current_hight);
        return posy;




    }

}
