/*
 * Picks a random direction across a pair of transforms under this object and returns their world
 * positions as start and end.
 */
using System;
using UnityEngine;

public class PeopleMovePoint_H : MonoBehaviour
{
    private Transform[] mPoints;
    private void Awake()
    {
        // GetComponentsInChildren also includes this object's own RectTransform when it has one;
        // elements 0 and 1 are the pair used.
        mPoints = this.transform.GetComponentsInChildren<RectTransform>();
    }

    public MovePointInfo GetStartPoint()
    {
        int aRandomStart = UnityEngine.Random.Range(0,100) > 50 ? 0 : 1;
        var aStart = mPoints[aRandomStart];
        var aEnd = aRandomStart == 0 ? mPoints[1] : mPoints[0];
        return new MovePointInfo()
        {
            StartPoint = aStart.position,
            EndPoint = aEnd.position
        };
    }

    public class MovePointInfo
    {
        public Vector3 StartPoint;
        public Vector3 EndPoint;
    }

}
