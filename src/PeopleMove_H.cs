/*
 * Keeps a walker crossing between random points. It hides at Start, appears after 0 to 6.1
 * seconds, walks each trip in 15 seconds, then waits 0 to 3.1 seconds before starting the next.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
/// <summary>
/// 人员走动
/// </summary>
public class PeopleMove_H : MonoBehaviour
{
    private void Start()
    {
        this.gameObject.SetActive(false);
        // The timer runs on UniRx's scheduler rather than on this component, so it fires even
        // though the object was just deactivated.
        Observable.Timer(System.TimeSpan.FromSeconds( Random.Range(0f, 6.1f))).Subscribe(_ =>
        {
            this.gameObject.SetActive(true);
            SetMove();
        }).AddTo(this);
    }

    private void SetMove()
    {
        var aMoveInfo = PeopleMovePointMgr.Instance.GetMovePointInfo();
        if (aMoveInfo == null)
        {
            UnityEngine.Debug.LogError("null");
            return;
        }

        this.transform.position = aMoveInfo.StartPoint + new Vector3(0, 0.05f, 0);
        // Rightward trips use 0 degrees and others 180, flipping the walker around Y.
        if (aMoveInfo.StartPoint.x < aMoveInfo.EndPoint.x)
        {
            this.transform.rotation = Quaternion.Euler(new Vector3(0f, 0, 0));
        }
        else
        {
            this.transform.rotation = Quaternion.Euler(new Vector3(0f, 180, 0));
        }
        // The duration is fixed, so longer trips move faster.
        this.transform.DOMove(aMoveInfo.EndPoint + new Vector3(0, 0.05f, 0), 15).SetEase(Ease.Linear).OnComplete(() =>
        {
            Observable.Timer(System.TimeSpan.FromSeconds(Random.Range(0f, 3.1f))).Subscribe(_ =>
            {
                SetMove();
            }).AddTo(this);
        });
    }
}
