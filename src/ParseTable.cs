/*
 * Loads a car level table from a text asset, using the Coin-version file when VersionSwitch says
 * Coin. It breaks the text into records, each with an int key and 90 doubles. GetCarPrise looks up
 * a record by buy count and then reads the price for a 1-based car level.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParseTable {

    private List<double> mCarPrise;

    //<创造的上限次数，该等级的人物收入>
    private Dictionary<int, List<double>> mDic_CarPrise = new Dictionary<int, List<double>>(90);

    public ParseTable()
    {
        CarLvTable();
    }

    public void CarLvTable()
    {
		// The default file is always loaded, then replaced in the Coin version.
		string str = Resources.Load<TextAsset>("FileData/CarLvTabel").text;

        if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Coin)
        {
            str = Resources.Load<TextAsset>("FileData/Version_Coin/CarLvTabel_Coin").text;
        }
        if (str.IsNullOrEmpty())
        {
            Debug.LogError("该文件为空");
            return;
        }

        // Removes brackets and turns each "}," record boundary into '@', so a plain split yields
        // records; values themselves must not contain these characters.
        str = str.Replace("[", "");
        str = str.Replace("]", "");
        str = str.Replace("{", "");
        str = str.Replace("},", "@").Replace("}", "");
        string[] records = str.Split('@');
        foreach (var record in records)
        {
            string[] fields = record.Split(',');
            List<double> prices = new List<double>(90);
            int key = 0;
            // Field 0 is the key and fields 1 to 90 give 90 prices, each read after its first ':',
            // so a record with fewer than 91 fields throws.
            for (int i = 0; i <= 90; i++)
            {
                if (i == 0)
                {
                    key = fields[i].Split(':')[1].TryParseInt();
                }
                else
                {
                    prices.Add(fields[i].Split(':')[1].TryParseDouble());
                }
            }

            mDic_CarPrise.AddData(key, prices);
        }
    }

    public double GetCarPrise(int mBuyTime,int mcarlv)
    {           
        // Car level is 1-based: level 1 reads the first price in the record.
        return mDic_CarPrise.TryGet(mBuyTime)[mcarlv - 1];
    }
}
