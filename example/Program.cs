// 启动示例: 像 Unity 那样启动游戏 (MainScene), 再跑命令行给的秒数的帧; 游戏的 Debug 日志打印到控制台。
// 用法: mono Example.exe [秒数, 默认 30] [点购买按钮的次数, 默认 0: 加载界面结束后每秒点一次, 如引导所示] [要点的按钮的场景路径 ...:
// 买车之后每秒点一个, 如 Canvas/GameView/UI/Anchor_Bottom/Helper, Canvas/UIPanelCavas/HelperPanel(Clone)/BG/Close;
// drag:1:2 把 1 号车位的车拖到 2 号车位上, drag:1:bin 拖到回收站; key:Escape 按返回键]。
// 游戏服务器地址取环境变量 GAME_SERVER, 存档目录取 GAME_DATA_DIR (下一次运行从这里的存档开始)。
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the example from the command line. It parses the duration, the number of buy taps and a
/// queue of actions, then boots through MainScene.Start and exits with 1 if no server time arrives.
/// After one frame and a state print, each loop iteration advances time by up to one second. Once
/// Car.IsLoaded, an iteration spends a buy tap while any remain, otherwise it takes one queued
/// drag, key press or button click. The run stops early when the game requests quit, then prints
/// the final state and returns 0.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // The duration is parsed with invariant culture, so "2.5" works under any locale.
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30f;
        int taps = args.Length > 1 ? int.Parse(args[1]) : 0;
        var clicks = new System.Collections.Generic.Queue<string>(args.Skip(2));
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
            // The last step runs only the remaining fraction. For example, 2.5 seconds runs 1, 1
            // and then 0.5.
            EngineLoop.RunSeconds(Math.Min(1f, seconds - t));
            if (Application.quitRequested) break;      // 游戏要退出 (退出框的"是")
            // Before Car.IsLoaded, an iteration only advances time; no tap or queued action is
            // used.
            if (taps > 0 && Car.IsLoaded)
            {
                taps--;
                Console.WriteLine("[点击] buyBtn" + (MainScene.Click(GameObject.Find("buyBtn").transform) ? "" : ": 按钮关着"));
            }
            else if (taps == 0 && clicks.Count > 0 && Car.IsLoaded)
            {
                var path = clicks.Dequeue();
                if (path.StartsWith("drag:"))
                {
                    var slots = path.Split(':');
                    Console.WriteLine("[拖动] " + slots[1] + " → " + slots[2]);
                    MainScene.Drag(int.Parse(slots[1]), slots[2] == "bin" ? (Component)GameView.Instance.m_Recycl : GameObject.Find("ParkSpace_" + slots[2]).transform);
                    // Drags and key presses skip the extra frame and the panel/tip print that
                    // button clicks get.
                    continue;
                }
                if (path.StartsWith("key:"))
                {
                    Console.WriteLine("[按键] " + path.Substring(4));
                    // The text after "key:" must be a KeyCode member name, or Enum.Parse throws.
                    Input.keyDown = (KeyCode)Enum.Parse(typeof(KeyCode), path.Substring(4));
                    continue;
                }
                var button = GameObject.Find(path)?.GetComponent<Button>();
                Console.WriteLine("[点击] " + path + (button == null ? ": 没有这个对象" : MainScene.Click(button) ? "" : ": 按钮关着"));
                EngineLoop.RunFrames(1);
                // LastOrDefault takes the last TipsView clone among the children, which is the
                // most recently added tip.
                var tip = GameObject.Find("Canvas/UIPanelCavas").transform.Cast<Transform>().LastOrDefault(c => c.name == "TipsView(Clone)");
                Console.WriteLine("  → 面板 " + UIPanelManager.Instance.GetPeekPanel()?.name + ", 提示 " + tip?.Find("content").GetComponent<Text>().text);
            }
        }
        PrintState("运行 " + seconds + " 秒后");
        return 0;
    }

    static void PrintState(string when)
    {
        var user = ControlsBase<UserBaseInfoControl>.Instance;
        var buy = GameObject.Find("buyBtn").transform;
        Console.WriteLine("== " + when + ": 主题 " + user.getThemeId() + ", 金币 " + user.getGold() + ", 海滩金币 " + user.getBeachGold() + ", 等级 " + user.getLv() + ", 解锁车辆 " + user.getUnlockCarLv()
            + ", 买车按钮 " + (buy.IsShowCanvasGroup() ? buy.GetComponent<BuyCar>().CarLvText.text + " 级 " + buy.GetText("num").text : "藏起")
            + ", 车位 " + ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj.Count
            + ", 车 " + ControlsBase<CarControl>.Instance.m_dictCarObj.Count + ", 地图 " + MapContral.Intance.UsingMapID
            + ", 首次进入 " + !user.m_UserInfo.NoFristEnterLoading + ", 引导步 " + PlayerPrefs.GetInt("GAME_GUIDESTEP", 0));
    }
}
