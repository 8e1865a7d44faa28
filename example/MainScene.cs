// 启动: 做 Unity 加载场景时的那一部分 (example 与测试共用)。
// 运行 [RuntimeInitializeOnLoadMethod] 方法, 等 GameClock 取得服务器时间 (原先的加载场景), 再放主场景的根对象
// (占位对象, 带场景里挂的脚本)。场景与预制体里只补编辑器设的、游戏运行要用的: 脚本会数或按下标取的对象 (车位, 跑道起点,
// 模板行, 图片数组), 场景挂的组件, 按钮的监听 (像编辑器那样设为持久监听器), 以及场景的版本设置。
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Boots the game the way the engine would and builds the main scene for the example and the tests.
/// Start runs every static method marked RuntimeInitializeOnLoadMethod in the game assembly. It
/// then pumps frames until GameClock reports success or failure or the timeout passes, and calls
/// Build only on success. Build creates scene objects through EngineLoop.ScenePlaceholder, attaches
/// the scene scripts, and fills the sprite arrays and child rows that scripts count or index. It
/// wires buttons with UnityEventTools as persistent listeners. Click, Send and Drag then feed input
/// in EventSystem order, and Drag finds car slots by the CarPark path that Build creates.
/// </summary>
public static class MainScene
{
    /// <summary>停车位个数: 车 id 为 1..15 (GameView.BuyCarWithGold, GiftContral), 一个车位一辆车。</summary>
    public const int ParkSpaceCount = 15;
    /// <summary>跑道起点个数 (GameView.m_StartList, 即跑道容量)。</summary>
    public const int StartPointCount = 8;

    /// <summary>像 Unity 一样启动游戏: 初始化方法, 等服务器时间, 放主场景。服务器时间没到时返回 false。</summary>
    public static bool Start(double timeoutSeconds = 10)
    {
        // Init methods run before the wait because WaitServerTime only polls GameClock's flags and
        // never starts anything itself.
        RunInitMethods();
        // A failed reply or a timeout skips Build entirely, so no scene objects exist when false
        // is returned.
        if (!WaitServerTime(timeoutSeconds)) return false;
        Build();
        return true;
    }

