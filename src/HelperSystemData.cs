/*
 * Loads the helper secretary config once into a lazily created single instance and groups the rows
 * by HelperID, so each Helper can fetch only its own rows. The file is parsed in the constructor,
 * so the first Instance access does the loading; Init adds nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

public class HelperSystemData
{
    private static HelperSystemData mInstace;
    private Dictionary<int, List<Attribute>> mDic_data;

    public static HelperSystemData Instance
    {
        get
        {
            if (mInstace == null)
                mInstace = new HelperSystemData();
            return mInstace;
        }
    }

    public HelperSystemData()
    {
        ParseData();
    }

    public void Init()
    {
        
    }

    private void ParseData()
    {
        List<Attribute> list;
        // The ADS version reads the default file and every other version reads the coin file.
        // DayTask and InverstCheck test for Coin instead.
        if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.ADS)
        {
            list = Util.Singleton<ConfigDataManager>.Instance.LoadJson<Attribute>("Helper_Secretary");
        }
        else
        {
            list = Util.Singleton<ConfigDataManager>.Instance.LoadJson<Attribute>("Version_Coin/Helper_Secretary_Coin");

        }

        mDic_data = new Dictionary<int, List<Attribute>>(list.Count);
        // Rows are appended in file order, so each helper's list keeps its config order.
        foreach (var info in list)
        {
            if (!mDic_data.ContainsKey(info.HelperID))
            {
                // The count/3 figure only sets the starting capacity; lists grow as needed.
                var helperRows = new List<Attribute>(list.Count / 3);
                helperRows.Add(info);
                mDic_data.Add(info.HelperID, helperRows);
            }
            else
            {
                var helperRows = mDic_data[info.HelperID];
                helperRows.Add(info);
                mDic_data[info.HelperID] = helperRows;
            }
        }
    }

    public List<Attribute> GetData(int helperId)
    {
        return mDic_data.TryGet(helperId);
    }
    public class Attribute
    {
        public int ID;
        public int HelperID;
        public int TargetValue;
        public int Type;                    //0 秘书，1 工资
        public double rewardNmber;
        public int video;                   //0不用，1使用
    }
}
