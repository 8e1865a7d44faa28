/*
 * Tracks car objects keyed by car id in m_dictCarObj, which m_dictBeachCarObj simply aliases. It
 * also keeps one saved-info dictionary per theme and the gain config. Clear must run before the
 * current theme's cars are placed, because it records which theme the objects belong to.
 * SaveCarInfo writes the objects back into that recorded theme, not the theme that is current at
 * save time.
 */
using System.Collections.Generic;
using Util;

/// <summary>
/// 车辆管理: 停车格上的车辆对象(按车辆ID), 存档的车辆信息, 增益配置
/// </summary>
public class CarControl : ControlsBase<CarControl>
{
    public Dictionary<int, Car> m_dictCarObj = new Dictionary<int, Car>();
    /// <summary>
    /// 海滩主题的车辆对象就是 m_dictCarObj: 停车格上同一时间只有一个主题的车, 买车、合成、换位、回收和每秒收益
    /// 在两个主题都用 m_dictCarObj, 加载海滩车辆和按下车时用这个名字
    /// </summary>
    public Dictionary<int, Car> m_dictBeachCarObj { get { return m_dictCarObj; } }
    public Dictionary<int, CarInfo> m_dictCarInfo = new Dictionary<int, CarInfo>();
    public Dictionary<int, CarInfo> m_dictBeachCarInfo = new Dictionary<int, CarInfo>();
    public Dictionary<int, GainDefine> m_dictGainData = new Dictionary<int, GainDefine>();

    /// <summary>
    /// 车辆对象属于哪个主题(Clear 时记录), -1 表示还没有摆放车辆
    /// </summary>
    private int m_ObjThemeId = -1;

    /// <summary>
    /// 加载增益配置
    /// </summary>
    public void LoadCarGainDefine()
    {
        // Loads only once; any later call returns while the map has entries. A repeated ID in the
        // table makes Add throw.
        if (m_dictGainData.Count > 0)
        {
            return;
        }
        List<GainDefine> datas = Singleton<ConfigDataManager>.Instance.LoadJson<GainDefine>("CarGain");
        for (int i = 0; i < datas.Count; i++)
        {
            m_dictGainData.Add(datas[i].ID, datas[i]);
        }
    }

    public void AddCar(int id, Car car)
    {
        // The indexer overwrites an existing entry for the same id instead of throwing.
        m_dictCarObj[id] = car;
    }

    public void AddBeachCar(int id, Car car)
    {
        m_dictBeachCarObj[id] = car;
    }

    /// <summary>
    /// 清空车辆对象(车辆信息保留), 接下来摆放当前主题的车辆
    /// </summary>
    public void Clear()
    {
        m_dictCarObj.Clear();
        m_ObjThemeId = ControlsBase<UserBaseInfoControl>.Instance.getThemeId();
    }

    /// <summary>
    /// 存档前把车辆对象写回它们所属主题的车辆信息, 返回该主题
    /// </summary>
    public int SaveCarInfo()
    {
        // Before the first Clear there are no placed objects, so nothing is written and the
        // current theme is returned.
        if (m_ObjThemeId < 0)
        {
            return ControlsBase<UserBaseInfoControl>.Instance.getThemeId();
        }
        // Theme 0 selects m_dictCarInfo, and any other theme selects m_dictBeachCarInfo.
        Dictionary<int, CarInfo> infos = m_ObjThemeId == 0 ? m_dictCarInfo : m_dictBeachCarInfo;
        infos.Clear();
        foreach (var item in m_dictCarObj)
        {
            // For example, car 3 on slot 7 at level 5 becomes Id 3, parkId 7, Lv 5 with its
            // purchase price.
            infos.Add(item.Key, new CarInfo { Id = item.Key, parkId = item.Value.m_ParkSpaceId, Lv = item.Value.m_CarLv, price = item.Value.m_CarPrice });
        }
        return m_ObjThemeId;
    }
}
