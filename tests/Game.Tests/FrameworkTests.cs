using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// 项目自己的框架: 面板栈, 以及 RedPack 依赖的计时与倒计时
/// </summary>
public class FrameworkTests
{
    [Fact]
    public void PanelStackPushPopDestroyAndPushAgain()
    {
        TestWorld.Play(() =>
        {
            TestWorld.Start();
            var canvas = GameObject.Find("Canvas/UIPanelCavas").transform;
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
        });
    }

    /// <summary>重开游戏: 关掉旧的 RedPack, 时钟拨到 time, 新的 RedPack 启动 (Start 读保存的计时)</summary>
    static RedPack StartRedPack(RedPack old, DateTime time)
    {
        if (old != null) UnityEngine.Object.Destroy(old.gameObject);
        TestWorld.SetClock(time);
        var redPack = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/RedPack")).GetComponent<RedPack>();
        EngineLoop.RunFrames(1);
        return redPack;
    }

    /// <summary>一秒后的倒计时文字</summary>
    static string Countdown(RedPack redPack)
    {
        EngineLoop.RunSeconds(1.05f);
        return redPack.transform.Find("Text").GetComponent<Text>().text;
    }

    [Fact]
    public void RedPackCountdownSurvivesRestartAndResetsNextDay()
    {
        TestWorld.Play(() =>
        {
            TestWorld.Start();
            PlayerPrefs.DeleteAll();    // 主场景的 RedPack 已按服务器时间开始计时
            var start = new DateTime(2024, 5, 1, 10, 0, 0);

            // 第一次: 第一档 120 秒倒计时, 每秒减一
            var redPack = StartRedPack(null, start);
            Assert.Equal("01:59", Countdown(redPack));

            // 重开游戏: 倒计时从保存的开始时间接着算
            redPack = StartRedPack(redPack, start.AddSeconds(60));
            Assert.Equal("00:59", Countdown(redPack));
            Assert.False(redPack.transform.Find("Image").IsShowCanvasGroup());

            // 到时后重开: 直接可领
            redPack = StartRedPack(redPack, start.AddSeconds(125));
            Assert.True(redPack.transform.Find("Image").IsShowCanvasGroup());
            Assert.False(redPack.transform.Find("Text").IsShowCanvasGroup());

            // 第二天 (RedPack 记下的日期是昨天): 重新从第一档的 120 秒开始
            PlayerPrefsExtension.SetPlayerPrefsString("GAME_REDPACK_TIME", start.ToString());
            PlayerPrefsExtension.SetPlayerPrefsInt("GAME_REDPACK_2", 1);
            redPack = StartRedPack(redPack, start.AddDays(1));
            Assert.Equal("01:59", Countdown(redPack));
            Assert.Equal(0, PlayerPrefsExtension.GetPlayerPrefsInt("GAME_REDPACK_2"));
        });
    }
}
