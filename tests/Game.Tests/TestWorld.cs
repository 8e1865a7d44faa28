/*
 * Runs each game session in a fresh AppDomain so the game's static singletons start empty. The
 * in-process server is kept in a static of the calling domain, and its address is published
 * through the process-wide GAME_SERVER variable. Play hands the save directory to the new domain
 * as domain data. The serializable Session sets EngineLoop.DataPath from it and runs the body, and
 * any exception comes back as a string that Play rethrows as an xUnit failure. Start must run
 * inside a session: it writes an optional save, waits for server time, moves the clock, applies
 * storage and version overrides, then builds the scene and plays six seconds.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 测试里的游戏: 每局在新的 AppDomain 里像一个新进程那样启动 (游戏的静态单例从头开始),
/// 存档在自己的目录 (同一目录再开一局即重启游戏), 时间由进程内的游戏服务器替身给出。
/// 也放几个测试文件共用的小工具 (测试文件用 using static TestWorld)。
/// </summary>
public static class TestWorld
{
    public const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    /// <summary>
    /// Started on the first Play and reused by every later Play in this domain while the field is
    /// set.
    /// </summary>
    static HttpListener s_Server;

    public static UserBaseInfoControl User => ControlsBase<UserBaseInfoControl>.Instance;
    public static UserInfo Info => User.m_UserInfo;

    /// <summary>在新的 AppDomain 里运行 body; dataDir 为空时用一个新的存档目录。返回存档目录。</summary>
    public static string Play(CrossAppDomainDelegate body, string dataDir = null)
    {
        if (s_Server == null)
        {
            // Binding port 0 lets the OS pick a free loopback port. The probe is stopped so that
            // GameServer.Program.Serve can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            s_Server = GameServer.Program.Serve(port);
            Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
        }
        // A null dataDir gets a unique temp folder, so the save starts empty. Passing an earlier
        // return value reuses that save, which acts as a restart.
        dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        // Copying the current SetupInformation lets the new domain load the same test and game
        // assemblies.
        var domain = AppDomain.CreateDomain("game", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            domain.SetData("dataDir", dataDir);
            // DoCallBack needs a delegate whose target can cross domains, so the body is wrapped
            // in the [Serializable] Session and runs inside the new domain.
            domain.DoCallBack(new Session { Body = body }.Run);
            // The failure comes back as a string under the error key, so no exception object has
            // to cross the domain boundary.
            var error = (string)domain.GetData("error");
            if (error != null) throw new Xunit.Sdk.XunitException(error);
        }
        finally
        {
            // Unloading in finally drops the domain's statics even when the body failed, so the
            // next Play starts from scratch.
            AppDomain.Unload(domain);
        }
        return dataDir;
    }

    /// <summary>
    /// 像 example 那样启动游戏 (服务器时间, 主场景), 再跑到加载界面结束。
    /// user: 写一份老玩家 (不是第一次进入, 没有引导) 的新存档 (null: 用存档目录里的, 没有即新玩家);
    /// cars: 存档里车位 i+1 上一辆 cars[i] 级的车 (0 为空); days: 服务器答的时间是几天之后;
    /// before: 取得游戏时间之后、场景加载之前写入的存储; version, withdraw: 场景里的版本设置 (null: 场景默认)。
    /// </summary>
    public static GameView Start(Action<UserInfo> user = null, int[] cars = null, int days = 0, Action before = null,
        VersionSwitch.Version? version = null, VersionSwitch.Withdraw? withdraw = null)
    {
        if (user != null)
        {
            // NoFristEnterLoading true makes the save a returning player, so no tutorial starts.
            var info = new UserInfo { NoFristEnterLoading = true };
            user(info);
            // For example, cars {1,0,2} gives car 1 at level 1 on space 1 and car 3 at level 2 on
            // space 3. Zero levels are dropped after indexing, so each car's id and space still
            // match its array position plus one.
            var parked = (cars ?? new int[0]).Select((lv, i) => new CarInfo { Id = i + 1, parkId = i + 1, Lv = lv }).Where(c => c.Lv > 0);
            BayatGames.SaveGamePro.SaveGame.Save("GAME_USERINFO", new SaveDataManager.SaveData { m_UserInfo = info, m_dictCarInfo = parked.ToDictionary(c => c.Id) });
        }
        MainScene.RunInitMethods();
        // Waits up to 10 for the server time. A false result ends the session with a failure
        // instead of loading the scene without a clock.
        if (!MainScene.WaitServerTime(10)) throw new Xunit.Sdk.XunitException("没有取得服务器时间");
        // Moving the clock after server time arrives and before Build makes the scene load on the
        // later date.
        if (days != 0) Later(days * 24 * 3600);
        before?.Invoke();
        // A null override clears the variable. Because the variable is process-wide, this keeps a
        // value set by an earlier session from leaking into this one.
        Environment.SetEnvironmentVariable("GAME_VERSION", version?.ToString());       // 场景的版本设置, 同 example
        Environment.SetEnvironmentVariable("GAME_WITHDRAW", withdraw?.ToString());
        MainScene.Build();
        // Six seconds of engine time run the loading screen to its end before the view is
        // returned.
        EngineLoop.RunSeconds(6);
        return GameView.Instance;
    }

    /// <summary>把游戏时钟拨到 time (像服务器刚给了这个时间), 之后随帧走。</summary>
    public static void SetClock(DateTime time)
    {
        // Through reflection, this writes the private server time and reruns InitGameTime, as if
        // the server had just answered with this time.
        typeof(GameClock).GetField("mServerTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, time);
        typeof(GameClock).GetMethod("InitGameTime", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
    }

    /// <summary>游戏时间过去 seconds 秒 (时钟拨快, 像服务器给了那时的时间)</summary>
    public static void Later(double seconds) { SetClock(GameClock.GetGameTime.AddSeconds(seconds)); }

    /// <summary>弹出的面板 "Canvas/UIPanelCavas/&lt;name&gt;(Clone)" (没有则 null)</summary>
    public static Transform Panel(string name) { return GameObject.Find("Canvas/UIPanelCavas/" + name + "(Clone)")?.transform; }

    public static string Text(Transform t, string path) { return t.Find(path).GetComponent<Text>().text; }

    /// <summary>最近弹出的提示 (没有则 null)</summary>
    public static string LastTip()
    {
        // LastOrDefault picks the most recently added TipsView clone under the panel canvas.
        var tip = GameObject.Find("Canvas/UIPanelCavas").transform.Cast<Transform>().LastOrDefault(t => t.name == "TipsView(Clone)");
        return tip == null ? null : Text(tip, "content");
    }

    /// <summary>点按钮, 它得点得到 (MainScene.Click: 关掉的、被 CanvasGroup 藏起的按钮收不到点击)</summary>
    public static void Click(Component c) { Xunit.Assert.True(MainScene.Click(c), c.name + " 点不到"); }

    /// <summary>点按钮, 它该点不到</summary>
    public static void Refused(Component c) { Xunit.Assert.False(MainScene.Click(c), c.name + " 不该点得到"); }

    /// <summary>点场景里 path 处的按钮 (如 "Canvas/GameView/UI/Anchor_Bottom/Helper")</summary>
    public static void Click(string path) { Click(GameObject.Find(path).transform); }

    /// <summary>点 root 下 path 处的按钮 (面板或预制体里的按钮)</summary>
    public static void Click(Component root, string path) { Click(root.transform.Find(path)); }

    /// <summary>主界面底栏的按钮</summary>
    public static void ClickBottom(string name) { Click("Canvas/GameView/UI/Anchor_Bottom/" + name); }

    /// <summary>把车位 from 上的车拖到 target 上 (MainScene.Drag)</summary>
    public static void Drag(int from, Component target) { MainScene.Drag(from, target); }

    /// <summary>点一下车位 (按下, 抬起): 叫回路上的车</summary>
    public static void TapSlot(int slot)
    {
        var e = new PointerEventData(EventSystem.current);
        var at = GameObject.Find("Canvas/GameView/GameView/CarPark/ParkSpace_" + slot).transform;
        MainScene.Send<IPointerDownHandler>(at, h => h.OnPointerDown(e));
        MainScene.Send<IPointerUpHandler>(at, h => h.OnPointerUp(e));
    }

    [Serializable]
    class Session
    {
        public CrossAppDomainDelegate Body;

        /// <summary>
        /// Runs inside the new domain. The dataDir value is there because Play called SetData on
        /// this domain before DoCallBack.
        /// </summary>
        public void Run()
        {
            EngineLoop.DataPath = (string)AppDomain.CurrentDomain.GetData("dataDir");
            // Every exception is caught here, so nothing is thrown across the domain boundary;
            // Play reads the error key instead.
            try { Body(); }
            catch (Exception e) { AppDomain.CurrentDomain.SetData("error", e.ToString()); }
        }
    }
}
