/*
 * Holds read-only static placement values for stalls: a unit default scale and a local position
 * five units up on Y.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class GameConfig
{
    /// <summary>
    /// 摊位物体的初始比例,男女的位置
    /// </summary>
    public static Vector3 StallObjDefalutScale { get; } = new Vector3(1, 1, 1);

    /// <summary>
    /// 摊位的坐标
    /// </summary>
    public static Vector3 StallObjLocalPostion { get; } = new Vector3(0, 5f);
}
