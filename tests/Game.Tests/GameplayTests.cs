/*
 * Covers cars going on the road and paying at the toll, plus the helper work bar. BuyCar tops up
 * gold by the exact price and buys through GameView. The road tests then check that at most 8 cars
 * run, and that a reported trigger named "goal" pays the car's CoinByCircle. The helper test pins
 * the game clock and backdates a work start, so the bar's fill can be checked against elapsed
 * seconds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestWorld;

/// <summary>
/// 玩法: 买来的车在跑道有空位时上路 (跑道容量 = m_StartList, 主场景 8 个起点), 上路的车过收费站得 CoinByCircle 金币;
/// 助手打工进度条按秒循环 (HelperPanel 修过的一行)
/// </summary>
public class GameplayTests
{
    /// <summary>
    /// Adds exactly the car's price before buying, so gold ends where it started.
    /// </summary>
    static Car BuyCar(int lv)
    {
        User.addGold(CarPrice.Instacen.GetCarPrice(lv));
        GameView.Instance.BuyCarWithGold(lv);
        EngineLoop.RunFrames(1);    // Car.Start → WayCreatCar
        // Returns the newest car as the id equal to the dictionary's count. This holds only while
        // ids run 1, 2, 3… and no car has been removed.
        return ControlsBase<CarControl>.Instance.m_dictCarObj[ControlsBase<CarControl>.Instance.m_dictCarObj.Count];
    }

    [Fact]
    public void BoughtCarsGoOnTheRoadOnlyWhileItHasRoom()
    {
        TestWorld.Play(() =>
        {
            var view = TestWorld.Start();
            var parks = ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj;
            var road = ControlsBase<RoadControl>.Instance.m_dictRoadCarObj;
            // Nine cars for eight road starts, so the last one has no room.
            var cars = Enumerable.Range(1, 9).Select(_ => BuyCar(1)).ToArray();
            EngineLoop.RunSeconds(1);   // WayCarStatue 0.7 s 后刷新品牌

            Assert.Equal(8, road.Count);
            Assert.True(Enumerable.Range(1, 8).All(i => cars[i - 1].m_IsRun && parks[i].m_IsRun));
            // The ninth car and its slot 9 stay parked because the road is full.
            Assert.False(cars[8].m_IsRun || parks[9].m_IsRun);
            Assert.Equal("RoadCar_1(Clone)", road[cars[0].m_CarId].name);
            Assert.Same(view.m_CarRoad.transform, road[cars[0].m_CarId].transform.parent);
            // After the refresh, the second brand object is shown for the full road.
            Assert.True(view.m_Brand_2.activeSelf);

            // 车位收回一辆后, 跑道显示 7/8
            TapSlot(1);
            Assert.Equal(7, road.Count);
            Assert.Equal("7/8", view.m_BrandTxt.text);
        });
    }

    [Fact]
    public void GoalReportedForARoadCarPaysItsCoinByCircle()
    {
        TestWorld.Play(() =>
        {
            TestWorld.Start();
            RoadCar roadCar = ControlsBase<RoadControl>.Instance.GetRoadCarObj(BuyCar(3).m_CarId);
            // The trigger handler is reached by reflection with TestWorld's Any binding flags, so
            // a collider can be passed in directly.
            var trigger = typeof(RoadCar).GetMethod("OnTriggerEnter2D", Any);
            double gold = User.getGold();

            // A collider named "road" pays nothing; only the one named "goal" below adds
            // CoinByCircle of the level-3 car.
            trigger.Invoke(roadCar, new object[] { new GameObject("road").AddComponent<Collider2D>() });
            Assert.Equal(gold, User.getGold());
            trigger.Invoke(roadCar, new object[] { new GameObject("goal").AddComponent<Collider2D>() });
            Assert.Equal(gold + CarPrice.Instacen.GetCarInfo(3).CoinByCircle, User.getGold());
        });
    }

    [Fact]
    public void HelperWorkBarFillsByElapsedSecondsOfItsCycle()
    {
        TestWorld.Play(() =>
        {
            TestWorld.Start(u => u.Lv = 5);
            TestWorld.SetClock(new DateTime(2020, 1, 1, 0, 0, 0, 500));    // 开工时刻只存到秒: 2.5 秒前正好是整秒
            // 0 号助手 10 秒一圈, 2.5 秒前开工; 打开面板 1 秒后 WorkInit 画打工条
            PlayerPrefsExtension.SetPlayerPrefsString("helper0", GameClock.GetGameTime.AddSeconds(-2.5).DateTimeToString());
            ClickBottom("Helper");
            EngineLoop.RunSeconds(1.1f);
            var bar = Panel("HelperPanel").Find("BG/WorkView/Viewport/Content/0/Image").GetComponent<Image>();
            // Elapsed time is 2.5 + 1.1 = 3.6 seconds of a 10-second cycle, so the fill is about
            // 0.36. The range allows for the whole-second start time and frame timing.
            Assert.InRange(bar.fillAmount, 0.33f, 0.4f);
        });
    }
}
