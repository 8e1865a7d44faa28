/*
 * Builds a rider's route as a list of transforms: the entry point, the ordered path points, then
 * the exit point. For each pair of neighbouring path points it takes their midpoint and, on a
 * random roll, finds the nearest stall point. A stall lying within 0.1 units of that midpoint is
 * inserted just before the pair's second point and reported through the out flag. Instance is set
 * in Awake, so callers use it from Start onward.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 骑手移动
/// </summary>
public class MovePathPoint : MonoBehaviour
{
    public static MovePathPoint Instance;

    [Header("顺序路点")]
    public Transform[] PathPoints;

    [Header("起点/终点")]
    public Transform[] Enter_ExitPoints;

    [Header("摊位点")]
    public Transform[] StallPoints;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 获取路点
    /// </summary>
    /// <param name="isEnterStall">是否会进入摊位</param>
    /// <returns></returns>
    public List<Transform> GetPathPoints(out bool isEnterStall)
    {
        // Stays false unless at least one stall is inserted below.
        isEnterStall = false;
        List<Transform> route = new List<Transform>();

        //添加起点
        if (Enter_ExitPoints.Length > 0)
        {
            route.Add(Enter_ExitPoints[0]);
        }

        //添加路点
        for (int i = 0; i < PathPoints.Length; i++)
        {
            route.Add(PathPoints[i]);
        }

        //找摊位
        List<Transform> mstallLst = new List<Transform>(StallPoints.Length);
        for (int i = 0; i < StallPoints.Length; i++)
        {
            mstallLst.Add(StallPoints[i]);
        }

        //两两之间挑选摊位点
        for (int i = 1; i < PathPoints.Length; i++)
        {
            int aindex = i - 1;
            // Halfway between the two points: for example (0,0,0) and (4,2,0) give (2,1,0).
            Vector3 moveCenterPoint = PathPoints[aindex].position + (PathPoints[i].position - PathPoints[aindex].position) * 0.5f;
            // A midpoint object is created under this transform for each segment and destroyed
            // at the end of the segment's turn, so riders asking for paths leave none behind.
            GameObject moveCenterGo = new GameObject("CenterPoint_" + aindex + "-" + i);
            moveCenterGo.AddComponent<RectTransform>();
            moveCenterGo.transform.SetParent(this.transform);
            moveCenterGo.transform.position = moveCenterPoint;
            moveCenterGo.transform.SetSiblingIndex(i);
            // Range(0, 100) yields 0 to 99, so the check passes for 51 to 99, 49 times in 100.
            if (Random.Range(0, 100) > 50)
            {
                Transform minDisstallPoint = null;
                for (int j = 0; j < StallPoints.Length; j++)
                {
                    // The first stall seeds the search; a later stall replaces it only when
                    // strictly closer, so ties keep the earlier one.
                    if (minDisstallPoint == null)
                    {
                        minDisstallPoint = StallPoints[j]; continue;
                    }
                    if (Vector3.Distance(StallPoints[j].position, moveCenterPoint) < Vector3.Distance(minDisstallPoint.position, moveCenterPoint))
                    {
                        minDisstallPoint = StallPoints[j];
                    }
                }
                Debug.Log(string.Format("{0},{1}之间的距离:" + moveCenterGo, minDisstallPoint, Vector3.Distance(moveCenterPoint, minDisstallPoint.position)));
                // A stall counts only if it sits almost exactly at the segment's midpoint.
                if (Vector3.Distance(minDisstallPoint.position, moveCenterPoint) < 0.1f)
                {
                    int insertIndex = -1;
                    // Searching by reference keeps earlier insertions from shifting the target:
                    // with route [E, P0, P1, P2], segment 0-1 inserts at index 2, giving [E, P0,
                    // S, P1, P2], and segment 1-2 then finds P2 at index 4.
                    for (int j = 0; j < route.Count; j++)
                    {
                        if (route[j] == PathPoints[i])
                        {
                            PathPoints[i].GetImage().color = Color.black;
                            insertIndex = j;
                            break;
                        }
                    }

                    isEnterStall = true;
                    route.Insert(insertIndex, minDisstallPoint);
                    minDisstallPoint.GetImage().color = Color.black;
                }
            }
            Destroy(moveCenterGo);
        }

        //设置终点
        if (Enter_ExitPoints.Length > 1)
        {
            route.Add(Enter_ExitPoints[1]);
        }

        //debug
        foreach (var item in route)
        {
            Debug.Log($"路点:{item}");
        }

        return route;
    }
}
