using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 测试里的游戏: 每局在新的 AppDomain 里像一个新进程那样启动 (游戏的静态单例从头开始),
/// 存档在自己的目录 (同一目录再开一局即重启游戏), 时间由进程内的游戏服务器替身给出。
/// </summary>
public static class TestWorld
{
    static HttpListener s_Server;

    /// <summary>在新的 AppDomain 里运行 body; dataDir 为空时用一个新的存档目录。返回存档目录。</summary>
    public static string Play(CrossAppDomainDelegate body, string dataDir = null)
    {
        if (s_Server == null)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            s_Server = GameServer.Program.Serve(port);
            Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
        }
        dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        var domain = AppDomain.CreateDomain("game", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            domain.SetData("dataDir", dataDir);
            domain.DoCallBack(new Session { Body = body }.Run);
            var error = (string)domain.GetData("error");
            if (error != null) throw new Xunit.Sdk.XunitException(error);
        }
        finally
        {
            AppDomain.Unload(domain);
        }
        return dataDir;
    }

    /// <summary>像 example 那样启动游戏 (服务器时间, 主场景), 再跑到加载界面结束。</summary>
    public static GameView Start()
    {
        if (!MainScene.Start()) throw new Xunit.Sdk.XunitException("没有取得服务器时间");
        EngineLoop.RunSeconds(6);
        return GameView.Instance;
    }

    /// <summary>把游戏时钟拨到 time (像服务器刚给了这个时间), 之后随帧走。</summary>
    public static void SetClock(DateTime time)
    {
        typeof(GameClock).GetField("mServerTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, time);
        typeof(GameClock).GetMethod("InitGameTime", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
    }

    [Serializable]
    class Session
    {
        public CrossAppDomainDelegate Body;

        public void Run()
        {
            EngineLoop.DataPath = (string)AppDomain.CurrentDomain.GetData("dataDir");
            try { Body(); }
            catch (Exception e) { AppDomain.CurrentDomain.SetData("error", e.ToString()); }
        }
    }
}
