/*
 * Collects every PeopleMovePoint_H in the scene when first used, numbers them from 0, and gives a
 * caller the start and end pair of a randomly chosen one. A second dictionary keeps a per-point
 * usage count, set when points are registered.
 */
using System.Collections.Generic;
using UnityEngine;

public class PeopleMovePointMgr
{
    #region 单例
    static PeopleMovePointMgr mInstance;
    public static PeopleMovePointMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new PeopleMovePointMgr();
            }
            return mInstance;
        }
    }
    #endregion

    public PeopleMovePointMgr()
    {
        // Init runs on the first read of Instance, so only points present in the scene at that
        // moment are collected.
        Init();
    }

    private Dictionary<int,PeopleMovePoint_H> mDic_index = new Dictionary<int, PeopleMovePoint_H>();

    /// <summary>
    /// 记录每个节点的使用情况
    /// </summary>
    private Dictionary<PeopleMovePoint_H,int> mDic_PointUseds = new Dictionary<PeopleMovePoint_H, int>();

    public PeopleMovePoint_H.MovePointInfo GetMovePointInfo()
    {
        //随机,或者按照使用情况找
        int aRandom = UnityEngine.Random.Range(0, mDic_index.Count);
        // The upper bound is excluded, so aRandom is always a key added by Init.
        return mDic_index[aRandom].GetStartPoint();
    }

    private void Init()
    {
        var aPoints = GameObject.FindObjectsOfType<PeopleMovePoint_H>();
        for (int i = 0; i < aPoints.Length; i++)
        {
            mDic_index.AddData(i, aPoints[i]);
            AddUser(aPoints[i]);
        }
    }
    
    private void AddUser(PeopleMovePoint_H point)
    {
        if (mDic_PointUseds.ContainsKey(point))
        {
            mDic_PointUseds.Add(point, mDic_PointUseds[point] + 1);
        }
        else
        {
            // A point's first registration stores a count of 0.
            mDic_PointUseds.Add(point, 0);
        }
    }


    private void RemoveUser(PeopleMovePoint_H point)
    {
        if (!mDic_PointUseds.ContainsKey(point))
        {
            return;
        }
        // A count of 2 drops to 1 and stays; a count of 1 drops to 0 and the entry is removed.
        mDic_PointUseds[point] = mDic_PointUseds[point] - 1;
        if (mDic_PointUseds[point] == 0)
        {
            mDic_PointUseds.Remove(point);
        }
    }
}
