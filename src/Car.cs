/*
 * A draggable stall item in a park space, paired with a road object (WayCar) that shows the same
 * level. Ending a drag hides every park space's tips marker. For a stopped car with m_IsChange
 * set, it then flies a temporary icon from the pointer back to the slot before the stall info
 * reappears. The road refresh runs after a delay, then updates RoadControl, switches the brand
 * display by road count, recalculates gold per second and saves. Destroying the car removes its
 * road object and its RoadControl entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public partial class Car : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler {

    /// <summary>
    /// Key into CarControl.m_dictCarObj and RoadControl.m_dictRoadCarObj; CreatCarIcon,
    /// WayCarStatue and OnDestroy all look the car up by it.
    /// </summary>
    public int m_CarId;
    /// <summary>
    /// Assigning the same level is ignored, and a new level changes no sprite by itself: InitCar
    /// has to run afterwards.
    /// </summary>
    public int m_CarLv {
        get { return mCarLv; }
        set {
            if (mCarLv == value) {
                return;
            }
            mCarLv = value;
        }
    }
    public int m_ParkSpaceId;
    public bool m_IsRun {
        get { return mIsRun; }
        set {
            mIsRun = value;
        }
    }
    public double m_CarPrice;

    private int mCarLv = 1;
    private bool mIsRun;
    public Image m_Car;
    public Tweener m_Tweener;
    /// <summary>
    /// Static, so shared by every Car. When true, Start builds the road object at once; otherwise
    /// it waits a random 0 to 3 seconds.
    /// </summary>
    public static bool IsLoaded = false;
    private GameObject WayCar;
    private bool mIsAutoCreat = true;

    void Awake() {
        transform.localScale = GameConfig.StallObjDefalutScale;
    }

    void Start() {
        if (mIsAutoCreat) {
            if (IsLoaded) {
                WayCreatCar();
            } else {
                Observable.Timer(TimeSpan.FromSeconds(UnityEngine.Random.Range(0f, 3.0f))).Subscribe(_ => {
                    WayCreatCar();
                });
            }
        }
    }

    public void InitCar() {
        // Level 7, for example, loads StallECO/StallIconRes/Stall (7).
        string carLvImage = string.Format("Stall ({0})", mCarLv);
        m_Car.sprite = ResourcesLoad.Load<Sprite>("StallECO/StallIconRes/" + carLvImage);
        m_Car.SetNativeSize();
        WayCarStatue();     //路上的车也换成新等级
    }

    /// <summary>
    /// Moving the parent park space to last sibling draws the dragged car above the other park
    /// spaces.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData) {
        //出租车子节点层级调整
        transform.parent.transform.SetAsLastSibling();
        //开始拖动
        ViewBase<GameView>.Instance.m_IsDrag = true;
    }

    public void OnDrag(PointerEventData eventData) {
        ViewBase<GameView>.Instance.m_IsChange = true;
    }

    public void OnEndDrag(PointerEventData eventData) {

        //正在拖动--移动车子到指定位置
        foreach (var keyValue in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)
        {
            keyValue.Value.transform.Find("tips").gameObject.SetActive(false);
        }
        ViewBase<GameView>.Instance.HideRecycle();

        ViewBase<GameView>.Instance.m_PickCarId = 0;
        ViewBase<GameView>.Instance.m_IsDrag = false;

        ViewBase<GameView>.Instance.m_IsTouchCar = false;
        // A running car, or m_IsChange being false, skips the fly-back icon.
        if (!m_IsRun && ViewBase<GameView>.Instance.m_IsChange)
        {
            CreatCarIcon();
        }
        ViewBase<GameView>.Instance.m_IsChange = true;
    }

    private void CreatCarIcon() {
        GameObject itemCar = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
        // The icon sprite comes from the CarControl entry for m_CarId, not from mCarLv.
        itemCar.GetComponent<Image>().sprite = ParkSpace.GetParkIcon(ControlsBase<CarControl>.Instance.m_dictCarObj[m_CarId].m_CarLv);
        itemCar.GetComponent<Image>().SetNativeSize();
        itemCar.transform.SetParent(ViewBase<GameView>.Instance.transform, false);
        Vector2 localPosition;
        // The pointer position is turned into GameView local space. Reparenting with
        // worldPositionStays true then keeps the icon where the pointer was before it tweens to
        // the slot.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewBase<GameView>.Instance.transform as RectTransform, Input.mousePosition, Camera.main, out localPosition);
        itemCar.transform.localPosition = localPosition;
        itemCar.transform.SetParent(transform.parent, true);
        itemCar.transform.localScale = GameConfig.StallObjDefalutScale;
        itemCar.transform.DOLocalMove(GameConfig.StallObjLocalPostion, 0.3f * Time.timeScale, false);

        // The stall is made opaque and shown when the 0.3 second move ends, and the icon is
        // destroyed 0.05 seconds later, so the two overlap briefly.
        DOTween.Sequence().AppendInterval(0.3f * Time.timeScale).AppendCallback(() => {
            GetComponent<Image>().color = new Color(1, 1, 1, 1);
            Show();
        });
        DOTween.Sequence().AppendInterval(0.35f * Time.timeScale).AppendCallback(() => {
            Destroy(itemCar);
        });
    }

    public void WayCarStatue() {
        if (WayCar == null) {
            return;
        }
        DOTween.Sequence().AppendInterval(0.7f * Time.timeScale).AppendCallback(() => {
            if (WayCar == null) return;     // 0.7 秒内车已合成或销毁 (OnDestroy 连路上的车一起销毁)
            // Level 55 and up uses the plane sprite at a fixed 130 by 130 size: level 55 loads
            // C-plane_55, while level 12 loads Car_Running_12.
            string carLvImage = mCarLv >= 55 ? "C-plane_" : "Car_Running_";
            carLvImage += mCarLv;
            Sprite sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Car_Running/" + carLvImage);
            WayCar.GetComponent<Image>().sprite = sprite;
            WayCar.GetComponent<Image>().SetNativeSize();
            if (mCarLv >= 55) {
                WayCar.GetComponent<RectTransform>().sizeDelta = new Vector2(130f, 130f);
            }

            WayCar.GetComponent<RoadCar>().m_CarLv = mCarLv;
            ControlsBase<RoadControl>.Instance.UpdateRoadCar(m_CarId, WayCar.GetComponent<RoadCar>());
            var list = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
            // When the road holds at least as many cars as m_StartList, brand 2 is shown and the
            // bonus enabled. Otherwise brand 1 shows the count, for example 3/5.
            if (list.Count >= ViewBase<GameView>.Instance.m_StartList.Count) {
                ViewBase<GameView>.Instance.m_Brand_1.SetActive(false);
                ViewBase<GameView>.Instance.m_Brand_2.SetActive(true);
                DOTween.Sequence().Append(ViewBase<GameView>.Instance.m_Brand_2.transform.DOScale(new Vector3(0.9f, 1.3f), 0.1f * Time.timeScale))
                            .Append(ViewBase<GameView>.Instance.m_Brand_2.transform.DOScale(Vector3.one, 0.1f * Time.timeScale));
                ViewBase<GameView>.Instance.SetBonusState(true);
            }
            else {
                ViewBase<GameView>.Instance.m_Brand_1.SetActive(true);
                ViewBase<GameView>.Instance.m_Brand_2.SetActive(false);
                DOTween.Sequence().Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(new Vector3(0.9f, 1.3f), 0.1f * Time.timeScale))
                            .Append(ViewBase<GameView>.Instance.m_Brand_1.transform.DOScale(Vector3.one, 0.1f * Time.timeScale));
                ViewBase<GameView>.Instance.m_BrandTxt.text = list.Count + "/" + ViewBase<GameView>.Instance.m_StartList.Count;
                ViewBase<GameView>.Instance.SetBonusState(false);
            }

            // Saving comes last, after RoadControl holds the new level.
            ViewBase<GameView>.Instance.RefreshStartArea();
            ViewBase<GameView>.Instance.CalculationSecondGold();
            Util.Singleton<SaveDataManager>.Instance.SaveDate();
        });
    }

    void OnDestroy() {
        Destroy(WayCar);
        ControlsBase<RoadControl>.Instance.m_dictRoadCarObj.Remove(m_CarId);
    }

    /// <summary>
    /// Must be set before Show or Hide, which dereference it without checking.
    /// </summary>
    public Transform mStallInfo {
        get;
        set;
    }
    /// <summary>
    /// With the default coins of 0 the panel is only revealed and its fill checked; a positive
    /// amount also sets the coin value and the car level.
    /// </summary>
    public void Show(double coins = 0) {
        mStallInfo.ShowCanvasGroup();
        mStallInfo.GetComponent<StallInfoSchdule>().Fill.transform.ShowCanvasGroup();

        mStallInfo.GetComponent<StallInfoSchdule>().CheckFill();

        if (coins > 0) {
            mStallInfo.GetComponent<StallInfoSchdule>().Coins = coins;
            mStallInfo.GetComponent<StallInfoSchdule>().SetCarLv(m_CarLv);
        }
    }

    public void Hide() {
        mStallInfo.HideCanvasGroup();
        mStallInfo.GetComponent<StallInfoSchdule>().Fill.transform.HideCanvasGroup();
    }
}
