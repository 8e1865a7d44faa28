/*
 * Exposes the sound-effect and music switches as properties that read PlayerPrefs with a default
 * of 1, and write through PlayerPrefsExtension, which saves at once.
 */
using UnityEngine;

/// <summary>
/// 设置: 音效和背景音乐的开关 (1 开, 0 关), 保存在 PlayerPrefs, 默认打开
/// </summary>
public static class GameSet
{
    public static int m_toggleMusicEffect
    {
        get { return PlayerPrefs.GetInt("GAME_MUSICEFFECT", 1); }
        set { PlayerPrefsExtension.SetPlayerPrefsInt("GAME_MUSICEFFECT", value); }
    }

    public static int m_toggleMusicBG
    {
        get { return PlayerPrefs.GetInt("GAME_MUSICBG", 1); }
        set { PlayerPrefsExtension.SetPlayerPrefsInt("GAME_MUSICBG", value); }
    }
}
