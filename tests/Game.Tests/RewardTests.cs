/*
 * Tests the reward features of a returning player by running the game frame by frame through
 * EngineLoop and asserting on panels, tips, gold, coins and saved PlayerPrefs values. Tap checks
 * that a button is shown before clicking it and then runs two frames, so any ad response is
 * handled before the next assertion. Scenarios that need a restart return a string from the first
 * Play and pass it to the second Play. Timers are checked by running real game seconds, with Pass
 * using coarse frames for long waits, and by moving saved dates back before a restart.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestWorld;

/// <summary>
/// 奖励: 运钞车, 车位礼盒, 热气球, 红包雨, 金币不足看视频, 转盘, 车辆等级目标, 升级宝箱。
/// 老玩家 (不是第一次进入, 没有引导) 按存档启动; 红包版 (VersionSwitch 默认), 奖励付兑换币。
/// </summary>
public class RewardTests
{
    const string UI = "Canvas/GameView/UI/";
    static double Coins => ConverCoin.Instace.GetCoin;

    /// <summary>
    /// Fails the test unless the top panel has type T, and returns it typed.
    /// </summary>
    static T Peek<T>() where T : BasePanel { return Assert.IsType<T>(UIPanelManager.Instance.GetPeekPanel()); }

    /// <summary>点一个显示着的按钮; 广告替身的应答在下一帧</summary>
    static void Tap(Component c)
    {
        // IsShowCanvasGroup is checked first, so tapping a hidden button fails here rather than
        // silently doing nothing.
        Assert.True(c.transform.IsShowCanvasGroup(), c.name + " 没有显示");
        Click(c);
        EngineLoop.RunFrames(2);
    }

    static Transform Slot(int i) { return GameObject.Find("Canvas/GameView/GameView/CarPark/ParkSpace_" + i).transform; }

    /// <summary>
    /// Reads a non-public list field of GiftContral by reflection, using the Any binding flags, and
    /// returns its element count.
    /// </summary>
    static int Queued(string list) { return ((System.Collections.IList)typeof(GiftContral).GetField(list, Any).GetValue(GiftContral.Instance)).Count; }

    static void WaitFor(Func<bool> done, float seconds)
    {
        // Advances one frame at a time, counting time in FrameDelta steps, until done holds or the
        // time runs out; the final assertion fails the test on a timeout.
        for (float t = 0; t < seconds && !done(); t += EngineLoop.FrameDelta) EngineLoop.RunFrames(1);
        Assert.True(done());
    }

    /// <summary>长时间的等待用大一些的帧</summary>
    static void Pass(float seconds)
    {
        // 0.25-second frames make 295 seconds take 1180 frames instead of 14750; the delta is then
        // set back to 0.02, whatever it was before.
        EngineLoop.FrameDelta = 0.25f;
        EngineLoop.RunSeconds(seconds);
        EngineLoop.FrameDelta = 0.02f;
    }

    [Fact]
    public void MoneyTruckFromLevel4PaysPerTapAndEveryNinthTapNeedsAVideo()
    {
        TestWorld.Play(() =>
        {
            // At level 3 no money truck exists; raising the level to 4 is what spawns it under the
            // car road.
            var view = Start(u => u.Lv = 3);
            Assert.Null(UnityEngine.Object.FindObjectOfType<PigBonus>());
            User.setLv(4);
            var pig = UnityEngine.Object.FindObjectOfType<PigBonus>();
            Assert.Same(view.m_CarRoad.transform, pig.transform.parent);

            double gold = User.getGold(), coins = Coins;
            for (int i = 0; i < 8; i++) Click(pig);
            // Each of the first eight taps pays Get_CashTruckCoin in gold: gold + 8 × that value.
            Assert.Equal(gold + 8 * LvInfo.Instance.Get_CashTruckCoin(), User.getGold());

            // 已点 8 次: 特别奖励, 存着的抽签 > 50 给清点货币, 要看视频
            PlayerPrefs.SetInt("GAME_COINCAR_LAST", 80);
            Click(pig);
            var panel = Peek<ConvertCoinGetPanel>();
            // The first video fails, so nothing may change: the count stays 8, coins stay the same
            // and the truck still exists.
            AdSdk.Ads.FailNext = true;
            Tap(panel.mBtn3);
            Assert.Equal(8, Info.TodayCoinCar);
            Assert.Equal(coins, Coins);
            // Unity's overloaded == reports a destroyed object as null, so this comparison tells
            // whether the truck was removed.
            Assert.True(pig != null);
            // The second tap succeeds: it pays GetCashTruckCountCoins, counts the ninth tap, sets
            // the stored draw to -1 and removes the truck.
            Tap(panel.mBtn3);
            Assert.Equal(coins + LvInfo.Instance.GetCashTruckCountCoins(), Coins);
            Assert.Equal(9, Info.TodayCoinCar);
            Assert.Equal(-1, PlayerPrefs.GetInt("GAME_COINCAR_LAST"));
            Assert.True(pig == null);

            // 5 分钟后下一辆
            Pass(295);
            Assert.Null(UnityEngine.Object.FindObjectOfType<PigBonus>());
            Pass(6);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<PigBonus>());
        });
    }

    [Fact]
    public void GiftBoxesOfTheLevel3SetOpenIntoACarAndACoinAndAreKeptOverARestart()
    {
        string dir = TestWorld.Play(() =>
        {
            Start(u => u.Lv = 3);   // 3 级的一套: 3 车盒, 6 金币盒, 1 兑换币盒, 15 秒落一个到第一个空车位
            // The first box must land in slot 1 within 16 seconds, after one 15-second interval.
            WaitFor(() => Slot(1).Find("Gift(Clone)") != null, 16);
            Click(Slot(1).Find("Gift(Clone)"));
            // Gives the opening animation time to replace the box with a level-1 car.
            EngineLoop.RunSeconds(1.1f);
            Assert.Equal(1, Slot(1).Find("Car(Clone)").GetComponent<Car>().m_CarLv);
            Assert.Equal(1, Info.GetCarCount[0]);
            // 不点的盒子 10 秒后自己打开; 第 4 个是金币盒, 第 5 个落下后就退出
            WaitFor(() => Slot(4).Find("CoinPark(Clone)") != null, 60);
            WaitFor(() => Slot(5).Find("Gift(Clone)") != null, 16);
        });
        TestWorld.Play(() =>
        {
            // Stores a gift time two minutes in the past, so this start counts two minutes away.
            PlayerPrefsExtension.SetPlayerPrefsString("GAME_CREATGIFT", DateTime.Now.AddMinutes(-2).ToString());
            TestWorld.Start();
            // The box left in slot 3 opened on its own into a car, and that car was saved.
            Assert.NotNull(Slot(3).Find("Car(Clone)"));
            Assert.NotNull(Slot(5).Find("Gift(Clone)"));
            Assert.Equal(5 + 10, Queued("mWillGiftList"));   // 那套剩下的 5 个 + 离开 2 分钟的 10 个车盒, 3 级那套不再给

            double coins = Coins;
            Tap(Slot(4).Find("CoinPark(Clone)"));
            var panel = Peek<ConvertCoinGetPanel>();
            // Tap asserts that mBtn1 is shown, so the button must become visible within these 2.1
            // seconds.
            EngineLoop.RunSeconds(2.1f);
            Tap(panel.mBtn1);
            Assert.Equal(coins + LvInfo.Instance.GetBoxCoin(), Coins);
            Assert.Null(Slot(4).Find("CoinPark(Clone)"));
            // Collecting the coin must also remove slot 4 from the saved gift info, so it is not
            // restored on the next start.
            Assert.DoesNotContain("ParkSpace_4", PlayerPrefsExtension.GetPlayerPrefsString("GAME_GIFTINFO"));
        }, dir);
    }

    [Fact]
    public void AwayForADayGivesTheLevelSetOnlyOnce()
    {
        TestWorld.Play(() =>
        {
            PlayerPrefsExtension.SetPlayerPrefsString("GAME_CREATGIFT", DateTime.Now.AddHours(-25).ToString());
            Start(u => u.Lv = 3);
            // Expects exactly 10 queued boxes after 25 hours away, the size of one level-3 set (3
            // + 6 + 1).
            Assert.Equal(10, Queued("mWillGiftList"));
        });
    }

    [Fact]
    public void EverySixthLevelFromNineQueuesASetThatIsKeptOverARestart()
    {
        string dir = TestWorld.Play(() =>
        {
            Start(u => u.Lv = 9);   // 第一次见到的等级是 9: 一套 10 个
            Assert.Equal(10, Queued("mWillGiftList"));
            User.setLv(15);
            User.setLv(21);
            // Levels 15 and 21 each add a 10-box set to the 10 queued at level 9: 30.
            Assert.Equal(30, Queued("mWillGiftList"));
        });
        TestWorld.Play(() =>
        {
            TestWorld.Start();
            Assert.Equal(30, Queued("mWillGiftList"));   // 还没落下的也存着
        }, dir);
    }

    [Fact]
    public void BalloonGivesASurpriseBoxOfCarsOrCoinsAndComesBackAfterTwoMinutes()
    {
        TestWorld.Play(() =>
        {
            Start(u => { });
            var balloon = GameObject.Find(UI + "Balloon").transform;
            UnityEngine.Random.InitState(1);   // 抽到 24: 惊喜宝箱
            Tap(balloon);
            // The balloon is hidden as soon as it is tapped.
            Assert.False(balloon.IsShowCanvasGroup());
            Tap(Peek<SurpriseBox>().Btn2);     // 看视频: 4 个车盒翻倍
            Assert.Equal("获取8个惊喜礼盒", LastTip());
            Assert.Equal(1, Info.TodayBallom);
            // Eight boxes at one per second need a little more than 8 seconds.
            EngineLoop.RunSeconds(8.5f);       // 每秒落一个
            // Counts boxes in slots 1 to 15.
            Assert.Equal(8, Enumerable.Range(1, 15).Count(i => Slot(i).Find("Gift(Clone)") != null));

            // With the 8.5 seconds already run, this brings the time since the tap past two
            // minutes, when the balloon must show again.
            Pass(112);
            Assert.True(balloon.IsShowCanvasGroup());
            UnityEngine.Random.InitState(0);   // 抽到 72: 200 兑换币
            double coins = Coins;
            Tap(balloon);
            Tap(Peek<ConvertCoinGetPanel>().mBtn4);
            // mBtn4 doubles the reward: 200 × 2 = 400.
            Assert.Equal(coins + 400, Coins);
            Assert.Equal(2, Info.TodayBallom);
        });
    }

    [Fact]
    public void RedPacketRainAfterTheWaitPaysAndMovesToTheNextStageAndStagesResetNextDay()
    {
        string dir = TestWorld.Play(() =>
        {
            Start(u => { });
            var red = GameObject.Find(UI + "RedPack").transform;
            Tap(red);
            // Tapping before the wait ends only shows a tip and opens no panel.
            Assert.Equal("还未到领取时间", LastTip());
            Assert.Null(UIPanelManager.Instance.GetPeekPanel());
            WaitFor(() => red.Find("Image").IsShowCanvasGroup(), 115);   // 第一档 2 分钟

            Tap(red);
            var rain = Peek<RedpackRain>();
            EngineLoop.RunSeconds(1.5f);
            // Presses two spawned packets by calling OnPointerDown on their EventTrigger directly.
            foreach (var e in rain.transform.Cast<Transform>().Where(t => t.name == "mRedpackPrefab(Clone)").Take(2).ToList())
                e.GetComponent<EventTrigger>().OnPointerDown(new PointerEventData(EventSystem.current));
            Assert.Equal("当前收集了<color=orange>2</color>个红包", rain.CollectText.text);
            // Within 4 more seconds the rain must end and RedPackPanel must be on top.
            EngineLoop.RunSeconds(4);
            Tap(Peek<RedPackPanel>().OpenBtn);
            double coins = Coins;
            Tap(Peek<ConvertCoinGetPanel>().mBtn4);   // 看视频翻倍: 50..199 的两倍
            Assert.InRange(Coins - coins, 100, 398);
            Assert.Null(UIPanelManager.Instance.GetPeekPanel());
            // Collecting marks stage 2 in PlayerPrefs.
            Assert.Equal(1, PlayerPrefsExtension.GetPlayerPrefsInt("GAME_REDPACK_2"));
            EngineLoop.RunSeconds(1.05f);
            // One second after collecting, the countdown to the next stage reads 02:59, a 3-minute
            // wait.
            Assert.Equal("02:59", red.Find("Text").GetComponent<Text>().text);
            Assert.NotEmpty(PlayerPrefsExtension.GetPlayerPrefsString("GAME_REDPACK_TIME"));   // 第一次运行也记下日期
        });
        TestWorld.Play(() =>
        {
            // 第二天: 把上次运行记下的日期往前拨一天
            var last = PlayerPrefsExtension.GetPlayerPrefsString("GAME_REDPACK_TIME").StringToDateTime();
            // Moving the stored date one day back makes the restart treat today as a new day.
            PlayerPrefsExtension.SetPlayerPrefsString("GAME_REDPACK_TIME", last.AddDays(-1).ToString());
            TestWorld.Start();
            // On the new day the stage flag is reset and the countdown is back to the first stage,
            // under two minutes.
            Assert.Equal(0, PlayerPrefsExtension.GetPlayerPrefsInt("GAME_REDPACK_2"));
            Assert.StartsWith("01:5", GameObject.Find(UI + "RedPack/Text").GetComponent<Text>().text);
        }, dir);
    }

    [Fact]
    public void ShortOfGoldAVideoPaysTheBuyPriceAndDontShowTodaySkipsThePanel()
    {
        TestWorld.Play(() =>
        {
            // The saved "don't show" flag is false, yet it is true after starting, because a new
            // day shows the panel again.
            Start(u => { u.UnlockCarLv = 10; u.TodayAdCoinsIsShowPanel = false; });
            Assert.True(Info.TodayAdCoinsIsShowPanel);   // 新的一天又显示
            var listen = GameObject.Find(UI + "ListenBuyCar").transform;
            Tap(listen);
            var panel = Peek<AddCoinsAdPanel>();
            // Waits for the close button to appear; Tap would fail on a hidden button.
            EngineLoop.RunSeconds(2.1f);
            Tap(panel.CloseBt);
            Tap(listen);                                  // 没勾 "今日不再显示": 还显示
            panel = Peek<AddCoinsAdPanel>();
            // Turns on "don't show today"; the shown check image confirms it.
            Tap(panel.transform.Find("BG/IsShowPanenBtn"));
            Assert.True(panel.transform.Find("BG/IsShowPanenBtn/Image").gameObject.activeSelf);

            // The video pays the price shown on the buy button when it is watched.
            double gold = User.getGold(), price = BuyCar.BuyCarGolds;   // 买车按钮上的价钱
            Tap(panel.Btn1);
            Assert.Equal(gold + price, User.getGold());
            Assert.Equal(1, Info.TodayWatchAd);
            Assert.False(Info.TodayAdCoinsIsShowPanel);
            Assert.Null(UIPanelManager.Instance.GetPeekPanel());

            gold = User.getGold();
            price = BuyCar.BuyCarGolds;
            // With the panel turned off for today, tapping plays the video and pays directly, with
            // no panel opened.
            Tap(listen);                                  // 今天不再显示: 直接看视频
            Assert.Null(UIPanelManager.Instance.GetPeekPanel());
            Assert.Equal(gold + price, User.getGold());
            Assert.Equal(2, Info.TodayWatchAd);
        });
    }

    /// <summary>转一次: 5 秒后给奖励 (惊喜宝箱或奖励面板), 关掉它</summary>
    static void Spin(Action click)
    {
        // Keeps the wheel panel, so the check below can prove a reward panel replaced it after the
        // 5-second spin.
        var wheel = UIPanelManager.Instance.GetPeekPanel();
        click();
        EngineLoop.RunSeconds(5.1f);
        var reward = UIPanelManager.Instance.GetPeekPanel();
        Assert.NotSame(wheel, reward);
        EngineLoop.RunSeconds(2.1f);
        // Picks the close button by the panel's type; any panel other than these two makes the
        // cast throw.
        Tap(reward is SurpriseBox box ? (Component)box.CloseBtn : ((ConvertCoinGetPanel)reward).mClose);
    }

    [Fact]
    public void LuckyWheelSpinsTenTimesPerSlotWithAVideoAfterEveryThirdOrForDiamonds()
    {
        TestWorld.Play(() =>
        {
            var view = Start(u => { u.Lv = 6; u.Diamond = 7; }, new[] { 5 });
            ClickBottom("wheelBtn");
            var wheel = Peek<LuckyWheelView>();
            EngineLoop.RunFrames(1);
            // The first three free spins need no video.
            for (int i = 0; i < 3; i++) Spin(() => Click(wheel.FreeBtn));
            Assert.Equal(3, Info.TodayFreeLottery);
            // The shown Image marks that the next free spin needs a video.
            Assert.True(wheel.FreeBtn.transform.Find("Image").gameObject.activeSelf);   // 第 4 次要看视频
            // A failed video gives no spin: the wheel stays on top and the count stays 3.
            AdSdk.Ads.FailNext = true;
            Click(wheel.FreeBtn);
            EngineLoop.RunSeconds(5.1f);
            Assert.Same(wheel, UIPanelManager.Instance.GetPeekPanel());
            Assert.Equal(3, Info.TodayFreeLottery);
            Spin(() => Click(wheel.FreeBtn));
            Assert.Equal(4, Info.TodayFreeLottery);

            // At 10 spins the free spins of this period are used up, and tapping only shows a tip.
            Info.TodayFreeLottery = 10;
            Click(wheel.FreeBtn);
            Assert.Equal("该时段免费次数已用尽", LastTip());
            // A diamond spin costs 5: 7 − 5 = 2, so the next one is refused.
            Spin(() => Click(wheel, "Diamond"));
            Assert.Equal(2, Info.Diamond);
            Click(wheel, "Diamond");   // 钻石不够
            EngineLoop.RunSeconds(5.1f);
            Assert.Same(wheel, UIPanelManager.Instance.GetPeekPanel());

            // 转盘停下时按格子发奖 (RewardLogic): 1 = 600 秒离线收益, 6 = 3 个车盒; 都可看视频翻倍
            var logic = typeof(LuckyWheelView).GetMethod("RewardLogic", Any);
            var cell = typeof(LuckyWheelView).GetField("m_RewardInd", Any);
            cell.SetValue(wheel, 1);
            double coins = Coins, amount = view.CountOffLineReward(600);
            logic.Invoke(wheel, null);
            Tap(Peek<ConvertCoinGetPanel>().mBtn4);
            Assert.True(amount > 0);
            // mBtn4 doubles the 600-second offline amount.
            Assert.Equal(coins + 2 * amount, Coins);
            cell.SetValue(wheel, 6);
            logic.Invoke(wheel, null);
            EngineLoop.RunFrames(1);
            Tap(Peek<SurpriseBox>().Btn2);
            Assert.Equal("获取6个惊喜礼盒", LastTip());

            // 下一个时段 (上次转的时间在更早的时段): 次数重来
            Tap(wheel.CloseBtn);
            // Moves the last spin time a day back, so reopening the wheel starts a new period with
            // the count at 0.
            PlayerPrefsExtension.SetPlayerPrefsString("LOTTERY_TIME", GameClock.GetGameTime.AddDays(-1).DateTimeToString());
            ClickBottom("wheelBtn");
            EngineLoop.RunFrames(1);
            Assert.Equal(0, Info.TodayFreeLottery);
        });
    }

    [Fact]
    public void LuckyWheelVideoSpinCountsInTheBeachThemeToo()
    {
        TestWorld.Play(() =>
        {
            Start(u => { u.Lv = 6; u.UnlockCarLv = 20; u.ThemeId = 1; });
            ClickBottom("wheelBtn");
            var wheel = Peek<LuckyWheelView>();
            EngineLoop.RunFrames(1);
            // The fourth spin takes a video in the beach theme as well; afterwards the video
            // marker is hidden.
            for (int i = 0; i < 4; i++) Spin(() => Click(wheel.FreeBtn));   // 第 4 次看视频
            Assert.Equal(4, Info.TodayFreeLottery);
            Assert.False(wheel.FreeBtn.transform.Find("Image").gameObject.activeSelf);
        });
    }

    [Fact]
    public void CarLevelMilestonesPayOnceAfterAVideo()
    {
        TestWorld.Play(() =>
        {
            // Car level 20 is reached and its reward is already marked as claimed; level 10 is
            // reached and not claimed.
            Start(u => { u.UnlockCarLv = 20; u.GetUnlockRewardLv_20 = 1; });
            ClickBottom("GetMaxCar");
            EngineLoop.RunFrames(1);
            Func<int, Image> btn = lv => Peek<MergeTargetPanel>().transform.Find("BG/Show/" + lv + "/Btn").GetComponent<Image>();
            Assert.True(btn(10).enabled && btn(10).raycastTarget);   // 到了, 没领
            Assert.False(btn(20).enabled);                           // 领过了
            Assert.False(btn(50).raycastTarget);                     // 没到

            double coins = Coins;
            Tap(btn(10));
            var panel = Peek<ConvertCoinGetPanel>();
            // A failed video leaves the level-10 reward unclaimed.
            AdSdk.Ads.FailNext = true;
            Tap(panel.mBtn3);
            Assert.Equal(0, Info.GetUnlockRewardLv_10);
            Tap(panel.mBtn3);
            // A successful video pays 1000 coins and marks level 10 as claimed.
            Assert.Equal(coins + 1000, Coins);
            Assert.Equal(1, Info.GetUnlockRewardLv_10);

            Assert.False(btn(10).enabled);   // 视频领取只关奖励面板, 回到目标面板, 已领
        });
    }

    [Fact]
    public void LevelUpBoxPaysEachPendingLevelThenAsksToLevelUp()
    {
        TestWorld.Play(() =>
        {
            // At level 3 with reward index 1, two level rewards are pending: the box shows "2".
            Start(u => { u.Lv = 3; u.GetLvRewardIndex = 1; });
            var box = GameObject.Find(UI + "LvBox").GetComponent<LvBox>();
            Assert.Equal("2", box.mText.text);

            double coins = Coins;
            Tap(box);
            Tap(Peek<ConvertCoinGetPanel>().mBtn4);   // 看视频翻倍
            // The doubled reward for level 2 moves the index to 2 and leaves "1".
            Assert.Equal(coins + 2 * LvInfo.Instance.GetUpGradeCoin(2), Coins);
            Assert.Equal(2, Info.GetLvRewardIndex);
            Assert.Equal("1", box.mText.text);

            coins = Coins;
            Tap(box);
            EngineLoop.RunSeconds(2.1f);
            Tap(Peek<ConvertCoinGetPanel>().mBtn1);   // 单倍
            // The single reward for level 3 uses up the pending rewards and hides the box's Show
            // part.
            Assert.Equal(coins + LvInfo.Instance.GetUpGradeCoin(3), Coins);
            Assert.False(box.Show.IsShowCanvasGroup());

            Tap(box);
            // With nothing pending, a tap only asks the player to level up and opens no panel.
            Assert.Equal("请先升级吧", LastTip());
            Assert.Null(UIPanelManager.Instance.GetPeekPanel());
        });
    }
}
