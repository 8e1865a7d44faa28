/// <summary>
/// Holds two public, writable static float tables of eight entries each.
/// </summary>
public class GarnoDorInfo
{
    /// <summary>
    /// 非看视频
    /// </summary>
    public static float[] Value_false = {40,50,80,150,200,250,300,350 };

    public static float[] Value_true = { 0.3f, 0.5f, 1.5f, 5f, 20f, 50f, 100f, 200f };
}
