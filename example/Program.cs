// 启动示例: 像 Unity 那样启动游戏 (MainScene), 再跑命令行给的秒数的帧; 游戏的 Debug 日志打印到控制台。
// 用法: mono Example.exe [秒数, 默认 30] [点购买按钮的次数, 默认 0: 加载界面结束后每秒点一次, 如引导所示]。
// 游戏服务器地址取环境变量 GAME_SERVER, 存档目录取 GAME_DATA_DIR (下一次运行从这里的存档开始)。
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30f;
        int taps = args.Length > 1 ? int.Parse(args[1]) : 0;
        Console.WriteLine("GAME_SERVER=" + Environment.GetEnvironmentVariable("GAME_SERVER") + " data=" + Application.persistentDataPath);
        if (!MainScene.Start())
        {
            Console.WriteLine("没有取得服务器时间 (GAME_SERVER 上的游戏服务器替身是否已启动?)");
            return 1;
        }
        EngineLoop.RunFrames(1); // GameView.Start → InitGame
        PrintState("启动");
        for (float t = 0; t < seconds; t += 1f)
        {
            EngineLoop.RunSeconds(Math.Min(1f, seconds - t));
            if (taps > 0 && Car.IsLoaded)
            {
                taps--;
                Console.WriteLine("[点击] buyBtn");
                GameObject.Find("buyBtn").GetComponent<Button>().onClick.Invoke();
            }
        }
        PrintState("运行 " + seconds + " 秒后");
        return 0;
    }

    static void PrintState(string when)
    {
        var user = ControlsBase<UserBaseInfoControl>.Instance;
        Console.WriteLine("== " + when + ": 金币 " + user.getGold() + ", 等级 " + user.getLv() + ", 解锁车辆 " + user.getUnlockCarLv()
            + ", 车位 " + ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj.Count
            + ", 车 " + ControlsBase<CarControl>.Instance.m_dictCarObj.Count
            + ", 首次进入 " + !user.m_UserInfo.NoFristEnterLoading + ", 引导步 " + PlayerPrefs.GetInt("GAME_GUIDESTEP", 0));
    }
}
