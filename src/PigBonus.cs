/*
 * Behaviour on the cash truck object. Start marks CoinCar as running, schedules a pointing hand
 * after 5 seconds and shows a cloud effect for 2 seconds. A tap plays a sound and a coin burst,
 * removes the hand and asks CoinCar.GetReward. A successful video reward destroys the truck, while
 * a plain gold reward leaves it in place and floats a gold amount label above it. OnDestroy clears
 * the running flag.
 */
using System;
using LVAttribute;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using UniRx;
public class PigBonus : MonoBehaviour
{
    private int m_ClickCount = 5;//运钞车需要点击次数
   
    private float m_DeltaTime;
    private float m_AliveTime;
    private bool isClicked;
    private GameObject mGuide;
    void Start(){
        CoinCar.Instance.CoinCarIsRun(true);
        CheckIsShowGuide(5);
   
        m_AliveTime = UnityEngine.Random.Range(11f, 17f);

        GameObject Effect = GameObject.Instantiate<GameObject>(ResourcesLoad.Load<GameObject>("Prefab/Effect/Bonus_Cloud_Effect_01"));
        Effect.transform.SetParent(this.transform.parent,false);
        Effect.transform.localPosition = this.transform.localPosition;
        DOTween.Sequence().AppendInterval(2 * Time.timeScale).AppendCallback(() =>
        {
            GameObject.Destroy(Effect);
            
        });
    }
    private void MoveContral()
    {
    }

    public void ClickBonus()
    {
        AudioManager.PlayEffectAudio("bonus", false, false);

        GameObject effect = EffectManager.Instance.Coin_bomb1;
        effect.transform.SetParent(this.transform.parent, false);
        // The burst is placed at the truck's local position under the same parent and destroyed
        // after 2 seconds, scaled by timeScale, if still present.
        effect.transform.localPosition = this.transform.localPosition;

        DOTween.Sequence().AppendInterval(2 * Time.timeScale).AppendCallback(() =>
        {
            if (effect != null)
            {
                GameObject.Destroy(effect);

            }
        });
        Override_ClickBouns();
    }
    public void Override_ClickBouns()
    {
        Debug.Log("点击运钞车");

        // Set before the reward call so a pending guide timer no longer shows the hand.
        isClicked = true;
        if(mGuide!= null){
        GameObject.Destroy(mGuide);
        }

            CoinCar.Instance.GetReward((bool callback) =>
                {
                    if (callback)
                    {
                        // Only a successful video reward destroys the truck; a failed one leaves
                        // it for another tap.
                        GameObject.Destroy(this.gameObject);
                        Debug.Log("销毁运钞车");
                    }
                },(bool coinClick)=>{
                    if (coinClick) {
                         
                            GameObject mEffect = EffectManager.Instance.Coin_bomb1;
                            mEffect.transform.SetParent(this.transform);
                              mEffect.transform.position = this.transform.position;
                              GameObject mAddGold = GameObject.Instantiate<GameObject>(ResourcesLoad.Load<GameObject>("Prefab/Goal/AddGold"));
                            mAddGold.transform.SetParent(this.transform);
                            mAddGold.transform.position = this.transform.position;
                            // Left of the world origin, the label is nudged 0.1 to the right.
                            if(mAddGold.transform.position.x < 0){
                                mAddGold.transform.position +=  new Vector3(0.1f, 0, 0);
                            }
                            mAddGold.transform.localScale  = Vector3.one;
                            // Moved to the truck's parent after positioning, so the label is not a
                            // child of the truck.
                            mAddGold.transform.SetParent(this.transform.parent);
                           
                            mAddGold.transform.Find("num").GetText().text = ViewBase<GameView>.Instance.GoldConversion(LvInfo.Instance.Get_CashTruckCoin());
                            mAddGold.AddComponent<CanvasGroup>();
                    
                            // The label and the effect are removed after half a second.
                            GameObject.Destroy(mAddGold, 0.5f);
                            GameObject.Destroy(mEffect, 0.5f);

                    }
                });

    }
    void OnDestroy()
    {
        CoinCar.Instance.CoinCarIsRun(false);
    }

    public void CheckIsShowGuide(float delayTime = 5){

        Observable.Timer(TimeSpan.FromSeconds(delayTime)).Subscribe(_ =>
        {
            // The hand appears only if the truck is untapped and no hand exists; AddTo(this) drops
            // the timer if the truck is destroyed first.
            if (!isClicked && mGuide == null)
            {
               mGuide = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/Public/Hander"),this.transform.parent,false);
               mGuide.GetComponent<GuideFollwo>().Target = this.transform;
            }
        }).AddTo(this);

    }

}
