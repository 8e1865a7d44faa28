// 启动示例: 像 Unity 那样启动游戏 (MainScene), 再跑命令行给的秒数的帧; 游戏的 Debug 日志打印到控制台。
// 用法: mono Example.exe [秒数, 默认 30]。游戏服务器地址取环境变量 GAME_SERVER, 存档目录取 GAME_DATA_DIR。
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30f;
        Console.WriteLine("GAME_SERVER=" + Environment.GetEnvironmentVariable("GAME_SERVER") + " data=" + Application.persistentDataPath);
        if (!MainScene.Start())
        {
            Console.WriteLine("没有取得服务器时间 (GAME_SERVER 上的游戏服务器替身是否已启动?)");
            return 1;
        }
        EngineLoop.RunSeconds(seconds);
        Console.WriteLine("运行了 " + seconds + " 秒 (游戏时间 " + Time.time + ")");
        return 0;
    }
}
