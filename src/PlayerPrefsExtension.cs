/*
 * Wraps PlayerPrefs so every write and delete is flushed with PlayerPrefs.Save at once, while
 * reads pass straight through with a caller-chosen default.
 */
using UnityEngine;

/// <summary>
/// PlayerPrefs 的读写, 每次写入后保存
/// </summary>
public static class PlayerPrefsExtension
{
    public static int GetPlayerPrefsInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetPlayerPrefsInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        // Saving on each write keeps the value even if the app is killed before a normal quit, at
        // the cost of one disk write per call.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 没有这个 key 时返回 defaultValue (可以是 null)
    /// </summary>
    public static string GetPlayerPrefsString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetPlayerPrefsString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public static void DelateKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
        PlayerPrefs.Save();
    }
}
