/*
 * Opens the withdraw, wallet, profile, map, quit, tutorial and QA panels from the main screen
 * inside TestWorld.Play sessions. Each test checks what the clicks change in coins, saved logs,
 * settings and the top panel. CaptureLog redirects console output to a StringWriter, and Count
 * counts literal matches in it; this is how audio, sharing, interstitial and vibration calls are
 * observed. The withdraw tests pick a Withdraw version through Start and set
 * WeChatSdk.Payout.Accept, so any refusal must come from the game's own checks. The map and
 * tutorial tests reuse the returned save directory to restart.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static TestWorld;

/// <summary>
/// 提现的条件与拒绝, 提现记录, 钱包, 个人设置, 地图, 退出, 新手引导, QA 面板, 按钮音效与合成振动。
/// 预制体里的子节点 (金额项, 条件行, 地图项, 开关) 由 MainScene 补上。
/// </summary>
public class WithdrawProfileTests
{
    static BasePanel Peek => UIPanelManager.Instance.GetPeekPanel();

    /// <summary>
    /// Console.SetOut applies to later writes in this domain, so counts cover only what happens
    /// after the call.
    /// </summary>
    static StringWriter CaptureLog()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        return log;
    }

    /// <summary>
    /// Regex.Escape makes the text match literally, so the brackets in tags like [Audio] are not
    /// read as a character class.
    /// </summary>
    static int Count(StringWriter log, string text) { return Regex.Matches(log.ToString(), Regex.Escape(text)).Count; }

    /// <summary>点主界面的提现按钮</summary>
    static WithdrawPanel OpenWithdraw()
    {
        ClickBottom("Tixian");
        EngineLoop.RunFrames(1);
        return (WithdrawPanel)Peek;
    }

    [Fact]
    public void WithdrawChecksCarLevelAndDailyTasksAndRefusesTooFewCoins()
    {
        TestWorld.Play(() =>
        {
            Start(u => { u.UnlockCarLv = 9; u.DayTaskCompletes = 9; u.ConverCoin = 4000; }, withdraw: VersionSwitch.Withdraw.Three);
            WeChatSdk.Payout.Accept = true;     // 支付替身受理: 拒绝只来自游戏自己的检查
            var panel = OpenWithdraw();
            var button = panel.mConvort.GetButton();

            Click(panel.Area.Find("0.3"));      // 0.3 元: 车辆 10 级, 每日任务 9 个
            Assert.False(button.interactable);
            // Only the unmet condition is listed, because 9 daily tasks already meet the 0.3
            // requirement.
            Assert.Equal("车辆等级需达到10级", panel.Tx_text.text);
            Assert.True(panel.Tx_area.IsShowCanvasGroup());

            User.setUnlockCarLv(10);
            Click(panel.Area.Find("0.3"));
            Assert.True(button.interactable);
            // Once both conditions hold, the condition text is empty and the button becomes
            // active.
            Assert.True(string.IsNullOrEmpty(panel.Tx_text.text));

            Click(panel.Area.Find("0.5"));      // 0.5 元: 车辆 17 级, 每日任务 40 个, 5000 币 (只有 4000)
            Assert.False(button.interactable);
            // The reasons are compared after sorting, so their line order in Tx_text does not
            // matter. The coin shortfall is not among them; it shows only as the inactive button.
            Assert.Equal(new[] { "车辆等级需达到17级", "每日任务完成总数需要到达40" }.OrderBy(s => s), panel.Tx_text.text.Split('\n').OrderBy(s => s));
            Refused(panel.mConvort);            // 钱币不够: 按钮失活
            EngineLoop.RunFrames(1);
            Assert.Equal(4000, ConverCoin.Instace.GetCoin);
            // The refused attempt leaves the coins unchanged and adds no 0.5 entry to the log.
            Assert.False(WithdrawManager.IsHaveWithdrawLog(0.5f));
        });
    }

    [Fact]
    public void WithdrawRefusesBigAmountsRepeatedNewUserAmountsAndEverythingInTheFakeVersion()
    {
        TestWorld.Play(() =>
        {
            Start(u => { u.UnlockCarLv = 45; u.DayTaskCompletes = 260; u.ConverCoin = 300000; }, withdraw: VersionSwitch.Withdraw.Three);
            WeChatSdk.Payout.Accept = true;
            WithdrawManager.Init();
            WithdrawManager.AddDataToLocalLog(0.3f, GameClock.GetGameTime, GameClock.GetGameTime);   // 以前提过 0.3 元
            var panel = OpenWithdraw();

            Click(panel.Area.Find("0.3"));      // 新人专享只能一次
            Assert.Equal("新人奖励只能领取一次", LastTip());

            Click(panel.Area.Find("20"));       // 条件都满足, 但 20 元以上不受理
            // 20 meets every condition, so the button is active. The refusal appears only after
            // the request, as the daily-quota tip, and no coins are taken.
            Assert.True(panel.mConvort.GetButton().interactable);
            Click(panel.mConvort);
            EngineLoop.RunSeconds(1.1f);
            Assert.Equal("今日提现额度已被领完,请明日再来", LastTip());
            Assert.Equal(300000, ConverCoin.Instace.GetCoin);
            Assert.False(WithdrawManager.IsHaveWithdrawLog(20f));
        });
        TestWorld.Play(() =>
        {
            // With no withdraw argument, the scene's default version is used: it lists 40 first
            // and answers a request with the server-error tip.
            Start(u => u.ConverCoin = 1000000);     // 场景默认的假提现版本
            WeChatSdk.Payout.Accept = true;
            var panel = OpenWithdraw();
            Assert.Equal("40元", panel.Area.GetChild(0).Find("Text").GetText().text);
            Click(panel.Area.GetChild(0));
            Click(panel.mConvort);
            EngineLoop.RunSeconds(1.1f);
            Assert.Equal("服务器异常,请稍后再试", LastTip());
            Assert.Equal(1000000, ConverCoin.Instace.GetCoin);
            Click(panel.WithdrawLogBtn);
            // In this version the log button does not open PushLogPanel, so the withdraw panel
            // stays on top.
            Assert.Same(panel, Peek);
        });
    }

    [Fact]
    public void WithdrawHistoryMergesPayoutsTheLocalLogLacks()
    {
        TestWorld.Play(() =>
        {
            Start(u => { }, withdraw: VersionSwitch.Withdraw.Three);
            WeChatSdk.Payout.Accept = true;
            WithdrawManager.Init();
            WithdrawManager.PushWithdraw(0.5f, ok => { });  // 受理了, 但本地没记下 (应答前退出)
            EngineLoop.RunFrames(1);
            Assert.False(WithdrawManager.IsHaveWithdrawLog(0.5f));
            var panel = OpenWithdraw();

            Click(panel.WithdrawLogBtn);
            var log = (PushLogPanel)Peek;
            EngineLoop.RunFrames(2);            // Start 查询提现记录, 应答在下一帧
            // Opening the log panel adds the payout that the local log lacked.
            Assert.True(WithdrawManager.IsHaveWithdrawLog(0.5f));
            Click(log.ExitBtn);
            Assert.Same(panel, Peek);
            Click(panel.WithdrawLogBtn);
            log = (PushLogPanel)Peek;
            EngineLoop.RunFrames(1);
            // Reopening shows exactly one row, so the merged payout is not added a second time.
            Assert.Equal(1, log.Count.childCount);
            Assert.Equal("0.5元", log.Count.GetChild(0).Find("Text2").GetText().text);
        });
    }

    [Fact]
    public void WalletListsCoinHistoryNewestFirstAndOpensWithdraw()
    {
        TestWorld.Play(() =>
        {
            Start(u => u.ConverCoin = 8000);
            // Starting from 8000, the entries add +5000 and -3000: 8000 + 5000 - 3000 = 10000 is
            // the balance expected below.
            ConverCoin.Instace.UpdateCoins(new ConverCoin.ConverCoinInfo { Describe = "合成奖励", Data = "2020/1/1 10:00:00", number = 5000 });
            ConverCoin.Instace.UpdateCoins(new ConverCoin.ConverCoinInfo { Describe = "现金兑换", Data = "2020/1/1 11:00:00", number = -3000 });
            ClickBottom("Wallet");
            var wallet = (WalletPanel)Peek;
            EngineLoop.RunFrames(1);
            Assert.Equal("10000", wallet.Coins.GetText().text);
            var rows = Enumerable.Range(0, wallet.Count.childCount).Select(i => wallet.Count.GetChild(i))
                .Select(r => r.Find("Text").GetText().text + " " + r.Find("Text2").GetText().text);
            // Rows run newest first: the 11:00 entry comes above the 10:00 one, each with its
            // signed amount.
            Assert.Equal(new[] { "现金兑换 -3000红包币", "合成奖励 +5000红包币" }, rows);
            Click(wallet.TiXianBtn);
            Assert.IsType<WithdrawPanel>(Peek);
        });
    }

    [Fact]
    public void ProfileSwitchesSoundAndMusicLogsInSharesCopiesIdAndOpensWalletAndWithdraw()
    {
        TestWorld.Play(() =>
        {
            Start(u => { }, version: VersionSwitch.Version.New, withdraw: VersionSwitch.Withdraw.Enable);
            var log = CaptureLog();
            Click(GameObject.Find("Canvas/GameView/UI/Anchor_Top/Avatar").transform);
            var panel = (IDSettingPanel)Peek;
            EngineLoop.RunFrames(1);

            Click(panel.SoundBtn);
            Assert.Equal(0, GameSet.m_toggleMusicEffect);
            Assert.Equal("off", panel.SoundBtn.GetChild(0).GetImage().sprite.name);
            Click(panel.MusicBtn);
            // Two clicks turn background music off and then on again, which is why the log holds
            // exactly one stop and one play.
            Click(panel.MusicBtn);
            Assert.Equal(1, GameSet.m_toggleMusicBG);
            Assert.Equal(1, Count(log, "[Audio] BGM stop"));
            Assert.Equal(1, Count(log, "[Audio] BGM play BGM"));

            Click(panel.WeixinBtn);             // 未登录: 先登录
            EngineLoop.RunFrames(1);
            // After login, the name comes from WeChatSdk.Account and the avatar sprite from
            // WeChatContral.
            Assert.Equal(WeChatSdk.Account.Name, panel.Name.text);
            Assert.Equal("logged", panel.WeChatTextIamge.sprite.name);
            Assert.Same(WeChatContral.Instance.UserUrl_sprite.Value, panel.AvatarImage.sprite);
            Click(panel.WeixinBtn);             // 已登录: 分享
            Assert.Equal(1, Count(log, "[微信替身] 分享"));
            Click(panel.CopyIDBtn);
            // CopyIDBtn puts the player id on the system clipboard.
            Assert.Equal("10086", GUIUtility.systemCopyBuffer);

            Click(panel.QianbaoBtn);
            Assert.IsType<WalletPanel>(Peek);
            // PopPanel removes the wallet so the profile panel is on top again for the next
            // button.
            UIPanelManager.Instance.PopPanel();
            Click(panel.TixianBtn);
            Assert.IsType<WithdrawPanel>(Peek);
        });
    }

    [Fact]
    public void MapPanelUnlocksMapsByPlayerLevelAndMarksTheOneInUse()
    {
        string save = TestWorld.Play(() =>
        {
            Start(u => u.Lv = 12);
            ClickBottom("Map");
            var content = Peek.transform.Find("Scroll View/Viewport/Content");
            EngineLoop.RunFrames(1);
            // Three map entries. At player level 12 the first is in use, the second is open and
            // the third is locked.
            Assert.Equal(3, content.childCount);
            // Each entry's state is read from its image colour. Any other colour prints itself, so
            // a failure shows the actual value.
            Func<string> colors = () => string.Join(" ", Enumerable.Range(0, 3).Select(i => content.GetChild(i).GetImage().color)
                .Select(c => c == Color.yellow ? "using" : c == Color.white ? "open" : c == Color.black ? "locked" : c.ToString()));
            Assert.Equal("using open locked", colors());
            Assert.False(content.GetChild(2).GetButton().enabled);

            Click(content.GetChild(1));
            Assert.Equal("open using locked", colors());
            Assert.True(content.GetChild(1).Find("Using").IsShowCanvasGroup());
            Assert.False(content.GetChild(0).Find("Using").IsShowCanvasGroup());
            Assert.Equal(2, MapContral.Intance.UsingMapID);
            Click(content.GetChild(0));         // 切回 1, 再切到 2
            Assert.Equal(1, MapContral.Intance.UsingMapID);
            Click(content.GetChild(1));
            Assert.Equal(2, MapContral.Intance.UsingMapID);
            // At player level 12 a house level of 2 means map 2 unlocks at level 10 under the
            // formula in the comment. The third session checks the same rule: 18 - 10 = 8.
            Assert.Equal(2, MapContral.Intance.HourseLv);       // 房屋等级 = 玩家等级 - 解锁等级

            // 关掉再打开: 标着选中的地图
            Click(Peek, "Close");
            EngineLoop.RunFrames(1);
            ClickBottom("Map");
            content = Peek.transform.Find("Scroll View/Viewport/Content");
            EngineLoop.RunFrames(1);
            Assert.Equal("open using locked", colors());
        });
        // 重启: 还是选中的地图
        TestWorld.Play(() =>
        {
            TestWorld.Start();
            Assert.Equal(2, MapContral.Intance.UsingMapID);
            Assert.Equal(2, MapContral.Intance.HourseLv);
        }, save);
        // 9 级打开地图, 升到 18 级后切到地图 2: 房屋等级 8
        TestWorld.Play(() =>
        {
            Start(u => u.Lv = 9);
            ClickBottom("Map");
            EngineLoop.RunFrames(1);
            Click(Peek, "Close");
            User.setLv(18);
            ClickBottom("Map");
            EngineLoop.RunFrames(1);
            // The reopened panel is built from the current level 18, so map 2 is clickable even
            // though it was locked when the panel first opened at level 9.
            Click(Peek.transform.Find("Scroll View/Viewport/Content").GetChild(1));
            Assert.Equal(8, MapContral.Intance.HourseLv);
        });
    }

    /// <summary>返回键弹出退出框 (已弹出时不再弹)</summary>
    [Fact]
    public void BackKeyOpensTheQuitDialogWhichQuitsOnYesAndReturnsOnNoAndClose()
    {
        TestWorld.Play(() =>
        {
            Start(u => { });
            var log = CaptureLog();
            // Each round presses Escape twice, so a second dialog must not stack, then clicks one
            // button. Yes comes last because it quits and leaves the dialog open.
            foreach (var button in new Func<QuitPanel, Transform>[] { q => q.No, q => q.Close, q => q.Yes })
            {
                Input.keyDown = KeyCode.Escape;
                EngineLoop.RunFrames(1);
                var quit = (QuitPanel)Peek;
                Input.keyDown = KeyCode.Escape;
                EngineLoop.RunFrames(1);
                Click(button(quit));
                EngineLoop.RunFrames(1);
            }
            // Each opening of the quit dialog logs one exit_game interstitial, three in total.
            Assert.Equal(3, Count(log, "插屏 exit_game"));
            Assert.True(Application.quitRequested);
            Assert.IsType<QuitPanel>(Peek);     // 是: 退出, 框不关
        });
    }

    [Fact]
    public void FirstLaunchTutorialRunsToItsEndAndIsShownOnce()
    {
        string save = TestWorld.Play(() =>
        {
            TestWorld.Start();
            EngineLoop.RunSeconds(1);
            var guide = GuidePanel.Instance;
            // Start without a user lambda makes a new player on an empty save, so the guide begins
            // at step 1.
            Assert.Equal(1, guide.GetGuideIndex);
            var buy = GameObject.Find("buyBtn").transform;
            Click(buy);
            EngineLoop.RunFrames(1);
            Assert.Equal(2, guide.GetGuideIndex);
            Click(buy);
            EngineLoop.RunFrames(1);
            Assert.Equal(3, guide.GetGuideIndex);
            // Merging the cars on spaces 1 and 2 moves the guide to step 4 and opens the coin
            // dialog claimed next.
            Merge(1, 2);
            Assert.Equal(4, guide.GetGuideIndex);
            Click(((ConvertCoinGetPanel)Peek).mBtn1);     // 合成奖励: 单倍领取
            EngineLoop.RunFrames(1);
            Assert.True(GuidePanel.Instance == null);
        });
        TestWorld.Play(() =>
        {
            // The restart on the same save does not show the guide again.
            TestWorld.Start();
            Assert.True(GuidePanel.Instance == null);
        }, save);
    }

    /// <summary>把 from 车位的车拖到 to 车位的车上 (同级即合成)</summary>
    static void Merge(int from, int to)
    {
        // The drop target is slot to's park space object, so a car of the same level there is
        // merged.
        Drag(from, ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[to]);
        EngineLoop.RunSeconds(1);
    }

    /// <summary>QA 版 (GAME_QA) 的第一个场景里有名为 "QA" 的按钮: 启动时的 AddQA 把它接到 EditorPanel</summary>
    [Fact]
    public void QaObjectOpensTheCheatPanelWhoseButtonsEditTheSave()
    {
        TestWorld.Play(() =>
        {
            // GAME_QA is process-wide, so it is set only around Start, where the scene is built,
            // and cleared so later sessions build without the QA button.
            Environment.SetEnvironmentVariable("GAME_QA", "1");
            Start(u => { });
            Environment.SetEnvironmentVariable("GAME_QA", null);
            Click(GameObject.Find("QA").transform);
            var panel = (EditorPanel)Peek;
            EngineLoop.RunFrames(1);
            // Together the five buttons are expected to set 60 daily tasks, level 7, unlock level
            // 2, and to add a level-2 car.
            Click(panel.Btn1);
            Click(panel.Btn2);
            Click(panel.Btn7);
            Click(panel.Btn8);
            Click(panel.Btn5);
            Assert.Equal(60, User.m_UserInfo.DayTaskCompletes);
            Assert.Equal(7, User.getLv());
            Assert.Equal(2, User.getUnlockCarLv());
            Assert.Contains(ControlsBase<CarControl>.Instance.m_dictCarObj.Values, car => car.m_CarLv == 2);
            Click(panel.Close);
            // Closing the panel leaves nothing on the panel stack.
            Assert.Null(Peek);
        });
    }

    [Fact]
    public void ButtonsSoundAndMergesVibrateOnlyWhileSwitchedOn()
    {
        TestWorld.Play(() =>
        {
            // Capturing starts before Start, so any matching lines written during loading are
            // counted too.
            var log = CaptureLog();
            var view = Start(u => u.Gold = 1000);
            var buy = GameObject.Find("buyBtn").transform;
            Click(buy);
            Click(buy);
            Merge(1, 2);
            // Two buy clicks give two button sounds, and one merge gives one StartShock line.
            Assert.Equal(2, Count(log, "[Audio] Effect play button"));
            Assert.Equal(1, Count(log, "StartShock"));

            // With both switches off, the same clicks must not raise the counts. Space 1 is empty
            // after the first merge, and the test places the next two purchases on spaces 1 and 3,
            // hence Merge(1, 3).
            GameSet.m_toggleMusicEffect = 0;
            User.m_UserInfo.VibrationState = false;
            Click(buy);
            Click(buy);
            Merge(1, 3);
            Assert.Equal(2, Count(log, "[Audio] Effect play button"));
            Assert.Equal(1, Count(log, "StartShock"));
        });
    }
}
