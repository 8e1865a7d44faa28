// 替身: 友盟统计 (Umeng) 的事件上报, 项目经 AdControl.UMStatistics 调用它; 每个事件只写日志.
using UnityEngine;

namespace Analytics
{
    public static class Umeng
    {
        public static void Event(string eventId, string value)
        {
            Debug.Log(value == null ? $"[统计替身] {eventId}" : $"[统计替身] {eventId}: {value}");
        }
    }
}
