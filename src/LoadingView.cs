/*
 * Shows a timed loading bar. Start clears the car's loaded flag. On the first launch ever, it also
 * sets the first-entry flags, sends a statistic and saves. Update fills the bar until the timer
 * runs out. After that it opens the Collect panel once, marks the car as loaded and destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingView : ViewBase<LoadingView>
{
    public Image m_Fill;
    private bool m_IsOver;

    private float m_deltaTime;

    public static bool GameIsFristEnter { get;private set; }

    private void Start()
    {
        Car.IsLoaded = false;
        if (!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.NoFristEnterLoading)
        {
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.NoFristEnterLoading = true;
            LoadingView.GameIsFristEnter = true;
            Util.Singleton<AdControl>.Instance.UMStatistics("FristEnterGameLoading", null);
            Util.Singleton<SaveDataManager>.Instance.SaveDate();
        }
        Util.Singleton<AdControl>.Instance.UMStatistics(AndroidApiExtension.IMEI, null);
       
    }

    // Update is called once per frame
    void Update()
    {
        m_deltaTime += Time.deltaTime;

        // deltaTime is already scaled, so at timeScale 2 the wait becomes 10 game seconds, which
        // is 5 real seconds.
        if (m_deltaTime >= 5*Time.timeScale)
        {
            if (!m_IsOver)
            {
                // Guards against creating a second Collect panel on a frame before Destroy takes
                // effect.
                m_IsOver = true;
                Instantiate(Resources.Load<GameObject>("Prefab/Collect/Collect"), GameObject.Find("Canvas/UIPanelCavas").transform,false);
                Car.IsLoaded = true;
                Destroy(gameObject);

            }  
        }
        else
        {
            // The fill grows a fixed 0.004 per frame, not per second.
            m_Fill.fillAmount += 0.004f ;
        }
    }
}
