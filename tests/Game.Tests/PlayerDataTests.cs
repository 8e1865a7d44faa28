/*
 * Tests player data by driving the running game inside TestWorld.Play: NewGame empties the gold so
 * prices can be checked exactly, a purchase is tried one gold short and then with exactly enough,
 * and two level-8 cars are merged to level the player up. For persistence, the string returned by
 * one Play is passed to the next Play, which restarts the game from that save.
 */
using UnityEngine;
using Xunit;
using static TestWorld;

/// <summary>
/// 玩家数据: 买车花金币(不够时不变), 合成得经验升级, 存档后重新启动读到同样的数据和车辆
/// </summary>
public class PlayerDataTests
{
    static CarControl Cars => ControlsBase<CarControl>.Instance;

    /// <summary>新玩家的游戏, 从 0 金币开始</summary>
    static GameView NewGame()
    {
        var view = TestWorld.Start();
        // Subtracts the current balance, so every amount added later is the whole balance.
        User.addGold(-User.getGold());     // 从 0 金币开始
        return view;
    }

    [Fact]
    public void BuyCarSpendsGoldAndIsRefusedWithTooLittle()
    {
        TestWorld.Play(() =>
        {
            var view = NewGame();
            double price = CarPrice.Instacen.GetCarPrice(1);
            // Leaves the balance exactly one below the level-1 price, so the refused purchase must
            // keep gold, the Sender value, the car dictionary and the buy count unchanged.
            User.addGold(price - 1);
            view.BuyCarWithGold(1);
            Assert.Equal(price - 1, User.getGold());
            Assert.Equal(price - 1, Sender.Gold.Value);
            Assert.Empty(Cars.m_dictCarObj);
            Assert.Equal(0, User.getBuyCarCount()[0]);

            User.addGold(1);
            view.BuyCarWithGold(1);
            Assert.Equal(0, User.getGold());
            Assert.Equal(1, Cars.m_dictCarObj[1].m_CarLv);
            Assert.Equal(1, User.getBuyCarCount()[0]);
        });
    }

    [Fact]
    public void MergeExperienceRaisesThePlayerLevel()
    {
        TestWorld.Play(() =>
        {
            var view = TestWorld.Start();
            User.addGold(1e6);
            view.BuyCarWithGold(8);
            view.BuyCarWithGold(8);
            // 把 1 号车拖到 2 号车上: 合成 9 级车, 得 9 点经验, 1 级升 2 级要 8 点
            TestWorld.Drag(1, ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[2]);
            Assert.Equal(2, User.getLv());
            Assert.Equal(2, Sender.PlayerLv.Value);
            // The 9 points of experience minus the 8 needed leave 1 point, which the assertion
            // expects to be 1/16 of the next level's requirement.
            Assert.Equal(1f / 16, User.GetScheduleExp());
            Assert.IsType<UpPeopleLvPanel>(UIPanelManager.Instance.GetPeekPanel());
        });
    }

    [Fact]
    public void SaveThenRestartGivesTheSameStateAndCars()
    {
        string save = TestWorld.Play(() =>
        {
            var view = NewGame();
            User.addGold(CarPrice.Instacen.GetCarPrice(1) + 5);
            User.m_UserInfo.TodayWatchAd = 3;
            view.BuyCarWithGold(1);    // 买车后存档
            // The car level is raised after the purchase and before SaveDate, so the reload must
            // show the saved level 4 rather than the bought level 1.
            Cars.m_dictCarObj[1].m_CarLv = 4;
            Util.Singleton<SaveDataManager>.Instance.SaveDate();
        });
        TestWorld.Play(() =>
        {
            Assert.True(MainScene.Start());     // 重新启动, 读档 (InitGame) 后、车开始挣钱前
            EngineLoop.RunFrames(1);
            // Price + 5 added, minus the price paid, leaves 5.
            Assert.Equal(5, User.getGold());
            Assert.Equal(3, User.m_UserInfo.TodayWatchAd);
            Assert.Equal(1, User.getBuyCarCount()[0]);
            var info = Assert.Single(Cars.m_dictCarInfo).Value;
            Assert.Equal(new[] { 1, 1, 4 }, new[] { info.Id, info.parkId, info.Lv });
            Assert.Empty(Cars.m_dictBeachCarInfo);
        }, save);
    }
}
