/*
 * Serializable containers for the daily task save that DayTask writes to and reads from JSON.
 * Every counter starts at zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using System;

[Serializable]
public class DayTaskData
{
    public DayTaskList mTaskList;
}
[Serializable]
public class DayTaskList
{
    public int Lottory = 0;
    public int VideAds = 0;
    public int ShopBuyCar = 0;
    public int GetBalloon = 0;
    public int GetCoinCar = 0;
    public int MergeCarNumber = 0;
    public int UnlockNewCar = 0;
}
