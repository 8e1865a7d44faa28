/*
 * Loads the Equip config table into m_dictEquipData, keyed by ID, only once. Later calls return
 * immediately while the map has entries, and a repeated ID in the table makes Add throw.
 */
using System.Collections.Generic;
using Util;

/// <summary>
/// 设备管理: 设备配置 (回收设备等级 TrackLv 对应的收益加成)
/// </summary>
public class EquipControl : ControlsBase<EquipControl>
{
    public Dictionary<int, EquipDefine> m_dictEquipData = new Dictionary<int, EquipDefine>();

    /// <summary>
    /// 加载设备配置
    /// </summary>
    public void LoadEquipDefine()
    {
        if (m_dictEquipData.Count > 0)
        {
            return;
        }
        List<EquipDefine> datas = Singleton<ConfigDataManager>.Instance.LoadJson<EquipDefine>("Equip");
        for (int i = 0; i < datas.Count; i++)
        {
            m_dictEquipData.Add(datas[i].ID, datas[i]);
        }
    }
}
