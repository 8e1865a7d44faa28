/*
 * Plays the core loop of a started game as a player would: buying, dragging cars between slots,
 * onto each other or onto the bin, and running frames and seconds. It then asserts on slot
 * contents, gold, on-screen texts, tips and open panels. The static helpers read the car and slot
 * dictionaries of CarControl and CarParkControl, and Lv turns a slot number into its car's level.
 * Tests seed the user and the slot levels through TestWorld.Start. Restart tests pass the save
 * string returned by one Play into the next Play.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestWorld;

/// <summary>
/// 核心玩法, 像 example 那样启动游戏后点按钮、拖车、跑帧:
/// 买车, 合成, 换位, 回收, 收益, 加速, 离线收益, 玩家升级, 切换主题, 兑换。
/// </summary>
public class CoreLoopTests
{
    /// <summary>
    /// Keyed by car id. Lv reaches a car here through its slot's m_CarId.
    /// </summary>
    static Dictionary<int, Car> Cars => ControlsBase<CarControl>.Instance.m_dictCarObj;
    /// <summary>
    /// Keyed by slot number counted from 1, so Parks[1] is the first slot.
    /// </summary>
    static Dictionary<int, ParkSpace> Parks => ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj;
    /// <summary>
    /// The button is looked up by name on every access rather than cached.
    /// </summary>
    static Button BuyButton => GameObject.Find("buyBtn").GetComponent<Button>();

    /// <summary>车位上车的等级, 空车位为 0</summary>
    static int Lv(int park) => Parks[park].m_CarId == 0 ? 0 : Cars[Parks[park].m_CarId].m_CarLv;

    // 新玩家: 引导第 1、2 步点买车按钮, 开局金币正好买两辆 1 级车, 价格随购买次数上涨
    [Fact]
    public void BuyButtonSpendsThePriceAndParksTheCarInTheFirstFreeSlot()
    {
        TestWorld.Play(() =>
        {
            GameView view = TestWorld.Start();
            Assert.Equal(1, GuidePanel.Instance.GetGuideIndex);
            // 207 gold buys exactly two level-1 cars: 100 for the first, then the price rises to
            // 107, leaving 207 − 100 − 107 = 0.
            Assert.Equal(207, User.getGold());
            Assert.Equal(100, CarPrice.Instacen.GetCarPrice(1));

            Click(BuyButton);
            EngineLoop.RunFrames(1);
            Assert.Equal(new[] { 1, 0 }, new[] { Lv(1), Lv(2) });
            Assert.Equal(107, User.getGold());
            Assert.Equal(107, CarPrice.Instacen.GetCarPrice(1));
            // One level-1 car earns 1 per second; with the second car the text reads 2.
            Assert.Equal("1/秒", view.m_SecondGold.text);
            Assert.Equal(2, GuidePanel.Instance.GetGuideIndex);

            Click(BuyButton);
            Assert.Equal(new[] { 1, 1 }, new[] { Lv(1), Lv(2) });
            Assert.Equal(0, User.getGold());
            Assert.Equal("2/秒", view.m_SecondGold.text);
        });
    }

    // 新玩家: 引导第 3 步把 1 号车位的车拖到 2 号车位的车上
    [Fact]
    public void DraggingACarOntoOneOfTheSameLevelMergesThem()
    {
        TestWorld.Play(() =>
        {
            TestWorld.Start();
            Click(BuyButton);
            EngineLoop.RunFrames(1);        // 引导每点一下进一步
            Click(BuyButton);
            EngineLoop.RunSeconds(1);       // 两辆车都上了路
            // Both cars are level 1, so dropping slot 1's car on slot 2 merges them there and
            // leaves slot 1 empty.
            Drag(1, Parks[2]);
            EngineLoop.RunSeconds(2);

            Assert.Equal(new[] { 0, 2 }, new[] { Lv(1), Lv(2) });
            Assert.Equal(2, ControlsBase<RoadControl>.Instance.m_dictRoadCarObj[Parks[2].m_CarId].m_CarLv);   // 路上的车随之升级
            // Two cars became one, so a single entry remains in the car dictionary.
            Assert.Single(Cars);
            Assert.Equal(2, User.getUnlockCarLv());
            Assert.Equal(1, User.m_UserInfo.TodayMergeCar);
            Assert.Equal(0.5f, User.GetScheduleExp());     // 合成 2 级 + 解锁 2 级: 4/8
            // 第一次合成出 2 级车的奖励 (引导第 4 步指向它的领取按钮)
            Assert.NotNull(Panel("ConvertCoinGetPanel"));
            // The reward panel opening moves the guide to the step that points at its claim
            // button.
            Assert.Equal(4, GuidePanel.Instance.GetGuideIndex);
        });
    }

    // 引导 (TOP_BUZZ 版 7 步): 第 5 步点跳过键, 这一点也算任意键, 只进到第 6 步
    [Fact]
    public void GuideStepFiveMovesOnOnlyOneStepPerTap()
    {
        TestWorld.Play(() =>
        {
            TestWorld.Start(version: VersionSwitch.Version.TOP_BUZZ);
            Click(BuyButton);
            EngineLoop.RunFrames(1);
            Click(BuyButton);
            EngineLoop.RunSeconds(1);
            Drag(1, Parks[2]);
            EngineLoop.RunSeconds(3);
            Click(Panel("ConvertCoinGetPanel"), "Btn1");
            EngineLoop.RunFrames(1);
            Assert.Equal(5, GuidePanel.Instance.GetGuideIndex);
            // With any-key set, the skip click counts both as skip and as any key. The guide must
            // still move only from 5 to 6, not two steps.
            Input.anyKeyDown = true;
            Click(GuidePanel.Instance.SkipBtn);
            // Three frames give a second, unwanted advance time to show up before the index is
            // checked.
            EngineLoop.RunFrames(3);
            Assert.Equal(6, GuidePanel.Instance.GetGuideIndex);
        });
    }

    // 规则: 合成出新等级 (高于解锁等级) 才给奖励, 再合成同一等级不给; 最高级 (90) 的车不再合成
    [Fact]
    public void MergeRewardIsOfferedOncePerLevelAndTopCarsDoNotMerge()
    {
        TestWorld.Play(() =>
        {
            // Zero gold, and six slots seeded with levels 1, 1, 1, 1, 90, 90: two pairs to merge
            // and a pair at the top level.
            Start(u => u.Gold = 0, new[] { 1, 1, 1, 1, 90, 90 });
            Drag(1, Parks[2]);
            EngineLoop.RunSeconds(1);
            var panel = Panel("ConvertCoinGetPanel").GetComponent<ConvertCoinGetPanel>();
            Assert.Equal("110", panel.RewardShow.text);     // 2 级车的 UnlockReward
            // Adds up to more than the 2 seconds after which the single-claim button shows, so the
            // click below reaches it.
            EngineLoop.RunSeconds(2.1f);
            Click(panel.mBtn1);                   // 单倍领取 (2 秒后显示): 红包版付兑换币
            EngineLoop.RunSeconds(1);
            Assert.Equal(110, ConverCoin.Instace.GetCoin);
            Refused(panel.mBtn1);                 // 关掉的框点不到, 不再付
            Assert.Equal(110, ConverCoin.Instace.GetCoin);

            TapSlot(3);                     // 叫回路上的车: 停着的车合成后, 拖动结束时不再让它飞回车位
            EngineLoop.RunSeconds(1);
            Drag(3, Parks[4]);
            EngineLoop.RunSeconds(1);
            Assert.Equal(new[] { 0, 2, 0, 2 }, new[] { Lv(1), Lv(2), Lv(3), Lv(4) });
            // The second level-2 merge opens no reward panel: level 2 is no longer above the
            // unlock level.
            Assert.Null(UIPanelManager.Instance.GetPeekPanel());

            Drag(5, Parks[6]);
            EngineLoop.RunSeconds(1);
            // Dropping one level-90 car on the other shows the top-level tip, and both cars stay
            // as they were.
            Assert.Equal("已达到最高级", LastTip());
            Assert.Equal(new[] { 90, 90 }, new[] { Lv(5), Lv(6) });
        });
    }

    // 拖到空车位是换位 (马上重启也在新车位), 拖到别的等级的车上是交换, 拖回自己的车位不变; 存档记下新车位; 车位上的车仍可从路上叫回
    [Fact]
    public void DraggingACarMovesItToAnEmptySlotOrSwapsItWithAnotherLevel()
    {
        // The first Play returns its save string; the second Play starts from it, so the move must
        // come from the saved data.
        string save = TestWorld.Play(() =>
        {
            Start(u => { u.Gold = 0; u.UnlockCarLv = 2; }, new[] { 1, 2 });      // 两辆车都在路上
            Drag(1, Parks[3]);
            // No frames run after the drag, so the move to the empty slot takes effect within the
            // drop itself.
            Assert.Equal(new[] { 0, 2, 1 }, new[] { Lv(1), Lv(2), Lv(3) });
        });
        TestWorld.Play(() =>
        {
            TestWorld.Start();
            Assert.Equal(new[] { 0, 2, 1 }, new[] { Lv(1), Lv(2), Lv(3) });
            // The first drop is onto a car of a different level, so the two swap: slot 2 gets
            // level 1 and slot 3 gets level 2. The second drop puts slot 2's car back on its own
            // slot, which changes nothing.
            Drag(3, Parks[2]);
            Drag(2, Parks[2]);
            EngineLoop.RunSeconds(1);
            Assert.Equal(new[] { 0, 1, 2 }, new[] { Lv(1), Lv(2), Lv(3) });
            // Every car object must hang under its current slot's transform after the swap, not
            // under the slot it left.
            Assert.True(Cars.Values.All(c => c.transform.parent == Parks[c.m_ParkSpaceId].transform));
            // Reads the saved game under GAME_USERINFO directly, so the new slots are checked in
            // the save and not only in the scene.
            var saved = BayatGames.SaveGamePro.SaveGame.Load<SaveDataManager.SaveData>("GAME_USERINFO").m_dictCarInfo.Values;
            Assert.Equal("2:1 3:2", string.Join(" ", saved.OrderBy(c => c.parkId).Select(c => c.parkId + ":" + c.Lv)));

            // 点车位把它的车从路上叫回来
            TapSlot(2);
            // After calling back both slots' cars, no car is left on the road.
            TapSlot(3);
            Assert.Empty(ControlsBase<RoadControl>.Instance.m_dictRoadCarObj);
        }, save);
    }

    // 把车拖到回收站卖得价格的 1/100; 解锁等级的车不收
    [Fact]
    public void DroppingACarOnTheBinSellsItForAHundredthOfItsPrice()
    {
        TestWorld.Play(() =>
        {
            // Slot 1 holds level 2 and slot 2 holds level 3, which equals the unlock level of 3.
            GameView view = Start(u => { u.Gold = 0; u.UnlockCarLv = 3; }, new[] { 2, 3 });
            double gold = User.getGold();
            var bin = view.m_Recycl;
            TapSlot(1);
            // The bin label shows 2 for the level-2 car, the same amount the drop below adds to
            // gold.
            Assert.Equal("可获得:2", view.m_Recycl.transform.Find("Text").GetComponent<Text>().text);

            Drag(1, bin);
            Assert.Equal(gold + 2, User.getGold());
            Assert.Equal(0, Lv(1));
            Assert.Single(Cars);

            // The level-3 car is at the unlock level, so the bin refuses it: the tip shows, the
            // car stays and gold is unchanged.
            Drag(2, bin);
            Assert.Equal("不能回收最高等级", LastTip());
            Assert.Equal(3, Lv(2));
            Assert.Equal(gold + 2, User.getGold());
        });
    }

    // 摊位进度条按等级的 Speed (1 级 10 秒) 填满一次付 CoinByCircle (10); 每秒收益为 CoinBySeconds 之和
    [Fact]
    public void StallBarsPayCoinByCircleEachTimeTheyFill()
    {
        TestWorld.Play(() =>
        {
            // Level 1 earns 1 per second and level 2 earns 1.9, a sum of 2.9 that the text shows
            // as 3.
            GameView view = Start(u => { u.Gold = 0; u.UnlockCarLv = 2; }, new[] { 1, 2 });
            Assert.Equal("3/秒", view.m_SecondGold.text);
            double gold = User.getGold();
            EngineLoop.RunSeconds(10);
            // In 10 seconds the level-1 bar fills once and pays 10, and the level-2 car adds 18.8.
            // The precision of 6 absorbs floating-point drift in the sum.
            Assert.Equal(gold + 10 + 18.8, User.getGold(), 6);

            // 加速 2 倍时进度条也快一倍: 10 秒付两次
            User.setLv(7);
            // Setting level 7 first is needed because speed-up stays locked below it. The video
            // button then turns on 2× speed.
            ClickBottom("speedup");
            Click(UIPanelManager.Instance.GetPeekPanel(), "NewPanel/Ad");
            gold = User.getGold();
            EngineLoop.RunSeconds(10);
            // At 2× the same 10 seconds pays twice: 2 × (10 + 18.8).
            Assert.Equal(gold + 2 * (10 + 18.8), User.getGold(), 6);
        });
    }

    // 规则: 按钮买解锁等级-1 到 -7 里买得起的最高一级, 都买不起时隐藏; 没有空车位时提示
    [Fact]
    public void BuyButtonOffersTheHighestAffordableLevelAndSaysWhenNoSlotIsFree()
    {
        TestWorld.Play(() =>
        {
            // The slots are seeded with slot 1 empty and the 14 others holding level-1 cars.
            // Buying into slot 1 therefore fills every slot. 6400 gold affords level 7 but not
            // level 8 or 9.
            Start(u => { u.Gold = 6400; u.UnlockCarLv = 10; }, new[] { 0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 });   // 7 级 6400, 8 级 12800
            double gold = User.getGold();
            Assert.Equal("7", GameObject.Find("buyBtn").GetComponent<BuyCar>().CarLvText.text);
            Click(BuyButton);
            Assert.Equal(7, Lv(1));
            Assert.Equal(gold - 6400, User.getGold());
            // After paying 6400, no level from unlock − 1 down to unlock − 7 is affordable, so the
            // button is hidden.
            Assert.False(BuyButton.transform.IsShowCanvasGroup());

            // One million gold makes a car affordable again. Now only the full slots stop the
            // purchase, and the tip and unchanged gold show it.
            User.addGold(1e6);
            gold = User.getGold();
            Click(BuyButton);
            Assert.Equal("没有更多空间", LastTip());
            Assert.Equal(gold, User.getGold());
        });
    }

    // 加速: 看视频 +3600 秒, 3 颗钻石 +150 秒, 游戏整体 2 倍速; 重新启动后接着加速
    [Fact]
    public void SpeedUpByVideoOrDiamondsRunsTheGameTwiceAsFastAndResumesAfterARestart()
    {
        string save = TestWorld.Play(() =>
        {
            // Level 7 opens speed-up, and 3 diamonds pay for exactly one diamond boost.
            GameView view = Start(u => { u.Gold = 0; u.Lv = 7; u.Diamond = 3; }, new[] { 1 });
            ClickBottom("speedup");
            var panel = Assert.IsType<SpeedUpView>(UIPanelManager.Instance.GetPeekPanel());
            Click(panel, "NewPanel/Ad");
            EngineLoop.RunFrames(1);
            // The watched video adds 3600 seconds and switches the time scale, the multiplier text
            // and the income text to double.
            Assert.Equal(3600, view.m_SpeedUpTime, 0);
            Assert.Equal(2, Time.timeScale);
            Assert.Equal("X2", view.m_SpeedMultiple.text);
            Assert.Equal("2/秒", view.m_SecondGold.text);

            Click(panel, "NewPanel/Diamond");
            // 3600 + 150 = 3750 seconds, and the 3 diamonds drop to 0.
            Assert.Equal(3750, view.m_SpeedUpTime, 0);
            Assert.Equal(0, User.m_UserInfo.Diamond);
        });
        TestWorld.Play(() =>
        {
            GameView view = TestWorld.Start();
            Assert.True(view.m_IsSpeedUp);
            // The restart resumes speed-up from the save. Up to 50 seconds may already be used up
            // by the restart.
            Assert.InRange(view.m_SpeedUpTime, 3700, 3750);
            Assert.Equal(2, Time.timeScale);
        }, save);
    }

    // 游戏时钟跟着真实时间走, 游戏速度不是整数倍时也一样 (1 级速度增益: 1.5 倍速)
    [Fact]
    public void GameClockFollowsRealTimeAtAFractionalSpeed()
    {
        TestWorld.Play(() =>
        {
            // The middle entry of GainLv set to 1 gives the 1.5× game speed checked next.
            Start(u => u.GainLv = new[] { 0, 1, 0 });
            Assert.Equal(1.5f, Time.timeScale);
            var before = GameClock.GetGameTime;
            EngineLoop.RunSeconds(10);
            // 10 real seconds at time scale 1.5 must still move the game clock by about 10
            // seconds, give or take 0.1.
            Assert.InRange((GameClock.GetGameTime - before).TotalSeconds, 9.9, 10.1);
        });
    }

    // 规则: 7 级才开放; 广告没看完或钻石不够不加速
    [Fact]
    public void SpeedUpNeedsLevel7AndAWatchedVideoOrThreeDiamonds()
    {
        TestWorld.Play(() =>
        {
            // Level 6 is one short of the level 7 that speed-up needs.
            GameView view = Start(u => { u.Gold = 0; u.Lv = 6; }, new[] { 1 });
            ClickBottom("speedup");
            Assert.Equal("7级解锁", LastTip());
            Assert.Null(UIPanelManager.Instance.GetPeekPanel());

            User.setLv(7);
            ClickBottom("speedup");
            var panel = (SpeedUpView)UIPanelManager.Instance.GetPeekPanel();
            // The video fails, so its tip shows, and speed-up does not start from it.
            AdSdk.Ads.FailNext = true;
            Click(panel, "NewPanel/Ad");
            EngineLoop.RunFrames(1);
            Assert.Equal("广告未展示或跳过", LastTip());
            // The diamond click after the failed video also leaves speed-up off and the time scale
            // at 1.
            Click(panel, "NewPanel/Diamond");
            Assert.False(view.m_IsSpeedUp);
            Assert.Equal(1, Time.timeScale);
        });
    }

    // 启动时离线 10 分钟: 离线收益 = 离线秒数 × 每秒收益, 领取一次
    [Fact]
    public void OfflineEarningsAreShownAtStartAndClaimedOnce()
    {
        TestWorld.Play(() =>
        {
            // Backdates the last collect time by 10 minutes before start, so start finds 600
            // seconds away.
            PlayerPrefs.SetString("LastCollectViewTime", System.DateTime.Now.AddMinutes(-10).DateTimeToString());
            Start(u => { u.Gold = 0; u.UnlockCarLv = 2; }, new[] { 2 });     // 2 级车每秒 1.9
            var collect = Object.FindObjectOfType<CollectView>();
            double reward = double.Parse(collect.m_Gold.text);
            // 600 seconds × 1.9 per second. The upper bound of 610 seconds allows for time that
            // passes while the game starts.
            Assert.InRange(reward, 600 * 1.9, 610 * 1.9);
            double gold = User.getGold();
            Click(collect.Btn_one);
            Click(collect, "Close");
            Assert.InRange(User.getGold() - gold, reward - 0.5, reward + 0.5);   // 文本是取整后的金额
        });
    }

    /// <summary>切到后台 seconds 秒再回到前台 (后台计时与上次领取离线收益的时间往前拨)</summary>
    static void Away(int seconds)
    {
        // Pauses first, so the backdated times are written between the pause and the resume, and
        // the resume reads them.
        EngineLoop.SendApplicationPause(true);
        // Based on the game clock rather than the system clock, so the gap matches the time the
        // game itself measures.
        string then = GameClock.GetGameTime.AddSeconds(-seconds).DateTimeToString();
        PlayerPrefs.SetString("LastCollectViewTime", then);
        PlayerPrefsExtension.SetPlayerPrefsString("TIME_Game_CHECKRUN_OFFLINE_TIME", then);
        EngineLoop.SendApplicationPause(false);
        EngineLoop.RunFrames(1);
    }

    // 规则: 启动时或回到前台时离开不到 5 分钟不显示; 最多算 6 小时; 看视频双倍
    [Fact]
    public void OfflineEarningsNeedFiveMinutesAwayAreCappedAtSixHoursAndDoubleByVideo()
    {
        TestWorld.Play(() =>
        {
            // 4 minutes away is below the 5-minute minimum, so start shows no offline view.
            PlayerPrefs.SetString("LastCollectViewTime", System.DateTime.Now.AddMinutes(-4).DateTimeToString());
            Start(u => u.Gold = 0, new[] { 1 });
            Assert.Null(Object.FindObjectOfType<CollectView>());
            EngineLoop.RunSeconds(60);      // 启动 1 分钟内回到前台不算离线

            // 299 seconds is one second short of 5 minutes, so no view opens.
            Away(299);
            Assert.Null(Object.FindObjectOfType<CollectView>());
            // 10 hours is capped at 6 hours = 21600 seconds. At 1 per second the video doubles
            // that to the 43200 asserted below.
            Away(10 * 3600);
            var collect = Object.FindObjectOfType<CollectView>();
            double gold = User.getGold();
            Click(collect, "Double");
            EngineLoop.RunFrames(1);
            Assert.Equal(gold + 43200, User.getGold());
        });
    }

    // 合成得经验升到 3 级: 升级面板, 关掉后是 3 级解锁的理财提示, 提示图标飞到理财按钮后关闭
    [Fact]
    public void LevelUpShowsItsPanelThenTheUnlockNotice()
    {
        TestWorld.Play(() =>
        {
            // Level 2 needs 16 experience and the player has 15, so the single merge below crosses
            // into level 3.
            Start(u => { u.Gold = 0; u.UnlockCarLv = 2; u.Lv = 2; u.Exp = 15; }, new[] { 1, 1 });       // 2 级升 3 级要 16
            Drag(1, Parks[2]);
            EngineLoop.RunFrames(1);
            var lvUp = Assert.IsType<UpPeopleLvPanel>(UIPanelManager.Instance.GetPeekPanel());
            Assert.Equal("3", lvUp.mLv.text);
            // The level-up is also published through Sender.PlayerLv.
            Assert.Equal(3, Sender.PlayerLv.Value);

            Click(lvUp.Btn);
            var unlock = Assert.IsType<UnlockPanel>(UIPanelManager.Instance.GetPeekPanel());
            Assert.Equal("unlock_4", unlock.Icon.sprite.name);     // 理财
            // Long enough for the unlock notice's icon to fly to its button and the notice to
            // close on its own.
            EngineLoop.RunSeconds(4);
            Assert.Null(UIPanelManager.Instance.GetPeekPanel());
            Assert.Null(Panel("UnlockPanel"));
        });
    }

    // 点掉提示 (图标还在飞) 后打开的面板, 不被提示的自动关闭关掉
    [Fact]
    public void APanelOpenedAfterTappingTheUnlockNoticeAwayStaysOpen()
    {
        TestWorld.Play(() =>
        {
            Start(u => { u.Gold = 0; u.UnlockCarLv = 2; u.Lv = 2; u.Exp = 15; }, new[] { 1, 1 });
            Drag(1, Parks[2]);
            EngineLoop.RunFrames(1);
            Click(((UpPeopleLvPanel)UIPanelManager.Instance.GetPeekPanel()).Btn);
            var unlock = Assert.IsType<UnlockPanel>(UIPanelManager.Instance.GetPeekPanel());
            // The notice is tapped away while its icon is still flying. The Weal panel opened next
            // must survive the notice's own delayed close.
            EngineLoop.RunSeconds(1.1f);
            Click(unlock);
            EngineLoop.RunSeconds(0.5f);
            ClickBottom("Weal");
            EngineLoop.RunSeconds(1);
            Assert.IsType<WealPanel>(UIPanelManager.Instance.GetPeekPanel());
        });
    }

    // 规则: 不在解锁表里的等级没有解锁提示; 等级最高 200 (LvInfo 表的等级数)
    [Fact]
    public void UnlockNoticeOnlyAtListedLevelsAndTheLevelStopsAt200()
    {
        TestWorld.Play(() =>
        {
            // Experience 7 at the default level is just enough for one merge to reach level 2,
            // which has no unlock notice.
            Start(u => { u.Gold = 0; u.UnlockCarLv = 2; u.Exp = 7; }, new[] { 1, 1 });
            Drag(1, Parks[2]);
            EngineLoop.RunFrames(1);
            Assert.Equal(2, User.getLv());
            Click(((UpPeopleLvPanel)UIPanelManager.Instance.GetPeekPanel()).Btn);
            // Closing the level-up panel leaves an empty stack, because level 2 queues no notice.
            Assert.Null(UIPanelManager.Instance.GetPeekPanel());

            // A huge experience gain stops at level 200, and the level table still returns a
            // positive task coin at that level.
            User.addExp(1000000);
            Assert.Equal(200, User.getLv());
            Assert.True(LvInfo.Instance.GetTaskCoin() > 0);
        });
    }

    // 解锁 20 级车后才能切到海滩主题: 两个主题各有自己的车和金币, 切回来原样恢复
    [Fact]
    public void ThemesKeepTheirOwnCarsAndGold()
    {
        TestWorld.Play(() =>
        {
            // Unlock level 19 is one short of the 20 the beach theme needs.
            GameView view = Start(u => { u.Gold = 500; u.UnlockCarLv = 19; }, new[] { 1, 2 });
            Click(view.m_BeachBtn.transform);
            Assert.Equal("解锁20级车后开放", LastTip());
            Assert.Equal(0, User.getThemeId());

            User.setUnlockCarLv(20);
            double gold = User.getGold();
            Click(view.m_BeachBtn.transform);
            Assert.Equal(1, User.getThemeId());
            Assert.NotNull(Object.FindObjectOfType<SwitchTheme>());
            // The beach theme has its own empty slots and zero gold, shown through Sender.Gold.
            Assert.Equal(new[] { 0, 0 }, new[] { Lv(1), Lv(2) });
            Assert.Equal(0, Sender.Gold.Value);
            Refused(BuyButton);                 // 海滩金币买不起: 按钮藏起
            User.addGold(100);                  // 海滩 1 级车 (海滩解锁等级 1, 不看普通主题的 20)
            Assert.Equal("1", BuyButton.GetComponent<BuyCar>().CarLvText.text);
            Assert.Equal(view.GoldConversion(100), Text(BuyButton.transform, "num"));
            Click(BuyButton);
            Assert.Equal(1, Lv(1));
            Assert.Equal(0, User.getBeachGold());
            // The beach purchase spends beach gold only, so normal gold is unchanged.
            Assert.Equal(gold, User.getGold());
            // Running 6 seconds in each theme checks that the other theme's cars are kept across
            // the switch.
            EngineLoop.RunSeconds(6);

            Click(view.m_NormalBtn.transform);
            Assert.Equal(new[] { 1, 2 }, new[] { Lv(1), Lv(2) });
            Assert.Equal(gold, Sender.Gold.Value);
            EngineLoop.RunSeconds(6);
            Click(view.m_BeachBtn.transform);
            // The beach car bought earlier is still in slot 1 after switching back.
            Assert.Equal(new[] { 1, 0 }, new[] { Lv(1), Lv(2) });
        });
        // 存档在海滩主题: 启动后按海滩的金币和车辆等级, 普通主题的金币再多也买不起
        TestWorld.Play(() =>
        {
            // Saved in theme 1: the buy button must follow beach gold (0) and ignore the million
            // normal gold.
            Start(u => { u.Gold = 1e6; u.UnlockCarLv = 20; u.ThemeId = 1; });
            Assert.Equal(0, Sender.Gold.Value);
            Refused(BuyButton);
            // The buy listener's text ends with the beach unlock level 1, not the normal theme's
            // 20.
            Assert.EndsWith("Lv1", Object.FindObjectOfType<ListenBuyCar>().mTextShow.text);
        });
    }

    // 兑换: 1 商店金币 = 10000 金币; 最大, 最小, 加, 减, 兑换 (解锁 10 级车后开放)
    [Fact]
    public void CurrencyExchangeTurnsGoldIntoCarGold()
    {
        TestWorld.Play(() =>
        {
            // 30000 gold at 10000 per store coin caps Max at 3, and the unlock level of 9 keeps
            // the panel closed at first.
            GameView view = Start(u => { u.Gold = 30000; u.UnlockCarLv = 9; });
            ClickBottom("CarGold");
            Assert.Equal("解锁10级车后开放", LastTip());
            User.setUnlockCarLv(10);
            ClickBottom("CarGold");
            EngineLoop.RunFrames(1);
            var exchange = Object.FindObjectOfType<CurrencyExchangeView>();
            var amount = exchange.CarGold;
            Click(exchange, "Max");
            Assert.Equal("3", amount.text);
            Click(exchange, "Sub");
            Assert.Equal("2", amount.text);
            Click(exchange, "Add");
            Click(exchange, "Add");     // 4 个要 40000, 不够
            Assert.Equal("3", amount.text);
            Click(exchange, "Min");
            Assert.Equal("1", amount.text);
            Click(exchange, "Add");
            // Min gives 1 and Add makes it 2. The exchange spends 20000 gold, leaving 10000 and 2
            // car gold.
            Click(exchange, "Exchange");
            Assert.Equal(10000, User.getGold());
            Assert.Equal(2, User.m_UserInfo.CarGold);
            Assert.NotNull(Panel("ShowReward"));
        });
    }
}
