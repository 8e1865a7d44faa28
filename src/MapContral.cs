using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Maps unlock at player level 0, 10 and 20. The house level of an unlocked map is the player level
/// minus its unlock level.
/// </summary>
public class MapContral : IMap
{
    private static MapContral mInstace;
    public int HourseLv;
    public int UsingMapID;
    public static MapContral Intance
    {
        get
        {
            if(mInstace == null)
            {
                mInstace = new MapContral();
            }
            return mInstace;
        }
    }

    public MapContral()
    {
        Dic_mapData();
        Sender.PlayerLv.Subscribe(lv =>
        {
            HourseUpdate();
            MapUpdate();
        });
    }

    public void Init()
    {

    }

    public Dictionary<int,Map_hourse > mDic_map
    {
        get;
        private set;
    }
    /// <summary>
    /// 字典数据初始化
    /// </summary>
    private void Dic_mapData()
    {
        mDic_map = new Dictionary<int, Map_hourse>();
        mDic_map.AddData(1, new Map_hourse
        {
            ID = 1,
            MapUnlockLv = 0,//解锁等级
            IsUnlock = true,
            HourseLv = 1,  //玩家等级-解锁等级
            Using = true ,
        });
        mDic_map.AddData(2, new Map_hourse
        {
            ID = 2,
            MapUnlockLv = 10, //解锁等级
            IsUnlock = false,
            HourseLv = 1,   //玩家等级-解锁等级
            Using = false
        });
        mDic_map.AddData(3, new Map_hourse
        {
            ID = 3,
            MapUnlockLv = 20, //解锁等级
            IsUnlock = false,
            HourseLv = 1,   //玩家等级-解锁等级
            Using = false
        });

        //初始化
        var lv = ControlsBase<UserBaseInfoControl>.Instance.getLv();
        var useMap = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.MapID;
        foreach (var item in mDic_map)
        {
            //根据玩家等级与解锁等级来设置是否解锁
            if (lv >= item.Value.MapUnlockLv)
            {
                item.Value.IsUnlock = true;
            }
            if (item.Value.IsUnlock)
            {
                //根据玩家等级计算房屋等级
                item.Value.HourseLv = lv - item.Value.MapUnlockLv;
            }
            // The saved MapID decides which map is in use. If no id matches, no map is marked, and
            // UsingMapID and HourseLv stay 0.
            if (item.Value.ID == useMap)
            {
                //标记当前使用的地图
                item.Value.Using = true;
            }
            else
            {
                item.Value.Using = false;
            }
        }
        foreach (var item in mDic_map)
        {
            if (item.Value.Using)
            {
                UsingMapID = item.Value.ID;
                HourseLv = item.Value.HourseLv;
            }
        }
    }
    /// <summary>
    /// 当前地图房屋等级升级
    /// </summary>
    public void HourseUpdate()
    {
        var lv = Sender.PlayerLv.Value;
        // Sets the house level of the map in use to the player level minus its unlock level, when
        // it differs. For map 1, level 5 → 6 takes the house level from 5 to 6; map 2 at level 15
        // stays at 5.
        foreach (var item in mDic_map)
        {
            if (item.Value.Using && item.Value.HourseLv != lv - item.Value.MapUnlockLv)
            {
                item.Value.HourseLv = lv - item.Value.MapUnlockLv;
                Sender.IsUpdateScense.Value = true;
                HourseLv = item.Value.HourseLv;
            }
        }
    }
    /// <summary>
    /// 地图的解锁更新
    /// </summary>
    public void MapUpdate()
    {
        var lv = Sender.PlayerLv.Value;
        foreach (var item in mDic_map)
        {
            // Unlocking only goes one way: no map is locked again here. An unlocked map's house
            // level follows the player level, so switching to it later applies the current one.
            if (lv >= item.Value.MapUnlockLv)
            {
                item.Value.IsUnlock = true;
                item.Value.HourseLv = lv - item.Value.MapUnlockLv;
            }
        }
    }
    /// <summary>
    /// 切换到已解锁的地图
    /// </summary>
    /// <param name="id"></param>
    public void MapChange(int id)
    {
        foreach (var item in mDic_map)
        {
            if (id == item.Value.ID)
            {
                // Locked or unknown ids are ignored, and choosing the map already in use does
                // nothing. The chosen map becomes the only one in use and is saved as MapID.
                if (item.Value.IsUnlock)
                {
                    if (item.Value.Using)
                    {
                        return;
                    }
                    foreach (var map in mDic_map.Values) map.Using = map == item.Value;
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.MapID = item.Value.ID;
                    SaveDataManager.Instance.SaveDate();
                    Sender.IsUpdateScense.Value = true;
                    HourseLv = item.Value.HourseLv;
                    UsingMapID = item.Value.ID;
                    Debug.Log(string.Format("地图切换{0},房屋等级{1}", UsingMapID,HourseLv));
                }
            }
        }
    }

    
}

public class Map_hourse
{
    //地图ID
    public int ID;
    //地图解锁需求等级
    public int MapUnlockLv;
    //是否已解锁
    public bool IsUnlock;
    //地图的房屋等级，通过玩家等级决定
    public int HourseLv;
    //是否正在使用
    public bool Using;
}
