/*
 * Moves a rider along a route fetched from MovePathPoint at Start. A route without stalls becomes
 * a linear DOTween path that repeats forever. A route with a stall is walked point by point by a
 * coroutine, which pauses at each stall point. EnterStall and ExitStall link the rider to a
 * StallBase queue through mStopStall.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using static UnityEngine.UI.GridLayoutGroup;
using System.Collections;

/// <summary>
/// 骑手感应
/// </summary>
public class PeopleMove : MonoBehaviour, IPeople
{
    #region 变量
    private StallBase mStopStall;
    #endregion

    #region 变量
    //三个点,终点和两个中点
    private List<Transform> mPointList;
    /// <summary>
    /// Positions are copied once, so the looping path keeps the route as it stood at Start, while
    /// the coroutine reads mPointList positions live.
    /// </summary>
    private List<Vector3> mMoveList;
    private bool mIsEnterStall;
    #endregion

    #region 接口实现
    public void EnterStall(StallBase stallBase)
    {
        // AddPeople ignores a rider already queued.
        stallBase.AddPeople(this);
        mStopStall = stallBase;
    }

    public void ExitStall()
    {
        mStopStall = null;
    }
    #endregion

    #region

    private void Start()
    {
        CountMovePoints();
        PathPointMove();
    }

    private void CountMovePoints()
    {
        // MovePathPoint.Instance must already be set by its Awake.
        mPointList = MovePathPoint.Instance.GetPathPoints(out bool isenterStall);
        mIsEnterStall = isenterStall;
        List<Vector3> positions = new List<Vector3>(mPointList.Count);
        for (int i = 0; i < mPointList.Count; i++)
        {
            positions.Add(mPointList[i].position);
        }
        mMoveList = positions;
    }

    private void Update()
    {

    }

    /// <summary>
    /// 走点帮
    /// </summary>
    private void PathPointMove()
    {
        if (mMoveList == null)
        {
            return;
        }
        if (!mIsEnterStall)
        {
            NoEnterStallMove();
            return;
        }
        EnterStallMove();
    }

    /// <summary>
    /// 不进入摊位的移动
    /// </summary>
    private void NoEnterStallMove()
    {
        Vector3[] path = new Vector3[mMoveList.Count];
        for (int i = 0; i < mMoveList.Count; i++)
        {
            path[i] = mMoveList[i];
        }

        // One pass through all points takes 40 seconds at constant speed, and each loop restarts
        // from the first point.
        transform.DOPath(path, 40, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLoops(-1);
    }

    /// <summary>
    /// 摊位移动
    /// </summary>
    private void EnterStallMove()
    {
        Debug.Log("协程运行");
        this.StartCoroutine(IE_EnterStallMove());
    }

    IEnumerator IE_EnterStallMove()
    {
        var delay1 = new WaitForSeconds(1f);
        var delay_3 = new WaitForSeconds(3f);
        var delay2 = new WaitForSeconds(2f);

        for (int i = 0; i < mPointList.Count; i++)
        {
            var mpoint = mPointList[i];
            // Stall points are recognised by a name containing "stall".
            if (mpoint.name.Contains("stall"))
            {
                // Each tween lasts as long as the wait after it, so the next move starts when this
                // one ends.
                transform.DOMove(mpoint.position, 1);
                //进入
                yield return delay1;
                if (mpoint.childCount > 1)
                {
                    // Child 0 is picked 49 times in 100, child 1 otherwise; the rider waits 2
                    // seconds there before returning.
                    int aRandom = Random.Range(0, 100) > 50 ? 0 : 1;
                    transform.DOMove(mpoint.GetChild(aRandom).position, 1).SetEase(Ease.Linear);
                    //思考
                    yield return delay1;
                    yield return delay1;
                    transform.DOMove(mpoint.position, 1).SetEase(Ease.Linear);
                    yield return delay1;
                }
                //离开
            }
            else
            {
                // Ordinary legs always take 2 seconds, so speed varies with distance.
                transform.DOMove(mpoint.position, 2).SetEase(Ease.Linear);
                yield return delay2;
            }
        }

        yield return null;
    }

    #endregion
}
