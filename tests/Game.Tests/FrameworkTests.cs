/*
 * Tests the project's panel stack and the red-pack countdown. The stack test pushes and pops
 * panels through UIPanelManager and checks the instance name, its parent canvas, CanvasGroup
 * visibility, raycast blocking and destruction. The red-pack test saves after a first start, then
 * restarts from that save with the game clock moved later. It checks that the countdown continues
 * from the saved start time.
 */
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
            // Each pushed panel is a prefab instance named with Unity's "(Clone)" suffix and
            // parented under the panel canvas.
            Assert.Equal("SettingPanel(Clone)", setting.name);
            Assert.Same(canvas, setting.transform.parent);
            Assert.True(setting.transform.IsShowCanvasGroup());

            // 上面的面板盖住下面的: 下面的仍显示, 但不接收点击
            ui.PushPanel(PanelType.QuitPanel);
            var quit = ui.GetPeekPanel();
            Assert.IsType<QuitPanel>(quit);
            // The covered panel stays shown but stops blocking raycasts, so it ignores clicks
            // while another panel is on top.
            Assert.False(setting.GetComponent<CanvasGroup>().blocksRaycasts);

            // QuitPanel 退出时销毁自己; 下面的恢复
            ui.PopPanel();
            EngineLoop.RunFrames(1);
            // Uses == rather than Assert.Null because Unity's overloaded equality reports a
            // destroyed object as null while the C# reference is still set.
            Assert.True(quit == null);
            Assert.Same(setting, ui.GetPeekPanel());
            Assert.True(setting.GetComponent<CanvasGroup>().blocksRaycasts);

            // 销毁后再入栈: 新建一个; 出栈的面板隐藏 (销毁在帧末)
            ui.PushPanel(PanelType.QuitPanel);
            // The destroyed QuitPanel is not reused, so pushing again creates a new instance.
            Assert.NotSame(quit, ui.GetPeekPanel());
            ui.PopPanel();
            // The second pop removes the settings panel too. It is hidden rather than destroyed,
            // since its transform can still be checked.
            ui.PopPanel();
            Assert.Null(ui.GetPeekPanel());
            Assert.False(setting.transform.IsShowCanvasGroup());

            // 类型名与面板类名不同的两种
            ui.PushPanel(PanelType.OffLinePanel);
            // OffLinePanel and ContinueInverstPanel map to the classes OutLinePanel and
            // ContinueIverstPanel.
            Assert.IsType<OutLinePanel>(ui.GetPeekPanel());
            ui.PushPanel(PanelType.ContinueInverstPanel);
            Assert.IsType<ContinueIverstPanel>(ui.GetPeekPanel());
        });
    }

    /// <summary>启动游戏 (老玩家; 游戏时钟在服务器时间之后 later 秒), 一秒后主界面的红包</summary>
    static Transform RedPackAfter(double later, Action<UserInfo> user = null)
    {
        // The before callback moves the game clock ahead of server time before start, so the
        // countdown sees that much time passed since the saved start.
        TestWorld.Start(user, before: () => TestWorld.Later(later));
        // Just over a second, so the red pack's once-a-second update has run at least once.
        EngineLoop.RunSeconds(1.05f);
        return GameObject.Find("Canvas/GameView/UI/RedPack").transform;
    }

    /// <summary>
    /// First start: about 120 − 6 − 1 ≈ 113 seconds remain, so the text starts with 01:5. Later
    /// starts reuse its save.
    /// </summary>
    [Fact]
    public void RedPackCountdownSurvivesRestart()
    {
        // 第一次: 第一档 120 秒倒计时 (加载界面的 6 秒已算在内)
        string save = TestWorld.Play(() => Assert.StartsWith("01:5", RedPackAfter(0, u => { }).Find("Text").GetComponent<Text>().text));
        // 一分钟后重开: 倒计时从保存的开始时间接着算
        TestWorld.Play(() =>
        {
            // 60 seconds later about 53 seconds remain, so the text starts with 00: and the claim
            // image is still hidden.
            var redPack = RedPackAfter(60);
            Assert.StartsWith("00:", redPack.Find("Text").GetComponent<Text>().text);
            Assert.False(redPack.Find("Image").IsShowCanvasGroup());
        }, save);
        // 到时后重开: 直接可领
        TestWorld.Play(() =>
        {
            // 125 seconds is past the 120-second tier, so the claim image shows and the countdown
            // text is hidden.
            var redPack = RedPackAfter(125);
            Assert.True(redPack.Find("Image").IsShowCanvasGroup());
            Assert.False(redPack.Find("Text").IsShowCanvasGroup());
        }, save);
    }
}
