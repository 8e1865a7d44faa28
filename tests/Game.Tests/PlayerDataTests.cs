using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// 玩家数据: 买车花金币(不够时不变), 合成得经验升级, 存档后重新读取得到同样的数据和车辆
/// </summary>
public class PlayerDataTests
{
    static UserBaseInfoControl User => ControlsBase<UserBaseInfoControl>.Instance;
    static CarControl Cars => ControlsBase<CarControl>.Instance;

    /// <summary>新玩家, 有 n 个停车位的 GameView</summary>
    static GameView NewGame(int parkCount)
    {
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        BayatGames.SaveGamePro.SaveGame.Delete("GAME_USERINFO");
        typeof(Util.Singleton<UIPanelManager>).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        User.Init();
        Cars.Clear();
        ControlsBase<CarParkControl>.Instance.Clear();
        EngineLoop.ScenePlaceholder("Canvas/UIPanelCavas");
        EngineLoop.ScenePlaceholder("VersionSwitch").AddComponent<VersionSwitch>();
        var view = EngineLoop.ScenePlaceholder("Canvas/GameView").AddComponent<GameView>();
        for (int i = 1; i <= parkCount; i++)
        {
            var park = EngineLoop.ScenePlaceholder("Canvas/GameView/GameView/CarPark/ParkSpace_" + i).AddComponent<ParkSpace>();
            park.m_ParkSpaceId = i;
            ControlsBase<CarParkControl>.Instance.AddParkSpace(i, park);
        }
        return view;
    }

    [Fact]
    public void BuyCarSpendsGoldAndIsRefusedWithTooLittle()
    {
        var view = NewGame(1);
        double price = CarPrice.Instacen.GetCarPrice(1);
        User.addGold(price - 1);
        view.BuyCar2(1);
        Assert.Equal(price - 1, User.getGold());
        Assert.Equal(price - 1, Sender.Gold.Value);
        Assert.Empty(Cars.m_dictCarObj);
        Assert.Equal(0, User.getBuyCarCount()[0]);

        User.addGold(1);
        view.BuyCar2(1);
        Assert.Equal(0, User.getGold());
        Assert.Equal(1, Cars.m_dictCarObj[1].m_CarLv);
        Assert.Equal(1, User.getBuyCarCount()[0]);
    }

    [Fact]
    public void MergeExperienceRaisesThePlayerLevel()
    {
        var view = NewGame(2);
        var parks = ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj;
        for (int id = 1; id <= 2; id++)
        {
            var car = view.CreatCar(new CarInfo { Id = id, parkId = id, Lv = 8 }, parks[id].transform);
            Cars.AddCar(id, car.GetComponent<Car>());
            parks[id].m_CarId = id;
        }
        // 把 1 号车拖到 2 号车上: 合成 9 级车, 得 9 点经验, 1 级升 2 级要 8 点
        view.m_PickCarId = 1;
        parks[2].OnDrop(null);
        Assert.Equal(2, User.getLv());
        Assert.Equal(2, Sender.PlayerLv.Value);
        Assert.Equal(1f / 16, User.GetScheduleExp());
        Assert.IsType<UpPeopleLvPanel>(UIPanelManager.Instance.GetPeekPanel());
    }

    [Fact]
    public void SaveThenFreshLoadGivesTheSameStateAndCars()
    {
        var view = NewGame(2);
        User.addGold(CarPrice.Instacen.GetCarPrice(1) + 5);
        User.m_UserInfo.TodayWatchAd = 3;
        view.BuyCar2(1);    // 买车后存档
        Cars.m_dictCarObj[1].m_CarLv = 4;
        Util.Singleton<SaveDataManager>.Instance.SaveDate();

        User.addGold(100);
        User.m_UserInfo.TodayWatchAd = 0;
        Cars.m_dictCarInfo.Clear();
        User.Init();
        Assert.Equal(5, User.getGold());
        Assert.Equal(3, User.m_UserInfo.TodayWatchAd);
        Assert.Equal(1, User.getBuyCarCount()[0]);
        var info = Assert.Single(Cars.m_dictCarInfo).Value;
        Assert.Equal(new[] { 1, 1, 4 }, new[] { info.Id, info.parkId, info.Lv });
        Assert.Empty(Cars.m_dictBeachCarInfo);
    }
}
