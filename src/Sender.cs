/*
 * Static reactive values shared across the game. Other classes read .Value or subscribe, and
 * assigning a new value notifies the subscribers.
 */
using UniRx;

/// <summary>
/// 发布者
/// </summary>
public class Sender 
{
    public static ReactiveProperty<int> mSecretaryValue = new ReactiveProperty<int>();
    /// <summary>
    /// Seeded from the user-info level when Sender is first accessed, so that controller must be
    /// ready by then.
    /// </summary>
    public static ReactiveProperty<int> PlayerLv = new ReactiveProperty<int>(ControlsBase<UserBaseInfoControl>.Instance.getLv());
    public static ReactiveProperty<bool> IsUpdateScense = new ReactiveProperty<bool>();
    public static ReactiveProperty<double> ConverCoin = new ReactiveProperty<double>();
    public static ReactiveProperty<double> Gold = new ReactiveProperty<double>();
    public static ReactiveProperty<int> UnlockCarLv = new ReactiveProperty<int>();
    public static ReactiveProperty<bool> UnlockCarLvGetReward = new ReactiveProperty<bool>();
    public static ReactiveProperty<bool> UpdateWechatData = new ReactiveProperty<bool>(false);
}
