/*
 * Extension helpers for Dictionary that read, upsert and remove entries without throwing when the
 * key is missing.
 */
using System.Collections.Generic;

public static class DictionaryExtension
{
    public static Tvalue TryGet<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dict, Tkey key)
    {
        // On a missing key, TryGetValue leaves value at its default, for example 0 for int or null
        // for a class.
        Tvalue value;
        dict.TryGetValue(key, out value);
        return value;
    }

    public static void AddData<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dict, Tkey key, Tvalue value)
    {
        // Overwrites an existing key instead of letting Add throw on a duplicate.
        if (dict.ContainsKey(key))
        {
            dict[key] = value;
        }
        else
        {
            dict.Add(key, value);
        }
    }

    /// <summary>
    /// 从字典中删除某个 Key 和相关联的值
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    public static void RemoveKey<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key)
    {
        if (dic.ContainsKey(key))
        {
            dic.Remove(key);
        }
    }
}
