/*
 * Extension methods that each assign a Rigidbody2D's whole constraints value, so a call replaces
 * whatever an earlier call set instead of adding to it.
 */
using UnityEngine;

/// <summary>
/// 2D的物理引擎
/// </summary>
public static class Rigibody2DExtension
{
    public static void Constraints_X(this Rigidbody2D rigidbody)
    {
        // The complement sets every flag but FreezePositionX, so X moves freely while Y and
        // rotation are frozen.
        rigidbody.constraints = (~RigidbodyConstraints2D.FreezePositionX);
    }

    public static void ConstraintsX(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = (RigidbodyConstraints2D.FreezePositionX);
    }

    public static void Constraints_Y(this Rigidbody2D rigidbody)
    {
        // Likewise frees only Y, freezing X and rotation.
        rigidbody.constraints = (~RigidbodyConstraints2D.FreezePositionY);
    }

    public static void ConstraintsY(this Rigidbody2D rigidbody)
    {
         rigidbody.constraints = (RigidbodyConstraints2D.FreezePositionY);
    }


    /// <summary>
    /// 禁止xy轴
    /// </summary>
    public static void Constraints_XY(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = (RigidbodyConstraints2D.FreezePosition);
    }

    /// <summary>
    /// 禁止旋转
    /// </summary>
    public static void Constraints_Rotation(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = (RigidbodyConstraints2D.FreezeRotation);
    }

    /// <summary>
    /// 禁止旋转和位置
    /// </summary>
    public static void Constraints_All(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = (RigidbodyConstraints2D.FreezeAll);
    }

    /// <summary>
    /// 取消禁止旋转和位置
    /// </summary>
    public static void Constraints_NoAll(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = (RigidbodyConstraints2D.None);
    }
}
