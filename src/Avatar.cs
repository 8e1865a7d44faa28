/*
 * Shows the player's avatar from the Avatars sprite array. On the first run it picks a random
 * index and saves it under a preferences key, so later starts show the same sprite. When the
 * version switch reports the new version with withdrawal enabled, the image also becomes a button
 * that opens the ID settings panel and shows any non-null sprite that the WeChat control
 * publishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class Avatar : MonoBehaviour
{
    public Image MImage;
    public Sprite[] Avatars;

    void Start()
    {
        // Without an image no avatar is chosen or saved, and no listeners are added.
        if(MImage == null)
        {
            return;
        }
        string avatarKey = "GAME_AVATAR";
        int avatarIndex = PlayerPrefsExtension.GetPlayerPrefsInt(avatarKey,-1);
        // A stored value below zero, including the -1 default, means no choice has been saved yet.
        if(avatarIndex < 0)
        {
            // Range with int arguments excludes the upper bound, so the index runs from 0 to
            // Avatars.Length - 1.
            avatarIndex = UnityEngine.Random.Range(0, Avatars.Length);
            if(PlayerPrefsExtension.GetPlayerPrefsInt(avatarKey, 0) > 0)
            {
                avatarIndex = PlayerPrefsExtension.GetPlayerPrefsInt(avatarKey, 0);
            }
            PlayerPrefsExtension.SetPlayerPrefsInt(avatarKey, avatarIndex);
        }
        MImage.sprite = Avatars[avatarIndex];
        MImage.SetNativeSize();

        if(VersionSwitch.Instance.GetVersion == VersionSwitch.Version.New&& VersionSwitch.Instance.GetWithdraw == VersionSwitch.Withdraw.Enable)
        {
            transform.GetButton().onClick.AddListener(() =>
            {
                // The guide check runs on each click rather than once at Start, so the settings
                // panel opens as soon as GuidePanel.Instance is gone.
                if (GuidePanel.Instance != null)
                {
                    ControlsBase<PopDialogControl>.Instance.popTipsView("请先完成新手引导");
                    return;
                }
                //打开设置界面
                UIPanelManager.Instance.PushPanel(PanelType.IDSettingPanel);
            });

            //玩家头像
            WeChatContral.Instance.UserUrl_sprite.Subscribe(mWechatAvatar => {
                if (mWechatAvatar == null)
                {
                    return;
                }
                Debug.Log("监听:更新头像");
                MImage.sprite = mWechatAvatar;
            }).AddTo(this);
        }
    }
}