    /// <summary>
    /// Unity 在第一个场景加载后调用的 [RuntimeInitializeOnLoadMethod] 静态方法 (GameClock.Init, EditorPanel.AddQA)。
    /// QA 版 (设置 GAME_QA 非空) 的第一个场景里有名为 "QA" 的按钮。
    /// </summary>
    public static void RunInitMethods()
    {
        // The QA placeholder is created before any init method runs, so a method that looks for
        // "QA" finds it. Any non-empty value enables it.
        if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_QA"))) EngineLoop.ScenePlaceholder("QA");
        // DeclaredOnly keeps a static method from being collected again through each subclass that
        // inherits it. Passing inherit false to IsDefined checks only the method's own attribute.
        var methods = typeof(GameView).Assembly.GetTypes()
            .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false));
        // A null target with no arguments fits static parameterless methods. The call order is
        // whatever GetTypes and GetMethods return.
        foreach (var m in methods) m.Invoke(null, null);
    }

    /// <summary>跑帧直到 GameClock 收到服务器时间 (应答经 EngineLoop.Post 回到帧循环)。</summary>
    public static bool WaitServerTime(double timeoutSeconds)
    {
        var watch = Stopwatch.StartNew();
        // The loop stops at whichever comes first: the success flag, the failure flag, or the
        // elapsed time reaching timeoutSeconds. With a timeout of 0, no frame runs at all.
        while (!GameClock.ServerTimeSuccess.Value && !GameClock.ServerTimeFaild.Value && watch.Elapsed.TotalSeconds < timeoutSeconds)
        {
            // Each pass runs one frame so that replies posted through EngineLoop.Post are
            // delivered. The 5 ms sleep stops the loop from spinning while the reply is pending.
            EngineLoop.RunFrames(1);
            System.Threading.Thread.Sleep(5);
        }
        // Only the success flag counts, so both a failure reply and a timeout give false.
        return GameClock.ServerTimeSuccess.Value;
    }

    /// <summary>主场景的根对象与其脚本。返回 GameView。</summary>
    public static GameView Build()
    {
        EngineLoop.ScenePlaceholder("Canvas/UIPanelCavas");
        EngineLoop.ScenePlaceholder("Canvas").AddComponent<AddBtnPressComponent>();   // 给画布下所有按钮加按钮音效
        // 场景里 VersionSwitch 的版本与提现版本: 设置 GAME_VERSION, GAME_WITHDRAW (值名; 没有设时用组件的默认值)
        var version = EngineLoop.ScenePlaceholder("VersionSwitch").AddComponent<VersionSwitch>();
        // Each entry is "environment variable:private field", split on ':'. For example,
        // GAME_VERSION holding a member name of mVersion's enum type is turned into that value by
        // Enum.Parse. A name that is not in the enum makes Enum.Parse throw.
        foreach (var setting in new[] { "GAME_VERSION:mVersion", "GAME_WITHDRAW:MWithdraw" }.Select(p => p.Split(':')))
        {
            var value = Environment.GetEnvironmentVariable(setting[0]);
            // Both fields are private instance fields, hence the NonPublic and Instance flags.
            var field = typeof(VersionSwitch).GetField(setting[1], BindingFlags.Instance | BindingFlags.NonPublic);
            // An unset or empty variable leaves the component's own default in place.
            if (!string.IsNullOrEmpty(value)) field.SetValue(version, Enum.Parse(field.FieldType, value));
        }
        EngineLoop.ScenePlaceholder("ReckonTime").AddComponent<ReckonTime>();
        EngineLoop.ScenePlaceholder("CheckRun").AddComponent<Atom.CheckRun>();
        EngineLoop.ScenePlaceholder("LvInfoRes").AddComponent<LvInfoRes>();

        // 停车场: Canvas/GameView/GameView/CarPark (GiftContral 按此路径找), 车位 ParkSpace_1..n (引导按名字找)
        var carPark = EngineLoop.ScenePlaceholder("Canvas/GameView/GameView/CarPark");
        // Slots are numbered from 1, giving ParkSpace_1 to ParkSpace_15. Drag and Program look
        // slots up by these exact names.
        for (int i = 1; i <= ParkSpaceCount; i++) AddParkSpace("ParkSpace_" + i, carPark.transform);
        // 预制体上挂的界面脚本 (没有别的代码 GetComponent 它们): 加载界面, 离线收益界面与商店
        Resources.Load<GameObject>("Prefab/Load/Loading").AddComponent<LoadingView>();
        // 预制体里编辑器设的按钮: 离线收益的双倍与关闭, 兑换, 加速, 转盘, 礼盒, 运钞车
        var collect = Resources.Load<GameObject>("Prefab/Collect/Collect").AddComponent<CollectView>();
        // A non-empty path resolves a child of the prefab root, here the "Double" button under
        // Collect.
        OnClick(collect, "Double", collect.ClickDouble);
        OnClick(collect, "Close", collect.ClickClose);
        Resources.Load<GameObject>("Prefab/Load/SwitchTheme").AddComponent<SwitchTheme>();                  // 切换主题的加载界面
        var exchange = Resources.Load<GameObject>("Prefab/New/CurrencyExchange").AddComponent<CurrencyExchangeView>();    // 兑换界面
        OnClick(exchange, "Exchange", exchange.ClickExchange);
        OnClick(exchange, "Max", exchange.ClickMax);
        OnClick(exchange, "Min", exchange.ClickMin);
        OnClick(exchange, "Add", exchange.ClickAdd);
        OnClick(exchange, "Sub", exchange.ClickSub);
        var speedUp = Resources.Load<GameObject>("Prefab/Panel/SpeedUpView").GetComponent<SpeedUpView>();
        OnClick(speedUp, "NewPanel/Ad", speedUp.ClickAd);
        OnClick(speedUp, "NewPanel/Diamond", speedUp.ClickDiamond);
        var wheel = Resources.Load<GameObject>("Prefab/Panel/LuckyWheelView").GetComponent<LuckyWheelView>();
        OnClick(wheel, "FreeBtn", wheel.ClickFree);
        OnClick(wheel, "Diamond", wheel.ClickDiamond);
        var gift = Resources.Load<GameObject>("Prefab/Gift/Gift").GetComponent<Atom.Gift>();   // 车位上的礼盒
        // An empty path puts the listener on the Button of the prefab root itself.
        OnClick(gift, "", gift.ClickGift);
        // 解锁提示的图标按下标取 (Icons/Tittles[0..6]), 飞向按名字找的功能按钮
        var unlock = Resources.Load<GameObject>("Prefab/Panel/UnlockPanel").GetComponent<UnlockPanel>();
        // Icons and Tittles point to the same array of seven sprites, indices 0 to 6.
        unlock.Icons = unlock.Tittles = Enumerable.Range(0, 7).Select(i => new Sprite { name = "unlock_" + i }).ToArray();
        Resources.Load<GameObject>("Prefab/Shop/Shop").AddComponent<ShopView>();
        var pig = Resources.Load<GameObject>("Prefab/RoadCar/Pig").AddComponent<PigBonus>();   // 运钞车
        OnClick(pig, "", pig.ClickBonus);
        // 奖励面板的标题图按下标取 (TitleIcons[1..14]); 单倍领取按钮 mBtn1 是引导指着的 Btn1
        var reward = Resources.Load<GameObject>("Prefab/Panel/ConvertCoinGetPanel").GetComponent<ConvertCoinGetPanel>();
        // Range(0, 15) yields indices 0 to 14, which covers the 1 to 14 that the panel reads.
        reward.TitleIcons = Enumerable.Range(0, 15).Select(i => new Sprite { name = "title_" + i }).ToArray();
        reward.mBtn1 = reward.transform.Find("Btn1").GetComponent<Button>();
        // 车辆等级目标: 4 个目标按 90, 50, 20, 10 排在 BG/Show, 进度点 BG/Slider/Points 与 Lv 同序; 图片数组按下标取
        var target = Resources.Load<GameObject>("Prefab/Panel/MergeTargetPanel").GetComponent<MergeTargetPanel>();
        foreach (var lv in new[] { 90, 50, 20, 10 })
            foreach (var row in new[] { "BG/Show/{0}/Btn/Image", "BG/Show/{0}/Menban", "BG/Slider/Points/{0}", "BG/Slider/Lv/{0}" })
                target.transform.Find(string.Format(row, lv));
        // Sprites(prefix, n) names its sprites prefix0 to prefix(n-1). For example, target_lv_0 to
        // target_lv_3 cover the four targets.
        target.LvSprite1 = Sprites("target_lv_", 4); target.LvSprite2 = Sprites("target_lv_on_", 4);
        target.BtnStatues = Sprites("target_state_", 3); target.BtnsSprites = Sprites("target_btn_", 2);
        // 红包雨里的红包带一个特效子节点 (点中后留在原处)
        Resources.Load<GameObject>("Prefab/Panel/RedpackRain").transform.Find("mRedpackPrefab/effect");
        // 任务面板与福利面板的图片数组按下标取; 签到的前六天按序号取 BG/SignIn/Six 的子节点, 领取按钮与 Six, seven 同级;
        // 在线奖励的四个时间点是 BG/OnLine/BG/Points 的子节点
        var task = Resources.Load<GameObject>("Prefab/Panel/TaskView").GetComponent<TaskView>();
        task.RewardIcons = Sprites("task_reward_", 3); task.BtnIcons = Sprites("task_btn_", 2); task.BtnStatueIcons = Sprites("task_state_", 2);
        var weal = Resources.Load<GameObject>("Prefab/Panel/WealPanel").GetComponent<WealPanel>();
        // Day_1 to Day_6 are touched in number order, so the day rows follow that sequence. The
        // next line does the same for Point_1 to Point_4.
        for (int i = 1; i <= 6; i++) weal.transform.Find("BG/SignIn/Six/Day_" + i);
        for (int i = 1; i <= 4; i++) weal.transform.Find("BG/OnLine/BG/Points/Point_" + i);
        weal.GetBtn = weal.transform.Find("BG/SignIn/GetBtn").GetComponent<UnityEngine.UI.Button>();
        weal.GetBtnSprites = Sprites("weal_get_", 2); weal.TodayBtnSprite = Sprites("weal_today_", 2);
        weal.Sprites_minute = Sprites("weal_minute_", 4); weal.Sprites_isGet = Sprites("weal_isget_", 2);
        // 助手, 投资, 汽车商店, 提现, 个人设置与地图面板: 脚本按下标取或复制的行 (子节点 0..n-1, 或按名字), 图片数组, 提现的条件行
        var helper = Resources.Load<GameObject>("Prefab/Panel/HelperPanel").GetComponent<HelperPanel>();
        // Each entry is "path:count". For example, "BG/RewardClickArea:3" touches the children
        // named 0, 1 and 2 under that path.
        foreach (var rows in new[] { "BG/RewardClickArea:3", "BG/PeopleChange:3", "BG/WorkView/Viewport/Content:3", "BG/SercetaryView/Viewport/Content:1", "BG/SkipView/Viewport/Content:1" }.Select(r => r.Split(':')))
            for (int i = 0; i < int.Parse(rows[1]); i++) helper.transform.Find(rows[0] + "/" + i);
        // The array order is One, Two, Three, so mPeopleShow[0] is the "One" node.
        helper.mPeopleShow = new[] { "One", "Two", "Three" }.Select(n => helper.transform.Find("BG/Show/" + n)).ToArray();
        helper.ButtonStatue = Sprites("helper_state_", 3); helper.ButtonBGIcons = Sprites("helper_btn_", 2); helper.RewardIcons = Sprites("helper_reward_", 3);
        helper.PeopleAvatar = Sprites("helper_avatar_", 3); helper.PeopleChange = Sprites("helper_change_", 2); helper.SkipStatues = Sprites("helper_skip_", 2);
        // The first skip row's Image gets a sprite, so the script finds a sprite already set on
        // it.
        helper.transform.Find("BG/SkipView/Viewport/Content/0").GetComponent<Image>().sprite = new Sprite { name = "skip_1" };
        var invest = Resources.Load<GameObject>("Prefab/Panel/InvestPanel").GetComponent<InvestPanel>();
        // Child 0 of the scroll content is the row that the panel copies or indexes.
        invest.transform.Find("BG/Scroll View/Viewport/Content/0");
        invest.Icons = Sprites("invest_", 6); invest.NameIcons = Sprites("invest_name_", 6); invest.IconType = Sprites("invest_type_", 2);
        var carShop = Resources.Load<GameObject>("Prefab/Panel/CarShopPanel").GetComponent<CarShopPanel>();
        carShop.transform.Find("BG/Scroll View/Viewport/Content/0");
        carShop.Sprite_Btns = Sprites("shop_btn_", 2); carShop.Sprite_BtnStatue = Sprites("shop_state_", 3);
        carShop.Sprite_Btn_video = Sprites("shop_video_btn_", 2); carShop.VideoSprites = Sprites("shop_video_", 2);
        var withdraw = Resources.Load<GameObject>("Prefab/Panel/WithdrawPanel").GetComponent<WithdrawPanel>();
        withdraw.ConverCoinSprites = Sprites("withdraw_btn_", 2); withdraw.NewPeopleIcons = Sprites("withdraw_new_", 2);
        // Invariant formatting makes a value such as 0.5 look up "0.5" rather than "0,5", whatever
        // the machine's locale, so it matches the child names under Area.
        foreach (float value in GarnoDorInfo.Value_true) withdraw.Area.Find(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        // Each condition row under Tx_area carries its own condition script: car level here, task
        // completion on the next line.
        withdraw.Tx_area.Find("Items/CarLv").gameObject.AddComponent<Condition_CarUnlockLv>();
        withdraw.Tx_area.Find("Items/Task").gameObject.AddComponent<Condition_TaskComplete>();
        var profile = Resources.Load<GameObject>("Prefab/Panel/IDSettingPanel").GetComponent<IDSettingPanel>();
        foreach (var sw in new[] { profile.SoundBtn, profile.MusicBtn }) { sw.Find("bg"); sw.Find("bar"); }   // 开关的底图与滑块
        // Index 0 is the "on" sprite and index 1 is the "off" sprite.
        profile.SwitchSprites = new[] { new Sprite { name = "on" }, new Sprite { name = "off" } };
        profile.WeChatSprites = new[] { new Sprite { name = "login" }, new Sprite { name = "logged" } };
        profile.ID.text = "ID:10086";
        Resources.Load<GameObject>("Prefab/Panel/MapPanel").transform.Find("Scroll View/Viewport/Content/item");   // 地图项模板
        // GameView is added only after CarPark and the panel prefabs are prepared. Its own fields
        // such as CarPacks, m_StartArea and m_Recycl are already filled when AddComponent returns.
        var gameView = EngineLoop.ScenePlaceholder("Canvas/GameView").AddComponent<GameView>();
        UnityEngine.Object.Destroy(gameView.CarPacks); // 占位填的空子节点; 停车场即 CarPacks
        // The destroyed child is replaced with the CarPark built above, which holds the 15 slots
        // from AddParkSpace.
        gameView.CarPacks = carPark;
        // This appends Start_1 to Start_8 in order. WayCreatCar treats m_StartList.Count as the
        // road's capacity.
        for (int i = 1; i <= StartPointCount; i++)
            gameView.m_StartList.Add(gameView.m_StartArea.transform.Find("Start_" + i).gameObject);

        gameView.m_Recycl.gameObject.AddComponent<Recycl>();   // 回收站接住拖来的车

        EngineLoop.ScenePlaceholder("Canvas/GameView/UI/Anchor_Bottom/buyBtn").AddComponent<BuyCar>();
        // 底栏的功能按钮 (解锁提示按这些名字找), 各带按等级解锁的图标
        var bottom = EngineLoop.ScenePlaceholder("Canvas/GameView/UI/Anchor_Bottom");
        // Passing a level attaches a PeopleLvListener with that UnlockLv. Invest and Invest_coin
        // share the same handler and level.
        OnClick(bottom, "Helper", gameView.Click_Helper, LevelUnlockInfo.Unlock_Helper);
        OnClick(bottom, "Invest", gameView.Click_Invest, LevelUnlockInfo.Unlock_Invest);
        OnClick(bottom, "Invest_coin", gameView.Click_Invest, LevelUnlockInfo.Unlock_Invest);
        OnClick(bottom, "carShop", gameView.Click_CarShop, LevelUnlockInfo.Unlock_CarShop);
        OnClick(bottom, "wheelBtn", gameView.ClickWheel, LevelUnlockInfo.Unlock_TurnTable);
        OnClick(bottom, "task", gameView.ClickTask, LevelUnlockInfo.Unlock_Task);
        OnClick(bottom, "speedup", gameView.ClickSpeedUp, LevelUnlockInfo.Unlock_SpeedUp);
        // These buttons pass no level, so lockLv is 0 and no PeopleLvListener is attached.
        OnClick(bottom, "Weal", gameView.Click_Weal);
        OnClick(bottom, "Map", gameView.Click_Map);
        OnClick(bottom, "Tixian", gameView.Click_Tixian);
        OnClick(bottom, "Wallet", gameView.Click_Wallet);
        OnClick(bottom, "GetMaxCar", gameView.Click_GetMaxCar);
        OnClick(bottom, "CarGold", gameView.ClickCarGold);
        OnClick(gameView.m_ShopBtn, "", gameView.ClickShop);
        // The int argument is stored in the persistent listener, so ClickTheme receives 0 from the
        // normal button and 1 from the beach button. This matches CarControl, where theme 0
        // selects m_dictCarInfo.
        UnityEventTools.AddIntPersistentListener(gameView.m_NormalBtn.GetComponent<Button>().onClick, gameView.ClickTheme, 0);
        UnityEventTools.AddIntPersistentListener(gameView.m_BeachBtn.GetComponent<Button>().onClick, gameView.ClickTheme, 1);
        var ui = "Canvas/GameView/UI/";
        EngineLoop.ScenePlaceholder(ui + "LvBox").AddComponent<LvBox>();
        EngineLoop.ScenePlaceholder(ui + "ListenBuyCar").AddComponent<ListenBuyCar>();
        EngineLoop.ScenePlaceholder(ui + "ConvertCoinListener").AddComponent<ConvertCoinListener>();
        EngineLoop.ScenePlaceholder(ui + "CheckCarUnlockLV").AddComponent<CheckCarUnlockLV>();
        EngineLoop.ScenePlaceholder(ui + "TaskInfo").AddComponent<TaskInfo>();
        EngineLoop.ScenePlaceholder(ui + "FuliCheck").AddComponent<FuliCheck>();
        EngineLoop.ScenePlaceholder(ui + "ZhuanpanCheck").AddComponent<ZhuanpanCheck>();
        EngineLoop.ScenePlaceholder(ui + "InverstCheck").AddComponent<InverstCheck>();
        EngineLoop.ScenePlaceholder(ui + "RedPack").AddComponent<RedPack>();
        EngineLoop.ScenePlaceholder(ui + "Balloon").AddComponent<Balloon>();
        // 美术资源是空白占位, 但脚本按个数取: 引导每步一张文字图 (TextIcons[index - 1]), 头像至少一张
        var guide = EngineLoop.ScenePlaceholder("Canvas/GuidePanel").AddComponent<GuidePanel>();
        // One sprite is created per step 1 to MaxGuideStep, so TextIcons[index - 1] stays in
        // range. For example, MaxGuideStep 10 gives guide_1 to guide_10 at indices 0 to 9.
        guide.TextIcons = Enumerable.Range(1, guide.MaxGuideStep).Select(i => new Sprite { name = "guide_" + i }).ToArray();
        EngineLoop.ScenePlaceholder(ui + "Anchor_Top/Avatar").AddComponent<Avatar>().Avatars = new[] { new Sprite { name = "avatar_1" } };
        return gameView;
    }

    /// <summary>手指点按钮: 像引擎一样, 关掉的按钮和被 CanvasGroup 藏起的按钮收不到点击。返回点到了没有。</summary>
    public static bool Click(Component c)
    {
        var b = c.GetComponent<Button>();
        // isActiveAndEnabled is false when the object is inactive in the hierarchy or the Button
        // is disabled. IsInteractable is false when interactable is off or a parent CanvasGroup
        // blocks interaction.
        if (!b.isActiveAndEnabled || !b.IsInteractable()) return false;
        // Invoke runs the persistent listeners added by OnClick as well as any runtime listeners.
        b.onClick.Invoke();
        return true;
    }

    /// <summary>像 EventSystem 那样把指针事件送给对象上所有的处理器 (如车位的 EventTrigger)</summary>
    public static void Send<T>(Component at, Action<T> handle) where T : class, IEventSystemHandler
    {
        // ToList takes a snapshot first, so a handler that adds or removes components does not
        // disturb the loop. Every component implementing T is called.
        foreach (var h in at.GetComponents<Component>().OfType<T>().ToList()) handle(h);
    }

    /// <summary>
    /// 手指把车位 from 上的车拖到 target 上, 按 Unity 发事件的顺序: 按下车位, 车开始拖动, 拖动, 抬起 (按下的车位),
    /// 放下 (目标), 车结束拖动。
    /// </summary>
    public static void Drag(int from, Component target)
    {
        // A single PointerEventData is shared by all six events, as one gesture would carry.
        var e = new PointerEventData(EventSystem.current);
        var slot = GameObject.Find("Canvas/GameView/GameView/CarPark/ParkSpace_" + from).transform;
        // Instantiated cars get the "(Clone)" suffix, and the car sits as a child of its slot.
        var car = slot.Find("Car(Clone)");
        // Pointer down and up go to the slot, whose EventTrigger calls ParkSpace.OnTouchDown and
        // OnTouchUp. Drag events go to the car, and up comes before drop on the target.
        Send<IPointerDownHandler>(slot, h => h.OnPointerDown(e));
        Send<IBeginDragHandler>(car, h => h.OnBeginDrag(e));
        Send<IDragHandler>(car, h => h.OnDrag(e));
        Send<IPointerUpHandler>(slot, h => h.OnPointerUp(e));
        Send<IDropHandler>(target, h => h.OnDrop(e));
        Send<IEndDragHandler>(car, h => h.OnEndDrag(e));
    }

    /// <summary>编辑器设的点击: root 下 path 处的按钮 (path 为空即 root 自己) 调用 handler; lockLv: 按钮上按玩家等级解锁的图标。</summary>
    static void OnClick(Component root, string path, UnityAction handler, int lockLv = 0)
    {
        var button = path == "" ? root.transform : root.transform.Find(path);
        // The listener is persistent, like one set in the editor, so Click's onClick.Invoke
        // reaches it.
        UnityEventTools.AddPersistentListener(button.GetComponent<Button>().onClick, handler);
        // A lockLv of 0 or less attaches no listener.
        if (lockLv > 0) button.gameObject.AddComponent<PeopleLvListener>().UnlockLv = lockLv;
    }
    /// <summary>
    /// The GameObject overload forwards to the Component overload through its transform.
    /// </summary>
    static void OnClick(GameObject root, string path, UnityAction handler, int lockLv = 0) { OnClick(root.transform, path, handler, lockLv); }

    /// <summary>
    /// 一个车位: 不是占位对象, 因为脚本按有无子节点 "Car(Clone)" 判断车位上有没有车 (占位对象的 Find 会造出它)。
    /// 带脚本要找的子节点 CarShadow, tips, LvShow/Text, LvShow/Image, Light。
    /// </summary>
    static void AddParkSpace(string name, Transform carPark)
    {
        // A plain GameObject is used, so Find("Car(Clone)") returns null until a car is actually
        // parented here.
        var slot = new GameObject(name);
        // worldPositionStays false keeps the slot's local position, rotation and scale under
        // CarPark.
        slot.transform.SetParent(carPark, false);
        slot.AddComponent<UnityEngine.UI.Image>();
        Child(slot.transform, "CarShadow");
        Child(slot.transform, "tips");
        var lvShow = Child(slot.transform, "LvShow");
        Child(lvShow, "Text").gameObject.AddComponent<UnityEngine.UI.Text>();
        Child(lvShow, "Image");
        Child(slot.transform, "Light").gameObject.AddComponent<UnityEngine.UI.Image>();
        var park = slot.AddComponent<ParkSpace>();
        // 场景里车位的 EventTrigger: 按下与抬起
        var trigger = slot.AddComponent<EventTrigger>();
        // Casting the first tuple element to UnityAction fixes the tuple's element type, so the
        // method group park.OnTouchUp converts to the same type.
        foreach (var pair in new[] { (EventTriggerType.PointerDown, (UnityAction)park.OnTouchDown), (EventTriggerType.PointerUp, park.OnTouchUp) })
        {
            var entry = new EventTrigger.Entry { eventID = pair.Item1 };
            // The trigger callback is a UnityEvent with an event-data argument. A void persistent
            // listener calls the parameterless handler and ignores that argument.
            UnityEventTools.AddVoidPersistentListener(entry.callback, pair.Item2);
            trigger.triggers.Add(entry);
        }
    }

    /// <summary>
    /// Names are the prefix plus an index from 0. For example, Sprites("weal_get_", 2) gives
    /// weal_get_0 and weal_get_1.
    /// </summary>
    static Sprite[] Sprites(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
    }

    /// <summary>
    /// The new node keeps its local transform under the parent and is returned so that calls can be
    /// chained, as with LvShow's children.
    /// </summary>
    static Transform Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.transform;
    }
}
