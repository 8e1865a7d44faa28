/*
 * A lazily created singleton that plays UI fly-to-target animations for coins, conversion coins
 * and flowers. Init must run before any play method. It loads three prefabs, builds a parent under
 * UIPanelCavas and fills three pools with 10 hidden objects each, which every call reuses. Each
 * play method moves the parent to last sibling so it draws on top, then staggers pooled objects:
 * each pops in near a start point, waits, tweens to a target and hides. The conversion path then
 * also counts the Sender.ConverCoin value up by 50, one unit at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using DG.Tweening;

/// <summary>
/// 金币，花朵：路径运动动画
/// </summary>
public class Coins_Flower
{
    private static Coins_Flower mInstance;
    public static Coins_Flower Instance
    {
        get {
            if(mInstance == null)
            {
                mInstance = new Coins_Flower();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Scales every delay and tween length; at 0.5 and a timeScale of 1, the 0.1 s stagger becomes
    /// 0.05 s.
    /// </summary>
    private float PlayAniSpeed = 0.5f;
    private GameObject CoinsPre, FlowerPre,ConvertCoinPre;
    private GameObject Parent;
    private Transform CoinsTargetPoint;
    /// <summary>
    /// The pools are shared by all calls, so a new animation started during a running one reuses
    /// the same objects.
    /// </summary>
    private List<GameObject> CoinsList,ConverList, FlowerList;

    public void Init()
    {
        //注意，这边资源是合并图集
        CoinsPre = Resources.Load<GameObject>("Prefab/Coin");
        FlowerPre = Resources.Load<GameObject>("Prefab/Flower");
        ConvertCoinPre =  Resources.Load<GameObject>("Prefab/ConverCoin");
        Parent = new GameObject("Coin_FlowerAni");
        Parent.AddComponent<RectTransform>();
        Parent.transform.SetParent(GameObject.Find("UIPanelCavas").transform);
        Parent.transform.localPosition = Vector3.zero;
        Parent.transform.localScale = Vector3.one;

        CoinsTargetPoint = GameObject.Find("Canvas").transform.Find("GameView/UI/Anchor_Top/totalGold/gold");

        CoinsList = new List<GameObject>(10);
        for (int i = 0; i < 10; i++)
        {
            var obj = GameObject.Instantiate(CoinsPre,Parent.transform,false);
            CoinsList.Add(obj);
            obj.transform.HideCanvasGroup();
        }
        ConverList = new List<GameObject>(10);
        for (int i = 0; i < 10; i++)
        {
            var obj = GameObject.Instantiate(ConvertCoinPre,Parent.transform,false);
            ConverList.Add(obj);
            obj.transform.HideCanvasGroup();
        }
        FlowerList = new List<GameObject>(10);
        for (int i = 0; i < 10; i++)
        {
            var obj = GameObject.Instantiate(FlowerPre, Parent.transform, false);
            FlowerList.Add(obj);
            obj.transform.HideCanvasGroup();
        }
    }

    //金币动画
    public void PlayCoinAni(System.Action<bool> callback = null)
    {
        // Objects start around the parent's local origin, offset by up to 50 units on each axis.
        Vector3 starPoint = Vector3.zero;//要执行的动画根节点
        //播放到结果面板等事件检查层级
        Parent.transform.SetAsLastSibling();
        for (int i = 0; i < CoinsList.Count; i++)
        {
            var targetObj = CoinsList[i];
            // Timing at a timeScale of 1: coin i appears after i*0.05 s, grows over 0.25 s, waits
            // 0.75 s, then flies 0.25 s to the gold counter. The tenth coin lands about 1.45 s
            // after the call.
            Observable.Timer(System.TimeSpan.FromSeconds(i * 0.1f * Time.timeScale*PlayAniSpeed)).Subscribe(_ =>
            {
                targetObj.transform.localScale = Vector3.zero;
                targetObj.ShowCanvasGroup();
                targetObj.transform.DOScale(Vector3.one, 0.5f*Time.timeScale*PlayAniSpeed);

                targetObj.transform.localPosition = starPoint + new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(-50f, 50f));
                Observable.Timer(System.TimeSpan.FromSeconds(1.5 * Time.timeScale*PlayAniSpeed)).Subscribe(_1 =>
                {
                    targetObj.transform.DOMove(CoinsTargetPoint.position, 0.5f * Time.timeScale * PlayAniSpeed).OnComplete(() =>
                    {
                        targetObj.HideCanvasGroup();
                    });
                });
            });
        }
    }
    
    /// <summary>
    /// 目标是兑换金币的
    /// </summary>
    public void PlayConvertCoinAni()
    {
        // In the coin version, conversion coins use the plain coin animation toward the gold
        // counter instead.
        if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Coin)
        {
            PlayCoinAni();
            return;
        }
        PlayerCoinsAni(ConverList, GameObject.Find("Canvas").transform.Find("GameView/UI/Anchor_Top/progress/Image (1)").transform.position);
    }

    private void PlayerCoinsAni(List<GameObject> mList,Vector3 targetPos)
    {
        Vector3 starPoint = Vector3.zero;
        Parent.transform.SetAsLastSibling();
        for (int i = 0; i < mList.Count; i++)
        {
            var targetObj = mList[i];
            Observable.Timer(System.TimeSpan.FromSeconds(i * 0.1f * Time.timeScale * PlayAniSpeed)).Subscribe(_ =>
            {
                targetObj.transform.localScale = Vector3.zero;
                targetObj.ShowCanvasGroup();
                targetObj.transform.DOScale(Vector3.one, 0.5f * Time.timeScale * PlayAniSpeed);

                targetObj.transform.localPosition = starPoint + new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(-50f, 50f));
                Observable.Timer(System.TimeSpan.FromSeconds(1.5 * Time.timeScale * PlayAniSpeed)).Subscribe(_1 =>
                {
                    targetObj.transform.DOMove(targetPos, 0.5f * Time.timeScale * PlayAniSpeed).OnComplete(() =>
                    {
                        targetObj.HideCanvasGroup();
                    });
                });
            });
        }
        // Fires after 10*0.05 + 0.75 = 1.25 s at a timeScale of 1, just after the last object
        // starts flying.
        Observable.Timer(System.TimeSpan.FromSeconds(mList.Count * 0.1f * Time.timeScale * PlayAniSpeed + 1.5 * Time.timeScale * PlayAniSpeed)).Subscribe(_ => {
            PlayCoinTextAni();
        });
    }
    

    private void PlayCoinTextAni()
    {
        //目前是50个，后面是根据需求来判定
        double value = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.ConverCoin;
        // First drops the shown value 50 below the stored total. Then 50 timers each add 1 at 0.01
        // s steps, ending back at the total after about 0.49 s.
        Sender.ConverCoin.Value = value - 50;
        for (int i = 0; i < 50; i++)
        {
            Observable.Timer(System.TimeSpan.FromSeconds(0.01 * i)).Subscribe(_ =>
            {
                Sender.ConverCoin.Value += 1;
            });
        }
    }

    /// <summary>
    /// 飘花
    /// </summary>
    /// <param name="startPoint">起始位置</param>
    /// <param name="number">数量</param>
    public void PlayerFlowerAni(Vector3 startPoint, int number)
    {

        Transform target;
        Parent.transform.SetAsLastSibling();
        // The count is capped at the pool size of 10.
        number = number > FlowerList.Count ? FlowerList.Count: number;
        Transform balloon = GameObject.Find("UIPanelCavas").transform.Find("HelperPanel(Clone)");
        // Flowers fly to the helper panel's prop icon when that panel exists and is visible;
        // otherwise they fly to the Helper anchor in the game view.
        if (balloon != null && balloon.IsShowCanvasGroup())
        {
            target = balloon.Find("BG/ShowProp/Icon");
        }
        else
        {
            target = GameObject.Find("Canvas").transform.Find("GameView/UI/Anchor_Bottom/Helper");
        }
        if (target == null)
        {
            Debug.LogError("kong");
            return;
        }
        for (int i = 0; i < number; i++)
        {
            var targetObj = FlowerList[i];
            Observable.Timer(System.TimeSpan.FromSeconds(i * 0.1f * Time.timeScale * PlayAniSpeed)).Subscribe(_ =>
            {
                targetObj.transform.localScale = Vector3.zero;
                targetObj.ShowCanvasGroup();
                targetObj.transform.DOScale(Vector3.one, 0.5f * Time.timeScale * PlayAniSpeed);
                targetObj.transform.localPosition = startPoint + new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(-50f, 50f));

                // Unlike the coin animation, the wait here grows with the count. For 10 flowers it
                // is (0.5 + 1.0) * 0.5 = 0.75 s at a timeScale of 1.
                Observable.Timer(System.TimeSpan.FromSeconds((0.5 + number * 0.1f) * Time.timeScale * PlayAniSpeed)).Subscribe(_1 =>
                {
                    // target.position is read when each flight starts.
                    targetObj.transform.DOMove(target.position, 0.5f * Time.timeScale * PlayAniSpeed).OnComplete(() =>
                    {
                        targetObj.HideCanvasGroup();
                    });
                });
            });
        }
    }
}
