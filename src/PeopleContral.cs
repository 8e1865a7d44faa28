/*
 * Walks a rider in a straight line between a start and end point drawn from PeopleMovePointMgr,
 * drawing a fresh pair on arrival. While the rider is inside a trigger whose name contains "area",
 * a 3-second timer may stop it: it plays a forward or back stop animation and shows a face at its
 * position. After 2 seconds it switches back to the run animation, which hides the face, and it
 * resumes moving 0.1 seconds later. mIsMoving is the shared flag that gates movement, arrival
 * checks and stops.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 骑手
/// </summary>
public class PeopleContral : MonoBehaviour
{
    /// <summary>
    /// Units per second, since Move scales it by deltaTime; 0.1 at 60 frames per second advances
    /// about 0.0017 units a frame.
    /// </summary>
    public float MoveSpeed = 0.1f;

    /// <summary>
    /// Set to whether the art faces right; it flips which rotation SelectStartPoint picks.
    /// </summary>
    [Header("动画资源朝向")]
    public bool IsRight = true;

    private Vector3 mStartPoint;

    private Vector3 mEndPoint;

    private bool mIsMoving;

    private Animator mAnimator;

    [Header("动画状态机")]
    public Animator Animator;

    [Header("移动对象")]
    public Transform MoveObj;

    [Header("动画对象")]
    public Transform AnimationObj;

    public FaceContral mFaceContral;
    public enum MoveStatue
    {
        Stop,
        Run,
        Stop_f,
        Stop_b
    }

    private MoveStatue mMoveStatue;
    /// <summary>
    /// Set while inside a collider whose name contains "area"; leaving any such collider clears it
    /// even if another still overlaps.
    /// </summary>
    private bool IsCanStop;

    private void Start()
    {
        // MoveObj and AnimationObj fall back to this transform, and both must be set before
        // SelectStartPoint positions them.
        if (MoveObj == null)
        {
            MoveObj = transform;
        }
        if (AnimationObj == null)
        {
            AnimationObj = transform;
        }
        if (Animator != null)
        {
            mAnimator = Animator;
        }
        else
        {
            mAnimator = GetComponent<Animator>();
        }
        SelectStartPoint();
        ContralStatue();
    }

    private void Update()
    {
        // Arrival is checked before moving, so on arrival the rider takes new points and heads
        // toward the new end in the same frame.
        CheckIsGetEndPoint();
        Move();
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name.Contains("area"))
        {
            IsCanStop = true;
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.name.Contains("area"))
        {
            IsCanStop = false;
        }
    }

    private void Move()
    {
        if (!mIsMoving)
        {
            return;
        }
        MoveObj.position = Vector3.MoveTowards(MoveObj.position, mEndPoint, MoveSpeed * Time.deltaTime);
    }

    private void SelectStartPoint()
    {
        var aMoveInfo = PeopleMovePointMgr.Instance.GetMovePointInfo();
        if (aMoveInfo == null)
        {
            UnityEngine.Debug.LogError("null");
            return;
        }

        // Both ends are raised 0.05 units on Y. The rotation below is 0 degrees for a rightward
        // trip when the art faces right and 180 otherwise, the reverse for a leftward trip,
        // flipping the sprite around Y.
        mStartPoint = aMoveInfo.StartPoint + new Vector3(0, 0.05f, 0);
        mEndPoint = aMoveInfo.EndPoint + new Vector3(0, 0.05f, 0);
        //节点位置
        MoveObj.position = aMoveInfo.StartPoint + new Vector3(0, 0.05f, 0);
        //动画位置
        AnimationObj.rotation =  Quaternion.Euler(new Vector3(0, aMoveInfo.StartPoint.x < aMoveInfo.EndPoint.x ? IsRight ? 0 :180 : IsRight ? 180 : 0, 0));
        mFaceContral.transform.localRotation = AnimationObj.rotation;

        MoveObj.position = mStartPoint;
        mIsMoving = true;

        SetStatue(MoveStatue.Run);
    }

    private void CheckIsGetEndPoint()
    {
        if (!mIsMoving)
        {
            return;
        }
        // Within 0.05 units counts as arrived; SelectStartPoint then starts a new trip from a new
        // start point.
        if (Vector3.Distance(MoveObj.position, mEndPoint) < 0.05f )
        {
            mIsMoving = false;
            SelectStartPoint();
        }
    }


    private void ContralStatue()
    {
        Observable.Interval(System.TimeSpan.FromSeconds(3)).Subscribe(_ =>
        {
            // On each tick, a moving rider inside an area stops when the roll passes, 49 times in
            // 100, then picks Stop_f 49 times and Stop_b 51 times in 100.
            if (!mIsMoving)
            {
                return;
            }
            if (!IsCanStop)
            {
                return;
            }
            //摊位停留
            if (Random.Range(0, 100) > 50)
            {
                mIsMoving = false;
                if (Random.Range(0, 100) > 50)
                {
                    SetStatue(MoveStatue.Stop_f);
                }
                else
                {
                    SetStatue(MoveStatue.Stop_b);
                }
                //停留
                mFaceContral.transform.position = MoveObj.position;
                mFaceContral.UpdateFace();
                mFaceContral.Show();
                //2S后开始移动
                Observable.Timer(System.TimeSpan.FromSeconds(2)).Subscribe(_1 =>
                {
                    SetStatue(MoveStatue.Run);
                    //停下0.1S,再移动
                    Observable.Timer(System.TimeSpan.FromSeconds(0.1f)).Subscribe(_2 =>
                    {
                        mIsMoving = true;
                    }).AddTo(this);
                }).AddTo(this);
            }
        }).AddTo(this);
    }

    public void SetStatue(MoveStatue mstatue)
    {
        // Repeating the current state does nothing, including the native-size refresh below.
        if (mMoveStatue == mstatue)
        {
            return;
        }
        mMoveStatue = mstatue;
        Debug.LogError("当前的人物状:" + mMoveStatue);
        switch (mMoveStatue)
        {
            case MoveStatue.Run:
                mAnimator.SetBool("Stop_forward", false);
                mAnimator.SetBool("Stop_back", false);
                mAnimator.SetBool("Run", true);
                if (mFaceContral != null)
                {
                    mFaceContral.Hide();
                }
                break;
            case MoveStatue.Stop_f:
                mAnimator.SetBool("Stop_forward", true);
                mAnimator.SetBool("Run", false);
                break;
            case MoveStatue.Stop_b:
                mAnimator.SetBool("Stop_back", true);
                mAnimator.SetBool("Run", false);
                break;
            case MoveStatue.Stop:
                break;
            default:
                break;
        }
        // After every state change the image is resized to its sprite's native size 0.23 seconds
        // later.
        Observable.Timer(System.TimeSpan.FromSeconds(0.23f)).Subscribe(_ =>
        {
            AnimationObj.GetImage().SetNativeSize();
        }).AddTo(this);
    }

    public void Run()
    {

    }

    public void Stop_Forward()
    {

    }

    public void Stoo_Back()
    {

    }
}
