/*
 * Loads a per-level coin table from a text resource into a dictionary keyed by level. The Red
 * version reads the base table and any other version reads the coin variant. The getters look up
 * the row for the player's current level, except GetUpGradeCoin, which takes an explicit level.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// 等级解锁信息
/// </summary>
public class LvInfo
{
    /// <summary>
    /// One table row; each field is filled by its position in the record, not by its key name.
    /// </summary>
    public class Attribute
    {
        /// <summary>
        /// 等级
        /// </summary>
        public int Lv;

        /// <summary>
        /// 图纸包车金币
        /// </summary>
        public double CashTruckCoin;

        /// <summary>
        /// 图纸清点货币
        /// </summary>
        public double CashTruckCountCoins;

        /// <summary>
        /// 解锁宝箱金币
        /// </summary>
        public double BoxCoin;

        /// <summary>
        /// 升级金币
        /// </summary>
        public double UpGradeCoin;

        /// <summary>
        /// 每日任务
        /// </summary>
        public double TaskCoin;

        /// <summary>
        /// 投资果树任务
        /// </summary>
        public double InvestFruit;

        /// <summary>
        /// 投资小本经营
        /// </summary>
        public double InvestSmall;

        /// <summary>
        /// 投资足球战队
        /// </summary>
        public double InverstFootballTream;

        /// <summary>
        /// 助手
        /// </summary>
        public double HelperCoin;
    }

    private static LvInfo mInstance;

    /// <summary>
    /// Created lazily on first access without locking, and creation parses the whole table, so the
    /// version switch must be settled before then.
    /// </summary>
    public static LvInfo Instance
    {
        get
        {
            if (mInstance==null)
            {
                mInstance = new LvInfo();
            }
            return LvInfo.mInstance;
        }
    }


    private Dictionary<int,  Attribute> mDic_LvInfo;


    public LvInfo()
    {
        ParseData();
    }

    public void Init()
    {

    }

    /// <summary>
    /// 解析数据
    /// </summary>
    public  void ParseData()
    {

        string context;


        // The Red version reads the base table; any other version reads the coin variant.
        if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red)
        {
            context = UnityEngine.Resources.Load<UnityEngine.TextAsset>("FileData/LvInfo").text;
           
        }
        else
        {
            context = UnityEngine.Resources.Load<UnityEngine.TextAsset>("FileData/Version_Coin/LvInfo_Coin").text;
        }

        


        // Flattens the JSON-like array: for [{"Lv":1,"A":2},{"Lv":2,"A":3}] the result is
        // "Lv":1,"A":2@"Lv":2,"A":3. Braces and brackets disappear, and the "}," between records
        // becomes the '@' separator.
        context = context.Replace("[", "").Replace("]", "").Replace("},", "@").Replace("{", "").Replace("}", "");

        string[] records = context.Split('@');

        mDic_LvInfo = new Dictionary<int,Attribute>(records.Length);

        for (int i = 0; i < records.Length; i++) 
        {
            // A comma inside a value would shift every later column, because fields are split on
            // bare commas.
            string[]data = records[i].Split(',');
            // Each field takes the text after the first colon; a record with fewer than ten fields
            // throws IndexOutOfRangeException.
            var ItemData = new Attribute
            {
                Lv = data[0].Split(':')[1].TryParseInt(),
                CashTruckCoin = data[1].Split(':')[1].TryParseDouble(),
                CashTruckCountCoins = data[2].Split(':')[1].TryParseDouble(),
                
                BoxCoin = data[3].Split(':')[1].TryParseDouble(),

                UpGradeCoin = data[4].Split(':')[1].TryParseDouble(),
                TaskCoin = data[5].Split(':')[1].TryParseDouble(),
                InvestFruit = data[6].Split(':')[1].TryParseDouble(),
                InvestSmall = data[7].Split(':')[1].TryParseDouble(),
                InverstFootballTream = data[8].Split(':')[1].TryParseDouble(),
                HelperCoin = data[9].Split(':')[1].TryParseDouble(),
            };
            mDic_LvInfo.AddData(ItemData.Lv, ItemData);
        }
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException when the current level has no row.
    /// </summary>
    public double Get_CashTruckCoin()
    {
        return mDic_LvInfo[this.GetLv].CashTruckCoin;
    }

    public double GetCashTruckCountCoins()
    {
        return mDic_LvInfo[this.GetLv].CashTruckCountCoins;
    }

    public double GetBoxCoin()
    {
        return mDic_LvInfo[this.GetLv].BoxCoin;
    }

    public double GetUpGradeCoin(int lv)
    {
        return mDic_LvInfo[lv].UpGradeCoin;
    }

    public double GetTaskCoin()
    {
        return mDic_LvInfo[this.GetLv].TaskCoin;
    }

    public double GetInvestFruit()
    {
        return mDic_LvInfo[this.GetLv].InvestFruit;
    }

    public double GetInvestSmall()
    {
        return mDic_LvInfo[this.GetLv].InvestSmall;
    }

    public double GetInverstFootballTream()
    {
        return mDic_LvInfo[this.GetLv].InverstFootballTream;
    }

    public double GetHelpCoin()
    {
        return mDic_LvInfo[this.GetLv].HelperCoin;
    }
    
    /// <summary>
    /// Every current-level getter reads the level afresh, so the results follow level-ups without
    /// reloading the table.
    /// </summary>
    private int GetLv
    {
        get { return ControlsBase<UserBaseInfoControl>.Instance.getLv(); }
    }


   
}
