/*
 * Keeps ParkSpace objects keyed by slot id. AddParkSpace overwrites an existing id, and Clear
 * empties the map.
 */
using System.Collections.Generic;

/// <summary>
/// 停车格管理 (按停车格ID)
/// </summary>
public class CarParkControl : ControlsBase<CarParkControl>
{
    public Dictionary<int, ParkSpace> m_dictParkSpaceObj = new Dictionary<int, ParkSpace>();

    public void AddParkSpace(int id, ParkSpace parkSpace)
    {
        m_dictParkSpaceObj[id] = parkSpace;
    }

    public void Clear()
    {
        m_dictParkSpaceObj.Clear();
    }
}
