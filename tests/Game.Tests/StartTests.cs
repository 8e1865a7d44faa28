/*
 * Runs two full launches of the game through TestWorld.Play. The first launch buys two cars on a
 * fresh save. The second launch passes the returned save directory back in and checks that the
 * park spaces InitGame registers and the restored cars line up. A third test points GAME_SERVER at
 * a port where nothing answers and checks that waiting for server time gives up and raises
 * GameClock.ServerTimeFaild. Cars() turns the car dictionary into one sorted string, so both
 * launches compare the same text.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// 启动: 像 example 那样启动游戏 (游戏服务器替身给时间, 再放主场景); InitGame 登记停车位, 再次启动时恢复存档里的车。
/// 每次启动在新的 AppDomain 里, 像一个新进程 (游戏的静态单例从头开始)。
/// </summary>
public class StartTests
{
    [Fact]
    public void StartRegistersParkSpacesAndRestoresSavedCars()
    {
        // Play returns the save directory it used, so passing that value to the second Play
        // restarts the game on the first run's save.
        string save = TestWorld.Play(FirstRun);
        TestWorld.Play(SecondRun, save);
    }

    /// <summary>新玩家: 启动, 等加载界面结束, 买一辆 1 级车和一辆 2 级车 (买车即存档)。</summary>
    static void FirstRun()
    {
        TestWorld.Start();
        Assert.True(Car.IsLoaded);
        ControlsBase<UserBaseInfoControl>.Instance.addGold(1000);
        GameView.Instance.BuyCarWithGold(1);
        GameView.Instance.BuyCarWithGold(2);
        EngineLoop.RunFrames(1);
        // The expected string puts car 1 on space 1 at level 1 and car 2 on space 2 at level 2, in
        // id:space:level form.
        Assert.Equal("1:1:1 2:2:2", Cars());
    }

    /// <summary>再次启动: InitGame 之后的停车位 (id → ParkSpace_id) 与车 (id:车位:等级, 车在车位下)。</summary>
    static void SecondRun()
    {
        Assert.True(MainScene.Start());
        EngineLoop.RunFrames(1);
        var parks = ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj;
        bool parksOk = parks.Count == MainScene.ParkSpaceCount
            && parks.All(p => p.Value.name == "ParkSpace_" + p.Key && p.Value.m_ParkSpaceId == p.Key);
        bool carsOnParks = ControlsBase<CarControl>.Instance.m_dictCarObj.All(c => c.Value.transform.parent == parks[c.Value.m_ParkSpaceId].transform
            && parks[c.Value.m_ParkSpaceId].m_CarId == c.Key);
        Assert.True(parksOk && carsOnParks);
        Assert.Equal("1:1:1 2:2:2", Cars());
    }

    /// <summary>取不到服务器时间 (没有服务器): 报失败, 不让启动一直等下去</summary>
    [Fact]
    public void AFailedServerTimeRequestRaisesTheFailureFlag()
    {
        TestWorld.Play(() =>
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            // Port 1 on loopback is used as an address where nothing answers. GAME_SERVER is
            // process-wide, and TestWorld.Play sets it only once per process, so the finally block
            // must restore it or later sessions would lose the server.
            Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
            try
            {
                MainScene.RunInitMethods();
                // With no reply, WaitServerTime(10) returns false instead of blocking, and the
                // failure flag checked next must be set.
                Assert.False(MainScene.WaitServerTime(10));
                Assert.True(GameClock.ServerTimeFaild.Value);
            }
            finally { Environment.SetEnvironmentVariable("GAME_SERVER", server); }
        });
    }

    static string Cars()
    {
        // Sorting by key makes the string independent of dictionary enumeration order.
        return string.Join(" ", ControlsBase<CarControl>.Instance.m_dictCarObj.OrderBy(c => c.Key)
            .Select(c => c.Key + ":" + c.Value.m_ParkSpaceId + ":" + c.Value.m_CarLv));
    }
}
