// 替身: 微信 SDK 与游戏服务器上的微信账户 (登录、分享、上传兑换币、提现、提现记录、红包事件统计),
// 项目经 WeChatContral 和 Wechat 调用它. 登录的是本机的替身账户 (名字, 空头像地址);
// 提现默认被拒 (像未付款的支付替身), 测试自己设置 Payout.Accept 才受理, 受理的记下供提现记录查询.
// 回答都在下一帧送回, 像原生层的回调.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace WeChatSdk
{
    public static class Account
    {
        public const string Name = "本地玩家";
        static int coins;

        static Account()
        {
            EngineLoop.Resetting += () => coins = 0;
        }

        /// <summary>登录替身账户, 回答 {"name","headUrl","Coins"} 的 json.</summary>
        public static void Login(Action<string> onLogin)
        {
            Debug.Log("[微信替身] 登录 " + Name);
            string json = "{\"name\":\"" + Name + "\",\"headUrl\":\"\",\"Coins\":" + coins + "}";
            EngineLoop.Post(() => onLogin(json));
        }

        public static void Share()
        {
            Debug.Log("[微信替身] 分享");
        }

        /// <summary>兑换币记到服务器账户上, 回答账户的新余额.</summary>
        public static void PushCoins(int value, int unlockCarLv, Action<int> onDone)
        {
            coins += value;
            Debug.Log($"[微信替身] 上传兑换币 {value} (车辆等级 {unlockCarLv}), 余额 {coins}");
            int total = coins;
            EngineLoop.Post(() => onDone(total));
        }
    }

    public static class Payout
    {
        /// <summary>测试自己设置: 受理提现. 默认拒绝.</summary>
        public static bool Accept;
        static readonly List<int> paid = new List<int>();

        static Payout()
        {
            EngineLoop.Resetting += () => { Accept = false; paid.Clear(); };
        }

        /// <summary>money 为 元×10000.</summary>
        public static void Withdraw(int money, Action<bool> onDone)
        {
            bool ok = Accept;
            if (ok) paid.Add(money);
            Debug.Log($"[微信替身] 提现 {money}: {(ok ? "受理" : "拒绝")}");
            EngineLoop.Post(() => onDone(ok));
        }

        /// <summary>回答 "{0.3:1,0.5:1}": 受理过的金额(元):1.</summary>
        public static void History(Action<string> onDone)
        {
            var items = new List<string>();
            foreach (int money in paid)
                items.Add((money / 10000m).ToString(CultureInfo.InvariantCulture) + ":1");
            string answer = "{" + string.Join(",", items) + "}";
            EngineLoop.Post(() => onDone(answer));
        }
    }

    /// <summary>发给游戏服务器的红包事件: 替身只写日志.</summary>
    public static class ServerEvents
    {
        public static void Count(string eventName, params string[] keyValues)
        {
            Debug.Log($"[服务器替身] 事件 {eventName} {string.Join(",", keyValues)}");
        }

        public static void CountLogic()
        {
            Debug.Log("[服务器替身] 统计微信红包");
        }
    }
}
