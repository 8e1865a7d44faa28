/// <summary>
/// 用户基础信息控制。主题0普通、1海滩各有一份金币、钻石、等级经验、解锁车辆等级和加速时间:
/// get 开头不带 Beach 的读普通主题, getBeach 读海滩主题, set/add 改当前主题的数据。
/// 金币、玩家等级、解锁车辆等级变化时同步到 Sender, 订阅的界面跟着刷新。
/// </summary>
public class UserBaseInfoControl : ControlsBase<UserBaseInfoControl>
{
    /// <summary>
    /// SaveDataManager.LoadDate replaces this whole object during Init, so a reference taken before
    /// Init points at the discarded default.
    /// </summary>
    public UserInfo m_UserInfo = new UserInfo();

    /// <summary>
    /// 车辆最高等级
    /// </summary>
    public static int GetMaxGrade
    {
        get { return 90; }
    }

    /// <summary>
    /// 读取存档(没有存档时是新玩家的初始值)
    /// </summary>
    public void Init()
    {
        // Loading must run before the Sender values below are set, because they read the loaded
        // m_UserInfo.
        Util.Singleton<SaveDataManager>.Instance.LoadDate();
        // Sender.Gold carries the active theme's gold, matching what addGold writes later.
        Sender.Gold.Value = getThemeId() == 0 ? m_UserInfo.Gold : m_UserInfo.BeachGold;
        Sender.PlayerLv.Value = m_UserInfo.Lv;
        Sender.UnlockCarLv.Value = m_UserInfo.UnlockCarLv;
    }

    #region 主题
    public int getThemeId()
    {
        return m_UserInfo.ThemeId;
    }

    public void setThemeId(int id)
    {
        m_UserInfo.ThemeId = id;
        // Switching theme republishes gold so views show the new theme's balance; PlayerLv and
        // UnlockCarLv are left as they are.
        Sender.Gold.Value = id == 0 ? m_UserInfo.Gold : m_UserInfo.BeachGold;
    }
    #endregion

    #region 金币 钻石
    public double getGold()
    {
        return m_UserInfo.Gold;
    }

    public double getBeachGold()
    {
        return m_UserInfo.BeachGold;
    }

    /// <summary>
    /// 增加(负数为扣除)当前主题的金币, 不够扣时返回false且不扣
    /// </summary>
    public bool addGold(double gold)
    {
        if (getThemeId() == 0)
        {
            // Example: with 50 gold, gold = -80 would leave -30, so nothing changes and false is
            // returned; gold = -50 leaves exactly 0 and succeeds.
            if (m_UserInfo.Gold + gold < 0)
            {
                return false;
            }
            m_UserInfo.Gold += gold;
            Sender.Gold.Value = m_UserInfo.Gold;
        }
        else
        {
            if (m_UserInfo.BeachGold + gold < 0)
            {
                return false;
            }
            m_UserInfo.BeachGold += gold;
            Sender.Gold.Value = m_UserInfo.BeachGold;
        }
        return true;
    }

    /// <summary>
    /// 增加(负数为扣除)当前主题的钻石, 不够扣时返回false且不扣
    /// </summary>
    public bool addDiamond(double diamond)
    {
        if (getThemeId() == 0)
        {
            if (m_UserInfo.Diamond + diamond < 0)
            {
                return false;
            }
            // Unlike gold, diamond changes are not pushed to any Sender value.
            m_UserInfo.Diamond += diamond;
        }
        else
        {
            if (m_UserInfo.BeachDiamond + diamond < 0)
            {
                return false;
            }
            m_UserInfo.BeachDiamond += diamond;
        }
        return true;
    }

    public double getSecondGold()
    {
        return m_UserInfo.SecondGold;
    }

    public double getBeachSecondGold()
    {
        return m_UserInfo.BeachSecondGold;
    }

    public void setSecondGold(double gold)
    {
        if (getThemeId() == 0)
        {
            m_UserInfo.SecondGold = gold;
        }
        else
        {
            m_UserInfo.BeachSecondGold = gold;
        }
    }
    #endregion

    #region 等级 经验
    public int getLv()
    {
        return m_UserInfo.Lv;
    }

    public int getBeachLv()
    {
        return m_UserInfo.BeachLv;
    }

    public int getBeachExp()
    {
        return m_UserInfo.BeachExp;
    }

    public void setLv(int lv)
    {
        if (getThemeId() == 0)
        {
            m_UserInfo.Lv = lv;
            // Only the ordinary theme's level is published; a beach level change reaches no Sender
            // value.
            Sender.PlayerLv.Value = lv;
        }
        else
        {
            m_UserInfo.BeachLv = lv;
        }
    }

