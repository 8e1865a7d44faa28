/// <summary>
/// 设备配置 (FileData/Equip)
/// </summary>
public class EquipDefine
{
    public int ID;
    public int type;      //1 回收设备
    public int lv;        //对应 TrackLv/BeachTrackLv
    public double effect; //收益倍率加成
}
