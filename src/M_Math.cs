public static class M_Math
{
    /// <summary>
    /// 过 (x1, y1)、(x2, y2) 两点的直线在 x 处的 y 值
    /// </summary>
    public static float GetY(float x1, float y1, float x2, float y2, float x)
    {
        return y1 + (y2 - y1) * (x - x1) / (x2 - x1);
    }
}
