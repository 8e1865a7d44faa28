/*
 * Gives the most recently awakened instance as a static handle and maps stall levels to sprites.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 摊位等级的资源
/// </summary>
public class LvInfoRes : MonoBehaviour
{
    public static LvInfoRes Instance;

    public Sprite[] LvInfoSprites;

    private void Awake()
    {
        Instance = this;
    }

    public Sprite GetSprite(int lv)
    {
        // Levels start at 1: level 1 returns element 0, and level 0 or one past the array length
        // throws.
        return LvInfoSprites[lv - 1];
    }
}
