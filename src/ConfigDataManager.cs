using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 读取配置表 Resources/FileData/&lt;name&gt;: 一个由扁平记录组成的 JSON 数组, 键名就是记录类的字段/属性名
/// </summary>
public class ConfigDataManager : Util.Singleton<ConfigDataManager>
{
    ConfigDataManager()
    {
        // 各脚本的 Start 先后不定, 读表前确保已注册
        JsonExtension.Extension();
    }

    public List<T> LoadJson<T>(string name)
    {
        TextAsset text = Resources.Load<TextAsset>("FileData/" + name);
        return JsonMapper.ToObject<List<T>>(text.text);
    }
}
