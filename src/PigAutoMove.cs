/*
 * Moves an object endlessly through the children of the scene object "PigMovePoints" in order,
 * wrapping back to the first and turning to face each leg.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 猪猪
/// </summary>
public class PigAutoMove : MonoBehaviour
{
    /// <summary>
    /// Used as a speed: each leg lasts its distance divided by this, so 6 units at 3 takes 2
    /// seconds.
    /// </summary>
    [Header("每段的移动时间")]
    public float MoveSpeed = 3;

    [Header("起点")]
    private Transform StartPoint;

    [Header("所有路点,猪按照路点的顺序移动")]
    private System.Collections.Generic.List<Transform> Points;

    private int Index = 0;

    private void Start()
    {
        // These fields are private and not serialized, so the points are always looked up here,
        // and the start is the first child.
        if (StartPoint == null) {
            var aPointRoot = UnityEngine.GameObject.Find("PigMovePoints").transform; 
            StartPoint = aPointRoot.GetChild(0); //起点
            Points = new System.Collections.Generic.List<Transform>(aPointRoot.childCount);
            for (int i = 0; i < aPointRoot.childCount; i++)
            {
                Points.Add(aPointRoot.GetChild(i));
            }
        }
        transform.position = StartPoint.position;
        for (int i = 0; i < Points.Count; i++)
        {
            if (Points[i] == StartPoint)
            {
                Index = i;
            }
        }
        // Move advances Index before moving, so the first leg goes from child 0 to child 1.
        Move();
    }

    private void Move()
    {
        Index++;
        if (Index >= Points.Count)
        {
            Index = 0;
        }
        //计算方向
        var direction = Points[Index].position - transform.position;

        // Upward movement wins over horizontal: a direction of (-3, 1) turns to 90, not -180;
        // straight down or no movement turns to -90.
        if (direction.y > 0)
        {
            transform.DORotate(new Vector3(0, 0, 90), 0.2f);
        }
        else if (direction.x < 0)
        {
            transform.DORotate(new Vector3(0, 0, -180), 0.2f);
        }
        else if (direction.x > 0)
        {
            transform.DORotate(new Vector3(0, 0, 0), 0.2f);
        }
        else
        {
            transform.DORotate(new Vector3(0, 0, -90), 0.2f);
        }

        float amovetime = Vector3.Distance(Points[Index].position, transform.position) / MoveSpeed;
        transform.DOMove(Points[Index].position, amovetime).SetEase(Ease.Linear).OnComplete(() =>
        {
            Move();
        });
    }
}
