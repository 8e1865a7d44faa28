// 启动: 做 Unity 加载场景时的那一部分 (example 与测试共用)。
// 运行 [RuntimeInitializeOnLoadMethod] 方法, 等 GameClock 取得服务器时间 (原先的加载场景), 再放主场景的根对象
// (占位对象, 带场景里挂的脚本)。场景里只补脚本会数的对象: 停车位与跑道起点。
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class MainScene
{
    /// <summary>停车位个数: 车 id 为 1..15 (GameView.BuyCar2, GiftContral), 一个车位一辆车。</summary>
    public const int ParkSpaceCount = 15;
    /// <summary>跑道起点个数 (GameView.m_StartList, 即跑道容量)。</summary>
    public const int StartPointCount = 8;

    /// <summary>像 Unity 一样启动游戏: 初始化方法, 等服务器时间, 放主场景。服务器时间没到时返回 false。</summary>
    public static bool Start(double timeoutSeconds = 10)
    {
        RunInitMethods();
        if (!WaitServerTime(timeoutSeconds)) return false;
        Build();
        return true;
    }

    /// <summary>Unity 在第一个场景加载后调用的 [RuntimeInitializeOnLoadMethod] 静态方法 (GameClock.Init, EditorPanel.AddQA)。</summary>
    public static void RunInitMethods()
    {
        var methods = typeof(GameView).Assembly.GetTypes()
            .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false));
        foreach (var m in methods) m.Invoke(null, null);
    }

    /// <summary>跑帧直到 GameClock 收到服务器时间 (应答经 EngineLoop.Post 回到帧循环)。</summary>
    public static bool WaitServerTime(double timeoutSeconds)
    {
        var watch = Stopwatch.StartNew();
        while (!GameClock.ServerTimeSuccess.Value && !GameClock.ServerTimeFaild.Value && watch.Elapsed.TotalSeconds < timeoutSeconds)
        {
            EngineLoop.RunFrames(1);
            System.Threading.Thread.Sleep(5);
        }
        return GameClock.ServerTimeSuccess.Value;
    }

    /// <summary>主场景的根对象与其脚本。返回 GameView。</summary>
    public static GameView Build()
    {
        EngineLoop.ScenePlaceholder("Canvas/UIPanelCavas");
        EngineLoop.ScenePlaceholder("Canvas").AddComponent<AddBtnPressComponent>();   // 给画布下所有按钮加按钮音效
        EngineLoop.ScenePlaceholder("VersionSwitch").AddComponent<VersionSwitch>();
        EngineLoop.ScenePlaceholder("ReckonTime").AddComponent<ReckonTime>();
        EngineLoop.ScenePlaceholder("CheckRun").AddComponent<Atom.CheckRun>();
        EngineLoop.ScenePlaceholder("LvInfoRes").AddComponent<LvInfoRes>();

        // 停车场: Canvas/GameView/GameView/CarPark (GiftContral 按此路径找), 车位 ParkSpace_1..n (引导按名字找)
        var carPark = EngineLoop.ScenePlaceholder("Canvas/GameView/GameView/CarPark");
        for (int i = 1; i <= ParkSpaceCount; i++) AddParkSpace("ParkSpace_" + i, carPark.transform);
        // 预制体上挂的界面脚本 (没有别的代码 GetComponent 它们): 加载界面, 离线收益界面与商店
        Resources.Load<GameObject>("Prefab/Load/Loading").AddComponent<LoadingView>();
        Resources.Load<GameObject>("Prefab/Collect/Collect").AddComponent<CollectView>();
        Resources.Load<GameObject>("Prefab/Load/SwitchTheme").AddComponent<SwitchTheme>();                  // 切换主题的加载界面
        Resources.Load<GameObject>("Prefab/New/CurrencyExchange").AddComponent<CurrencyExchangeView>();    // 兑换界面
        // 解锁提示的图标按下标取 (Icons/Tittles[0..6]), 飞向按名字找的功能按钮
        var unlock = Resources.Load<GameObject>("Prefab/Panel/UnlockPanel").GetComponent<UnlockPanel>();
        unlock.Icons = unlock.Tittles = Enumerable.Range(0, 7).Select(i => new Sprite { name = "unlock_" + i }).ToArray();
        Resources.Load<GameObject>("Prefab/Shop/Shop").AddComponent<ShopView>();
        Resources.Load<GameObject>("Prefab/RoadCar/Pig").AddComponent<PigBonus>();   // 运钞车
        // 奖励面板的标题图按下标取 (TitleIcons[1..14])
        Resources.Load<GameObject>("Prefab/Panel/ConvertCoinGetPanel").GetComponent<ConvertCoinGetPanel>().TitleIcons =
            Enumerable.Range(0, 15).Select(i => new Sprite { name = "title_" + i }).ToArray();
        // 车辆等级目标: 4 个目标按 90, 50, 20, 10 排在 BG/Show, 进度点 BG/Slider/Points 与 Lv 同序; 图片数组按下标取
        var target = Resources.Load<GameObject>("Prefab/Panel/MergeTargetPanel").GetComponent<MergeTargetPanel>();
        foreach (var lv in new[] { 90, 50, 20, 10 })
            foreach (var row in new[] { "BG/Show/{0}/Btn/Image", "BG/Show/{0}/Menban", "BG/Slider/Points/{0}", "BG/Slider/Lv/{0}" })
                target.transform.Find(string.Format(row, lv));
        target.LvSprite1 = Sprites("target_lv_", 4); target.LvSprite2 = Sprites("target_lv_on_", 4);
        target.BtnStatues = Sprites("target_state_", 3); target.BtnsSprites = Sprites("target_btn_", 2);
        // 红包雨里的红包带一个特效子节点 (点中后留在原处)
        Resources.Load<GameObject>("Prefab/Panel/RedpackRain").transform.Find("mRedpackPrefab/effect");
        // 任务面板与福利面板的图片数组按下标取; 签到的前六天按序号取 BG/SignIn/Six 的子节点, 领取按钮与 Six, seven 同级;
        // 在线奖励的四个时间点是 BG/OnLine/BG/Points 的子节点
        var task = Resources.Load<GameObject>("Prefab/Panel/TaskView").GetComponent<TaskView>();
        task.RewardIcons = Sprites("task_reward_", 3); task.BtnIcons = Sprites("task_btn_", 2); task.BtnStatueIcons = Sprites("task_state_", 2);
        var weal = Resources.Load<GameObject>("Prefab/Panel/WealPanel").GetComponent<WealPanel>();
        for (int i = 1; i <= 6; i++) weal.transform.Find("BG/SignIn/Six/Day_" + i);
        for (int i = 1; i <= 4; i++) weal.transform.Find("BG/OnLine/BG/Points/Point_" + i);
        weal.GetBtn = weal.transform.Find("BG/SignIn/GetBtn").GetComponent<UnityEngine.UI.Button>();
        weal.GetBtnSprites = Sprites("weal_get_", 2); weal.TodayBtnSprite = Sprites("weal_today_", 2);
        weal.Sprites_minute = Sprites("weal_minute_", 4); weal.Sprites_isGet = Sprites("weal_isget_", 2);
        var gameView = EngineLoop.ScenePlaceholder("Canvas/GameView").AddComponent<GameView>();
        UnityEngine.Object.Destroy(gameView.CarPacks); // 占位填的空子节点; 停车场即 CarPacks
        gameView.CarPacks = carPark;
        for (int i = 1; i <= StartPointCount; i++)
            gameView.m_StartList.Add(gameView.m_StartArea.transform.Find("Start_" + i).gameObject);

        EngineLoop.ScenePlaceholder("Canvas/GameView/UI/Anchor_Bottom/buyBtn").AddComponent<BuyCar>();
        foreach (var name in new[] { "Helper", "Invest", "Invest_coin", "carShop", "wheelBtn", "task", "speedup" })
            EngineLoop.ScenePlaceholder("Canvas/GameView/UI/Anchor_Bottom/" + name);
        var ui = "Canvas/GameView/UI/";
        EngineLoop.ScenePlaceholder(ui + "LvBox").AddComponent<LvBox>();
        EngineLoop.ScenePlaceholder(ui + "ListenBuyCar").AddComponent<ListenBuyCar>();
        EngineLoop.ScenePlaceholder(ui + "ConvertCoinListener").AddComponent<ConvertCoinListener>();
        EngineLoop.ScenePlaceholder(ui + "CheckCarUnlockLV").AddComponent<CheckCarUnlockLV>();
        EngineLoop.ScenePlaceholder(ui + "PeopleLvListener").AddComponent<PeopleLvListener>();
        EngineLoop.ScenePlaceholder(ui + "TaskInfo").AddComponent<TaskInfo>();
        EngineLoop.ScenePlaceholder(ui + "FuliCheck").AddComponent<FuliCheck>();
        EngineLoop.ScenePlaceholder(ui + "ZhuanpanCheck").AddComponent<ZhuanpanCheck>();
        EngineLoop.ScenePlaceholder(ui + "InverstCheck").AddComponent<InverstCheck>();
        EngineLoop.ScenePlaceholder(ui + "RedPack").AddComponent<RedPack>();
        EngineLoop.ScenePlaceholder(ui + "Balloon").AddComponent<Balloon>();
        // 美术资源是空白占位, 但脚本按个数取: 引导每步一张文字图 (TextIcons[index - 1]), 头像至少一张
        var guide = EngineLoop.ScenePlaceholder("Canvas/GuidePanel").AddComponent<GuidePanel>();
        guide.TextIcons = Enumerable.Range(1, guide.MaxGuideStep).Select(i => new Sprite { name = "guide_" + i }).ToArray();
        EngineLoop.ScenePlaceholder(ui + "Anchor_Top/Avatar").AddComponent<Avatar>().Avatars = new[] { new Sprite { name = "avatar_1" } };
        return gameView;
    }

    /// <summary>
    /// 一个车位: 不是占位对象, 因为脚本按有无子节点 "Car(Clone)" 判断车位上有没有车 (占位对象的 Find 会造出它)。
    /// 带脚本要找的子节点 CarShadow, tips, LvShow/Text, LvShow/Image, Light。
    /// </summary>
    static void AddParkSpace(string name, Transform carPark)
    {
        var slot = new GameObject(name);
        slot.transform.SetParent(carPark, false);
        slot.AddComponent<UnityEngine.UI.Image>();
        Child(slot.transform, "CarShadow");
        Child(slot.transform, "tips");
        var lvShow = Child(slot.transform, "LvShow");
        Child(lvShow, "Text").gameObject.AddComponent<UnityEngine.UI.Text>();
        Child(lvShow, "Image");
        Child(slot.transform, "Light").gameObject.AddComponent<UnityEngine.UI.Image>();
        slot.AddComponent<ParkSpace>();
    }

    static Sprite[] Sprites(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
    }

    static Transform Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.transform;
    }
}
