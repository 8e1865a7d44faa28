using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// 平台桥: 激励视频的奖励 (AddCoinsAdPanel), 提现 (WithdrawPanel) 经广告替身与支付替身
/// </summary>
public class BridgeTests
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

    static void ResetWorld()
    {
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        foreach (var t in new[] { typeof(Util.Singleton<UIPanelManager>), typeof(Util.Singleton<UserBaseInfoControl>) })
            t.GetField("mInstance", Any).SetValue(null, null);
        foreach (var t in new[] { typeof(Coins_Flower), typeof(ConverCoin) })
            t.GetField(t == typeof(ConverCoin) ? "mInstace" : "mInstance", Any).SetValue(null, null);
        EngineLoop.ScenePlaceholder("Canvas/UIPanelCavas");
    }

    [Fact]
    public void RewardedVideoPaysOnceWhenWatchedAndNotWhenItFails()
    {
        ResetWorld();
        EngineLoop.ScenePlaceholder("Canvas/GameView").AddComponent<GameView>().enabled = false;
        Coins_Flower.Instance.Init();
        typeof(BuyCar).GetProperty("BuyCarGolds").SetValue(null, 500.0);
        var user = ControlsBase<UserBaseInfoControl>.Instance;
        double gold = user.getGold();
        var results = new List<bool>();

        AddCoinsAdPanel.Click(results.Add);
        EngineLoop.RunFrames(1);
        Assert.Equal(gold + 500, user.getGold());
        Assert.Equal(1, user.m_UserInfo.TodayWatchAd);

        AdSdk.Ads.FailNext = true;
        AddCoinsAdPanel.Click(results.Add);
        EngineLoop.RunFrames(1);
        Assert.Equal(gold + 500, user.getGold());
        Assert.Equal(new[] { true, false }, results);
    }

    [Fact]
    public void WithdrawRefusedByPayoutLeavesCoinsAndAcceptedOnePaysAndIsInHistory()
    {
        ResetWorld();
        BayatGames.SaveGamePro.SaveGame.Delete("GAME_WITHDRWA");
        typeof(WithdrawManager).GetField("mIsInit", Any).SetValue(null, false);
        var version = EngineLoop.ScenePlaceholder("VersionSwitch").AddComponent<VersionSwitch>();
        typeof(VersionSwitch).GetField("MWithdraw", Any).SetValue(version, VersionSwitch.Withdraw.Three);
        typeof(GameClock).GetField("mServerTime", Any).SetValue(null, new DateTime(2020, 1, 1));
        typeof(GameClock).GetMethod("InitGameTime", Any).Invoke(null, null);
        ConverCoin.Instace.GetCoin = 5000;
        UIPanelManager.Instance.PushPanel(PanelType.WithdrawPanel);
        var panel = (WithdrawPanel)UIPanelManager.Instance.GetPeekPanel();
        panel.ConverCoinSprites = panel.NewPeopleIcons = new Sprite[2];
        var amount = panel.Area.Find("0.3");   // 第一个金额 0.3 元
        EngineLoop.RunFrames(1);

        amount.GetButton().onClick.Invoke();
        panel.mConvort.GetButton().onClick.Invoke();
        EngineLoop.RunFrames(1);
        Assert.Equal(5000, ConverCoin.Instace.GetCoin);
        Assert.False(WithdrawManager.IsHaveWithdrawLog(0.3f));

        WeChatSdk.Payout.Accept = true;
        EngineLoop.RunSeconds(1.1f);   // 1 秒内的再次点击被挡
        panel.mConvort.GetButton().onClick.Invoke();
        EngineLoop.RunFrames(1);
        Assert.Equal(2000, ConverCoin.Instace.GetCoin);
        Assert.True(WithdrawManager.IsHaveWithdrawLog(0.3f));
        string history = null;
        WeChatContral.Instance.WithdrawHistory(m => history = m);
        EngineLoop.RunFrames(1);
        Assert.Equal("{0.3:1}", history);
    }
}
