/*
 * Keeps riders queued at a stall in arrival order. AddPeople appends a rider once, and
 * RemovePeople takes the earliest and clears its stall link through ExitStall.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 摊位
/// </summary>
public class StallBase : MonoBehaviour, IStall
{
    /// <summary>
    /// The getter hands out the list itself, so callers see later changes.
    /// </summary>
    public List<PeopleMove> mQueueUpList { get; private set; } = new List<PeopleMove>();

    /// <summary>
    /// 排队,之后会做排队动画
    /// </summary>
    /// <param name="people"></param>
    public void AddPeople(PeopleMove people)
    {
        if (mQueueUpList.Contains(people))
        {
            return;
        }
        mQueueUpList.Add(people);
    }

    /// <summary>
    /// 移除,之后会做离开动画
    /// </summary>
    public void RemovePeople()
    {
        if(mQueueUpList.Count == 0)
        {
            return;
        }
        var people = mQueueUpList[0];
        mQueueUpList.Remove(people);
        people.ExitStall();
    }
}
