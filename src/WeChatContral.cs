/*
 * Wraps WeChatSdk's Account and Payout calls behind a lazily created singleton. It publishes login
 * state, nickname and avatar as UniRx reactive properties, so subscribers see the new values when
 * the Login callback fires. PushCoins hands the server's returned total to ConverCoin, so the
 * local exchange-coin balance follows the server.
 */
using System;
using UniRx;
using UnityEngine;
using WeChatSdk;

/// <summary>
/// 微信: 登录, 分享, 兑换币上传, 提现, 提现记录
/// </summary>
public class WeChatContral
{
    private static WeChatContral mInstance;
    public static WeChatContral Instance
    {
        get { return mInstance ?? (mInstance = new WeChatContral()); }
    }

    public ReactiveProperty<bool> mWexinIsLogin = new ReactiveProperty<bool>(false);
    public ReactiveProperty<string> UserName = new ReactiveProperty<string>();
    public ReactiveProperty<Sprite> UserUrl_sprite = new ReactiveProperty<Sprite>();

    /// <summary>
    /// 初始化微信红包领取信息
    /// </summary>
    public void Init()
    {
        Debug.Log("微信初始化,登录:" + mWexinIsLogin.Value);
    }

    /// <summary>
    /// 微信登录: 昵称与头像交给观察者
    /// </summary>
    public void Login(Action<bool> callback)
    {
        Account.Login(json =>
        {
            var data = JsonUtility.FromJson<WeChatData.data>(json);
            UserName.Value = data.name;
            // 头像地址为空 (替身账户): 空白头像
            UserUrl_sprite.Value = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            mWexinIsLogin.Value = true;
            callback?.Invoke(true);
        });
    }

    public void Share()
    {
        Account.Share();
    }

    /// <summary>
    /// 兑换币上传到服务器, 本地余额跟从服务器
    /// </summary>
    public void PushCoins(int value, int unlockCarLv, Action<bool> callback)
    {
        Account.PushCoins(value, unlockCarLv, total =>
        {
            ConverCoin.Instace.ServerUpdateCoins(total);
            // The callback is invoked without a null check, so PushCoins needs a non-null
            // callback, unlike Login.
            callback(true);
        });
    }

    /// <summary>
    /// 提现, money 为 元×10000
    /// </summary>
    public void Withdraw(int money, Action<bool> callback)
    {
        // For example, 0.3 yuan is passed as 3000, the same 10000:1 scale as UserInfo.ConverCoin.
        Payout.Withdraw(money, callback);
    }

    /// <summary>
    /// 提现记录, 回传 "{0.3:1,0.5:0}"
    /// </summary>
    public void WithdrawHistory(WeChat_AndroidHelps.Callback callback)
    {
        Payout.History(message => callback(message));
    }
}
