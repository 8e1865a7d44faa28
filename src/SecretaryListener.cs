/*
 * Runs a stored action whenever mSecretaryValue emits, but only on instances with IsSecrary set.
 * SettingAction adds to that action, or replaces it when isClean is true.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 小秘书数值变更事件传达
/// </summary>
public class SecretaryListener : MonoBehaviour
{
    public object mDataObject;
    System.Action mAction;
    public bool IsSecrary;
    void Start()
    {
        Secretary();
        MapListener();
    }

    public void SettingAction(Action action,bool isClean=false)
    {
        if (isClean)
        {
            mAction = null;
        }
        // Delegates are combined, so adding the same action twice runs it twice on each emission.
        mAction += action;
    }
    void Secretary()
    {
        // The filter is evaluated on each emission, so changing IsSecrary later takes effect.
        // Subscribing also delivers the current value once.
        Sender.mSecretaryValue.Where(_=> IsSecrary).Subscribe(value =>
        {
            if (mAction!=null)
            {
                mAction();
            }
        }).AddTo(this);
    }
    void MapListener()
    {
        Sender.IsUpdateScense.Subscribe(_ =>
        {
            var s1 = MapContral.Intance.UsingMapID;
            var s2 = MapContral.Intance.HourseLv;
        }).AddTo(this);
    }
}
