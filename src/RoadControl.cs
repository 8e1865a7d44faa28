/*
 * Keeps two lookup tables keyed by integer ID: RGB definitions loaded once from the "RGB" JSON
 * config, and road car objects registered by tag. The car table is filled through AddRoadCar or
 * UpdateRoadCar, read by tag or as a list, and emptied by Clear, which leaves the RGB table
 * untouched.
 */
using System.Collections.Generic;
using Util;


public class RoadControl : ControlsBase<RoadControl>
{
    /// <summary>
    /// 加载数据
    /// </summary>
    public void LoadCarRgbDefine()
    {
        // A non-empty table counts as loaded, so repeated calls skip the config read and avoid
        // duplicate-key errors.
        if (m_dictCarRgb.Count > 0)
        {
            return;
        }
        List<CarRGBDefine> datas = Singleton<ConfigDataManager>.Instance.LoadJson<CarRGBDefine>("RGB");
        for (int i = 0; i < datas.Count; i++)
        {
            // Dictionary.Add throws if two config entries share an ID.
            m_dictCarRgb.Add(datas[i].ID, datas[i]);
        }
    }

    public void AddRoadCar(int tag, RoadCar car)
    {
        // The first car stored for a tag is kept; later calls with the same tag are ignored.
        if (!m_dictRoadCarObj.ContainsKey(tag))
        {
            m_dictRoadCarObj.Add(tag, car);
        }
    }

    public void UpdateRoadCar(int tag, RoadCar car)
    {
        if (!m_dictRoadCarObj.ContainsKey(tag))
        {
            m_dictRoadCarObj.Add(tag, car);
            return;
        }
        // Unlike AddRoadCar, an existing tag is overwritten with the new car.
        m_dictRoadCarObj[tag] = car;
    }

    public RoadCar GetRoadCarObj(int carId)
    {
        if (!m_dictRoadCarObj.ContainsKey(carId))
        {
            return null;
        }
        return m_dictRoadCarObj[carId];
    }

    public List<RoadCar> GetAllRoadCarObj()
    {
        List<RoadCar> objs = new List<RoadCar>();
        foreach (KeyValuePair<int, RoadCar> item in m_dictRoadCarObj)
        {
            objs.Add(item.Value);
        }
        return objs;
    }

    public void Clear()
    {
        m_dictRoadCarObj.Clear();
    }

    public Dictionary<int, RoadCar> m_dictRoadCarObj = new Dictionary<int, RoadCar>();
    public Dictionary<int, CarRGBDefine> m_dictCarRgb = new Dictionary<int, CarRGBDefine>();
}
