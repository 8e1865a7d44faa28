/// <summary>
/// 增益配置 (FileData/CarGain)
/// </summary>
public class GainDefine
{
    public int ID;
    public int type;   //GainType: 1离线金币 2速度 3兑换
    public int lv;     //对应 GainLv[type-1]
    public float rate; //增益比例
}
