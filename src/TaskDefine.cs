/// <summary>
/// 任务配置 (FileData/Task)
/// </summary>
public class TaskDefine
{
    /// <summary>
    /// Plain fields; condition is kept here as unparsed text.
    /// </summary>
    public int ID;
    public int type;          //1 成就 2 海滩每日看视频 3 海滩每日合成
    public string content;    //任务描述
    public string condition;  //"x-车辆等级-目标数量"
    public double reward;     //奖励 (钻石, 类型3为金币)
}
