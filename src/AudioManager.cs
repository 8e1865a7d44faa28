/*
 * Plays sounds by logging them. PlayBGM returns early while GameSet.m_toggleMusicBG is 0, and
 * effects and helper voice return early while m_toggleMusicEffect is 0. Otherwise Play loads
 * "Audio/<name>" from Resources and logs the channel, clip name and volume. Background music uses
 * the volume last given to SetBGMVolume, while effects and helper voice always use 1.
 */
using UnityEngine;

/// <summary>
/// 声音播放 (资源在 Resources/Audio/ 下)。背景音乐受 GameSet.m_toggleMusicBG 控制, 音效和助手语音受 GameSet.m_toggleMusicEffect 控制。
/// 这里的引擎没有声音输出, 播放只打印日志。
/// </summary>
public static class AudioManager
{
    /// <summary>
    /// Starts at 1 and keeps its value between calls until SetBGMVolume changes it.
    /// </summary>
    static float mBGMVolume = 1;

    public static void PlayBGM(string name)
    {
        if (GameSet.m_toggleMusicBG == 0)
        {
            return;
        }
        Play("BGM", name, mBGMVolume);
    }

    public static void StopBGM()
    {
        Debug.Log("[Audio] BGM stop");
    }

    public static void SetBGMVolume(float volume)
    {
        mBGMVolume = volume;
        Debug.Log("[Audio] BGM volume " + volume);
    }

    /// <param name="isLoop">循环播放</param>
    /// <param name="isBreak">打断正在播放的音效</param>
    public static void PlayEffectAudio(string name, bool isLoop = false, bool isBreak = true)
    {
        if (GameSet.m_toggleMusicEffect == 0)
        {
            return;
        }
        Play("Effect", name, 1);
    }

    /// <summary>
    /// 助手语音
    /// </summary>
    public static void PlayHelperAudio(string name)
    {
        if (GameSet.m_toggleMusicEffect == 0)
        {
            return;
        }
        Play("Helper", name, 1);
    }

    static void Play(string channel, string name, float volume)
    {
        AudioClip clip = Resources.Load<AudioClip>("Audio/" + name);
        Debug.Log("[Audio] " + channel + " play " + clip.name + " volume " + volume);
    }
}
