/*
 * Runs the task panel, which has two tabs sharing one vertical layout: a daily list built from
 * DayTask entries and an achievement list built from AchieveTask targets. Rewards are claimed
 * through coin, exchange-coin and flower dialogs. Start fetches the ad keys, wires the close and
 * tab buttons, and builds the daily tab. Each tab switch flips IsDayTaskList, rebuilds the
 * layout's rows and updates the indicator dots on Point1 and Point2. Achievement claims are
 * chained through dialog callbacks, and after each success the same rows are re-rendered.
 * RefreshView and ClickGetReward form a separate path that lists TaskControl tasks by theme ID and
 * grants diamonds or gold directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UniRx;

/// <summary>
/// All row content goes under m_Layout. The two tabs and RefreshView each clear and refill that
/// same parent, so only one list's rows are on screen at a time.
/// </summary>
public class TaskView : BasePanel
{
    /// <summary>
    /// Holds the achievement rows in creation order, so entry i is always the row whose category
    /// AchieveTaskView reads at index i, even after rows are moved to the top. It starts with room
    /// for four and is cleared whenever CreatItem rebuilds.
    /// </summary>
    private List<GameObject> mItemList = new List<GameObject>(4);
    /// <summary>
    /// Dot on the daily tab button. CheckIsCouldGet shows it only while the achievement tab is open
    /// and TaskInfo.CheckDayTask reports something to collect.
    /// </summary>
    public Transform Point1;
    /// <summary>
    /// Dot on the achievement tab button. It is shown only while the daily tab is open and
    /// TaskInfo.AchieveTaskView reports something to collect.
    /// </summary>
    public Transform Point2;
    public Button CloseBtn;
    /// <summary>
    /// Parent of every list row. Its children are destroyed before each rebuild, and its local y is
    /// set back to 0 after one.
    /// </summary>
    public VerticalLayoutGroup m_Layout;
    /// <summary>
    /// Starts true, so the first CreatList call in Start builds the daily tab. Only ChangeType
    /// flips it; CreatList, CheckIsCouldGet and both tab handlers branch on it.
    /// </summary>
    bool IsDayTaskList = true;

    #region 广告ID
    /// <summary>
    /// Set once in Start and read by the claim handlers at tap time, when each reward dialog is
    /// opened with it.
    /// </summary>
    private string mVideoADKey;//视频
    /// <summary>
    /// Passed next to the video key to most reward dialogs. Some achievement-tab dialogs get null
    /// in this slot instead.
    /// </summary>
    private string mInitADKey;//插页
    #endregion

    public override void OnEnter()
    {
        base.OnEnter();
        //关闭原生广告
        SpeedUpView.HideMessAD();
    }
    /// <summary>
    /// After the base exit runs, the panel object is destroyed through UIPanelManager instead of
    /// kept for reuse.
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.TaskView);
    }
    // Use this for initialization
    void Start()
    {
        // Both keys are looked up once here. The lambdas wired during list building read these
        // fields only when a button is tapped.
        mVideoADKey = AdKeyInfo.GetVideoADKey("TaskVide_Video", "任务面板");
        mInitADKey = AdKeyInfo.GetInitADkey("TaskVide_Init", "任务面板");
        // Closing only pops the panel through UIPanelManager. Any teardown happens in the panel's
        // exit path.
        CloseBtn.onClick.AddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
        // CreatList builds the daily tab because IsDayTaskList starts true. ChangeTaskBtn then
        // hooks the tab buttons, and CheckIsCouldGet sets the dots for the tab that is open.
        CreatList();
        ChangeTaskBtn();
        //检测是否有可领取任务
        CheckIsCouldGet();
    }

    /// <summary>
    /// Only the closed tab can carry a dot. The open tab's dot is hidden on every call, and the
    /// other tab's dot is shown when its source reports something claimable.
    /// </summary>
    private void CheckIsCouldGet()
    {
        bool isHaveDayTask = TaskInfo.CheckDayTask();
        bool isHaveAchieveTask = TaskInfo.AchieveTaskView();
        //当前是日常任务界面
        if (IsDayTaskList)
        {
            UIExtension.HideCanvasGroup(Point1);
            //如果当前是日常任务界面，但确实有可领取成就任务，则显示指示
            if (isHaveAchieveTask) UIExtension.ShowCanvasGroup(Point2);
        }
        else
        {
            UIExtension.HideCanvasGroup(Point2);
            //如果当前是成就任务界面，但确实有可领取日常任务，则显示指示
            if (isHaveDayTask) UIExtension.ShowCanvasGroup(Point1);
        }
    }

    /// <summary>
    /// Rebuilds the layout from TaskControl's task table and the user's saved counters, choosing
    /// one of two layouts by theme ID. ClickGetReward calls it after every grant so that claimed
    /// rows drop out.
    /// </summary>
    public void RefreshView()
    {
        // GetComponentsInChildren also returns m_Layout's own RectTransform and any nested ones.
        // The name check spares the object named Content; every other match is destroyed at the
        // end of the frame.
        RectTransform[] children = m_Layout.GetComponentsInChildren<RectTransform>();
        foreach (RectTransform rect in children)
        {
            if (rect.name != "Content")
            {
                Destroy(rect.gameObject);
            }
        }

        // Theme 0 lists the type 1 tasks against TaskState and GetCarCount. Any other theme reads
        // the Beach fields and puts two daily slots before its type 1 list.
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            // Type 1 entries are gathered in the dictionary's enumeration order. Row i then reads
            // TaskState[i] by that position.
            List<TaskDefine> taskList = new List<TaskDefine>();
            foreach (KeyValuePair<int, TaskDefine> item in ControlsBase<TaskControl>.Instance.m_dictTaskData)
            {
                if (item.Value.type == 1)
                {
                    taskList.Add(item.Value);
                }
            }

            for (int i = 0; i < taskList.Count; i++)
            {
                // Copying i gives each click handler its own value. The lambda would otherwise
                // read the single loop variable, which equals taskList.Count once the loop has
                // ended.
                int index = i;
                // A state of 1 marks a claimed task, which gets no row. Any other value shows the
                // task.
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TaskState[index] != 1)
                {
                    GameObject mTaskPrefab = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/New/task_item"));
                    mTaskPrefab.transform.SetParent(m_Layout.transform, false);
                    mTaskPrefab.transform.Find("content").Find("daily").gameObject.SetActive(false);
                    mTaskPrefab.transform.Find("content").GetComponent<Text>().text = ControlsBase<TaskControl>.Instance.m_dictTaskData[taskList[index].ID].content;
                    // The condition is split on '-' and needs at least three parts: part 1 is a
                    // 1-based car type and part 2 the target count. For "a-3-50", cartype is 3,
                    // the counter read is GetCarCount[2] and the target is 50. int.Parse throws if
                    // either part is not a whole number.
                    string[] conditionParts = ControlsBase<TaskControl>.Instance.m_dictTaskData[taskList[index].ID].condition.Split('-');
                    int condition = int.Parse(conditionParts[2]);
                    int cartype = int.Parse(conditionParts[1]);
                    // The float cast keeps the division from truncating. 20 cars toward a target
                    // of 50 gives a fill of 0.4, where integer division would give 0.
                    mTaskPrefab.transform.Find("progress").Find("fill").GetComponent<Image>().fillAmount = (float)ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetCarCount[cartype - 1] / condition;
                    mTaskPrefab.transform.Find("progress").Find("Text").GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetCarCount[cartype - 1] + "/" + condition;
                    mTaskPrefab.transform.Find("num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[taskList[index].ID].reward;

                    //判断是否可以领取
                    if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetCarCount[cartype - 1] < condition)
                    {
                        // Below the target the get button is hidden. At or above it the button
                        // stays and claims by task ID.
                        mTaskPrefab.transform.Find("get").gameObject.SetActive(false);
                    }
                    else
                    {
                        // The handler hands ClickGetReward the task's ID, not its row position.
                        mTaskPrefab.transform.Find("get").GetComponent<Button>().onClick.AddListener(() =>
                        {
                            ClickGetReward(taskList[index].ID);
                        });
                    }
                }
            }
        }
        else
        {
            //每日任务
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0] != 1)
            {
                // Slot 0 holds 0 while no task is picked, 1 once claimed, and otherwise the ID of
                // the picked type 2 task. A pick therefore lasts across refreshes until it is
                // claimed.
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0] == 0)
                {
                    List<TaskDefine> taskList = new List<TaskDefine>();
                    foreach (KeyValuePair<int, TaskDefine> item in ControlsBase<TaskControl>.Instance.m_dictTaskData)
                    {
                        if (item.Value.type == 2)
                        {
                            taskList.Add(item.Value);
                        }
                    }
                    // Random.Range with int arguments excludes its upper bound, so any of the
                    // Count type 2 tasks can come up. This step needs at least one type 2 task in
                    // the table, or taskList[0] throws.
                    int index = UnityEngine.Random.Range(0, taskList.Count);
                    // Writing the ID into the user info makes the pick stick, so later refreshes
                    // show the same task.
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0] = taskList[index].ID;
                }

                GameObject mTaskPrefab = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/New/task_item"));
                mTaskPrefab.transform.SetParent(m_Layout.transform, false);
                mTaskPrefab.transform.Find("content").GetComponent<Text>().text = ControlsBase<TaskControl>.Instance.m_dictTaskData[ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0]].content;
                // Only part 2 of the condition, the target, is read here. Progress comes from
                // today's ad count rather than a per-car counter.
                int condition = int.Parse(ControlsBase<TaskControl>.Instance.m_dictTaskData[ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0]].condition.Split('-')[2]);
                mTaskPrefab.transform.Find("progress").Find("fill").GetComponent<Image>().fillAmount = (float)ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd / condition;
                mTaskPrefab.transform.Find("progress").Find("schedule").GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd + "/" + condition;
                mTaskPrefab.transform.Find("num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0]].reward;

                // As in the type 1 rows, the get button shows only once BeachTodayWatchAd reaches
                // the target.
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd < condition)
                {
                    mTaskPrefab.transform.Find("get").gameObject.SetActive(false);
                }
                else
                {
                    mTaskPrefab.transform.Find("get").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        // The handler reads slot 0 again when tapped instead of capturing the ID.
                        ClickGetReward(ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0]);
                    });
                }
            }

            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1] != 1)
            {
                // Slot 1 follows the same 0, 1 or ID rule as slot 0, but draws from the type 3
                // tasks.
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1] == 0)
                {
                    List<TaskDefine> taskList = new List<TaskDefine>();
                    foreach (KeyValuePair<int, TaskDefine> item in ControlsBase<TaskControl>.Instance.m_dictTaskData)
                    {
                        if (item.Value.type == 3)
                        {
                            taskList.Add(item.Value);
                        }
                    }
                    int index = UnityEngine.Random.Range(0, taskList.Count);
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1] = taskList[index].ID;
                }

                GameObject mTaskPrefab = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/New/task_item"));
                mTaskPrefab.transform.SetParent(m_Layout.transform, false);
                mTaskPrefab.transform.Find("content").GetComponent<Text>().text = ControlsBase<TaskControl>.Instance.m_dictTaskData[ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1]].content;
                int condition = int.Parse(ControlsBase<TaskControl>.Instance.m_dictTaskData[ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1]].condition.Split('-')[2]);
                // Progress for this slot is today's merge count, BeachTodayMergeCar.
                mTaskPrefab.transform.Find("progress").Find("fill").GetComponent<Image>().fillAmount = (float)ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayMergeCar / condition;
                mTaskPrefab.transform.Find("progress").Find("schedule").GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayMergeCar + "/" + condition;
                // This slot's reward icon is swapped to the gold sprite, in line with
                // ClickGetReward paying type 3 tasks in gold.
                mTaskPrefab.transform.Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gain_gold");
                mTaskPrefab.transform.Find("num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1]].reward;

                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayMergeCar < condition)
                {
                    mTaskPrefab.transform.Find("get").gameObject.SetActive(false);
                }
                else
                {
                    mTaskPrefab.transform.Find("get").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        ClickGetReward(ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1]);
                    });
                }
            }

            //成就任务
            List<TaskDefine> taskList1 = new List<TaskDefine>();
            // The Beach type 1 list repeats the theme 0 layout but reads BeachTaskState and
            // BeachGetCarCount.
            foreach (KeyValuePair<int, TaskDefine> item in ControlsBase<TaskControl>.Instance.m_dictTaskData)
            {
                if (item.Value.type == 1)
                {
                    taskList1.Add(item.Value);
                }
            }

            for (int i = 0; i < taskList1.Count; i++)
            {
                // Copied for the click handler for the same reason as in the theme 0 loop.
                int index = i;
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTaskState[index] != 1)
                {
                    GameObject mTaskPrefab = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/New/task_item"));
                    mTaskPrefab.transform.SetParent(m_Layout.transform, false);
                    mTaskPrefab.transform.Find("content").Find("daily").gameObject.SetActive(false);
                    mTaskPrefab.transform.Find("content").GetComponent<Text>().text = ControlsBase<TaskControl>.Instance.m_dictTaskData[taskList1[index].ID].content;
                    string[] conditionParts = ControlsBase<TaskControl>.Instance.m_dictTaskData[taskList1[index].ID].condition.Split('-');
                    int condition = int.Parse(conditionParts[2]);
                    int cartype = int.Parse(conditionParts[1]);
                    mTaskPrefab.transform.Find("progress").Find("fill").GetComponent<Image>().fillAmount = (float)ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGetCarCount[cartype - 1] / condition;
                    mTaskPrefab.transform.Find("progress").Find("schedule").GetComponent<Text>().text = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGetCarCount[cartype - 1] + "/" + condition;
                    mTaskPrefab.transform.Find("num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[taskList1[index].ID].reward;

                    //判断是否可以领取
                    if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGetCarCount[cartype - 1] < condition)
                    {
                        mTaskPrefab.transform.Find("get").gameObject.SetActive(false);
                    }
                    else
                    {
                        mTaskPrefab.transform.Find("get").GetComponent<Button>().onClick.AddListener(() =>
                        {
                            ClickGetReward(taskList1[index].ID);
                        });
                    }
                }
            }
        }
        // The two-argument Vector3 constructor sets z to 0. This call keeps x and moves the layout
        // back to y 0.
        m_Layout.transform.localPosition = new Vector3(m_Layout.transform.localPosition.x, 0);
    }

    /// <summary>
    /// Plays a sound and vibrates, then branches on theme and task type. It marks the task claimed
    /// in the user info, grants its reward and fills a ShowReward dialog. Finally it refreshes
    /// GameView and rebuilds this list so the claimed row drops out.
    /// </summary>
    public void ClickGetReward(int taskId)
    {
        AudioManager.PlayEffectAudio("lvup", false, false);
        ViewBase<GameView>.Instance.Vibration();
        // taskId is not a list position. Types 1 and 2 pay diamonds and type 3 pays gold.
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            //领取奖励
            if (ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].type == 1)
            {
                // TaskState is indexed by taskId - 1, so task ID 3 is stored at TaskState[2].
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TaskState[taskId - 1] = 1;

                ControlsBase<UserBaseInfoControl>.Instance.addDiamond(ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].reward);

                // popSecPageDialog returns the dialog object, and its reward image and amount are
                // set in place. The scale reset and SetNativeSize size the diamond icon to its
                // sprite.
                GameObject mShowReward = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                mShowReward.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_diamond_02");
                mShowReward.transform.Find("background").Find("reward").localScale = Vector3.one;
                mShowReward.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                mShowReward.transform.Find("background").Find("num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].reward;
            }
            else if (ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].type == 2)
            {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.DailyTask[0] = 1;

                ControlsBase<UserBaseInfoControl>.Instance.addDiamond(ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].reward);

                GameObject mShowReward = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                mShowReward.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_diamond_02");
                mShowReward.transform.Find("background").Find("reward").localScale = Vector3.one;
                mShowReward.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                mShowReward.transform.Find("background").Find("num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].reward;
            }
            else if (ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].type == 3)
            {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.DailyTask[1] = 1;

                GameObject mShowReward = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                mShowReward.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gain_gold");
                mShowReward.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                // Gold text goes through GoldConversion instead of an X prefix, and this branch
                // sets no scale before SetNativeSize.
                mShowReward.transform.Find("background").Find("num").GetComponent<Text>().text = ViewBase<GameView>.Instance.GoldConversion(ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].reward);

                // The shown amount and the gold added both come from the task's reward field.
                ControlsBase<UserBaseInfoControl>.Instance.addGold(ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].reward);
            }
        }
        else
        {
            if (ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].type == 1)
            {
                // The non-zero theme mirrors the theme 0 branches on the Beach fields, again
                // indexing BeachTaskState by taskId - 1.
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTaskState[taskId - 1] = 1;

                ControlsBase<UserBaseInfoControl>.Instance.addDiamond(ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].reward);

                GameObject mShowReward = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                mShowReward.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_diamond_02");
                mShowReward.transform.Find("background").Find("reward").localScale = Vector3.one;
                mShowReward.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                mShowReward.transform.Find("background").Find("num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].reward;
            }
            else if (ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].type == 2)
            {
                // Setting slot 0 to 1 makes RefreshView skip the type 2 row and stop re-picking,
                // since it picks only while the slot is 0.
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[0] = 1;

                ControlsBase<UserBaseInfoControl>.Instance.addDiamond(ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].reward);

                GameObject mShowReward = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                mShowReward.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_diamond_02");
                mShowReward.transform.Find("background").Find("reward").localScale = Vector3.one;
                mShowReward.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                mShowReward.transform.Find("background").Find("num").GetComponent<Text>().text = "X" + ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].reward;
            }
            else if (ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].type == 3)
            {
                // The same rule applies to slot 1 and the type 3 row.
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask[1] = 1;

                GameObject mShowReward = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/ShowReward");
                mShowReward.transform.Find("background").Find("reward").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/new/icon_gain_gold");
                mShowReward.transform.Find("background").Find("reward").GetComponent<Image>().SetNativeSize();
                mShowReward.transform.Find("background").Find("num").GetComponent<Text>().text = ViewBase<GameView>.Instance.GoldConversion(ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].reward);

                ControlsBase<UserBaseInfoControl>.Instance.addGold(ControlsBase<TaskControl>.Instance.m_dictTaskData[taskId].reward);
            }
        }
        // GameView refreshes first so its displays pick up the new currency. This list is rebuilt
        // afterward.
        ViewBase<GameView>.Instance.RefreshView();
        RefreshView();
    }

    /// <summary>
    /// Each tab button ignores taps while its own tab is already open. ChangeType therefore runs
    /// only on a real switch and never rebuilds the list that is showing.
    /// </summary>
    void ChangeTaskBtn()
    {
        #region 日常基金按钮点击事件
        transform.Find("background/DayBtn").GetButton().onClick.AddListener(() =>
        {
            if (IsDayTaskList) return;
            ChangeType();
        });
        #endregion

        #region 成就基金按钮点击事件
        transform.Find("background/AchieveBtn").GetButton().onClick.AddListener(() =>
        {
            if (!IsDayTaskList) return;
            ChangeType();
        });
        #endregion
    }

    /// <summary>
    /// 切换按钮
    /// </summary>
    void ChangeType()
    {
        // The flag is flipped before CreatList, so both the rebuild and the dot check see the
        // newly chosen tab.
        IsDayTaskList = !IsDayTaskList;
        CreatList();
        CheckIsCouldGet();
    }

    /// <summary>
    /// 创建列表
    /// </summary>
    void CreatList()
    {
        // The daily branch clears the layout itself. The achievement branch leaves clearing to
        // CreatItem.
        if (IsDayTaskList)
        {
            //先销毁，在创建
            int count = m_Layout.transform.childCount;
            Transform cacheTrans = m_Layout.transform;
            // Unity's Destroy takes effect at the end of the frame, so childCount and GetChild(i)
            // stay valid for the whole loop.
            for (int i = 0; i < count; i++)
            {
                Destroy(cacheTrans.GetChild(i).gameObject);
            }
            CreatDayTaskList();
            // The open tab shows its Image overlay and gets a fully transparent background. The
            // other tab gets a white background and no overlay.
            UIExtension.ShowCanvasGroup(transform.Find("background/DayBtn/Image"));
            UIExtension.HideCanvasGroup(transform.Find("background/AchieveBtn/Image"));
            transform.Find("background/DayBtn").GetImage().color = new Color(1f, 1f, 1f, 0f);
            transform.Find("background/AchieveBtn").GetImage().color = Color.white;
        }
        else
        {
            UIExtension.HideCanvasGroup(transform.Find("background/DayBtn/Image"));
            UIExtension.ShowCanvasGroup(transform.Find("background/AchieveBtn/Image"));
            transform.Find("background/DayBtn").GetImage().color = Color.white;
            transform.Find("background/AchieveBtn").GetImage().color = new Color(1f, 1f, 1f, 0f);
            // CreatItem must run first because AchieveTaskView fills only the rows in mItemList
            // and does nothing when that list is empty.
            CreatItem();
            AchieveTaskView();
        }
        // Moves the layout back to y 0 after either tab is built, as RefreshView also does.
        m_Layout.transform.localPosition = new Vector3(m_Layout.transform.localPosition.x, 0);
    }

    //用来存储基金条目
    void CreatItem()
    {
        // Loaded through Resources directly, unlike RefreshView's ResourcesLoad. The same
        // DayTaskItem prefab serves both tabs.
        GameObject item = Resources.Load<GameObject>("Prefab/New/DayTaskItem");
        VerticalLayoutGroup parent = m_Layout;
        //先清空列表
        int childItemCount = parent.transform.childCount;
        for (int i = 0; i < childItemCount; i++)
        {
            Destroy(parent.transform.GetChild(i).gameObject);
        }
        // Clearing drops references to rows that are being destroyed, so mItemList holds only the
        // rows built below.
        mItemList.Clear();

        // Only the count of GetCountList is used here, one row per entry. AchieveTaskView decides
        // later what each row shows.
        int taskCount = AchieveTask.Instance.GetCountList().Count;
        for (int i = 0; i < taskCount; i++)
        {
            GameObject mItem = Instantiate(item, parent.transform, false);
            mItemList.Add(mItem);
        }
    }
    /// <summary>
    /// 成就任务列表
    /// </summary>
    void AchieveTaskView()
    {
        // Fills each reused row from the current target of its category, hides rows that have no
        // target, and wires the claim button. A successful claim advances that category and calls
        // this method again on the same rows.
        for (int i = 0; i < mItemList.Count; i++)
        {
            TaskData.TaskInfo info;
            // Rows 0, 1 and 2 read the unlock-car, merge-car and ads targets. Every row from index
            // 3 on calls AchieveLv_GetTargetLv.
            if (i == 0) info = AchieveTask.Instance.UnlockCar_GetTargetLV();
            else if (i == 1) info = AchieveTask.Instance.MergeCar_GetTargetLv();
            else if (i == 2) info = AchieveTask.Instance.Ads_GetTargetLv();
            else
            {
                info = AchieveTask.Instance.AchieveLv_GetTargetLv();
                if (info != null) Debug.Log(info.TaskNumber);
            }
            // A null target skips all filling and hides the row.
            if (info != null)
            {
                Transform mTrans = mItemList[i].transform;

                mTrans.Find("Title").GetText().text = info.Title;

                // RewardType is 1-based while RewardIcons is 0-based: type 1 uses RewardIcons[0]
                // and type 3 uses RewardIcons[2].
                int iconIndex = info.RewardType - 1;
                mTrans.Find("Reward/type").GetImage().sprite = RewardIcons[iconIndex];
                mTrans.Find("Reward/type/Text").GetText().text = info.RewardNumber.ToString();
                mTrans.Find("Reward/type").GetImage().SetNativeSize();

                // A second reward type of 0 means there is no second reward. Here the node is
                // hidden through its canvas group, while daily rows destroy that node.
                if (info.RewardType2 == 0)
                {
                    mTrans.Find("Reward/type2").HideCanvasGroup();
                }
                else
                {
                    mTrans.Find("Reward/type2").GetImage().sprite = RewardIcons[info.RewardType2 - 1];
                    mTrans.Find("Reward/type2/Text").GetText().text = info.Rewardnumber2.ToString();
                    mTrans.Find("Reward/type2").GetImage().SetNativeSize();
                }


                // Progress comes from the user counter chosen by TaskType: 2 reads ads, 6 merges,
                // 8 the player level and 7 the unlock counter named in the title. Any other type
                // leaves progress at 0.
                int progress = 0;
                switch (info.TaskType)
                {
                    case 2:
                        progress = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds;
                        break;
                    case 6:
                        progress = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountMergeCar;
                        break;
                    case 8:
                        progress = ControlsBase<UserBaseInfoControl>.Instance.getLv();
                        break;
                    case 7:
                        UserInfo userInfo = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo;
                        // For car-unlock tasks, the counter is chosen by the number that appears
                        // in the title. The first match in this order wins; a title with "100" is not
                        // taken for "10".
                        if (info.Title.Contains("10") && !info.Title.Contains("100")) progress = userInfo.UnlockCar_10;
                        else if (info.Title.Contains("20")) progress = userInfo.UnlockCar_20;
                        else if (info.Title.Contains("30")) progress = userInfo.UnlockCar_30;
                        else if (info.Title.Contains("40")) progress = userInfo.UnlockCar_40;
                        else if (info.Title.Contains("50")) progress = userInfo.UnlockCar_50;
                        else if (info.Title.Contains("60")) progress = userInfo.UnlockCar_60;
                        else if (info.Title.Contains("70")) progress = userInfo.UnlockCar_70;
                        else if (info.Title.Contains("80")) progress = userInfo.UnlockCar_80;
                        else if (info.Title.Contains("90")) progress = userInfo.UnlockCar_90;
                        else if (info.Title.Contains("100")) progress = userInfo.UnlockCar_100;
                        break;
                    default:
                        break;
                }

                // For example, 3 of 5 merges gives a fill of 0.6 and the text "3/5".
                // Image.fillAmount is clamped to 0..1, so 7 of 5 shows a full bar beside "7/5".
                mTrans.Find("progress/fill").GetImage().fillAmount = (float)progress / info.TaskNumber;
                mTrans.Find("progress/Text").GetText().text = string.Format("{0}/{1}", progress, info.TaskNumber);


                // 0 means claimable and 1 means not yet. The value also indexes BtnIcons and
                // BtnStatueIcons.
                int btnStatue = progress >= info.TaskNumber ? 0 : 1;
                Transform mBtn = mTrans.Find("Button");
                //修改底图
                mBtn.GetImage().sprite = BtnIcons[btnStatue];
                //领取状态将条目放到第一
                if (btnStatue == 0) mTrans.SetAsFirstSibling();
                mBtn.GetImage().SetNativeSize();
                //修改按钮图片
                mBtn.Find("Image").GetImage().sprite = BtnStatueIcons[btnStatue];
                mBtn.Find("Image").GetImage().SetNativeSize();
                // Copy of i, so the handler's category switch sees this row's index and not the
                // final loop value.
                int index = i;
                // Each pass replaces the listener: one left by an earlier pass on another claimable
                // row still holds 0 and would open a second reward dialog with the new one.
                mBtn.GetButton().onClick.RemoveAllListeners();
                mBtn.GetButton().onClick.AddListener(() =>
               {
                   // The button is not disabled here, so this check is what ignores taps on rows
                   // still below their target.
                   if (btnStatue == 1) return;
                   btnStatue = 1;
                   // The btnStatue captured here belongs to this render pass only. Setting it to 1
                   // blocks repeat taps while a reward dialog is open.
                   Action<bool> finishClaim = (bool isGet) =>
                  {
                      Debug.Log("成就:" + isGet);
                      if (isGet)
                       {
                           // The index picks which category's counter advances, in the same order
                           // used to read the targets above.
                           if (index == 0)
                           {
                               AchieveTask.Instance.mAchievedata.AddUnlockCar();
                           }
                           else if (index == 1)
                           {
                               AchieveTask.Instance.mAchievedata.Add_MergeCar();
                           }
                           else if (index == 2)
                           {
                               AchieveTask.Instance.mAchievedata.Add_Ads();
                           }
                           else
                           {
                               AchieveTask.Instance.mAchievedata.Add_LvInfo();
                           }
                           Debug.Log(string.Format("奖励内容:\n{0}:{1}\n{2}:{3}", info.RewardType, info.RewardNumber, info.RewardType2, info.Rewardnumber2));
                           // Re-rendering reads the next target for each category.
                           AchieveTaskView();
                       }
                       else
                       {
                           // A false result puts btnStatue back to 0 so the row can be tapped and
                           // claimed again.
                           btnStatue = 0;
                       }

                   };
                   // RewardType 1 is coins, 2 exchange coins and 3 flowers. The second reward's
                   // dialog opens from the first one's success callback. finishClaim receives the
                   // second dialog's result, if there is one, so the claim only counts when that
                   // dialog reports success.
                   switch (info.RewardType)
                   {
                       case 1:
                           AddCoinPanel.SettingPanel(info.RewardNumber, 1, PanelType.TaskView, mVideoADKey, null, (callback) =>
                           {
                               if (callback)
                               {
                                   if (info.RewardType2 > 0)
                                   {
                                       switch (info.RewardType2)
                                       {
                                           case 1:
                                               AddCoinPanel.SettingPanel(info.Rewardnumber2, 1, PanelType.TaskView, mVideoADKey, null, (callback2) =>
                                               {
                                                   finishClaim(callback2);
                                               },false);
                                               break;
                                           case 2:
                                               // The exchange-coin record carries a fixed
                                               // description, the game clock time as text and this
                                               // task's ID as a string.
                                               ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Task, PanelType.TaskView, new ConverCoin.ConverCoinInfo { Describe = "任务奖励", Data = GameClock.GetGameTime.ToString(), number = info.Rewardnumber2, CountDescribe = "task", TaskId = info.ID.ToString() }, mVideoADKey, null, (callback2) => 
                                                {
                                                    finishClaim(callback2);
                                                },false);
                                               break;
                                           case 3:
                                               AddFlowerPanel.SetInfo(info.Rewardnumber2, 2, mVideoADKey, mInitADKey, (callback2) =>
                                               {
                                                   finishClaim(callback2);
                                               },false);
                                               break;
                                       }
                                   }
                                   // With no second reward, the claim completes right after the
                                   // coin dialog.
                                   else finishClaim(true);
                               }
                           },false);
                           break;
                       case 2:
                           // Unlike case 1, the second step runs after a one-second UniRx timer. A
                           // RewardType2 outside 1 to 3, including 0, hits the default branch and
                           // finishes the claim as a single reward.
                           ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Task, PanelType.TaskView, new ConverCoin.ConverCoinInfo { Describe = "任务奖励", Data = GameClock.GetGameTime.ToString(), number = info.RewardNumber, CountDescribe = "task", TaskId = info.ID.ToString() }, mVideoADKey, null, (callback) =>
                           {
                               // The second dialog opens once the first has closed, as in the daily list: opened
                               // here at once, it would be the panel that the first one's close pops.
                               if (callback) Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
                               {
                                   switch (info.RewardType2)
                                   {
                                       case 1:

                                           AddCoinPanel.SettingPanel(info.Rewardnumber2, 2, PanelType.TaskView, mVideoADKey, mInitADKey, (callback2) =>
                                           {
                                               finishClaim(callback2);
                                           },false);
                                           break;
                                       case 2:
                                           ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Task, PanelType.TaskView, new ConverCoin.ConverCoinInfo { Describe = "任务奖励", Data = GameClock.GetGameTime.ToString(), number = info.Rewardnumber2, CountDescribe = "task", TaskId = info.ID.ToString() }, mVideoADKey, mInitADKey, (callback2) =>
                                     {
                                         finishClaim(callback2);
                                     },false);
                                         break;
                                       case 3:
                                           AddFlowerPanel.SetInfo(info.Rewardnumber2, 2, mVideoADKey, mInitADKey, (callback2) =>
                                           {
                                               finishClaim(callback2);
                                           },false);
                                           break;
                                       default:
                                           finishClaim(true);
                                           break;
                                   }
                               });
                           },false);
                           break;
                       case 3:
                           // With flowers as the first reward, finishClaim takes the flower
                           // dialog's result directly.
                           AddFlowerPanel.SetInfo(info.RewardNumber, 2, mVideoADKey, mInitADKey, (callback2) =>
                          {
                              finishClaim(callback2);
                          },false);
                           break;
                       default:
                           break;
                   }
               });
            }
            else
            {
                // Nothing in this method reactivates a row, so a row hidden here stays hidden on
                // later passes over the same rows.
                mItemList[i].SetActive(false);
            }


        }
    }
    /// <summary>
    /// 每日任务列表
    /// </summary>
    void CreatDayTaskList()
    {
        // Builds one fresh row per DayTask entry under m_Layout, which CreatList has just cleared.
        GameObject item = Resources.Load<GameObject>("Prefab/New/DayTaskItem");
        foreach (var info in DayTask.Instance.GetTaskInfos)
        {
            GameObject mItem = Instantiate(item, m_Layout.transform, false);
            DayItemSetting(mItem.transform, info.Value);

        }
    }

    /// <summary>
    /// Fills one daily row with title, reward and progress, sets its button state, and wires a
    /// claim that runs the reward dialogs in sequence.
    /// </summary>
    void DayItemSetting(Transform mTrans, DayTask.TaskInfo info)
    {


        mTrans.Find("Title").GetText().text = info.Title;
        // The coin amount comes from LvInfo rather than the task. In the Default version, tasks 1
        // and 5 pay double: a level coin of 500 makes task 1 pay 1000 and task 2 pay 500.
        double infoReward1 = LvInfo.Instance.GetTaskCoin();
        //判断渠道
        if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Default)
        {
            if (info.RewardType == 1)
            {
                if (info.ID == 1 || info.ID == 5)
                {
                    infoReward1 = infoReward1 * 2;
                    // RewardNumber becomes display text, while the coin dialog later receives the
                    // numeric infoReward1.
                    info.RewardNumber = ViewBase<GameView>.Instance.GoldConversion(infoReward1);
                }
                else
                {
                    info.RewardNumber = ViewBase<GameView>.Instance.GoldConversion(infoReward1);
                }
            }
        }
        else
        {
            if (info.RewardType == 1)
            {
                info.RewardNumber = ViewBase<GameView>.Instance.GoldConversion(infoReward1);
            }
        }

        // Only exchange-coin rewards change the first icon, to RewardIcons[1]. Coin and flower
        // rows keep the prefab's sprite.
        if (info.RewardType == 2)
        {
            mTrans.Find("Reward/type").GetImage().sprite = RewardIcons[1];
            mTrans.Find("Reward/type").GetImage().SetNativeSize();
        }
        // For exchange-coin and flower rewards, this shows RewardNumber as the task defines it,
        // because only coin rewards are rewritten above.
        mTrans.Find("Reward/type/Text").GetText().text = info.RewardNumber;
        if (info.RewardType2 == 0)
        {
            // With no second reward, the type2 node is removed through DestroyTrans.
            mTrans.Find("Reward/type2").DestroyTrans();
        }
        else
        {
            mTrans.Find("Reward/type2/Text").GetText().text = info.Rewardnumber2;
        }

        //progress/fill
        int schedule = DayTask.Instance.GetSchedule(info.ID);
        // schedule is DayTask's progress for this ID and total is the task's TaskNumber. The fill
        // uses the same float division and clamping as the achievement rows.
        int total = info.TaskNumber;
        mTrans.Find("progress/fill").GetImage().fillAmount = (float)schedule / total;
        mTrans.Find("progress/Text").GetText().text = schedule + "/" + total;

        Transform mBtn = mTrans.Find("Button");
        // A row takes one of three states: 1 below target, 2 reached but unclaimed, 3 claimed.
        if (schedule >= total)
        {
            if (DayTask.Instance.IsReceiveReward(info.ID))
            {
                Debug.Log("已经领取:" + info.Title);
                // State 3 destroys the row, so a claimed daily task never appears in a rebuilt
                // list.
                ButtonSetting(mBtn, 3);
            }
            else
            {
                Debug.Log("可领取:" + info.Title);

                ButtonSetting(mBtn, 2);
                // mBtn.parent is the row itself because Button sits directly under it. Each later
                // claimable row is placed above the earlier ones.
                mBtn.parent.SetAsFirstSibling();
            }
        }
        else
        {
            ButtonSetting(mBtn, 1);
        }
        // The listener is attached in every state. ButtonSetting disables the Button component for
        // states 1 and 3, so only a claimable row responds to the tap.
        mBtn.GetButton().onClick.AddListener(() =>
        {
            // Logs both rewards, records the claim in DayTask, removes the row through
            // ButtonSetting state 3 and adds 1 to DayTaskCompletes. It takes no dialog result and
            // is called only after the first dialog reports success.
            Action finishClaim = () =>
            {
                DayTaskReward(info.RewardType, info.RewardNumber);
                if (info.RewardType2 != 0) DayTaskReward(info.RewardType2, info.Rewardnumber2);
                DayTask.Instance.ReceiveReward(info.ID);
                ButtonSetting(mBtn, 3);
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.DayTaskCompletes += 1;
                Debug.Log("每日任务完成数+1:" + ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.DayTaskCompletes);

            };

            switch (info.RewardType)
            {
                case 1:
                    // Passes the numeric infoReward1, so the Default version's doubling reaches
                    // the dialog. The claim is recorded on success before any second dialog opens.
                    AddCoinPanel.SettingPanel(infoReward1, 2, PanelType.TaskView, mVideoADKey, mInitADKey, (callback) =>
                      {
                          if (callback)
                          {
                              finishClaim();
                              // The one-second timer lets the first dialog close before the second
                              // opens. The second dialog's result is discarded because the claim
                              // has already been recorded.
                              Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
                              {
                                  if (info.RewardType2 > 0)
                                  {
                                      switch (info.RewardType2)
                                      {
                                          case 1:
                                              // Second amounts are kept as strings and parsed with
                                              // TryParseDouble or TryParseInt, depending on the
                                              // dialog.
                                              AddCoinPanel.SettingPanel(info.Rewardnumber2.TryParseDouble(), 2, PanelType.TaskView, mVideoADKey, mInitADKey, (callback2) =>
                                              {

                                              }, true);
                                              break;
                                          case 2:
                                              ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Task, PanelType.TaskView, new ConverCoin.ConverCoinInfo { Describe = "任务奖励", Data = GameClock.GetGameTime.ToString(), number = info.Rewardnumber2.TryParseDouble(), CountDescribe = "task", TaskId = info.ID.ToString() }, mVideoADKey, mInitADKey, (callback2) => 
                                              {
                                              }, true);
                                              
                                              break;
                                          case 3:
                                              AddFlowerPanel.SetInfo(info.Rewardnumber2.TryParseInt(), 2, mVideoADKey, mInitADKey, (callback2) =>
                                              {

                                              }, true);
                                              break;
                                      }
                                  }
                              });
                          }
                      }, false);
                    break;
                case 2:
                    // Exchange coins parse RewardNumber, which still holds the task's own value
                    // here because only coin rewards are rewritten in DayItemSetting.
                    ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Task, PanelType.TaskView, new ConverCoin.ConverCoinInfo { Describe = "任务奖励", Data = GameClock.GetGameTime.ToString(), number = info.RewardNumber.TryParseDouble(), CountDescribe = "task", TaskId = info.ID.ToString() }, mVideoADKey, mInitADKey, (callback) =>
                       {
                           if (callback)
                           {
                               finishClaim();
                               Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
                               {
                                   // This path has no RewardType2 > 0 check. A value of 0 matches
                                   // no case and opens nothing.
                                   switch (info.RewardType2)
                                   {
                                       case 1:
                                           AddCoinPanel.SettingPanel(info.Rewardnumber2.TryParseDouble(), 2, PanelType.TaskView, mVideoADKey, mInitADKey, (callback2) =>
                                           {

                                           }, true);
                                           break;
                                       case 2:
                                           ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Task, PanelType.TaskView, new ConverCoin.ConverCoinInfo { Describe = "任务奖励", Data = GameClock.GetGameTime.ToString(), number = info.Rewardnumber2.TryParseDouble(), CountDescribe = "task", TaskId = info.ID.ToString() }, mVideoADKey, mInitADKey, (callback2) => 
                                           {

                                           }, true);
                                           break;
                                       case 3:
                                           AddFlowerPanel.SetInfo(info.Rewardnumber2.TryParseInt(), 2, mVideoADKey, mInitADKey, (callback2) =>
                                           {
                                           }, true);
                                           break;
                                   }
                               });
                           }

                       }, false);
                    break;
                case 3:
                    // A flower first reward records the claim on success and opens no second
                    // dialog.
                    AddFlowerPanel.SetInfo(info.RewardNumber.TryParseInt(), 2, mVideoADKey, mInitADKey, (callback) =>
                    {
                        if (callback)
                        {
                            finishClaim();
                        }
                    }, false);
                    break;

            }



        });
    }

    /// <summary>
    /// 设置按钮状态
    /// </summary>
    /// <param name="mTrans"></param>
    /// <param name="statue"></param>
    void ButtonSetting(Transform mTrans, int statue)
    {
        // A null button is ignored.
        if (mTrans == null) return;
        // State 2 is claimable, state 1 is in progress, and any other value counts as claimed.
        // BtnIcons uses 0 for claimable and 1 otherwise; the claimed icon reuses
        // BtnStatueIcons[0].
        if (statue == 2)
        {
            mTrans.GetButton().enabled = true;
            mTrans.Find("Image").GetImage().sprite = BtnStatueIcons[0];
            mTrans.Find("Image").GetImage().SetNativeSize();
            mTrans.GetImage().sprite = BtnIcons[0];
        }
        else if (statue == 1)
        {
            mTrans.GetButton().enabled = false;
            mTrans.Find("Image").GetImage().sprite = BtnStatueIcons[1];
            mTrans.Find("Image").GetImage().SetNativeSize();
            mTrans.GetImage().sprite = BtnIcons[1];
        }
        else
        {
            mTrans.GetButton().enabled = false;
            mTrans.Find("Image").GetImage().sprite = BtnStatueIcons[0];
            mTrans.Find("Image").GetImage().SetNativeSize();
            mTrans.GetImage().sprite = BtnIcons[1];
            // Any state other than 1 or 2 ends by destroying the whole row, the button's parent,
            // at the end of the frame.
            Destroy(mTrans.parent.gameObject);
        }
    }

    /// <summary>
    /// Only writes a log line. Types 1 to 3 pick a label, and any other type leaves the label
    /// empty.
    /// </summary>
    void DayTaskReward(int type, string number)
    {
        string message = "";
        switch (type)
        {
            case 1:
                message = "金币";
                break;
            case 2:
                message = "兑换币";
                break;
            case 3:
                message = "玫瑰花";
                break;
        }
        Debug.Log(string.Format("获得{0}{1}个",message,number));
    }

    /// <summary>
    /// Indexed by RewardType - 1 in the achievement rows. Daily rows use only index 1, for exchange
    /// coins.
    /// </summary>
    [Header("奖励图标")]
    public Sprite[] RewardIcons;

    /// <summary>
    /// Index 0 is the claimable button background. Index 1 is the background for in-progress and
    /// claimed rows.
    /// </summary>
    [Header("按钮图标")]
    public Sprite[] BtnIcons;

    /// <summary>
    /// Index 0 is the claim icon and is also used for claimed rows. Index 1 is the in-progress
    /// icon.
    /// </summary>
    [Header("按钮状态图标")]
    public Sprite[] BtnStatueIcons;
}
