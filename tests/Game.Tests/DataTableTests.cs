/*
 * Loads the config tables once for the Red edition and once for the Coin edition, each in its own
 * TestWorld.Play. It asserts that the lookups features rely on return data: car prices and income,
 * level rewards, daily tasks, achievements, investments, sign-in, online rewards, helpers,
 * red-pack tiers, car colors and beach tasks. Most checks are about shape, counts and ordering
 * rather than exact amounts.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>
/// Resources/FileData 的配置表: 经脚本自己的解析器读入, 各功能用到的查询有答案 (红包版与金币版)
/// </summary>
public class DataTableTests
{
    [Fact]
    public void TablesLoadAndAnswerTheLookups()
    {
        // The same checks run in a fresh world per edition, so each edition loads its own tables.
        TestWorld.Play(() => Lookups(VersionSwitch.Version.Red));
        TestWorld.Play(() => Lookups(VersionSwitch.Version.Coin));
    }

    static void Lookups(VersionSwitch.Version version)
    {
        TestWorld.Start(version: version);

        // 车: 1 级和 90 级的收益与价格, 价格随购买次数上涨, 最后一行 (次数 100) 也读得到
        var car = (CarPrice)Activator.CreateInstance(typeof(CarPrice), true);
        Assert.True(car.GetCarInfo(1).CoinBySeconds > 0 && car.GetCarInfo(1).Speed > 0);
        Assert.True(car.GetCarInfo(90).CoinByCircle > car.GetCarInfo(1).CoinByCircle && car.GetCarInfo(90).UnlockReward > 0);
        Assert.Equal(100, car.GetCarPrice(1));
        Assert.True(car.GetCarPrice(90) > car.GetCarPrice(89));
        car.UpdateBuyCarTime(1);
        Assert.True(car.GetCarPrice(1) > 100);
        // Comparing buy count 100 with 99 at level 90 shows the table's last row is read.
        Assert.True(new ParseTable().GetCarPrise(100, 90) > new ParseTable().GetCarPrise(99, 90));

        // 人物等级奖励: 1..200 级
        var lvInfo = new LvInfo();
        Assert.True(lvInfo.GetUpGradeCoin(200) > lvInfo.GetUpGradeCoin(1) && lvInfo.GetUpGradeCoin(1) > 0);
        // The current-level lookups that follow read the row for level 200, the last level.
        ControlsBase<UserBaseInfoControl>.Instance.setLv(200);
        Assert.True(lvInfo.Get_CashTruckCoin() > 0 && lvInfo.GetHelpCoin() > 0 && lvInfo.GetInverstFootballTream() > 0);

        // 任务, 成就, 投资, 签到, 在线奖励, 助理
        Assert.Equal(Enumerable.Range(1, 9), new DayTask().GetTaskInfos.Keys);
        var achieve = new AchieveTaskData();
        // The achievement data holds four count lists, and the first unlock-car title mentions 10.
        Assert.Equal(4, achieve.CountList.Count);
        Assert.Contains("10", achieve.mList_UnlockCarInfo[0].Title);
        Assert.True(achieve.mList_LvInfo.Count > 1 && achieve.mList_ads.Count > 1 && achieve.mList_MergeCarInfo.Count > 1);
        // Both investment files must list IDs 1 to 6, in order, among entries with a positive
        // Mutinues.
        foreach (var name in new[] { "Invest", "Version_Coin/Invest_Coin" })
            Assert.Equal(Enumerable.Range(1, 6), Util.Singleton<ConfigDataManager>.Instance.LoadJson<Invest>(name).Where(i => i.Mutinues > 0).Select(i => i.ID));
        var signIn = new SignInSystem().mDic_SignIn;
        Assert.Equal(7, signIn.Count);
        Assert.True(signIn[7].RewardNumber.TryParseDouble() > 0);
        // The online reward targets come back as 5, 10, 30 and 60, in that order.
        Assert.Equal(new[] { 5, 10, 30, 60 }, new OnLineFCT().mDic.Values.Select(d => d.TargetTime));
        var helper = new HelperSystemData();
        // The three helpers' data sets are non-empty and of equal length.
        Assert.True(helper.GetData(1).Count > 0 && helper.GetData(1).Count == helper.GetData(2).Count && helper.GetData(2).Count == helper.GetData(3).Count);

        // 红包档位, 颜色, 海滩任务
        var red = ConverCoin.Instace.GetRedValue(1);
        Assert.True(red.Max > red.Min);
        Assert.NotEmpty(ControlsBase<RoadControl>.Instance.m_dictCarRgb);
        // The beach task data uses exactly the types 1, 2 and 3, in that order of first
        // appearance.
        Assert.Equal(new[] { 1, 2, 3 }, ControlsBase<TaskControl>.Instance.m_dictTaskData.Values.Select(t => t.type).Distinct());
    }
}
