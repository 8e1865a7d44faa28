/// <summary>
/// 车辆颜色配置 (FileData/RGB)
/// </summary>
public class CarRGBDefine
{
    public int ID;
}
