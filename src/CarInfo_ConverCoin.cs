/*
 * Counts purchases per car level made with converted coins, saves them under the SaveGamePro key
 * ConverCoinBuyCar after each change, and prices the next purchase from that count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using LVAttribute;
using DG.Tweening;
using UnityEngine.Events;
using Util;
using BayatGames.SaveGamePro;

public class CarInfo_ConverCoin:IConverCoinBuyCar
{
    Dictionary<int, int> mDic_BuyTime;
    public CarInfo_ConverCoin(){
        Init();
    }

    void Init()
    {
        mDic_BuyTime = BayatGames.SaveGamePro.SaveGame.Load<Dictionary<int, int>>("ConverCoinBuyCar");
        // With nothing saved yet, levels 1 to 90 start at zero purchases and are saved at once.
        if (mDic_BuyTime == null) {
            Debug.LogWarning("本地数据初始化:ConverCoinBuyCar");
            mDic_BuyTime = new Dictionary<int, int>(90);
            for (int i = 1;  i <= 90; i++) {
                mDic_BuyTime.AddData(i, 0);
            }
            SaveGame.Save<Dictionary<int, int>>("ConverCoinBuyCar",mDic_BuyTime);   
       }
   }

   public int BuyCarPriceOnConverCoin(int carLv)
   {
        int buyTime = mDic_BuyTime.TryGet(carLv);
        // Level 10 bought twice costs (400 + 1000) * 3 = 4200.
        return (400 + 100 * carLv) * (1 + buyTime);
   }

    public void UpdateBuyCarTimeOnConverCoin(int carlv)
    {
        int buyTime = mDic_BuyTime.TryGet(carlv);
        buyTime++;
        mDic_BuyTime.AddData(carlv, buyTime);

        SaveGame.Save<Dictionary<int, int>>("ConverCoinBuyCar", mDic_BuyTime);
    }
}
