using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// 玩法: 买来的车在跑道有空位时上路 (跑道容量 = m_StartList), 上路的车过收费站得 CoinByCircle 金币;
/// 助手打工进度条按秒循环 (HelperPanel 修过的一行)
/// </summary>
public class GameplayTests
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
    static UserBaseInfoControl User => ControlsBase<UserBaseInfoControl>.Instance;

    /// <summary>新玩家, GameView (不跑 InitGame) 带 parkCount 个车位和 startCount 个跑道起点</summary>
    static GameView NewGame(int parkCount, int startCount)
    {
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        BayatGames.SaveGamePro.SaveGame.Delete("GAME_USERINFO");
        typeof(Util.Singleton<UIPanelManager>).GetField("mInstance", Any).SetValue(null, null);
        User.Init();
        ControlsBase<CarControl>.Instance.Clear();
        ControlsBase<CarParkControl>.Instance.Clear();
        ControlsBase<RoadControl>.Instance.Clear();
        EngineLoop.ScenePlaceholder("Canvas/UIPanelCavas");
        EngineLoop.ScenePlaceholder("VersionSwitch").AddComponent<VersionSwitch>();
        var view = EngineLoop.ScenePlaceholder("Canvas/GameView").AddComponent<GameView>();
        view.enabled = false;
        for (int i = 1; i <= parkCount; i++)
        {
            var park = EngineLoop.ScenePlaceholder("Canvas/GameView/GameView/CarPark/ParkSpace_" + i).AddComponent<ParkSpace>();
            park.enabled = false;
            park.m_ParkSpaceId = i;
            ControlsBase<CarParkControl>.Instance.AddParkSpace(i, park);
        }
        for (int i = 1; i <= startCount; i++)
            view.m_StartList.Add(view.m_StartArea.transform.Find("Start_" + i).gameObject);
        Car.IsLoaded = true;
        return view;
    }

    static Car BuyCar(GameView view, int lv)
    {
        User.addGold(CarPrice.Instacen.GetCarPrice(lv));
        view.BuyCar2(lv);
        EngineLoop.RunFrames(1);    // Car.Start → WayCreatCar
        return ControlsBase<CarControl>.Instance.m_dictCarObj[ControlsBase<CarControl>.Instance.m_dictCarObj.Count];
    }

    [Fact]
    public void BoughtCarsGoOnTheRoadOnlyWhileItHasRoom()
    {
        var view = NewGame(3, 2);
        var parks = ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj;
        var road = ControlsBase<RoadControl>.Instance.m_dictRoadCarObj;
        Car first = BuyCar(view, 1), second = BuyCar(view, 1), third = BuyCar(view, 1);
        EngineLoop.RunSeconds(1);   // WayCarStatue 0.7 s 后刷新品牌

        Assert.Equal(2, road.Count);
        Assert.True(first.m_IsRun && second.m_IsRun && parks[1].m_IsRun && parks[2].m_IsRun);
        Assert.False(third.m_IsRun || parks[3].m_IsRun);
        Assert.Equal("RoadCar_1(Clone)", road[first.m_CarId].name);
        Assert.Same(view.m_CarRoad.transform, road[first.m_CarId].transform.parent);
        Assert.True(view.m_Brand_2.activeSelf);

        // 车位收回一辆后, 跑道显示 1/2
        parks[1].OnTouchUp();
        Assert.Single(road);
        Assert.Equal("1/2", view.m_BrandTxt.text);
    }

    [Fact]
    public void GoalReportedForARoadCarPaysItsCoinByCircle()
    {
        var view = NewGame(1, 1);
        Car car = BuyCar(view, 3);
        RoadCar roadCar = ControlsBase<RoadControl>.Instance.GetRoadCarObj(car.m_CarId);
        var trigger = typeof(RoadCar).GetMethod("OnTriggerEnter2D", Any);
        double gold = User.getGold();

        trigger.Invoke(roadCar, new object[] { new GameObject("road").AddComponent<Collider2D>() });
        Assert.Equal(gold, User.getGold());
        trigger.Invoke(roadCar, new object[] { new GameObject("goal").AddComponent<Collider2D>() });
        Assert.Equal(gold + CarPrice.Instacen.GetCarInfo(3).CoinByCircle, User.getGold());
    }

    [Fact]
    public void HelperWorkBarFillsByElapsedSecondsOfItsCycle()
    {
        NewGame(0, 0);
        typeof(GameClock).GetField("mServerTime", Any).SetValue(null, new DateTime(2020, 1, 1));
        typeof(GameClock).GetMethod("InitGameTime", Any).Invoke(null, null);
        // 0 号助手 10 秒一圈, 2.5 秒前开工
        PlayerPrefsExtension.SetPlayerPrefsString("helper0", GameClock.GetGameTime.AddSeconds(-2.5).DateTimeToString());
        UIPanelManager.Instance.PushPanel(PanelType.HelperPanel);
        var panel = (HelperPanel)UIPanelManager.Instance.GetPeekPanel();
        EngineLoop.RunFrames(1);
        // 一行打工条 (占位面板没有行; WorkInit 对每行这样调用)
        var row = panel.transform.Find("BG/WorkView/Item");
        var bar = row.Find("Image").GetComponent<Image>();
        typeof(HelperPanel).GetMethod("SettingWorkAni", Any).Invoke(panel, new object[] { row.Find("RewardShow/Text").GetComponent<Text>(), bar, 0, 10 });
        EngineLoop.RunFrames(1);
        Assert.InRange(bar.fillAmount, 0.24f, 0.3f);
    }
}