    /// <summary>
    /// 升到下一级需要的经验: 等级*8 (与 GameView.GetPeopleExpSchdule 海滩经验条相同)
    /// </summary>
    static int GetNeedExp(int lv)
    {
        // Example: level 3 needs 24 experience to reach level 4.
        return lv * 8;
    }

    /// <summary>
    /// 普通主题经验条进度 0..1
    /// </summary>
    public float GetScheduleExp()
    {
        // Example: 12 experience at level 2, which needs 16, gives 0.75.
        return (float)m_UserInfo.Exp / GetNeedExp(m_UserInfo.Lv);
    }

    /// <summary>
    /// 当前主题增加经验, 经验条满了升级并弹出升级界面
    /// </summary>
    public void addExp(int exp)
    {
        int lv = getThemeId() == 0 ? m_UserInfo.Lv : m_UserInfo.BeachLv;
        int curExp = (getThemeId() == 0 ? m_UserInfo.Exp : m_UserInfo.BeachExp) + exp;
        int oldLv = lv;
        // Example: level 2 with 5 stored and 30 added gives 35, which is at least 16, leaving 19
        // at level 3; 19 is below 24, so the result is level 3 with 19 experience.
        while (lv < 200 && curExp >= GetNeedExp(lv))   //LvInfo 表只到200级, 玩家等级不超过它
        {
            curExp -= GetNeedExp(lv);
            lv++;
        }
        if (getThemeId() == 0)
        {
            m_UserInfo.Exp = curExp;
        }
        else
        {
            m_UserInfo.BeachExp = curExp;
        }
        // The level is written and the level-up view shown once, however many levels were gained.
        if (lv > oldLv)
        {
            setLv(lv);
            ViewBase<GameView>.Instance.LvUp();
        }
    }

    /// <summary>
    /// 解锁新车辆: 获得与新解锁等级相同的经验
    /// </summary>
    public void AddUnlockCarExp()
    {
        // Call this after setUnlockCarLv, since the experience equals the unlock level stored at
        // the moment of the call.
        addExp(getThemeId() == 0 ? m_UserInfo.UnlockCarLv : m_UserInfo.BeachUnlockCarLv);
    }
    #endregion

    #region 解锁车辆等级
    public int getUnlockCarLv()
    {
        return m_UserInfo.UnlockCarLv;
    }

    public int getBeachUnlockCarLv()
    {
        return m_UserInfo.BeachUnlockCarLv;
    }

    public void setUnlockCarLv(int lv)
    {
        if (getThemeId() == 0)
        {
            m_UserInfo.UnlockCarLv = lv;
            // As with the player level, only the ordinary theme publishes its unlock level to
            // Sender.
            Sender.UnlockCarLv.Value = lv;
        }
        else
        {
            m_UserInfo.BeachUnlockCarLv = lv;
        }
    }
    #endregion

    #region 购买次数
    public int[] getBuyCarCount()
    {
        // The stored array itself is returned, so editing it changes the saved data directly.
        return m_UserInfo.BuyCarCount;
    }

    public int[] getBeachBuyCarCount()
    {
        return m_UserInfo.BeachBuyCarCount;
    }

    public void setBuyCarCount(int[] count)
    {
        if (getThemeId() == 0)
        {
            // The caller's array is kept by reference, not copied.
            m_UserInfo.BuyCarCount = count;
        }
        else
        {
            m_UserInfo.BeachBuyCarCount = count;
        }
    }
    #endregion

    #region 加速 存档时间
    /// <summary>
    /// 上次存档的时间戳(秒), 用来计算离线时间和剩余加速时间
    /// </summary>
    public long getRealTimeStamp()
    {
        // SaveDataManager.SaveDate updates this only when the ordinary theme is active at save
        // time.
        return m_UserInfo.RealTimeStamp;
    }

    public long getBeachRealTimeStamp()
    {
        return m_UserInfo.BeachRealTimeStamp;
    }

    /// <summary>
    /// 上次存档时剩余的加速时间(秒)
    /// </summary>
    public int getSpeedUpTime()
    {
        // SaveDate stores the live countdown while speed-up is running, and otherwise the old
        // value reduced by the time since the last save.
        return m_UserInfo.SpeedUpTime;
    }

    public int getBeachSpeedUpTime()
    {
        return m_UserInfo.BeachSpeedUpTime;
    }
    #endregion

    public bool getVibrationState()
    {
        return m_UserInfo.VibrationState;
    }
}
