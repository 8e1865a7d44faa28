/// <summary>
/// TaskInfo.cs 以 using static 引入; 没有成员被用到。
/// </summary>
public static class ConfigData
{
}
