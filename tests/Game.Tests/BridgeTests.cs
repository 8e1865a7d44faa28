/*
 * Drives the platform bridge inside a started game: the rewarded video that pays coins, and the
 * withdraw panel. Each test runs in TestWorld.Play and clicks through the UI, advancing frames
 * with EngineLoop. It then asserts on gold, exchange coins, daily counters and result callbacks.
 * AdSdk.Ads.FailNext and WeChatSdk.Payout.Accept decide whether the next video or payout goes
 * through.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// 平台桥: 激励视频的奖励 (AddCoinsAdPanel), 提现 (WithdrawPanel) 经广告替身与支付替身
/// </summary>
public class BridgeTests
{
    [Fact]
    public void RewardedVideoPaysOnceWhenWatchedAndNotWhenItFails()
    {
        TestWorld.Play(() =>
        {
            TestWorld.Start();
            var user = ControlsBase<UserBaseInfoControl>.Instance;
            // Both values are read from the running game before the click, so the expected gold
            // follows whatever price table is loaded.
            double gold = user.getGold(), reward = CarPrice.Instacen.GetCarPrice(1);   // 奖励 = 买车按钮上那辆车的价钱
            var results = new List<bool>();

            AddCoinsAdPanel.Click(results.Add);
            EngineLoop.RunFrames(1);
            Assert.Equal(gold + reward, user.getGold());
            Assert.Equal(1, user.m_UserInfo.TodayWatchAd);

            // The second video fails. Gold must stay at gold + reward, and the callback list
            // records false after the earlier true.
            AdSdk.Ads.FailNext = true;
            AddCoinsAdPanel.Click(results.Add);
            EngineLoop.RunFrames(1);
            Assert.Equal(gold + reward, user.getGold());
            Assert.Equal(new[] { true, false }, results);
        });
    }

    [Fact]
    public void WithdrawRefusedByPayoutLeavesCoinsAndAcceptedOnePaysAndIsInHistory()
    {
        TestWorld.Play(() =>
        {
            // The seeded car level, task count and 5000 exchange coins meet what the Three
            // withdraw option asks before a request is sent.
            TestWorld.Start(u => { u.UnlockCarLv = 10; u.DayTaskCompletes = 9; u.ConverCoin = 5000; }, withdraw: VersionSwitch.Withdraw.Three);
            TestWorld.ClickBottom("Tixian");
            var panel = (WithdrawPanel)UIPanelManager.Instance.GetPeekPanel();
            EngineLoop.RunFrames(1);

            TestWorld.Click(panel.Area.Find("0.3"));   // 第一个金额 0.3 元
            TestWorld.Click(panel.mConvort);
            EngineLoop.RunFrames(1);
            // The payout side has not accepted yet, so the refused request costs no coins and
            // writes no log for 0.3.
            Assert.Equal(5000, ConverCoin.Instace.GetCoin);
            Assert.False(WithdrawManager.IsHaveWithdrawLog(0.3f));

            WeChatSdk.Payout.Accept = true;
            EngineLoop.RunSeconds(1.1f);   // 1 秒内的再次点击被挡
            // The click is made 1.1 seconds after the refused one, past the block, so it reaches
            // the now-accepting payout.
            TestWorld.Click(panel.mConvort);
            EngineLoop.RunFrames(1);
            // 5000 − 2000 = 3000 exchange coins are taken for the 0.3 amount. The history string
            // "{0.3:1}" then records exactly one withdraw of that amount.
            Assert.Equal(2000, ConverCoin.Instace.GetCoin);
            Assert.True(WithdrawManager.IsHaveWithdrawLog(0.3f));
            string history = null;
            WeChatContral.Instance.WithdrawHistory(m => history = m);
            EngineLoop.RunFrames(1);
            Assert.Equal("{0.3:1}", history);
        });
    }
}
