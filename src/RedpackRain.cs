/*
 * A timed mini-game. Setinfo stores a callback and pushes the panel. In Start a spawn point sweeps
 * left and right, and a falling red packet appears at it every 0.7 seconds. Tapping a packet
 * counts it, releases its first child as an effect and destroys the packet. After RedpackRainTime
 * seconds, spawning stops, the panel pops and the callback receives the count.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RedpackRain : BasePanel
{
    public Transform RedpackPoint;
    public Text CollectText;
    public Text CountTime;
    int mCollectNumber;
    /// <summary>
    /// Round length in seconds. The countdown label truncates it to whole seconds, so 5.9 starts
    /// the countdown at 5.
    /// </summary>
    public float RedpackRainTime=5;
    public Transform mRedpackPrefab;
    Color mColor = new Color(0, 0, 0);
    /// <summary>
    /// Shared stop flag: once it is set, both the spawn interval and the sweep loop stop producing
    /// anything new.
    /// </summary>
    bool mIsStop;
    static Action<int> mCallback;
    public static void Setinfo(Action<int> callback)
    {
        mCallback = callback;
        UIPanelManager.Instance.PushPanel(PanelType.RedpackRain);
    }
    public override void OnEnter()
    {
        base.OnEnter();
        
    }
    // Start is called before the first frame update

    void Start()
    {
        UpdateText();
        // The countdown label starts at the round's length, drops once a second and stops at 0.
        int secondsLeft = (int)RedpackRainTime;
        Observable.Interval(TimeSpan.FromSeconds(1 * Time.timeScale)).Subscribe(_ =>
         {
             secondsLeft -= 1;
             if (secondsLeft<0)
             {
                 secondsLeft = 0;
             }
             CountTime.text = $"倒计时{secondsLeft}秒";
         }).AddTo(this);

        // The flag is set before PopPanel so no further packets spawn. The callback then receives
        // the final count, so Setinfo must have been called first.
        Observable.Timer(TimeSpan.FromSeconds(RedpackRainTime)).Subscribe(_ =>
        {
            mIsStop = true;
            UIPanelManager.Instance.PopPanel();
            mCallback(mCollectNumber);

        }).AddTo(this);
        Observable.Interval(TimeSpan.FromSeconds( 0.7f)).Subscribe(_ =>
        {
            if (mIsStop)
            {
                return;
            }
            CreatRedpack();
        }).AddTo(this);
        RedpackPointMove();
    }
    void AddCollect()
    {
        mCollectNumber += 1;
        UpdateText();
    }

    void UpdateText()
    {
        CollectText.text = "当前收集了<color=orange>" + mCollectNumber + "</color>个红包";
    }

    void RedpackPointMove()
    {
        // Unity's overloaded == reports destroyed objects as null, which ends the recursive sweep
        // after the panel is gone.
        if (this==null)
        {
            return;
        }
        if (mIsStop)
        {
            return;
        }
        // Each leg moves to local x -250 and then +250, taking one second times timeScale. The
        // second leg's completion calls this method again, so the sweep loops until it is stopped.
        RedpackPoint.DOLocalMoveX(-250, 1 * Time.timeScale).SetEase(Ease.Linear).OnComplete(() =>
        {
            RedpackPoint.DOLocalMoveX(250, 1 * Time.timeScale).SetEase(Ease.Linear).OnComplete(() =>
            {
                RedpackPointMove();
            });
        });

    }

    void CreatRedpack()
    {
        // The packet is spawned under the point to take its position, then reparented to the panel
        // with its world position kept, so it stops following the sweep.
        Transform item = Instantiate(mRedpackPrefab, RedpackPoint,false);
        item.transform.localPosition = Vector3.zero;
        item.SetParent(transform);
        // Falls to local y -1000 over four seconds times timeScale.
        item.DOLocalMoveY(-1000, 4 * Time.timeScale).SetEase(Ease.Linear);
        item.gameObject.AddTriggersListener(EventTriggerType.PointerDown, a =>
        {
            AddCollect();
          // The first child must be the effect. It is moved to the panel and shown at the packet's
          // position before the packet is destroyed, so the effect outlives the packet.
          Transform effect=  item.GetChild(0);
            effect.SetParent(item.parent);
            effect.position = item.position;
            effect.gameObject.SetActive(true);
            Destroy(item.gameObject);
           
        });
     
    }

    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.RedpackRain);
    }
}
