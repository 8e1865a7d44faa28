/*
 * Binds the Text on its own GameObject to Sender.ConverCoin one second after Start, formatting
 * each value with GetConverCoinStr. The same static formatter also feeds the reward panel's coin
 * count.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

public class ConvertCoinListener:MonoBehaviour
{
    void Start()
    {
        // Both the delay timer and the inner subscription end when this GameObject is destroyed.
        Observable.Timer(TimeSpan.FromSeconds(1.0f)).Subscribe(_ => {
            Text mtext = UIExtension.GetText(transform);
            Sender.ConverCoin.Subscribe(value =>
            {
                mtext.text = GetConverCoinStr(value);
            }).AddTo(this);
        }).AddTo(this);
    }

    /// <summary>
    /// 如果value大于等于100000 以K为单位返回， 小于100000 正常显示
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string GetConverCoinStr(double value)
    {
        string str = null;
        // Values under 100000 use ToString unchanged, so 99999 gives "99999". From 100000 up, the
        // value is divided by 1000 and truncated, so 123456 gives "123K".
        if (value >= Mathf.Pow(10, 5))
        {
            if (value >= Mathf.Pow(10, 3))
            {
                value = value / Mathf.Pow(10, 3);
                str = ((int)value) + "K";
            }
        }
        else
        {
            str = value.ToString();
        }
        return str;

    }
}
