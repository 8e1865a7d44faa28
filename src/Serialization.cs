/*
 * Wrapper classes that give JsonUtility a field to serialize: a list is held as it is, and a
 * dictionary is split into parallel key and value lists, then rebuilt entry by entry.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// JsonUtility 不能直接序列化 List/Dictionary 本身, 用这两个包装类存取
/// </summary>
[Serializable]
public class Serialization<T>
{
    public List<T> target;

    public Serialization(List<T> target)
    {
        this.target = target;
    }

    public List<T> ToList()
    {
        return target;
    }
}

/// <summary>
/// Dictionary 拆成两个 List 保存
/// </summary>
[Serializable]
public class Serialization<TKey, TValue>
{
    public List<TKey> keys;
    public List<TValue> values;

    public Serialization(Dictionary<TKey, TValue> target)
    {
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public Dictionary<TKey, TValue> ToDictionary()
    {
        Dictionary<TKey, TValue> target = new Dictionary<TKey, TValue>();
        for (int i = 0; i < keys.Count; i++)
        {
            // Indexer assignment means a repeated key keeps its last value instead of throwing;
            // values needs at least as many items as keys.
            target[keys[i]] = values[i];
        }
        return target;
    }
}
