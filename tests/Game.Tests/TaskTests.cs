/*
 * Tests daily tasks, achievements, seven-day sign-in, online rewards and the red badges by
 * clicking through the real panels inside TestWorld.Play sessions. Peek gives the top panel and
 * Row finds a task row by its title text. Claim and ClaimRow collect rewards the way a player
 * does: the coin dialog's single-claim button appears only after about two seconds, so each helper
 * advances EngineLoop before clicking. Tests that restart keep the save directory from the first
 * Play and pass it back, and Start(days: 1) moves the server clock a day ahead before the scene
 * loads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestWorld;

/// <summary>
/// 每日任务, 成就, 七日签到, 在线奖励, 以及提示可以领取的红点。
/// 面板预制体上的行与图片数组 (签到的六天, 在线奖励的四个时间点) 由 MainScene 补上。
/// </summary>
public class TaskTests
{
    /// <summary>
    /// The as cast yields null when the top panel is a different type, so tests can assert that a
    /// panel did not open.
    /// </summary>
    static T Peek<T>() where T : BasePanel { return UIPanelManager.Instance.GetPeekPanel() as T; }
    /// <summary>
    /// Visibility is judged through the CanvasGroup extension IsShowCanvasGroup.
    /// </summary>
    static bool Shown(Component c) { return c.transform.IsShowCanvasGroup(); }

    /// <summary>任务面板里标题为 title 的行 (没有则 null)</summary>
    static Transform Row(string title)
    {
        // The r && check uses Unity's bool conversion to skip destroyed rows, which matters
        // because claimed rows disappear. The first row whose Title text matches is returned.
        return Peek<TaskView>().m_Layout.transform.Cast<Transform>().FirstOrDefault(r => r && Text(r, "Title") == title);
    }

    /// <summary>点行的按钮, 在弹出的兑换币框里单倍领取; 有第二个奖励 (鲜花) 的, 1 秒后弹出鲜花框, 在那里领取</summary>
    static void ClaimRow(string title, bool flowers)
    {
        Click(Row(title).Find("Button"));
        Claim();
        if (!flowers) return;
        EngineLoop.RunSeconds(2.1f);    // 单倍领取 2 秒后才显示
        Click(Peek<AddFlowerPanel>().Btn1);
        EngineLoop.RunSeconds(0.5f);
    }

    /// <summary>兑换币框 (RC-C) 的单倍领取</summary>
    static void Claim()
    {
        EngineLoop.RunSeconds(2.1f);    // 单倍领取 2 秒后才显示
        Click(Peek<ConvertCoinGetPanel>().mBtn1);
        // Callers read ConverCoin totals right after this, so engine time is advanced past the
        // click before returning.
        EngineLoop.RunSeconds(1.1f);
    }

    static void OpenTasks()
    {
        ClickBottom("task");
        EngineLoop.RunFrames(1);
    }

    /// <summary>
    /// Opens the panel through the bottom-bar button, runs one frame, then returns whatever is on
    /// top cast to WealPanel.
    /// </summary>
    static WealPanel OpenWeal()
    {
        ClickBottom("Weal");
        EngineLoop.RunFrames(1);
        return Peek<WealPanel>();
    }

    // ---------------- 每日任务 ----------------

    [Fact]
    public void DailyTaskClaimPaysBothRewardsOnce()
    {
        TestWorld.Play(() =>
        {
            // Passing a user lambda writes a returning-player save at level 3 before the scene
            // loads.
            Start(u => u.Lv = 3);
            OpenTasks();
            Assert.Null(Peek<TaskView>());   // 4 级才解锁
            // setLv raises the level at runtime. Setting today's ad count to 10 completes both the
            // 3-ad row and the 10-ad row; the 3-ad row is checked again after reopening.
            User.setLv(4);
            Info.TodayWatchAd = 10;
            OpenTasks();

            // "观看视频10次": 500 兑换币, 1 秒后再给 5 朵花; 没完成的行按钮不可点
            Assert.Equal("10/10", Text(Row("观看视频10次"), "progress/Text"));
            Assert.False(Row("合成车辆30次").Find("Button").GetComponent<Button>().enabled);
            ClaimRow("观看视频10次", true);
            // A single claim pays 500 once, not doubled. It also adds 5 to AddSecretaryProp and
            // counts one DayTaskCompletes.
            Assert.Equal(500, ConverCoin.Instace.GetCoin);
            Assert.Equal(5, Info.AddSecretaryProp);
            Assert.Equal(1, Info.DayTaskCompletes);
            Assert.Null(Row("观看视频10次"));

            // 重开面板: 领过的行不再出现, 同样进度的 "观看视频3次" 仍可领
            Click(Peek<TaskView>().CloseBtn);
            OpenTasks();
            EngineLoop.RunFrames(1);
            Assert.Null(Row("观看视频10次"));
            Assert.NotNull(Row("观看视频3次"));
            // The claim is also stored in PlayerPrefs under a key built from today's date, and 1
            // is expected there.
            Assert.Equal(1, PlayerPrefs.GetInt("TASK_" + TimeExtension.GetToday() + "_4"));
        });
    }

    [Fact]
    public void DailyCountersSurviveARestartTheSameDayAndResetOnTheNextDay()
    {
        // Three launches on one save: set the counters and save, restart on the same day, then
        // restart with the clock one day later.
        string save = TestWorld.Play(() =>
        {
            Start(u => u.Lv = 4);
            Info.TodayMergeCar = 30;
            Info.TodayFreeLottery = 3;
            // SaveDate is called explicitly so the next launch reads these counters from the save
            // directory.
            SaveDataManager.Instance.SaveDate();
        });
        TestWorld.Play(() =>
        {
            Start();
            Assert.Equal(30, Info.TodayMergeCar);
            // A same-day restart keeps LoginGameDays at 1; it becomes 2 only in the next-day
            // launch below.
            Assert.Equal(1, Info.LoginGameDays);
            OpenTasks();
            ClaimRow("免费抽奖3次", false);
            // The free-lottery row pays 300 and has no flower reward, which is why ClaimRow is
            // called with flowers false.
            Assert.Equal(300, ConverCoin.Instace.GetCoin);
            SaveDataManager.Instance.SaveDate();
        }, save);
        TestWorld.Play(() =>
        {
            // days: 1 makes TestWorld.Start call Later(86400) after server time arrives, so the
            // game loads into the next day.
            Start(days: 1);
            Assert.Equal(0, Info.TodayMergeCar + Info.TodayFreeLottery);
            Assert.Equal(2, Info.LoginGameDays);
            // 新的一天: 昨天领过的任务又从 0 开始
            OpenTasks();
            Assert.Equal("0/3", Text(Row("免费抽奖3次"), "progress/Text"));
            // The reward claimed in the previous launch is reported as not received on the new
            // day.
            Assert.False(DayTask.Instance.IsReceiveReward(2));
        }, save);
    }

    // ---------------- 成就 ----------------

    [Fact]
    public void AchievementClaimsAdvanceTheirLinesAndAreSaved()
    {
        // Achievement rows live in TaskView's second tab, reached through background/AchieveBtn.
        string save = TestWorld.Play(() =>
        {
            Start(u => u.Lv = 5);
            OpenTasks();
            Click(Peek<TaskView>().transform.Find("background/AchieveBtn"));
            EngineLoop.RunFrames(1);
            // 没达到的行点了没有反应
            Click(Row("合成车辆10次").Find("Button"));
            // TaskView stays on top, which shows that no coin dialog opened for the unmet row.
            Assert.IsType<TaskView>(UIPanelManager.Instance.GetPeekPanel());

            // The counters change while the tab is open, so switching to DayBtn and back rebuilds
            // the achievement rows with the new values.
            Info.UnlockCar_10 = 1; Info.CountMergeCar = 10; Info.CountAds = 5;
            Click(Peek<TaskView>().transform.Find("background/DayBtn"));
            Click(Peek<TaskView>().transform.Find("background/AchieveBtn"));
            EngineLoop.RunFrames(1);
            ClaimRow("合成10级车1次", true);
            ClaimRow("合成车辆10次", false);
            ClaimRow("观看视频5次", true);
            ClaimRow("玩家等级达到5级", false);
            // In claim order the four single claims pay 500, 100, 200 and 300. The two rows
            // claimed with flowers add 1 and 2 to AddSecretaryProp.
            Assert.Equal(500 + 100 + 200 + 300, ConverCoin.Instace.GetCoin);
            Assert.Equal(1 + 2, Info.AddSecretaryProp);
            // 每条线换成下一个目标
            foreach (var next in new[] { "合成20级车1次", "合成车辆50次", "观看视频10次", "玩家等级达到10级" }) Assert.NotNull(Row(next));
        });
        TestWorld.Play(() =>
        {
            Start();
            // After the restart, each of the four lines reads index 1 from the save, meaning one
            // claim per line.
            var data = AchieveTask.Instance.mAchievedata;
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { data.GetIndex_unlockCar(), data.GetIndex_MergeCar(), data.GetIndex_Ads(), data.GetIndex_Lv() });
            Assert.False(TaskInfo.AchieveTaskView());
        }, save);
    }

    [Fact]
    public void TheLastAchievementOfALineIsShownAndClaimedOnce()
    {
        // The before hook runs after server time arrives and before the scene loads, so
        // AchieveTask starts from the seeded ADS_index 6. Together with CountAds 500, this makes
        // the 500-ad row claimable.
        TestWorld.Play(() =>
        {
            // 视频线已领了 6 个: 第 7 个也是最后一个
            Start(u => { u.Lv = 5; u.CountAds = 500; },
                before: () => PlayerPrefsExtension.SetPlayerPrefsString("ACHIEVETASK_GETREWARDDATA", "{\"ADS_index\":6}"));
            OpenTasks();
            Click(Peek<TaskView>().transform.Find("background/AchieveBtn"));
            EngineLoop.RunFrames(1);
            ClaimRow("观看视频500次", true);
            Assert.Equal(200, ConverCoin.Instace.GetCoin);
            // Index 7 is past the line's last target. The row is still listed, but its button now
            // refuses clicks.
            Assert.Equal(7, AchieveTask.Instance.mAchievedata.GetIndex_Ads());
            Refused(Row("观看视频500次").Find("Button"));
        });
    }

    // ---------------- 七日签到 ----------------

    [Fact]
    public void SignInOnceADay()
    {
        TestWorld.Play(() =>
        {
            Start(u => { });
            var weal = OpenWeal();
            // On a first sign-in, the day-1 slot is labelled Today.
            Assert.Equal("Today", Text(weal.transform, "BG/SignIn/Six/Day_1/index"));
            Click(weal.GetBtn);
            Claim();
            Assert.Equal(300, ConverCoin.Instace.GetCoin);
            // SIGNIN_LASTDAY stores the day number just claimed.
            Assert.Equal(1, PlayerPrefs.GetInt("SIGNIN_LASTDAY"));
            // 同一天再点: 不弹领取框
            Click(weal.GetBtn);
            Assert.Same(weal, UIPanelManager.Instance.GetPeekPanel());

            // 游戏时钟到了第二天: 今天是第 2 天
            Click(weal.CloseBtn);
            // Later moves GameClock a full day forward inside the same session, without a restart.
            Later(24 * 3600);
            weal = OpenWeal();
            // After the day change, day 1 shows the claimed label, and claiming pays the day-2
            // amount of 500 (800 in total).
            Assert.Equal("已签到", Text(weal.transform, "BG/SignIn/Six/Day_1/index"));
            Click(weal.GetBtn);
            Claim();
            Assert.Equal(300 + 500, ConverCoin.Instace.GetCoin);
            Assert.Equal(2, PlayerPrefs.GetInt("SIGNIN_LASTDAY"));
        });
    }

    [Fact]
    public void SignInDaySevenWrapsToDayOne()
    {
        TestWorld.Play(() =>
        {
            // Seeds six claimed days with the last claim yesterday, before the scene loads, so the
            // panel opens on day seven.
            Start(u => { }, before: () =>
            {
                PlayerPrefs.SetInt("SIGNIN_LASTDAY", 6);
                PlayerPrefs.SetString("SIGNIN_LASTTime", GameClock.GetGameTime.AddDays(-1).ToString());
            });
            var weal = OpenWeal();
            Assert.Equal("Today", Text(weal.transform, "BG/SignIn/seven/index"));
            Click(weal.GetBtn);
            Claim();
            // Day seven pays 5000 coins.
            Assert.Equal(5000, ConverCoin.Instace.GetCoin);
            Assert.Equal(1, Info.SignInDays);
            Assert.False(string.IsNullOrEmpty(FuliCheck.SignInTime_7));

            Click(weal.CloseBtn);
            Later(24 * 3600);
            weal = OpenWeal();
            // One day after day seven the cycle starts again at day 1, and the seventh slot shows
            // its plain label.
            Assert.Equal("Today", Text(weal.transform, "BG/SignIn/Six/Day_1/index"));
            Assert.Equal("第7天", Text(weal.transform, "BG/SignIn/seven/index"));
        });
    }

    // ---------------- 在线奖励 ----------------

    [Fact]
    public void OnlineRewardsClaimableOncePerDay()
    {
        // The play-time key starts with today's date, so the seeded 296 seconds count only for
        // today. On the next day the key differs and play time starts at zero.
        string save = TestWorld.Play(() =>
        {
            // 今天已玩了 296 秒; 加载 6 秒后过了 5 分钟
            Start(u => { }, before: () => PlayerPrefs.SetInt(TimeExtension.GetToday() + "ReckonTime_Seconds", 296));
            var weal = OpenWeal();
            var button = weal.transform.Find("BG/OnLine/Button");
            Assert.True(button.IsShowCanvasGroup());

            // 关掉领取框: 没有领, 还可以再领
            Click(button);
            EngineLoop.RunSeconds(2.1f);    // 关闭键 2 秒后才显示
            Click(Peek<ConvertCoinGetPanel>().mClose);
            Assert.Equal(0, ConverCoin.Instace.GetCoin);
            Click(button);
            Claim();
            Assert.Equal(100, ConverCoin.Instace.GetCoin);
            // Today's ONLINEREWARD string holds one flag per time point; 1-0-0-0 marks the first
            // of the four as claimed.
            Assert.Equal("1-0-0-0", PlayerPrefs.GetString(TimeExtension.GetToday() + "ONLINEREWARD"));
            Assert.False(button.IsShowCanvasGroup());
            // About 302 seconds have been played and the next target is 600, which leaves roughly
            // 298 seconds, shown as 04:58. Only the 04:5 prefix is checked because a few frames
            // may have passed.
            Assert.StartsWith("04:5", Text(weal.transform, "BG/OnLine/CountTime/time"));   // 到 10 分钟
        });
        TestWorld.Play(() =>
        {
            // 同一天重开: 5 分钟的已领过; 第二天: 四个都重新计时
            Start();
            Assert.StartsWith("04:", Text(OpenWeal().transform, "BG/OnLine/CountTime/time"));
        }, save);
        TestWorld.Play(() =>
        {
            // A new day starts play time from zero, so the first point has not been reached and
            // its button is hidden.
            Start(days: 1);
            var weal = OpenWeal();
            Assert.False(weal.transform.Find("BG/OnLine/Button").IsShowCanvasGroup());
            // With 0 seconds today plus the 6 loading seconds, 300 - 6 = 294 seconds remain, shown
            // as 04:54.
            Assert.StartsWith("04:5", Text(weal.transform, "BG/OnLine/CountTime/time"));
        }, save);
    }

    [Fact]
    public void OnlineBarIsFullOncePlayTimePassesTheLastTarget()
    {
        TestWorld.Play(() =>
        {
            Start(u => { }, before: () => PlayerPrefs.SetInt(TimeExtension.GetToday() + "ReckonTime_Seconds", 3600));   // 60 分钟, 都没领
            var weal = OpenWeal();
            // Once play time is at or past the last point, the bar's fillAmount is exactly 1.
            Assert.Equal(1f, weal.transform.Find("BG/OnLine/BG/slider").GetComponent<Image>().fillAmount);
            Assert.All(weal.transform.Find("BG/OnLine/BG/Points").Cast<Transform>(),
                p => Assert.Same(weal.Sprites_isGet[0], p.Find("Image (1)").GetComponent<Image>().sprite));   // 四个点都到了, 可领
        });
    }

    // ---------------- 红点 ----------------

    [Fact]
    public void BadgesShowWhatCanBeClaimed()
    {
        TestWorld.Play(() =>
        {
            // Seeds every badge source at once: level 6, car unlock level 12, level-reward index
            // 4, 250000 coins, and an invest record dated 31 minutes before the game time.
            Start(u => { u.Lv = 6; u.UnlockCarLv = 12; u.GetLvRewardIndex = 4; u.ConverCoin = 250000; },
                before: () => PlayerPrefs.SetString("MINVEST_1", GameClock.GetGameTime.AddMinutes(-31).ToString()));
            Info.TodayWatchAd = 3;
            // Ten seconds of engine time let the badge components update before their icons are
            // read.
            EngineLoop.RunSeconds(10);
            Assert.True(Shown(UnityEngine.Object.FindObjectOfType<FuliCheck>().RedPoint));
            Assert.True(Shown(UnityEngine.Object.FindObjectOfType<ZhuanpanCheck>().RedPoint));
            Assert.True(Shown(UnityEngine.Object.FindObjectOfType<InverstCheck>().RedPoint));
            Assert.True(Shown(UnityEngine.Object.FindObjectOfType<TaskInfo>().mIcon));
            Assert.True(Shown(UnityEngine.Object.FindObjectOfType<CheckCarUnlockLV>().Points));
            var box = UnityEngine.Object.FindObjectOfType<LvBox>();
            Assert.True(Shown(box.Show));
            Assert.Equal("2", box.mText.text);
            // 250000 coins are shown in the shortened form 250K.
            Assert.Equal("250K", UnityEngine.Object.FindObjectOfType<ConvertCoinListener>().GetComponent<Text>().text);
        });
    }

    [Fact]
    public void BadgesFollowLevelsAndClearOnceClaimed()
    {
        TestWorld.Play(() =>
        {
            // 解锁车 25 级: 只看 20 级的里程碑 (已领), 10 级的没领也不亮
            Start(u => { u.Lv = 3; u.UnlockCarLv = 25; u.GetUnlockRewardLv_20 = 1; });
            var taskLock = GameObject.Find("Canvas/GameView/UI/Anchor_Bottom/task").GetComponent<PeopleLvListener>();
            Info.TodayWatchAd = 3;
            // Gives the badge components time to react to the ad count set above.
            EngineLoop.RunSeconds(1.5f);
            var task = UnityEngine.Object.FindObjectOfType<TaskInfo>();
            var fuli = UnityEngine.Object.FindObjectOfType<FuliCheck>();
            Assert.False(Shown(UnityEngine.Object.FindObjectOfType<CheckCarUnlockLV>().Points));
            Assert.False(Shown(task.mIcon));   // 任务 4 级才解锁
            Assert.Same(taskLock.LockSprite, taskLock.GetComponent<Image>().sprite);
            Assert.Equal("4级解锁", Text(taskLock.transform, "Text"));

            // setLv(4) at runtime plus one second is enough to swap the task button to its
            // unlocked sprite and light its badge, with no reopening.
            User.setLv(4);
            EngineLoop.RunSeconds(1);
            Assert.True(Shown(task.mIcon));
            Assert.Same(taskLock.UnlockSprite, taskLock.GetComponent<Image>().sprite);
            OpenTasks();
            ClaimRow("观看视频3次", false);
            Click(Peek<TaskView>().CloseBtn);

            // 签到后, 在线奖励还没到: 红点换成倒计时
            Assert.True(Shown(fuli.RedPoint));
            var weal = OpenWeal();
            Click(weal.GetBtn);
            Claim();
            Click(weal.CloseBtn);
            EngineLoop.RunSeconds(1);
            Assert.False(Shown(task.mIcon));
            Assert.False(Shown(fuli.RedPoint));
            Assert.True(Shown(fuli.CountTime));
            Assert.StartsWith("04:", fuli.CountTime.text);
            // The coin label equals the 300 from the day-1 sign-in plus the 3-ad row's reward,
            // which is expected to match LvInfo.Instance.GetTaskCoin().
            Assert.Equal((300 + LvInfo.Instance.GetTaskCoin()).ToString(), UnityEngine.Object.FindObjectOfType<ConvertCoinListener>().GetComponent<Text>().text);
        });
    }
}
