using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// 摊位的进度条
/// </summary>
public class StallInfoSchdule : MonoBehaviour
{
    private ParkSpace mParkSpace;
    public Image Fill;

    private bool mIsStart;
    private float mFillAdd;
    public double Coins { get; set; } = 0;
    private float mAddTime;
    private float mCoinTime = 10;  //获取金币的时间
    public int  CarLv { get; private set; } = 0;


    private void Start()
    {
        // Hides the assigned image's canvas group, then switches Fill to the "Light" image two
        // levels up.
        Fill.transform.HideCanvasGroup();
        Fill = transform.parent.parent.Find("Light").GetImage();
        CountFillAdd();
        Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            mIsStart = true;
        }).AddTo(this);
    }

    private void Update()
    {
        FillSetting();
    }

    /// <summary>
    /// Fills only once a level is set, 1s has passed, and Coins is positive. When full, it resets
    /// to 0 and pays out through CarGoal.
    /// </summary>
    private void FillSetting()
    {
        if (CarLv == 0)
        {
            return;
        }

        if (!mIsStart)
        {
            return;
        }
        
        if (Coins <= 0)
        {
            return;
        }

        // The step is recomputed from each frame's deltaTime, so the fill takes mCoinTime seconds
        // of game time at any frame rate. For example, a 0.02s frame with a 10s mCoinTime gives
        // 0.002 per frame, or 500 frames to fill.
        CountFillAdd();
        Fill.fillAmount += mFillAdd;
        mAddTime += Time.deltaTime;

        if (Fill.fillAmount < 1)
        {
            return;
        }

        Fill.fillAmount = 0;

        mAddTime = 0;

        ViewBase<GameView>.Instance.CarGoal(CarLv, transform.position, transform);
    }

    private void CountFillAdd()
    {
        // Uses the deltaTime of the frame this runs in, not a per-frame value.
        mFillAdd = Time.deltaTime/mCoinTime;
    }

    /// <summary>
    /// Moves the current fill amount to the image now under "Light" and zeroes the old image, so
    /// progress is kept.
    /// </summary>
    public void CheckFill()
    {
        float aFillAmount = Fill.fillAmount;
        var aOldFill = Fill;
        Fill = transform.parent.parent.Find("Light").GetImage();
        aOldFill.fillAmount = 0;
        Fill.fillAmount = aFillAmount;
    }

    /// <summary>
    /// 根据摊位等级设置光环
    /// </summary>
    /// <param name="lv"></param>
    public void SetCarLv(int lv)
    {
        this.CarLv = lv;
        // The level's Speed becomes the seconds for one fill, so the step is recomputed.
        mCoinTime = (float)CarPrice.Instacen.GetCarInfo(lv).Speed;
        CountFillAdd();
    }

    private void ResetFill()
    {
        if (Fill.fillAmount == 0)
        {
            return;
        }
        Fill.fillAmount = 0;
    }
}
