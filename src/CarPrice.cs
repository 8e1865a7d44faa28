/*
 * Lazily built singleton holding car data by level. The constructor parses the attribute table
 * from a text resource, loads purchase counts from PlayerPrefs, then creates the converted-coin
 * pricer. GetCarPrice passes the level and its purchase count to ParseTable, and UpdateBuyCarTime
 * bumps that count and writes the whole map back. The converted-coin methods only forward to
 * CarInfo_ConverCoin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class CarPrice
{
    private static CarPrice mInstance;
    private Dictionary<double, CarPriceInfo> mDic_carInfo;
    private string mFileName = "CarLvAttribute";
	private ParseTable mparseTable;
    private Dictionary<int, int> mDic_CarBuyTime;
    private string GAME_BUYCARTIME_KEY = "GAME_BUYCARTIME";

    private CarInfo_ConverCoin mCarInfo_ConverCoin;//换金币购买
    public static CarPrice Instacen{
        get{
            if (mInstance == null) {
                mInstance = new CarPrice();
            }
            return mInstance;
        }
    }

    private CarPrice()
    {
        InitData();
        InitCarTable();
        Init_ConverCoin();
    }
    public void Init(){

    }
  private  void InitData(){
                // The Coin version reads Version_Coin/CarLvAttribute_Coin instead of the default
                // table.
                if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Coin) {
            mFileName = "Version_Coin/CarLvAttribute_Coin";
        }

        if ( mFileName.IsNullOrEmpty()) {
            return;
        }

        string json = Resources.Load<TextAsset>("FileData/" + mFileName ).text;
        if (json.IsNullOrEmpty()) {
            Debug.LogError("数据为空");
            return;
        }
        // Brackets and braces are stripped and each record-ending "}," becomes '@', so each record
        // splits into key:value pairs in the fixed order CarLv, CoinBySeconds, CoinByCircle,
        // Speed, UnlockReward. From "CarLv":3 the text after the first colon, 3, is kept.
        json = json.Replace("[", "").Replace("]", "").Replace("{", "").Replace("},", "@").Replace("}", "");
        string[] records = json.Split('@');
        mDic_carInfo = new Dictionary<double, CarPriceInfo>(records.Length);
        for (int i = 0; i < records.Length; i++) {
            CarPriceInfo info = new CarPriceInfo();
            string[] fields = records[i].Split(',');
            info.CarLv = fields[0].Split(':')[1].TryParseInt();
            info.CoinBySeconds = fields[1].Split(':')[1].TryParseDouble();
            info.CoinByCircle = fields[2].Split(':')[1].TryParseDouble();
            info.Speed = fields[3].Split(':')[1].TryParseDouble();
            info.UnlockReward = fields[4].Split(':')[1].TryParseDouble();

            // Keys are doubles, so GetCarInfo's int level is widened to match.
            mDic_carInfo.AddData(info.CarLv, info);
        }
        System.GC.Collect();
        Debug.LogError("CarPrice初始化");
    }

    public CarPriceInfo GetCarInfo(int carLv){
        // An unknown level throws KeyNotFoundException.
        return mDic_carInfo[carLv];
    }

    //初始化车车购买时间
    private void InitCarTable(){
        mparseTable = new ParseTable();
        string carTables = PlayerPrefsExtension.GetPlayerPrefsString(GAME_BUYCARTIME_KEY);
        // Without saved counts, levels 1 to 90 start at 1, and nothing is stored until the first
        // UpdateBuyCarTime.
        if (carTables.IsNullOrEmpty()) {
            
            mDic_CarBuyTime = new Dictionary<int, int>(90);
            for (int i = 1;  i <= 90; i++) {
                mDic_CarBuyTime.AddData(i, 1);
            }
            return;
        }
        // Unity's JsonUtility cannot handle a Dictionary directly, hence the
        // Serialization<int,int> wrapper in both directions.
        mDic_CarBuyTime =  JsonUtility.FromJson<Serialization<int,int>>(carTables).ToDictionary();
    }

    public double GetCarPrice(int carLv){
        int currentCarTimes = GetBuyCarTime(carLv);
        return mparseTable.GetCarPrise(currentCarTimes,carLv);
    }
    //更新车辆购买的次数
    public void UpdateBuyCarTime(int carLv){
        // Levels missing from the map, such as 0 or 91 with default data, throw here and in
        // GetBuyCarTime.
        int mTimes = mDic_CarBuyTime[carLv];
        mDic_CarBuyTime[carLv] = mTimes + 1;
        string json =JsonUtility.ToJson(new Serialization<int,int>(mDic_CarBuyTime));
        PlayerPrefsExtension.SetPlayerPrefsString(GAME_BUYCARTIME_KEY,json);
    }
    //获取车辆购买的次数
    private int GetBuyCarTime(int carlv){
        return mDic_CarBuyTime[carlv];
    }

    /// <summary>
    /// 金币兑换金币购买
    /// </summary>
     private void Init_ConverCoin()
    {
        
        mCarInfo_ConverCoin = new CarInfo_ConverCoin();
    }


    public int  GetCarPriceOnConverCoin(int carLv){

        return mCarInfo_ConverCoin.BuyCarPriceOnConverCoin(carLv);
    }

    public void UpdateBuyTimeOnConverCoin(int carlv){
        mCarInfo_ConverCoin.UpdateBuyCarTimeOnConverCoin(carlv);
    }
}
    [Serializable]
    public class CarPriceInfo{
        public int CarLv;
        public double CoinBySeconds;
        public double CoinByCircle;
        public double Speed;
        public double UnlockReward;
    }
