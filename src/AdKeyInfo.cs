/*
 * Translates PanelVideoKey values into the placement names passed to the ad layer, with one table
 * for rewarded video and one for interstitials, and logs each lookup. Callers pass a PanelVideoKey
 * constant and get back a short placement string, or null when the key has no entry. The
 * one-argument video overload logs and always returns null, so only the two-argument form yields a
 * video placement. The same key can map to different names in the two tables: PanelVideoKey.NewCar
 * gives "xc_video" as a video and "new_car" as an interstitial.
 */
using UnityEngine;
using UnityEngine.UI;

//不同广告位
public class AdKeyInfo
{


    /// <summary>
    /// 获取视频key
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetVideoADKey(string key)
    {
        // Logs the key and returns null whatever it is given; callers that need a real placement
        // must use the overload that also takes a title.
        Debug.LogWarning($"特殊视频key:{key}");
        return null;
    }

    public static string GetVideoADKey(string key,string title)
    {
        Debug.LogWarning($"特殊视频key:{key}-{title}");
        string back = null;
        // C# string case labels must be constants, so every PanelVideoKey member used here is a
        // const string; a key that matches none of them leaves back as null, which is also what
        // gets logged below.
        switch (key)
        {
            case PanelVideoKey.Riqiqiu:
                back = "rqq_video";
                break;
            case PanelVideoKey.NewCar:
                back = "xc_video";
                break;
            case PanelVideoKey.OnLine:
                back = "zxjl_video";
                break;
            case PanelVideoKey.FreeUpCar:
                back = "gjc_video";
                break;
            case PanelVideoKey.PigVideo:
                back = "pig_video";
                break;
            case PanelVideoKey.Gift_coin_video:
                back = "gold_video";
                break;
            case PanelVideoKey.SpeedUp_video:
                back = "js_video";
                break;
            case PanelVideoKey.TaskVide_Video:
                back = "rw_video";
                break;
            case PanelVideoKey.Invest_video:
                back = "tz_video";
                break;
            case PanelVideoKey.TurnTabel_video:
                back = "cj_video";
                break;
            case PanelVideoKey.TurantableReward_video:
                back = "cjfb_video";
                break;
            case PanelVideoKey.CarShop_video:
                back = "shop_video";
                break;
            case PanelVideoKey.GetGold_video:
                back = "goal_video";
                break;
            case PanelVideoKey.RedPack_video:
                back = "hby_video";
                break;
            case PanelVideoKey.HelperPanel_video:
                back = "qmd_video";
                break;
            case PanelVideoKey.LvBox_vide:
                back = "sj_video";
                break;
            case PanelVideoKey.outLine_video:
                back = "gj_video";
                break;
            case PanelVideoKey.Sign_video:
                back = "dljl_video";
                break;
        }
        Debug.LogWarning($"返回key:{back}");
        return back;
    }

    /// <summary>
    /// 获取插屏key
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetInitADkey(string key,string tip)
    {
        Debug.Log($"获取插屏广告:{tip}");
        string back = null;
        // The tip argument is only logged, and the result depends on key alone. Sign_init and
        // InvestPanel_init have cases but assign nothing, so they return null exactly like an
        // unmatched key.
        switch (key)
        {
            case PanelVideoKey.HuangXing:
                back = "game_awaken";
                break;
            case PanelVideoKey.Riqiqiu:
                back = "rqq";
                break;
            case PanelVideoKey.NewCar:
                back = "new_car";
                break;
            case PanelVideoKey.OnLine:
                back = "zxjl";
                break;
            case PanelVideoKey.Turantable_init:
                back = "cjcp";
                break;
            case PanelVideoKey.HelperPanel_init:
                back = "qmd";
                break;
            case PanelVideoKey.QuitGame:
                back = "exit_game";
                break;
            case PanelVideoKey.LvBox_Init:
                back = "level_up";
                break;
            case PanelVideoKey.Sign_init:
                break;
            case PanelVideoKey.InvestPanel_init:
                break;
        }
        return back;
    }
}
