/*
 * Drives the helper, flower, investment and shop panels in a started game through button clicks
 * and frame runs. OpenHelper, OpenInvest and OpenCarShop start the game, set the needed level and
 * open a panel. The tests then assert on gold, exchange coins, PlayerPrefs keys, SaveGame entries
 * and which panel is on top. Several tests restart from a save to check that claims, intimacy,
 * accessories and unlocks persist. Returning runs one throwaway start first, so the body runs as a
 * returning player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BayatGames.SaveGamePro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestWorld;

/// <summary>
/// 助手 (送花, 亲密度奖励, 换助手, 服装, 打工), 鲜花, 投资, 汽车商店与旧商店: 在启动好的游戏里点按钮、跑帧。
/// 面板预制体里的行 (模板行) 与图片数组由 MainScene 补上, 面板自己的代码再接上按钮。
/// </summary>
public class HelperShopTests
{
    /// <summary>启动游戏, 玩家升到 lv 级, 点助手按钮; 返回助手面板</summary>
    static Transform OpenHelper(int lv)
    {
        // The level is raised after start, so the helper button opens the panel for that level.
        TestWorld.Start();
        User.setLv(lv);
        ClickBottom("Helper");
        EngineLoop.RunSeconds(1.1f);    // Start 接按钮, 1 秒后 WorkInit
        return Panel("HelperPanel");
    }

    /// <summary>老玩家 (引导已在上一次启动时出现过): 先启动一次, 再从存档启动运行 body</summary>
    static void Returning(CrossAppDomainDelegate body) { TestWorld.Play(body, TestWorld.Play(() => TestWorld.Start())); }

    /// <summary>
    /// Returns the top panel's object name, or null when the stack is empty.
    /// </summary>
    static string Peek() { var p = UIPanelManager.Instance.GetPeekPanel(); return p == null ? null : p.name; }

    /// <summary>亲密度奖励行 (按心上的目标值) 的领取按钮</summary>
    static Transform RewardButton(Transform helper, int target)
    {
        // Rows are matched by the heart text equal to the target. First throws when no row shows
        // that target.
        return helper.Find("BG/SercetaryView/Viewport/Content").Cast<Transform>()
            .First(r => Text(r, "xin/Text") == target.ToString()).Find("Button");
    }

    // ---------------- 助手 ----------------

    [Fact]
    public void FlowersRaiseIntimacyAndRewardRowsPayOnceAndStayClaimed()
    {
        string save = TestWorld.Play(() =>
        {
            var helper = OpenHelper(5);
            // 150 flowers; each click below gives one, taking intimacy to 150 and the flower stock
            // to 0.
            User.m_UserInfo.AddSecretaryProp = 150;
            for (int i = 0; i < 150; i++) Click(helper.Find("BG/People/btn"));
            // Intimacy is stored in PlayerPrefs under the first helper's key.
            Assert.Equal(150, PlayerPrefs.GetInt("HELPER_MIER_SECRETARY"));
            Assert.Equal("150", Text(helper, "BG/People/Value"));
            Assert.Equal(0, User.m_UserInfo.AddSecretaryProp);

            // 30: 5000 金币 (看视频, 1 秒后到账)
            double gold = User.getGold();
            // Target 30 pays 5000 gold after a video, which arrives about a second later.
            Click(RewardButton(helper, 30));
            EngineLoop.RunSeconds(1.1f);
            Assert.Equal(gold + 5000, User.getGold());
            // 10: 200 兑换币 (奖励面板, 单倍领取)
            double coins = ConverCoin.Instace.GetCoin;
            Click(RewardButton(helper, 10));
            EngineLoop.RunFrames(1);
            Click(Panel("ConvertCoinGetPanel").GetComponent<ConvertCoinGetPanel>().mBtn1);
            Assert.Equal(coins + 200, ConverCoin.Instace.GetCoin);
            // 150: 金币增益 +5%; 20: 首饰 (包) 解锁并存档, 形象上显示
            Click(RewardButton(helper, 150));
            // The 150 reward raises the coin gain to 5.
            Assert.Equal(5, GameGain.Instance.GetGain_coin);
            Click(RewardButton(helper, 20));
            // The accessory unlock is saved as entry 3 of the first helper's accessory dictionary.
            Assert.True(SaveGame.Load<Dictionary<int, bool>>("People_sewelry_1")[3]);
            Assert.True(helper.Find("BG/Show/One/baobao").IsShowCanvasGroup());

            // 领过的行不再付钱
            Refused(RewardButton(helper, 30));
            // Even after the video delay, the refused click on the claimed row adds no gold.
            EngineLoop.RunSeconds(1.1f);
            Assert.Equal(gold + 5000, User.getGold());
        });
        // 重启: 亲密度、领过的行和首饰都还在
        TestWorld.Play(() =>
        {
            var helper = OpenHelper(5);
            Assert.Equal("150", Text(helper, "BG/People/Value"));
            foreach (int target in new[] { 10, 20, 30, 150 })
                Assert.False(RewardButton(helper, target).GetComponent<Image>().enabled);
            Assert.True(RewardButton(helper, 50).GetComponent<Image>().enabled);
            Assert.True(helper.Find("BG/Show/One/baobao").IsShowCanvasGroup());
        }, save);
    }

    [Fact]
    public void ARowClaimedForOneHelperStaysClosedAfterSwitchingHelpers()
    {
        TestWorld.Play(() =>
        {
            // 晶晶领过 30 的奖励, 换到蜜儿 (她的 30 没领) 再换回来
            var helper = OpenHelper(11);
            // Child 1 is the second helper. At level 11 she is unlocked and becomes the one in
            // use.
            Click(helper.Find("BG/PeopleChange/1"));
            // 31 flowers: 30 to reach the target, and one left for the extra flower given after
            // switching back.
            User.m_UserInfo.AddSecretaryProp = 31;
            for (int i = 0; i < 30; i++) Click(helper.Find("BG/People/btn"));
            Click(RewardButton(helper, 30));
            EngineLoop.RunSeconds(1.1f);
            double gold = User.getGold();
            Click(helper.Find("BG/PeopleChange/0"));
            EngineLoop.RunFrames(1);
            Click(helper.Find("BG/PeopleChange/1"));
            EngineLoop.RunFrames(1);
            // After switching away and back, the row claimed for this helper stays closed.
            Refused(RewardButton(helper, 30));
            // 再送一朵花: 这一行也不再亮起
            Click(helper.Find("BG/People/btn"));
            EngineLoop.RunFrames(1);
            // Reaching a higher intimacy does not reopen a claimed row. Gold is checked after the
            // video delay to confirm nothing was paid.
            Refused(RewardButton(helper, 30));
            EngineLoop.RunSeconds(1.1f);
            Assert.Equal(gold, User.getGold());
        });
    }

    [Fact]
    public void NoFlowerOpensFlowerPanelAndHelpersUnlockByPlayerLevelAndOnlyFirstOutfitIsWorn()
    {
        TestWorld.Play(() =>
        {
            var helper = OpenHelper(5);
            Click(helper.Find("BG/People/btn"));
            // With no flowers, the click opens the refill panel instead of raising intimacy, which
            // stays 0.
            Assert.Equal("AddFlowerPanel(Clone)", Peek());
            Assert.Equal(0, PlayerPrefs.GetInt("HELPER_MIER_SECRETARY"));
            EngineLoop.RunFrames(1);
            Click(Panel("AddFlowerPanel").Find("BG/Close"));

            // 晶晶 11 级解锁
            Click(helper.Find("BG/PeopleChange/1"));
            // At level 5 the switch is refused with a tip, and the helper in use stays 1.
            Assert.Equal("玩家等级提升至11级可以解锁晶晶", LastTip());
            Assert.Equal(1, User.m_UserInfo.UsingHelperID);
            User.setLv(11);
            Click(helper.Find("BG/PeopleChange/1"));
            Assert.Equal(2, User.m_UserInfo.UsingHelperID);
            Assert.Equal("晶晶", helper.GetComponent<HelperPanel>().PeopleName.text);
            Assert.True(helper.Find("BG/Show/Two").IsShowCanvasGroup());

            // 服装 (点开服装页): 只有 1 号能穿
            Click(helper.Find("BG/RewardClickArea/1"));
            Click(helper.Find("BG/SkipView/Viewport/Content").GetChild(1));
            Assert.Equal("该服装敬请期待", LastTip());
            // The default of 1 means the check passes whether the outfit key was never written or
            // written as 1.
            Assert.Equal(1, PlayerPrefs.GetInt("HELPER_JINGJING_SECRETARYUSINGSKIP", 1));
        });
    }

    // ---------------- 助手打工, 鲜花 ----------------

    [Fact]
    public void HelperWorkStopsAtEachHelpersCapAndAClaimPaysItAndRestarts()
    {
        TestWorld.Play(() =>
        {
            // Level 15 unlocks all three helpers, and opening the panel records their work start
            // times.
            var helper = OpenHelper(15);    // 三个助手都已解锁, WorkInit 记下开工时间
            Click(helper.Find("BG/RewardClickArea/2"));
            var rows = helper.Find("BG/WorkView/Viewport/Content");
            // Five hours later every helper is past its cap. After the next cycle the rows show
            // helper 0's gold cap, 60 for helper 1 and 4800 exchange coins for helper 2.
            Later(5 * 3600);
            EngineLoop.RunSeconds(10.1f);   // 一圈结束时刷新奖励
            // Helper 0's cap is the level's help coin × 20 × 60.
            double cap0 = LvInfo.Instance.GetHelpCoin() * 20 * 60;
            var view = GameView.Instance;
            Assert.Equal(view.GoldConversion(cap0), Text(rows.GetChild(0), "RewardShow/Text"));
            Assert.Equal(view.GoldConversion(60), Text(rows.GetChild(1), "RewardShow/Text"));
            Assert.Equal(view.GoldConversion(4800), Text(rows.GetChild(2), "RewardShow/Text"));
            Assert.True(rows.GetChild(0).Find("RewardShow/Image (1)").IsShowCanvasGroup());
            // A helper at its cap shows a full bar and the cap mark.
            Assert.Equal(1f, rows.GetChild(0).Find("Image").GetComponent<Image>().fillAmount);

            double gold = User.getGold(), coins = ConverCoin.Instace.GetCoin;
            // Clicking a full bar claims it: row 0 pays the gold cap and row 2 pays 4800 exchange
            // coins.
            Click(rows.GetChild(0).Find("Image"));
            Click(rows.GetChild(2).Find("Image"));
            Assert.Equal(gold + cap0, User.getGold());
            Assert.Equal(coins + 4800, ConverCoin.Instace.GetCoin);
            // 领取后从现在重新开工: 没有可领的, 上限标记收起
            Assert.Equal(GameClock.GetGameTime.DateTimeToString(), PlayerPrefs.GetString("helper0"));
            Assert.Equal("0", Text(rows.GetChild(0), "RewardShow/Text"));
            // Right after a restart there is nothing to claim, so a second click pays nothing.
            Click(rows.GetChild(0).Find("Image"));
            Assert.Equal(gold + cap0, User.getGold());
            EngineLoop.RunSeconds(10.1f);
            // The cap mark clears only after the next cycle's refresh.
            Assert.False(rows.GetChild(0).Find("RewardShow/Image (1)").IsShowCanvasGroup());
        });
    }

    [Fact]
    public void FlowerRefillByVideoIsCountedForTheDayAndWorkFlowersDoubleByVideo()
    {
        TestWorld.Play(() =>
        {
            var helper = OpenHelper(11);
            for (int i = 1; i <= 3; i++)
            {
                Click(helper.Find("BG/People/btn"));    // 没有花: 打开补充面板
                EngineLoop.RunFrames(1);
                // Each video refill gives 30 flowers; the loop below spends them all before the
                // next round.
                Click(Panel("AddFlowerPanel").Find("BG/Button"));
                EngineLoop.RunFrames(1);
                Assert.Equal(30, User.m_UserInfo.AddSecretaryProp);
                while (User.m_UserInfo.AddSecretaryProp > 0) Click(helper.Find("BG/People/btn"));
            }
            // Three refills count three helper-prop videos for the day and give 90 intimacy in
            // total.
            Assert.Equal(3, User.m_UserInfo.TodayAdHelperProp);
            Assert.Equal(90, PlayerPrefs.GetInt("HELPER_MIER_SECRETARY"));

            // 晶晶打工 10 分钟得 10 朵花, 领取时看视频翻倍
            Click(helper.Find("BG/RewardClickArea/2"));
            // 600 seconds of the second helper's work yields 10 flowers once the cycle refreshes.
            Later(600);
            EngineLoop.RunSeconds(10.1f);
            Click(helper.Find("BG/WorkView/Viewport/Content/1/Image"));
            EngineLoop.RunFrames(1);
            var flower = Panel("AddFlowerPanel");
            Assert.Equal("+10", Text(flower, "BG/Number"));
            Click(flower.GetComponent<AddFlowerPanel>().Btn2);
            EngineLoop.RunFrames(1);
            // The video button doubles the 10 flowers to 20.
            Assert.Equal(20, User.m_UserInfo.AddSecretaryProp);
        });
    }

    // ---------------- 投资 ----------------

    /// <summary>启动游戏 (场景的版本设置), 3 级, 点投资按钮; 返回投资行 (行 i 为投资 id i+1)</summary>
    static Transform OpenInvest(VersionSwitch.Version? version = null, VersionSwitch.Withdraw? withdraw = null)
    {
        // Passing null keeps the scene's version and withdraw settings. Level 3 is set so the
        // invest button opens.
        TestWorld.Start(version: version, withdraw: withdraw);
        User.setLv(3);
        ClickBottom("Invest");
        EngineLoop.RunFrames(1);
        return Panel("InvestPanel").Find("BG/Scroll View/Viewport/Content");
    }

    [Fact]
    public void InvestmentCountsDownInGameTimeAndPaysItsIncomeOnCollect()
    {
        TestWorld.Play(() =>
        {
            // The first row is investment id 1, which runs 30 minutes.
            var row = OpenInvest().GetChild(0);     // 蓝莓: 30 分钟, 金币收益 (红包版付兑换币)
            Click(row.Find("Button"));
            Assert.Equal("投资成功,请稍后来领取收益", LastTip());
            Assert.Equal("30:00", Text(row, "Investing/CountTime"));
            EngineLoop.RunSeconds(5.5f);
            // 5.5 seconds in, the once-a-second countdown may show 29:54 or 29:55 depending on
            // tick timing.
            Assert.Matches("29:5[45]", Text(row, "Investing/CountTime"));
            Assert.False(row.Find("GetButton").IsShowCanvasGroup());

            Later(30 * 60);
            EngineLoop.RunSeconds(2.1f);    // 一秒一跳: 先数到 0, 下一跳换成领取按钮
            Assert.True(row.Find("GetButton").IsShowCanvasGroup());
            Assert.False(row.Find("Investing").IsShowCanvasGroup());
            double coins = ConverCoin.Instace.GetCoin;
            Click(row.Find("GetButton"));
            Click(Panel("ConvertCoinGetPanel").GetComponent<ConvertCoinGetPanel>().mBtn1);
            Assert.Equal(coins + LvInfo.Instance.GetInvestFruit(), ConverCoin.Instace.GetCoin);
            // Collecting clears the stored start time and counts one completed investment for the
            // day.
            Assert.Equal("", PlayerPrefs.GetString("MINVEST_1"));
            Assert.Equal(1, User.m_UserInfo.TodayCompleteInest);
            EngineLoop.RunSeconds(0.6f);
            Assert.True(row.Find("Button").IsShowCanvasGroup());
            // 100 uses per project per day, one spent.
            Assert.Equal("今日剩余投资次数:99", Text(row, "InvestNumber"));

            // Investing again in the same row must not leave the previous countdown running
            // alongside the new one.
            Click(row.Find("Button"));              // 同一行再投: 上一次的倒计时已停, 倒计时不越开越多
            EngineLoop.RunSeconds(1.1f);
            // Checked twice a few seconds apart: exactly one countdown belonging to InvestPanel
            // stays active.
            Assert.Equal(1, InvestTimers());
            EngineLoop.RunSeconds(3);
            Assert.Equal(1, InvestTimers());
        });
    }

    /// <summary>投资面板开着的计时器 (UniRx 替身里回调属于 InvestPanel 的)</summary>
    static int InvestTimers()
    {
        // Reads the static active list of UniRx.FrameTimer by reflection.
        var timer = typeof(UniRx.Observable).Assembly.GetType("UniRx.FrameTimer");
        var active = (System.Collections.IEnumerable)timer.GetField("active", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        // Counts timers whose observer's onNext callback is declared in a type nested inside
        // InvestPanel, which limits the count to the invest panel's own countdowns.
        return active.Cast<object>().Select(t => timer.GetField("observer", Any).GetValue(t)).Count(o => o != null
            && ((Delegate)o.GetType().GetField("onNext", Any).GetValue(o)).Method.DeclaringType.DeclaringType == typeof(InvestPanel));
    }

    [Fact]
    public void CoinEditionCollectsDoubleByVideoAndReturnsToTheInvestPanel()
    {
        TestWorld.Play(() =>
        {
            // Coin edition with the CashOut withdraw option, where the second button claims double
            // by video.
            var row = OpenInvest(VersionSwitch.Version.Coin, VersionSwitch.Withdraw.CashOut).GetChild(0);   // 金币版领取: 双倍奖励看视频
            Click(row.Find("Button"));
            Later(30 * 60);
            EngineLoop.RunSeconds(2.1f);
            Click(row.Find("GetButton"));
            Click(Panel("ConvertCoinGetPanel").GetComponent<ConvertCoinGetPanel>().mBtn2);
            EngineLoop.RunFrames(2);
            Assert.Equal("", PlayerPrefs.GetString("MINVEST_1"));
            // Only the reward panel closes; the invest panel stays on top.
            Assert.Equal("InvestPanel(Clone)", Peek());   // 只关奖励面板
        });
    }

    [Fact]
    public void InvestmentsAreLimitedAtOnceAndPerDayAndAVideoOpensAnotherSlot()
    {
        TestWorld.Play(() =>
        {
            var rows = OpenInvest();
            Click(rows.GetChild(0).Find("Button"));
            // 同时只能投一个: 第二个打开"再次投资", 视频没看完不投
            Click(rows.GetChild(1).Find("Button"));
            Assert.Equal("ContinueIverstPanel(Clone)", Peek());
            EngineLoop.RunFrames(1);
            // With one investment running, the second needs a video. A failed video shows the tip
            // and stores no start for id 2.
            AdSdk.Ads.FailNext = true;
            Click(Panel("ContinueIverstPanel").Find("Btn"));
            EngineLoop.RunFrames(1);
            Assert.Equal("广告未加载或跳过", LastTip());
            Assert.Equal("", PlayerPrefs.GetString("MINVEST_2"));
            Click(Panel("ContinueIverstPanel").Find("Btn"));
            EngineLoop.RunFrames(1);
            Assert.NotEqual("", PlayerPrefs.GetString("MINVEST_2"));
            Assert.Equal("InvestPanel(Clone)", Peek());

            // 每个项目每天 100 次; 第二天重新计数
            UIPanelManager.Instance.PopPanel();
            // Marks project 3 as used 100 times today, which is the daily limit.
            var today = new InvestIdData.InvestData { LastTime = GameClock.GetGameTime, mInvesetId = new Dictionary<int, int> { { 3, 100 } } };
            SaveGame.Save("INVEST_ID_DATA", today);
            ClickBottom("Invest");
            EngineLoop.RunFrames(1);
            Click(Panel("InvestPanel").Find("BG/Scroll View/Viewport/Content").GetChild(2).Find("Button"));
            Assert.Equal("今日该项目投资机会已用完", LastTip());
            Assert.Equal("", PlayerPrefs.GetString("MINVEST_3"));
            UIPanelManager.Instance.PopPanel();
            // Moving the last time back a day resets the counter, so the row shows 100 again.
            today.LastTime = today.LastTime.AddDays(-1);
            SaveGame.Save("INVEST_ID_DATA", today);
            ClickBottom("Invest");
            EngineLoop.RunFrames(1);
            Assert.Equal("今日剩余投资次数:100", Text(Panel("InvestPanel").Find("BG/Scroll View/Viewport/Content").GetChild(2), "InvestNumber"));
        });
    }

    // ---------------- 汽车商店, 旧商店 ----------------

    /// <summary>解锁 5 级车的 5 级玩家 (印尼版) 打开汽车商店; 返回 lv 级车的购买按钮</summary>
    static Func<int, Transform> OpenCarShop()
    {
        // Indonesia edition, where shop rows above the video row cost exchange coins.
        TestWorld.Start(version: VersionSwitch.Version.IndonesiaVersion);
        User.setLv(5);
        User.setUnlockCarLv(5);
        ClickBottom("carShop");
        var rows = Panel("CarShopPanel").Find("BG/Scroll View/Viewport/Content");
        // Row lv − 1 holds the car of level lv.
        return lv => rows.GetChild(lv - 1).Find("Button");
    }

    /// <summary>
    /// Car levels are compared after sorting, since dictionary order is not relied on.
    /// </summary>
    static List<int> CarLevels() { return ControlsBase<CarControl>.Instance.m_dictCarObj.Values.Select(c => c.m_CarLv).ToList(); }

    [Fact]
    public void CarShopRowsUnlockByCarLevelAndSellByVideoForGoldOrForExchangeCoins()
    {
        Returning(() =>
        {
            var button = OpenCarShop();
            var cars = CarLevels();
            // Zeroes gold, so the video row is shown to be free and the gold rows are refused.
            User.addGold(-User.getGold());
            // 5 级车未解锁: 按钮关着
            Refused(button(5));
            // 解锁等级 -2 的 3 级车: 看视频免费
            Click(button(3));
            // The level-3 car is two below unlock level 5 and is sold by video: it is added, and
            // gold stays 0.
            EngineLoop.RunFrames(1);
            cars.Add(3);
            Assert.Equal(cars.OrderBy(l => l), CarLevels().OrderBy(l => l));
            Assert.Equal(0, User.getGold());
            // 1 级车: 金币不够时不卖, 够了按价格扣金币, 标签换成下一辆的价格
            double price = CarPrice.Instacen.GetCarPrice(1);
            Click(button(1));
            // With no gold the level-1 car is refused. Adding exactly its price then lets the buy
            // spend it down to 0.
            Assert.Equal("当前金币不足", LastTip());
            User.addGold(price);
            Click(button(1));
            cars.Add(1);
            Assert.Equal(cars.OrderBy(l => l), CarLevels().OrderBy(l => l));
            Assert.Equal(0, User.getGold());
            // After the buy, the label shows the raised price of the next level-1 car.
            Assert.Equal(GameView.Instance.GoldConversion(CarPrice.Instacen.GetCarPrice(1)), Text(button(1), "Text"));
            // Both the video car and the gold car count as shop purchases for the day.
            Assert.Equal(2, User.m_UserInfo.TodayShopBuyCar);

            // 印尼版: 视频行以上的车用兑换币买, 价格随买的次数涨
            ConverCoin.Instace.GetCoin = 1000;
            Click(button(4));       // (400 + 100 × 4) × (1 + 0)
            cars.Add(4);
            Assert.Equal(cars.OrderBy(l => l), CarLevels().OrderBy(l => l));
            // 1000 − 800 = 200 exchange coins left, and the next level-4 car costs 1600.
            Assert.Equal(200, ConverCoin.Instace.GetCoin);
            Assert.Equal(GameView.Instance.GoldConversion(1600), Text(button(4), "Text"));
            Click(button(4));
            Assert.Equal("当前钱币不足", LastTip());
            Assert.Equal(200, ConverCoin.Instace.GetCoin);
            ConverCoin.Instace.GetCoin = 1600;      // 第二辆按涨过的价格扣
            Click(button(4));
            Assert.Equal(0, ConverCoin.Instace.GetCoin);
        });
        // 别的版本: 视频行以上的车标金币价, 点了也扣金币
        Returning(() =>
        {
            TestWorld.Start();
            User.setLv(5);
            User.setUnlockCarLv(10);        // 视频行是 7 级
            ClickBottom("carShop");
            // Row index 7 is the level-8 car, above the level-7 video row.
            var button = Panel("CarShopPanel").Find("BG/Scroll View/Viewport/Content").GetChild(7).Find("Button");
            double price = CarPrice.Instacen.GetCarPrice(8);
            Assert.Equal(GameView.Instance.GoldConversion(price), Text(button, "Text"));
            // Sets gold to exactly the price, so a successful buy leaves 0.
            User.addGold(price - User.getGold());
            Click(button);
            Assert.Equal(0, User.getGold());
        });
    }

    [Fact]
    public void ShopButtonOpensOldShopFromCarLevelSixAndAPurchaseRefreshesItsRow()
    {
        TestWorld.Play(() =>
        {
            var view = TestWorld.Start();
            User.setUnlockCarLv(5);
            Click(view.m_ShopBtn.transform);
            // Unlock level 5 keeps the old shop closed, and no Shop panel is created.
            Assert.Equal("解锁6级车后开放", LastTip());
            Assert.Null(Panel("Shop"));

            User.setUnlockCarLv(6);
            Click(view.m_ShopBtn.transform);
            EngineLoop.RunFrames(1);
            var content = Panel("Shop").Find("BG/Content");
            // The old shop lists six rows.
            Assert.Equal(6, content.childCount);
            var row = content.GetChild(0).Find("Button");
            double price = CarPrice.Instacen.GetCarPrice(1);
            User.addGold(price - User.getGold());
            Assert.Equal(view.GoldConversion(price), Text(row, "Text"));
            Click(row);
            Assert.Equal(0, User.getGold());
            Assert.Equal(view.GoldConversion(CarPrice.Instacen.GetCarPrice(1)), Text(row, "Text"));
            // After the buy, gold is 0 and the raised price is unaffordable, so the row's button
            // turns off.
            Assert.False(row.GetComponent<Button>().interactable);
            Assert.True(content.GetChild(2).Find("Button/diamond").gameObject.activeSelf);     // 3 级起付钻石
            price = CarPrice.Instacen.GetCarPrice(3);
            Click(content.GetChild(2).Find("Button"));      // 没有钻石: 买不成, 3 级车的价格不涨
            Assert.Equal(price, CarPrice.Instacen.GetCarPrice(3));
        });
        // 海滩主题: 用海滩金币买海滩的车
        TestWorld.Play(() =>
        {
            // Beach theme with its own unlock level 6. The gold added next is beach gold.
            var view = TestWorld.Start(u => { u.Gold = 0; u.UnlockCarLv = 20; u.ThemeId = 1; u.BeachUnlockCarLv = 6; });
            User.addGold(CarPrice.Instacen.GetCarPrice(1));
            Click(view.m_ShopBtn.transform);
            EngineLoop.RunFrames(1);
            Click(Panel("Shop").Find("BG/Content").GetChild(0).Find("Button"));
            // The only car is the level-1 car bought with beach gold, which is spent to 0.
            Assert.Equal(new[] { 1 }, CarLevels());
            Assert.Equal(0, User.getBeachGold());
        });
    }
}
