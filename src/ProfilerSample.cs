/// <summary>
/// 性能分析采样, 只在编辑器里生效
/// </summary>
public static class ProfilerSample
{
    public static void BeginSample(string name)
    {
#if UNITY_EDITOR
        UnityEngine.Profiling.Profiler.BeginSample(name);
#endif
    }

    public static void EndSample()
    {
#if UNITY_EDITOR
        UnityEngine.Profiling.Profiler.EndSample();
#endif
    }
}
