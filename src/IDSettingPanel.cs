/*
 * Drives a profile and settings panel. On each OnEnter it fills the experience bar, sets the sound
 * and music switches from the GameSet flags without animation, and binds the coin text to
 * Sender.ConverCoin. Start wires each of the button fields to a handler and binds the name,
 * avatar, level and WeChat login image to their reactive sources. Every subscription is tied to
 * this component with AddTo, so each one ends when the component is destroyed. OnExit runs the
 * base exit and then destroys the panel through UIPanelManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using DG.Tweening;
public class IDSettingPanel : BasePanel
{
    public Transform Closebtn, QianbaoBtn, TixianBtn, WeixinBtn, SoundBtn, MusicBtn, CopyIDBtn, CopyEmailBtn, FuwuBtn, YinsiBtn, HuodongBtn;
    public Image AvatarImage;
    public Text Name, Lv, ID, Coins, Email;
    public Image Schdule;
    public Sprite[] SwitchSprites;
    [Header("微信上方Image")]
    public Image WeChatTextIamge;
    [Header("微信文案状态")]
    public Sprite[] WeChatSprites;

    public override void OnEnter()
    {
        base.OnEnter();
        SettingPanel();
    }
    /// <summary>
    /// When ConditionBase.IsExitWithdrawPanel is set, the resume calls PopPanel instead of the base
    /// resume. It then clears the flag, so only this one resume is redirected.
    /// </summary>
    public override void OnSume()
    {
        if(ConditionBase.IsExitWithdrawPanel)
        {
            Debug.Log(">>>>>>>>>>");
            UIPanelManager.Instance.PopPanel();
            ConditionBase.IsExitWithdrawPanel = false;
        }
        else
        {
            base.OnSume();
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.IDSettingPanel);
    }
    /// <summary>
    /// 界面设置
    /// </summary>
    private void SettingPanel()
    {
        // The value from GetScheduleExp is used directly as the image fill fraction, and Unity
        // clamps fillAmount to the 0..1 range.
        Schdule.fillAmount = UserBaseInfoControl.Instance.GetScheduleExp();
        // The switches are set here from the stored flags, so they match GameSet each time the
        // panel is entered.
        InitSoundUI();
        InitMusicUI();
        //刷新用户金币数量
        Sender.ConverCoin.Subscribe(value =>
        {
            Coins.text = value.ToString();
        }).AddTo(this);
    }
    private void Start()
    {
        Closebtn.GetButton().onClick.AddListener(Close);
        QianbaoBtn.GetButton().onClick.AddListener(Qianbao);
        TixianBtn.GetButton().onClick.AddListener(Tixian);
        WeixinBtn.GetButton().onClick.AddListener(WeixinShare);
        //微信登录观察者
        WeChatContral.Instance.mWexinIsLogin.Subscribe(islog =>
         {
             if(islog)
                WeChatTextIamge.SetImage(WeChatSprites[1]);
            else
                WeChatTextIamge.SetImage(WeChatSprites[0]);
         }).AddTo(this);
        SoundBtn.GetButton().onClick.AddListener(Sound);
        MusicBtn.GetButton().onClick.AddListener(Music);
        CopyIDBtn.GetButton().onClick.AddListener(CopyID);
        CopyEmailBtn.GetButton().onClick.AddListener(CopyEmail);
        FuwuBtn.GetButton().onClick.AddListener(Fuwuxieyi);
        YinsiBtn.GetButton().onClick.AddListener(Yingitiaokuang);
        HuodongBtn.GetButton().onClick.AddListener(Huodong);
        //微信昵称观察者
        WeChatContral.Instance.UserName.Subscribe(name =>
        {
            Name.text = name;
        }).AddTo(this);
        // The avatar starts as a copy of the sprite on an Avatar found in the scene. The
        // subscription below replaces it whenever a non-null sprite arrives, and null values leave
        // the current image in place.
        AvatarImage.sprite = GameObject.FindObjectOfType<Avatar>().MImage.sprite;
        //微信头像观察者
        WeChatContral.Instance.UserUrl_sprite.Subscribe(mSprite =>
        {
            if (mSprite == null) return;
            Debug.Log("监听:更新头像");
            AvatarImage.sprite = mSprite;
        }).AddTo(this);
        Sender.PlayerLv.Subscribe(mlv =>
        {
            // A level of 7 is shown as "Lv:7".
            Lv.text = string.Format("Lv:{0}", mlv);
        }).AddTo(this);
    }
    /// <summary>
    /// 退出按钮
    /// </summary>
    private void Close()
    {
        UIPanelManager.Instance.PopPanel();
    }
    /// <summary>
    /// 打开钱包
    /// </summary>
    private void Qianbao()
    {
        UIPanelManager.Instance.PushPanel(PanelType.WalletPanel);
    }
    /// <summary>
    /// 打开提现
    /// </summary>
    private void Tixian()
    {
        UIPanelManager.Instance.PushPanel(PanelType.WithdrawPanel);
    }
    /// <summary>
    /// 微信分享函数
    /// </summary>
    private void WeixinShare()
    {
        // Sharing only runs while logged in. Otherwise the click starts a login with a null
        // argument and returns, so the user has to press again to share.
        if (!WeChatContral.Instance.mWexinIsLogin.Value)
        {
            WeChatContral.Instance.Login(null);
            return;
        }
        Debug.Log("微信分享...");
        WeChatContral.Instance.Share();
    }
    #region 刷新UI

    /// <summary>
    /// Ui初始化方法
    /// </summary>
    private void InitSoundUI()
    {
        // A speed of 0 snaps the switch into place when the panel opens. Clicks use the default
        // 0.5 s slide.
        SetSoundUI(GameSet.m_toggleMusicEffect > 0, 0);
    }
    /// <summary>
    /// 声音开关
    /// </summary>
    private void Sound()
    {
        bool isOn = false;
        // Any positive value counts as on, and the toggle always writes back exactly 0 or 1.
        // Unlike Music, only the flag and the switch change here.
        if (GameSet.m_toggleMusicEffect > 0)
        {
            isOn = false;
            GameSet.m_toggleMusicEffect = 0;
            Debug.Log("关闭音效");
        }
        else
        {
            isOn = true;
            GameSet.m_toggleMusicEffect = 1;
            Debug.Log("打开音效");
        }
        SetSoundUI(isOn);
    }
    /// <summary>
    /// 声音的开关UI
    /// </summary>
    /// <param name="isOpen"></param>
    /// <param name="speed"></param>
    private void SetSoundUI(bool isOpen, float speed = 0.5f)
    {
        // Child 0 of the button gets the sprite, with SwitchSprites[0] for on and [1] for off.
        // Child 1 slides to local x 39 when on and to -39 when off, over speed seconds.
        Transform mBar = SoundBtn.transform.GetChild(1);
        SoundBtn.transform.GetChild(0).SetTransfromImage(isOpen ? SwitchSprites[0] : SwitchSprites[1]);
        mBar.DOLocalMoveX(isOpen ? 39 : -39, speed);
    }
    private void InitMusicUI()
    {
        SetMusicUI(GameSet.m_toggleMusicBG > 0, 0);
    }
    /// <summary>
    /// 音乐开关方法
    /// </summary>
    private void Music()
    {
        bool isOn = true;
        // Same flip as Sound, but it also stops the track or starts the one named "BGM" through
        // AudioManager, so the audio follows the flag at once.
        if (GameSet.m_toggleMusicBG > 0)
        {
            isOn = false;
            GameSet.m_toggleMusicBG = 0;
            AudioManager.StopBGM();
        }
        else
        {
            isOn = true;
            GameSet.m_toggleMusicBG = 1;
            AudioManager.PlayBGM("BGM");
        }
        SetMusicUI(isOn);
    }
    /// <summary>
    /// 音乐开关UI
    /// </summary>
    /// <param name="isOpen"></param>
    /// <param name="speed"></param>
    private void SetMusicUI(bool isOpen, float speed = 0.5f)
    {
        Transform mBar = MusicBtn.transform.GetChild(1);
        MusicBtn.transform.GetChild(0).SetTransfromImage(isOpen ? SwitchSprites[0] : SwitchSprites[1]);
        mBar.DOLocalMoveX(isOpen ? 39 : -39, speed);
    }
    /// <summary>
    /// 复制ID信息
    /// </summary>
    private void CopyID()
    {
        // Copies the text between the first and second colon. For example, "ID:123" gives "123".
        // The text needs at least one colon, or index 1 does not exist.
        ID.text.Split(':')[1].SetCopy();
    }
    /// <summary>
    /// 复制邮箱信息
    /// </summary>
    private void CopyEmail()
    {
        Email.text.SetCopy();
    }
    /// <summary>
    /// 服务协议
    /// </summary>
    private void Fuwuxieyi()
    {
        Debug.Log("服务协议...");
    }
    /// <summary>
    /// 隐私条款
    /// </summary>
    private void Yingitiaokuang()
    {
        Debug.Log("隐私条款...");
    }
    /// <summary>
    /// 活动规则
    /// </summary>
    private void Huodong()
    {
        Debug.Log("活动规则...");
    }
    #endregion
}
