/*
 * A lazily created singleton whose properties each load an effect prefab by path and instantiate a
 * new copy on every read. Most of them load through ResourcesLoad.Load, while the helper and
 * welfare ones call Resources.Load directly. The three welfare-panel effects also get a
 * UIParticleScale component before they are returned. Each read creates a scene object that the
 * caller then owns and must destroy.
 */
using UnityEngine;

public class EffectManager 
{
    /// <summary>
    /// Backing field for Instance, created on first access.
    /// </summary>
    static EffectManager mInstance;
    public static EffectManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new EffectManager();
            }
            return EffectManager.mInstance;
        }
    }
    /// <summary>
    /// 收集金币
    /// </summary>
    public GameObject Coin_bomb
    {
        // Every read instantiates another object. Reading the property twice gives two separate
        // clones, so cache the result when one effect is meant.
        get
        {
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_shoujinbi"));
        }
    }
    public GameObject Coin_bomb1
    {
        get
        {
            // The path includes a space and a suffix, and it has to match the asset name exactly
            // for the load to find it.
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_shoujinbi 1"));
        }
    }
    /// <summary>
    /// 摊位获得金币
    /// </summary>
    public GameObject Coin_Stall
    {
        get
        {
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_shoujinqian"));
        }
    }
    /// <summary>
    /// 车轨迹效果与颜色（暂时只有一种）
    /// </summary>
    public GameObject CarTrail
    {
        get
        {
            // Only one trail prefab sits behind this property. The coloured variants below each
            // use their own numbered prefab.
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_JinYanTuoWei"));
        }
    }
    /// <summary>
    ///  (红)
    /// </summary>
    public GameObject CarTrail_red
    {
        get
        {
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_qichetuowei1"));
        }
    }
    /// <summary>
    /// (黄)
    /// </summary>
    public GameObject CarTrail_yellow
    {
        get
        {
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_qichetuowei2"));
        }
    }
    /// <summary>
    /// (蓝)
    /// </summary>
    public GameObject CarTrail_blue
    {
        get
        {
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_qichetuowei3"));
        }
    }
    /// <summary>
    /// (紫)
    /// </summary>
    public GameObject CarTrail_violet
    {
        get
        {
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_qichetuowei4"));
        }
    }
    /// <summary>
    /// (褐)
    /// </summary>
    public GameObject CarTrail_break
    {
        get
        {
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_qichetuowei5"));
        }
    }
    /// <summary>
    /// (橙)
    /// </summary>
    public GameObject CarTrail_orange
    {
        get
        {
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_qichetuowei6"));
        }
    }
    /// <summary>
    /// 小助手选择心心形效果
    /// </summary>
    public GameObject Helper_xin
    {
        get
        {
            // Loads through Resources.Load rather than the ResourcesLoad helper used by the
            // properties above, so any handling that ResourcesLoad adds does not apply here.
            return GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Effect/bs/effect_msqinmi"));
        }
    }
    /// <summary>
    /// 小助手获得金币
    /// </summary>
    public GameObject Helper_GetCoins
    {
        get
        {
            return GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Effect/bs/effect_msjinbilingqu"));
        }
    }
    /// <summary>
    /// 小助手升级，放出金币爆炸效果
    /// </summary>
    public GameObject Helper_work
    {
        get
        {
            return GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Effect/bs/effect_msjinbiman"));
        }
    }
    /// <summary>
    /// 小助手升级，放出鲜花效果
    /// </summary>
    public GameObject Helper_Flower
    {
        get
        {
            return GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Effect/bs/effect_meiguihua"));
        }
    }
    /// <summary>
    /// 福利面板每日签到的背景特效
    /// </summary>
    public GameObject WealPanel_Effect
    {
        get
        {
            GameObject mEffect = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Effect/bs/effect_dengrufuli"));
            // The component is added to the new clone and not to the prefab asset, so each read
            // attaches it again to its own copy.
            mEffect.AddComponent<UIParticleScale>();
            return mEffect;
        }
    }
    /// <summary>
    /// 福利面板每日签到的选择按钮的特效
    /// </summary>
    public GameObject WealPanel_btnEffect
    {
        get
        {
            GameObject mEffect = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Effect/bs/effect_lingqu"));
            mEffect.AddComponent<UIParticleScale>();
            return mEffect;
        }
    }
    /// <summary>
    /// 福利面板每日签到的惊喜礼包的选择按钮的特效
    /// </summary>
    public GameObject WealPanel_SevenEffect
    {
        get
        {
            GameObject mEffect = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Effect/bs/effect_dengruqitian"));
            mEffect.AddComponent<UIParticleScale>();
            return mEffect;
        }
    }
}
