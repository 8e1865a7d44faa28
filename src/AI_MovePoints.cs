/*
 * Keeps a static reference to itself and, on Start, gathers the transforms of all AI_Barrier
 * objects in the scene. It also gives each distinct position in Points its own empty neighbour
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_MovePoints : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so it is set before any Start runs; when several instances exist, the
    /// last one to wake is kept.
    /// </summary>
    public static AI_MovePoints Instance;
    public Transform[] Points;

    private Dictionary<Vector3, List<Vector3>> mDic_pos;//临近点  
    private List<Transform> mBarrier;//障碍物

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        Init();
    }
    private void Init()
    {
        AI_Barrier[] barrier = FindObjectsOfType<AI_Barrier>();
        mBarrier = new List<Transform>(barrier.Length);
        foreach (var item in barrier)
        {
            mBarrier.Add(item.transform);
        }

        mDic_pos = new Dictionary<Vector3, List<Vector3>>(Points.Length);
        for (int i = 0; i < Points.Length; i++)
        {
            Vector3 pos = Points[i].position;
            // Points at the same position share one key; without this check Dictionary.Add would
            // throw on the repeated position.
            if (mDic_pos.ContainsKey(pos) == false)
            {
                List<Vector3> points = new List<Vector3>();
                mDic_pos.Add(pos, points);
            }
        }
    }

    private List<Vector3> GetNearPoints(Vector3 mpos)
    {
        return null;
    }

    public Vector3 GetTargetPos(Vector3 mpos)
    {
        return Vector3.one;
    }
}
