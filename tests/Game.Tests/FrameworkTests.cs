using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// 项目自己的框架: 面板栈, 以及 RedPack 依赖的计时与倒计时
/// </summary>
public class FrameworkTests
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

    static void ResetWorld()
    {
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        // 面板栈是普通单例, 换一个新的
        typeof(Util.Singleton<UIPanelManager>).GetField("mInstance", Any).SetValue(null, null);
    }

    static void SetClock(DateTime time)
    {
        typeof(GameClock).GetField("mServerTime", Any).SetValue(null, time);
        typeof(GameClock).GetMethod("InitGameTime", Any).Invoke(null, null);
        GameClock.ServerTimeSuccess.Value = true;
    }

    [Fact]
    public void PanelStackPushPopDestroyAndPushAgain()
    {
        ResetWorld();
        var canvas = EngineLoop.ScenePlaceholder("Canvas/UIPanelCavas").transform;
        var ui = UIPanelManager.Instance;

        ui.PushPanel(PanelType.SettingPanel);
        var setting = ui.GetPeekPanel();
        Assert.IsType<SettingPanel>(setting);
        Assert.Equal("SettingPanel(Clone)", setting.name);
        Assert.Same(canvas, setting.transform.parent);
        Assert.True(setting.transform.IsShowCanvasGroup());

        // 上面的面板盖住下面的: 下面的仍显示, 但不接收点击
        ui.PushPanel(PanelType.QuitPanel);
        var quit = ui.GetPeekPanel();
        Assert.IsType<QuitPanel>(quit);
        Assert.False(setting.GetComponent<CanvasGroup>().blocksRaycasts);

        // QuitPanel 退出时销毁自己; 下面的恢复
        ui.PopPanel();
        EngineLoop.RunFrames(1);
        Assert.True(quit == null);
        Assert.Same(setting, ui.GetPeekPanel());
        Assert.True(setting.GetComponent<CanvasGroup>().blocksRaycasts);

        // 销毁后再入栈: 新建一个; 出栈的面板隐藏 (销毁在帧末)
        ui.PushPanel(PanelType.QuitPanel);
        Assert.NotSame(quit, ui.GetPeekPanel());
        ui.PopPanel();
        ui.PopPanel();
        Assert.Null(ui.GetPeekPanel());
        Assert.False(setting.transform.IsShowCanvasGroup());

        // 类型名与面板类名不同的两种
        ui.PushPanel(PanelType.OffLinePanel);
        Assert.IsType<OutLinePanel>(ui.GetPeekPanel());
        ui.PushPanel(PanelType.ContinueInverstPanel);
        Assert.IsType<ContinueIverstPanel>(ui.GetPeekPanel());
    }

    static RedPack StartRedPack()
    {
        var redPack = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/RedPack")).GetComponent<RedPack>();
        EngineLoop.RunFrames(1);
        return redPack;
    }

    [Fact]
    public void RedPackCountdownSurvivesRestartAndResetsNextDay()
    {
        ResetWorld();
        var start = new DateTime(2024, 5, 1, 10, 0, 0);
        SetClock(start);

        // 第一次: 第一档 120 秒倒计时, 每秒减一
        var redPack = StartRedPack();
        EngineLoop.RunSeconds(1.05f);
        Assert.Equal("01:59", redPack.transform.Find("Text").GetComponent<Text>().text);

        // 重开游戏: 倒计时从保存的开始时间接着算
        UnityEngine.Object.Destroy(redPack.gameObject);
        SetClock(start.AddSeconds(60));
        redPack = StartRedPack();
        EngineLoop.RunSeconds(1.05f);
        Assert.Equal("00:59", redPack.transform.Find("Text").GetComponent<Text>().text);
        Assert.False(redPack.transform.Find("Image").IsShowCanvasGroup());

        // 到时后重开: 直接可领
        UnityEngine.Object.Destroy(redPack.gameObject);
        SetClock(start.AddSeconds(125));
        redPack = StartRedPack();
        Assert.True(redPack.transform.Find("Image").IsShowCanvasGroup());
        Assert.False(redPack.transform.Find("Text").IsShowCanvasGroup());

        // 第二天 (RedPack 记下的日期是昨天): 重新从第一档的 120 秒开始
        PlayerPrefsExtension.SetPlayerPrefsString("GAME_REDPACK_TIME", start.ToString());
        PlayerPrefsExtension.SetPlayerPrefsInt("GAME_REDPACK_2", 1);
        UnityEngine.Object.Destroy(redPack.gameObject);
        SetClock(start.AddDays(1));
        redPack = StartRedPack();
        EngineLoop.RunSeconds(1.05f);
        Assert.Equal(0, PlayerPrefsExtension.GetPlayerPrefsInt("GAME_REDPACK_2"));
        Assert.Equal("01:59", redPack.transform.Find("Text").GetComponent<Text>().text);
    }
}
